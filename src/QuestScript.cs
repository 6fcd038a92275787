/*
 * Runs one quest. The three builders fill qSegments with a travel leg, a search leg and battle
 * legs sized as fractions of a base total, and SetHero rescales each leg by how the hero's
 * matching stat compares with its recommendation. Update advances the current leg each frame
 * through AddTime, which also rolls enemy damage, and HeroCheck turns a fatal hit into a timed
 * knock-out or an arena loss. Repeatable quests climb a level through SetLevel, and ProcesIdleTime
 * turns offline seconds into whole cycles. The state flags, qSegmentIndex and both elapsed timers
 * are shared by all these paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestScript : MonoBehaviour
{
    /// <summary>
    /// Marks an arena fight. Together with bossLevel it selects the branch used for rewards, level
    /// scaling, completion and defeat in SetLevel, UpdateRewardText, Update, HeroCheck and
    /// ProcesIdleTime.
    /// </summary>
    public bool arenaQuest;
    /// <summary>
    /// Set by the second-town builders. On a boss win it chooses the boss sprite, the beaten-boss
    /// record and the quest counter to lower, and it is passed on to the treasure popup.
    /// </summary>
    public bool town2Quest;

	/// <summary>
	/// Shared counter for quest IDs. Each builder assigns HighQuestID + 1 and then increments it,
	/// so from the default of 1 the first quest built gets ID 2 and the counter ends equal to that
	/// ID.
	/// </summary>
	public static int HighQuestID = 1;

	/// <summary>
	/// Values below 1 mean the quest is not a boss fight. The default of -1 keeps random and arena
	/// quests out of every boss branch, which test bossLevel &gt; 0, bossLevel &lt; 1 or bossLevel
	/// &lt;= 0.
	/// </summary>
	public int bossLevel = -1;
    public int tavernIndex = -1;
    /// <summary>
    /// Copied into the hero's currentQuestID by SetHero.
    /// </summary>
    public int QuestID = 0;
    public string QuestName;
    public string QuestDescription = string.Empty;

    /// <summary>
    /// True only for quests from BuildRandomQuest. On completion it sends the quest back to the leg
    /// after travel instead of leaving the last leg as the current one.
    /// </summary>
    public bool Repeatable = false;

    /// <summary>
    /// Boosted seconds elapsed since the quest began, travel included, and clamped to
    /// totalTimeToComplete by AddTime. When travel is skipped it is set to the travel leg's
    /// modified time, so the bars and the countdown still line up.
    /// </summary>
    public float timeSinceStart = 0f;
	/// <summary>
	/// Boosted seconds spent in the current leg. Update moves on when this reaches the leg's
	/// modifiedTimeToComplete and then sets it back to zero.
	/// </summary>
	public float timeSinceSegmentChange = 0f;
	/// <summary>
	/// While true the hero heals instead of progressing. Every builder leaves a new quest camping,
	/// so the first frames with a hero fill its health before any leg advances.
	/// </summary>
	public bool camping = false;
	/// <summary>
	/// Set by HeroCheck when health drops below 1. Update then runs the timeToRevive countdown
	/// instead of the quest.
	/// </summary>
	public bool koed = false;
    /// <summary>
    /// Unscaled sum of all leg times, set by the builder. Each QuestSegment takes its base length
    /// as a fraction of it.
    /// </summary>
    public float baseTotalTimeToComplete;
    /// <summary>
    /// Tier the random quest was built with. ClickTreasure derives both loot range arguments from
    /// it.
    /// </summary>
    public int Tier;
	/// <summary>
	/// A boss's damaging leg does not advance in AddTime until StartBossFight sets this. HeroCheck
	/// clears it on a knock-out, so the player has to challenge again.
	/// </summary>
	public bool bossFightStarted = false;
    public string location;
    /// <summary>
    /// Sum of every leg's modifiedTimeToComplete for the current hero, rebuilt by SetHero. It
    /// drives the overall bar and the remaining-time text.
    /// </summary>
    public float totalTimeToComplete;
	/// <summary>
	/// Seconds until the next camping heal tick. After each tick it resets to 1, or to 2.5 for
	/// Feline heroes.
	/// </summary>
	public float timeToNextHeal = 1f;
    /// <summary>
    /// Countdown shown while knocked out. HeroCheck resets it to maxTimeToRevive unless the hero
    /// was loaded already dead.
    /// </summary>
    public float timeToRevive = 300f;

	/// <summary>
	/// Gold paid per completed cycle before bonuses. SetLevel rebuilds it from baseGoldReward and
	/// goldAdd, while the boss and arena builders leave it at zero.
	/// </summary>
	public IdleNumber EndGoldReward = new IdleNumber();
    public IdleNumber EndPrestigeReward = new IdleNumber();
    
    /// <summary>
    /// Fractional number of offline cycles counted as failed by the last ProcesIdleTime call,
    /// capped at the cycles earned.
    /// </summary>
    public float idleTimesFailed = 0f;
    /// <summary>
    /// Whole offline cycles credited by the last ProcesIdleTime call after failures are taken out.
    /// </summary>
    public int idleTimesProcessed = 0;
    
	/// <summary>
	/// Ordered legs: index 0 is travel, index 1 is the search or entry leg, and the rest are
	/// battles. Much of the class reads indexes 0 and 1 directly, so every builder adds at least
	/// three legs before a hero is set.
	/// </summary>
	public List<QuestSegment> qSegments;
	/// <summary>
	/// The leg now being run, read by Update, AddTime and the description and image helpers. Moving
	/// along the quest means setting both this and qSegmentIndex.
	/// </summary>
	public QuestSegment currentSegment = null;

    /// <summary>
    /// True once the travel leg has been passed or skipped. Progress is then measured without
    /// travel, and restarts and flees resume at index 1.
    /// </summary>
    public bool travelRemoved = false;

    /// <summary>
    /// A single coin animation instance shared by all quests. It is created on demand and destroyed
    /// two seconds after each use.
    /// </summary>
    private static GameObject goldPrefab;
    private static GameObject prestigePrefab;

    /// <summary>
    /// Position in qSegments. UpdateLevelText derives the wave number from it.
    /// </summary>
    public int qSegmentIndex = 0;
	/// <summary>
	/// For a repeatable quest, the level, which rises by one per completion and falls by one on
	/// Flee. Boss and arena builders store the boss level or arena rank here.
	/// </summary>
	public int questLevel;

    /// <summary>
    /// Bar references cached in Start. Each foreground width is set as the recorded full width
    /// times a progress fraction.
    /// </summary>
    private RectTransform progressBarRectTransform;
    private RectTransform progressBarBackgroundRectTransform;
    private RectTransform segmentProgressBarRT;
    private RectTransform segmentProgressBackgroundRT;

    /// <summary>
    /// Full width of the overall bar, taken from its background in Start.
    /// </summary>
    private float initialProgressWidth;
    /// <summary>
    /// Full width of the leg bar, taken from its background in Start.
    /// </summary>
    private float initialSegmentBarWidth;

    /// <summary>
    /// Shows the remaining time, the knock-out countdown or the waiting message. It is cached in
    /// Start.
    /// </summary>
    private Text questProgressText;
    /// <summary>
    /// Hero now on the quest, or null while the slot waits. Update does nothing for a slot without
    /// a hero.
    /// </summary>
    public HeroObject heroObject = null;

    /// <summary>
    /// Names the treasure popup draws from with equal weight per entry, so a name listed twice is
    /// twice as likely.
    /// </summary>
    public List<string> possibleTreasures = new List<string>();
    /// <summary>
    /// Chance of treasure per completion. Random quests set 0.04, and the boss and arena builders
    /// set 0.
    /// </summary>
    public float treasureChance = 0.02f;

    /// <summary>
    /// Countdown label on the hero. It is looked up on first need while knocked out and cleared on
    /// revive.
    /// </summary>
    private Text heroTimerText = null;

    /// <summary>
    /// Each camping tick heals max health divided by this value, so a hero at zero needs 30 ticks
    /// to fill.
    /// </summary>
    public static float maxSecondsPerCamp = 30f;
    /// <summary>
    /// Reset value for timeToRevive. SetHero recomputes it from hero level, so a level 5 hero gets
    /// 35 + 3 × 20 = 95 seconds and a level 1 hero 15.
    /// </summary>
    public float maxTimeToRevive = 45f;

    /// <summary>
    /// Template label cloned by showQuestText. It is found by name on first use.
    /// </summary>
    public GameObject AnimatedText = null;

    /// <summary>
    /// Per-level increments that SetLevel adds to the base values below, each product truncated to
    /// an integer first. Only BuildRandomQuest assigns them, and each of its branches sets just the
    /// ones it needs.
    /// </summary>
    public float dpsMinAdd;
    public float dpsMaxAdd;
    public float recStrAdd;
    public float recSpdAdd;
    public float recWitAdd;
    public float goldAdd;
    public float prestigeAdd;
    public float xpAdd;

    /// <summary>
    /// Level-zero values captured at the end of BuildRandomQuest from the built legs and rewards.
    /// SetLevel starts from these on every call, so repeated calls do not stack.
    /// </summary>
    public float baseDpsMin;
    public float baseDpsMax;
    public float baseXpReward;
    public float baseGoldReward;
    public float basePrestigeReward;
    public float baseRecommendedStrAmount;
    public float baseRecommendedSpdAmount;
    public float baseRecommendedWitAmount;
    
    /// <summary>
    /// Set when a completion or an offline run wins treasure. ClickTreasure consumes it.
    /// </summary>
    private bool hasTreasure = false;

    /// <summary>
    /// Negative while idle. It is set to 0 when a damaging leg ends, so Update can send the enemy
    /// animator back to its default state half a second later.
    /// </summary>
    private float enemyAnimationTime = -1f;

    /// <summary>
    /// Every builder sets this to the repeated enemy name.
    /// </summary>
    public string GroupName = string.Empty;
    /// <summary>
    /// Passed to the treasure popup with each chest opened.
    /// </summary>
    private float treasureEquipmentChance = 0.33f;
    
    public bool bossFireWaterUsed = false;
    
    public bool idleQuestFinished = false;

    /// <summary>
    /// Set by BuildArenaQuest from the arena rank.
    /// </summary>
    public Sprite enemyImage;

    /// <summary>
    /// Gold and prestige earned by the last ProcesIdleTime call. The method stores them here and
    /// does not add them to the player's totals.
    /// </summary>
    public IdleNumber idleGold = new IdleNumber(0);
    public IdleNumber idlePrestige = new IdleNumber(0);

    //-----------,  Methods  ,-----------

    public static float questHeroObjectSizeScalar = 1.1f;

    /// <summary>
    /// Names the stat whose damaging legs take the most base time. It sums baseTimeToComplete over
    /// each leg with dpsMin or dpsMax of at least 1, and any PrimaryStat other than Strength or
    /// Speed counts as Wits. Travel and search legs carry no damage outside Icy Crags, so an arena
    /// quest counts only its battle: rank 2, a Wits fight, returns Wits. A quest with no damaging
    /// legs returns Strength.
    /// </summary>
    public string CombatStat()
	{
		float str = 0f;
		float spd = 0f;
		float wit = 0f;

		foreach(QuestSegment seg in qSegments)
		{
			if(seg.dpsMax.IsGreaterThanOrEqualTo(new IdleNumber(1)) || seg.dpsMin.IsGreaterThanOrEqualTo(new IdleNumber(1)))
			{
				if(seg.PrimaryStat == "Strength")
				{
					str += seg.baseTimeToComplete;
				}
				else if(seg.PrimaryStat == "Speed")
				{
					spd += seg.baseTimeToComplete;
				}
				else
				{
					wit += seg.baseTimeToComplete;
				}
			}
		}

		// The comparisons use >=, so equal totals resolve in the order Strength, then Speed, then
		// Wits.
		if(str >= spd && str >= wit)
		{
			return "Strength";
		}
		else if(spd >= str && spd >= wit)
		{
			return "Speed";
		}
		else
		{
			return "Wits";
		}
	}

	/// <summary>
	/// Same tally as CombatStat, but over every leg except the starting travel, so the search leg's
	/// Wits time counts even though it deals no damage. For Paw Patrol at base times, search adds 9
	/// seconds of Wits and ten battles add 70 seconds of Strength, so the result is Strength.
	/// </summary>
	public string HighestPercentageNonTravelStat()
	{
		float str = 0f;
		float spd = 0f;
		float wit = 0f;

		foreach(QuestSegment seg in qSegments)
		{
			if(seg.startingTravel == false)
			{
				if(seg.PrimaryStat == "Strength")
				{
					str += seg.baseTimeToComplete;
				}
				else if(seg.PrimaryStat == "Speed")
				{
					spd += seg.baseTimeToComplete;
				}
				else
				{
					wit += seg.baseTimeToComplete;
				}
			}
		}

		if(str >= spd && str >= wit)
		{
			return "Strength";
		}
		else if(spd >= str && spd >= wit)
		{
			return "Speed";
		}
		else
		{
			return "Wits";
		}
	}

	/// <summary>
	/// Opens the quest details popup for this quest unless that popup or a hero popup is already
	/// open. The popup is centred on MainGameCanvas and given this GameObject. Setting PopupOpen
	/// afterwards blocks a second popup until something clears the flag.
	/// </summary>
	public void QuestClick()
	{
		if(!QuestPopupScript.PopupOpen && !HeroObject.popupOpen)
		{
			SoundEffects.PlayOpenThing();

			GameObject QuestPopupObject = (GameObject)Instantiate(Resources.Load("QuestPopupPrefab"));
			QuestPopupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
			QuestPopupObject.transform.localPosition = new Vector2(0, 0);
			QuestPopupScript QPS = QuestPopupObject.transform.GetComponent<QuestPopupScript>();

			QPS.SetData(this.gameObject, null, -1);

			QuestPopupScript.PopupOpen = true;
		}
	}

    /// <summary>
    /// Builds a three-leg arena fight for a rank: 30 seconds of travel, 5 seconds entering, and one
    /// battle whose length, damage, XP and recommended stats grow with rank. The enemy name and
    /// battle stat cycle every ten ranks, and after rank 10 a +N suffix comes from rank / 10. Gold,
    /// prestige and treasure chance are zeroed, so a completion pays none of them through this
    /// quest.
    /// </summary>
    public void BuildArenaQuest(int rank)
    {
        // IDs come from the shared counter: with HighQuestID at 5, the quest gets 6 and the
        // counter moves to 6.
        QuestID = HighQuestID + 1;
        HighQuestID++;

        // questLevel holds the rank so that UpdateRewardText can pick the arena sprite from it.
        questLevel = rank;

        qSegments = new List<QuestSegment>();

        qSegmentIndex = 0;

        timeSinceStart = 0f;

        QuestDescription = string.Empty;

        // Arena fights cannot roll treasure.
        treasureChance = 0f;
        possibleTreasures = new List<string>();
		
		// Each of these defaults is overwritten further down for every rank.
		float travelTime = 10f;
		float searchTime = 10f;
		string travelDescription = "don't know";
		string battleStat = "Strength";

        Repeatable = false;
		
		float battleDuration = 8f;
		IdleNumber baseDamageMin = new IdleNumber(0);
		IdleNumber baseDamageMax = new IdleNumber(1);
		IdleNumber xpForQuest = new IdleNumber(1);
		float chanceDmgMin= .5f;
		float chanceDmgMax = .5f;
        string enemyName = "the nameless";
        string repeatedEnemyNames = "dunnoes";

        IdleNumber strengthRecAmt = new IdleNumber(0);
        IdleNumber speedRecAmt = new IdleNumber(0);
        IdleNumber witsRecAmt = new IdleNumber(0);

		EndGoldReward = new IdleNumber(0);
        EndPrestigeReward = new IdleNumber(0);

        // Arena travel is fixed at 30 seconds whatever the rank.
        location = "The Arena";
        travelTime = 30f;
        QuestDescription += "Location: The Arena (Travel: 30s)\n";

        searchTime = 5f;
        travelDescription = "Riding to the Arena...";

        // Ranks 1 to 10 have fixed names. The rest of the chain reuses the same ten names with a
        // suffix.
        if (rank == 1)
        {
            enemyName = "Big Chunk";
            battleStat = "Strength";
        }
        else if (rank == 2)
        {
            enemyName = "Merlin";
            battleStat = "Wits";
        }
        else if (rank == 3)
        {
            enemyName = "Purronica";
            battleStat = "Speed";
        }
        else if (rank == 4)
        {
            enemyName = "Thrain";
            battleStat = "Strength";
        }
        else if (rank == 5)
        {
            enemyName = "Pointeara";
            battleStat = "Wits";
        }
        else if (rank == 6)
        {
            enemyName = "Black Widow";
            battleStat = "Speed";
        }
        else if (rank == 7)
        {
            enemyName = "Lancelot";
            battleStat = "Strength";
        }
        else if (rank == 8)
        {
            enemyName = "Rolo II";
            battleStat = "Speed";
        }
        else if (rank == 9)
        {
            enemyName = "Lich Lord II";
            battleStat = "Wits";
        }
        else if (rank == 10)
        {
            enemyName = "Shawnaka II";
            battleStat = "Strength";
        }
        else if (rank % 10 == 1)
        {
            enemyName = "Big Chunk +" + (rank / 10);
            battleStat = "Strength";
        }
        else if (rank % 10 == 2)
        {
            enemyName = "Merlin +" + (rank / 10);
            battleStat = "Wits";
        }
        else if (rank % 10 == 3)
        {
            enemyName = "Purronica +" + (rank / 10);
            battleStat = "Speed";
        }
        else if (rank % 10 == 4)
        {
            enemyName = "Thrain +" + (rank / 10);
            battleStat = "Strength";
        }
        else if (rank % 10 == 5)
        {
            enemyName = "Pointeara +" + (rank / 10);
            battleStat = "Wits";
        }
        else if (rank % 10 == 6)
        {
            enemyName = "Black Widow +" + (rank / 10);
            battleStat = "Speed";
        }
        else if (rank % 10 == 7)
        {
            enemyName = "Lancelot +" + (rank / 10);
            battleStat = "Strength";
        }
        else if (rank % 10 == 8)
        {
            enemyName = "Rolo II +" + (rank / 10);
            battleStat = "Speed";
        }
        else if (rank % 10 == 9)
        {
            enemyName = "Lich Lord II +" + (rank / 10);
            battleStat = "Wits";
        }
		else
		{
			enemyName = "Shawnaka II +" + (rank / 10);
			battleStat = "Strength";
		}

        enemyImage = ArenaScript.enemyImage(rank);

		// XP grows with the square of the rank: rank 3 gives 125000 × 9 = 1,125,000.
		xpForQuest = new IdleNumber(125000 * (Math.Pow(rank, 2)));	

		// For rank 1 this gives minimum damage 300 at a 25% chance per roll, maximum damage 360 at
		// 20%, and a battle of 900 + 120 = 1020 seconds.
		baseDamageMin = new IdleNumber(250 + (rank * 50));
		chanceDmgMin = .25f;
		baseDamageMax = new IdleNumber(300 + (rank * 60));
		chanceDmgMax = .20f;
        battleDuration = 900 + (rank * 120f);

        // All three stats start at 100 per rank, and the branch below raises only the battle stat.
        // Rank 1, a Strength fight, therefore recommends 100 for travel and entry and 400 + 105 =
        // 505 for the battle. When the battle stat is Speed, travel shares the raised value
        // because it uses speedRecAmt; the same holds for Wits and the entry leg.
        speedRecAmt = new IdleNumber(100 * rank);
        witsRecAmt = new IdleNumber(100 * rank);
        strengthRecAmt = new IdleNumber(100 * rank);

        if (battleStat == "Strength")
        {
            strengthRecAmt = new IdleNumber((double)(400 + (rank * 105)));
        }
        else if (battleStat == "Speed")
        {
            speedRecAmt = new IdleNumber((double)(400 + (rank * 105)));
        }
        else
        {
            witsRecAmt = new IdleNumber((double)(400 + (rank * 105)));
        }

        repeatedEnemyNames = enemyName;

        QuestName = "Arena: " + enemyName;

        QuestDescription += "A battle with the gladiator, " + enemyName + "!";

		GroupName = repeatedEnemyNames;

        // For rank 1 the total is 1020 + 30 + 5 = 1055 seconds. The fractions 30/1055 and 5/1055
        // make the legs come back out of QuestSegment as 30, 5 and 1020 seconds.
        baseTotalTimeToComplete = battleDuration + travelTime + searchTime;
        float travelPercentage = travelTime / baseTotalTimeToComplete;
        float searchPercentage = searchTime / baseTotalTimeToComplete;

        // Each stage takes the recommended amount for its stat.
        qSegments.Add(new QuestSegment(travelDescription, baseTotalTimeToComplete, 0f, travelPercentage, "Speed", speedRecAmt, new IdleNumber(0), chanceDmgMax, new IdleNumber(0), chanceDmgMin, true, new IdleNumber(0)));

        // The entry leg runs from the end of travel to the end of the search share. It carries the
        // damage chances but zero damage and XP.
        qSegments.Add(new QuestSegment("Entering the Arena...", baseTotalTimeToComplete, travelPercentage, travelPercentage + searchPercentage, "Wits", witsRecAmt, new IdleNumber(0), chanceDmgMax, new IdleNumber(0), chanceDmgMin, false, new IdleNumber(0)));

        // Picks the recommendation that matches battleStat for the battle leg.
        IdleNumber recStatAmt = strengthRecAmt;
        if(battleStat == "Speed")
        {
            recStatAmt = speedRecAmt;
        }
        else if(battleStat == "Wits")
        {
            recStatAmt = witsRecAmt;
        }

        // This is the only leg with damage and XP, and it ends at fraction 1, so the three legs
        // cover the whole base total.
        qSegments.Add(new QuestSegment("Battling " + enemyName + "!", baseTotalTimeToComplete, travelPercentage + searchPercentage, 1f, battleStat, recStatAmt, baseDamageMax, chanceDmgMax, baseDamageMin, chanceDmgMin, false, xpForQuest));

        currentSegment = qSegments[0];
        UpdateDescription();
        UpdateRewardText();
		// Starting in the camping state means the first frames with a hero heal it to full before
		// the travel leg begins to count.
		camping = true;
    }

    /// <summary>
    /// Builds a boss fight for a boss level in the first or second tavern. It uses fixed travel,
    /// search and battle times, damage, XP and recommended stats per level, then lays out travel,
    /// search and battle legs as the arena builder does. Gold, prestige and treasure are zeroed,
    /// since a boss win pays none of them through this quest. Boss level 8 of the first tavern
    /// splits its battle into three equal parts, each testing a different stat. Levels or tavern
    /// indexes with no branch keep the defaults, including an 8-second battle.
    /// </summary>
    public void BuildBossQuest(int bLevel, int tIndex)
    {
        // A bossLevel above 0 routes this quest through the boss branches of Update, AddTime,
        // SetLevel, UpdateRewardText and ProcesIdleTime.
        bossLevel = bLevel;
        QuestID = HighQuestID + 1;
        HighQuestID++;

        questLevel = bLevel;

        qSegments = new List<QuestSegment>();

        qSegmentIndex = 0;

        timeSinceStart = 0f;

        QuestDescription = string.Empty;

        treasureChance = 0f;
        possibleTreasures = new List<string>();

        float travelTime = 10f;
        float searchTime = 10f;
        string travelDescription = "don't know";
        string battleStat = "Strength";

        Repeatable = false;

        float battleDuration = 8f;
        IdleNumber baseDamageMin = new IdleNumber(0);
        IdleNumber baseDamageMax = new IdleNumber(1);
        IdleNumber xpForQuest = new IdleNumber(1);
        float chanceDmgMin = .5f;
        float chanceDmgMax = .5f;
        string enemyName = "the nameless";
        string repeatedEnemyNames = "dunnoes";

        IdleNumber strengthRecAmt = new IdleNumber(0);
        IdleNumber speedRecAmt = new IdleNumber(0);
        IdleNumber witsRecAmt = new IdleNumber(0);

        EndGoldReward = new IdleNumber(0);
        EndPrestigeReward = new IdleNumber(0);

        // First-tavern bosses, one block per level from 1 to 8. Each block sets the location,
        // times, damage, XP, recommended stats and texts.
        if (tIndex == 1)
        {
            if (bLevel == 1)
            {
                location = "Figaro Forest";
                travelTime = 40f;
                QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";

                searchTime = 30f;
                travelDescription = "Riding to find the bear...";

                enemyName = "Ursa Major";
                repeatedEnemyNames = "Ursa Major";
                battleDuration = 150f;
                baseDamageMin = new IdleNumber(2);
                chanceDmgMin = .25f;
                baseDamageMax = new IdleNumber(5);
                chanceDmgMax = .20f;
                xpForQuest = new IdleNumber(300);

                strengthRecAmt = new IdleNumber(40);
                speedRecAmt = new IdleNumber(20);
                witsRecAmt = new IdleNumber(23);
                QuestName = "Boss: Ursa Major";
                QuestDescription += "The queen bear, Ursa Major, has terrorized these parts for a decade.  We're counting on you to fight back!";
            }

            // Each level is a separate if rather than an else if, but only the block matching
            // bLevel runs.
            if (bLevel == 2)
            {
                location = "the abandoned mines of Dundil";
                searchTime = 180f;
                travelDescription = "Crossing the plains, toward the mines...";
                travelTime = 480;
                QuestDescription += "Location: Abandoned Mines of Dundil (Travel: 8m)\n";

                enemyName = "Rolo, Bandit Boss";
                repeatedEnemyNames = "Rolo, the Bandit Boss";
                battleDuration = 200f;
                baseDamageMin = new IdleNumber(5);
                chanceDmgMin = .23f;
                baseDamageMax = new IdleNumber(10);
                chanceDmgMax = .18f;
                // Boss XP climbs steeply: 300, 3000 and 125000 for the first three levels.
                xpForQuest = new IdleNumber(3000);
                battleStat = "Speed";

                strengthRecAmt = new IdleNumber(60);
                speedRecAmt = new IdleNumber(100);
                witsRecAmt = new IdleNumber(53);
                QuestName = "Boss: Rolo, the Bandit";
                QuestDescription += "The most vile bandit in the realm, Rolo, has been seen hiding out int he caves of Dundil.  End him, so that we may mine once again!";
            }

            if (bLevel == 3)
            {
                location = "Paid Piper Cemetery";
                searchTime = 360f;
                travelDescription = "Riding to the cemetery...";
                travelTime = 30;
                QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";

                enemyName = "Anseros, the Lich King";
                repeatedEnemyNames = "the Lich King";
                battleDuration = 390f;
                baseDamageMin = new IdleNumber(15);
                chanceDmgMin = .25f;
                baseDamageMax = new IdleNumber(30);
                chanceDmgMax = .20f;
                xpForQuest = new IdleNumber(125000);
                battleStat = "Wits";

                strengthRecAmt = new IdleNumber(120);
                speedRecAmt = new IdleNumber(120);
                witsRecAmt = new IdleNumber(250);
                QuestName = "Boss: Anseros, Lich King";
                QuestDescription += "The famed guild, Figaro, once slew a mighty sorceror named Anseros.  So great was his power, that he has returned to this realm as an undead lich.  Put a stop to him!";
            }

            if (bLevel == 4)
            {
                travelTime = 420f;
                QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";

                searchTime = 60f;
                location = "Barbaric Plains";
                travelDescription = "Journeying across the plains...";

                enemyName = "the Ogre Lord";
                repeatedEnemyNames = "the Ogre Lord";
                battleDuration = 600f;
                baseDamageMin = new IdleNumber(40);
                chanceDmgMin = .25f;
                baseDamageMax = new IdleNumber(70);
                chanceDmgMax = .20f;
                xpForQuest = new IdleNumber(125000);
                // XP is built up by repeated multiplication: 125000 × 25 = 3,125,000 here, and
                // each further × 10 in the later levels adds a digit.
                xpForQuest.MultiplyBy(25f);
                battleStat = "Strength";

                strengthRecAmt = new IdleNumber(450);
                speedRecAmt = new IdleNumber(300);
                witsRecAmt = new IdleNumber(10);
                QuestName = "Boss: The Ogre Lord";
                QuestDescription += "He's not the brightest, but MAN is he big!  It's time to take on the daddy of the ogres, before he repopulates their horrible race.";
            }

            if (bLevel == 5)
            {
                location = "Figaro Forest";
                travelTime = 40f;
                QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";

                searchTime = 600f;
                travelDescription = "Riding to find the cyclops...";

                enemyName = "Polyphemus";
                repeatedEnemyNames = "the cyclops";
                battleDuration = 900f;
                baseDamageMin = new IdleNumber(100);
                chanceDmgMin = .25f;
                baseDamageMax = new IdleNumber(150);
                chanceDmgMax = .20f;
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Wits";

                // Strength keeps its default of 0 here, and Wits ends at 300 + 200 = 500.
                speedRecAmt = new IdleNumber(300);
                witsRecAmt = new IdleNumber(300);
                witsRecAmt.AddNumber(200);
                QuestName = "Boss: Polyphemus";
                QuestDescription += "The great cyclophs, Polyphemus, is too mighty for braun, alone.  You must outsmart him, to survive.";
            }

            if (bLevel == 6)
            {
                location = "Mount Killi";
                travelTime = 1260f;
                QuestDescription += "Location: Mount Killi (Travel: 21m)\n";

                searchTime = 600f;
                travelDescription = "Venturing into the volcano...";

                enemyName = "Lava Beast";
                repeatedEnemyNames = "the lava beast";
                battleDuration = 1200f;
                baseDamageMin = new IdleNumber(190);
                chanceDmgMin = .23f;
                baseDamageMax = new IdleNumber(280);
                chanceDmgMax = .18f;
                // 125000 × 25 × 10 × 10 = 312,500,000 XP.
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Strength";

                speedRecAmt = new IdleNumber(400);
                witsRecAmt = new IdleNumber(400);
                // Strength, the battle stat, ends at 400 + 260 = 660, while the other two stay at
                // 400.
                strengthRecAmt = new IdleNumber(400);
                strengthRecAmt.AddNumber(260);
                QuestName = "Boss: Lava Beast";
                QuestDescription += "The volcano of Mount Killi has been erupting irregularly...  Someone must go investigate!";
            }
            
            if (bLevel == 7)
            {
                location = "Mount Killi";
                travelTime = 1260f;
                QuestDescription += "Location: Mount Killi (Travel: 21m)\n";

                searchTime = 600f;
                travelDescription = "Venturing into the volcano...";

                enemyName = "Killi's Dragon";
                repeatedEnemyNames = "Killi's Dragon";
                battleDuration = 1600f;
                baseDamageMin = new IdleNumber(33);
                chanceDmgMin = 90f;
                baseDamageMax = new IdleNumber(430);
                chanceDmgMax = .19f;
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Speed";

                speedRecAmt = new IdleNumber(450);
                witsRecAmt = new IdleNumber(450);
                strengthRecAmt = new IdleNumber(450);
                speedRecAmt.AddNumber(450);
                QuestName = "Boss: Killi's Dragon";
                QuestDescription += "Trouble is erupting at Mt. Killi, one more time.  This time, it's an ancient dragon.  Good luck!";
            }

            // The final first-tavern boss. Its battle is split into three parts further down, so
            // the battleStat set here only labels the first part.
            if(bLevel == 8)
            {
                location = "around the corner";
                travelTime = 5f;
                QuestDescription += "Location: Around the Corner (Travel: 5s)\n";

                searchTime = 30f;
                travelDescription = "Facing the great demon...";

                enemyName = "Shawnaka";
                repeatedEnemyNames = "Shawnaka";
                battleDuration = 900f;
                baseDamageMin = new IdleNumber(500);
                chanceDmgMin = .25f;
                baseDamageMax = new IdleNumber(675);
                chanceDmgMax = .20f;
                // The six further × 10 steps after × 25 give 3,125,000 × 10⁶ = 3,125,000,000,000
                // XP.
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Wits";

                speedRecAmt = new IdleNumber(800);
                witsRecAmt = new IdleNumber(800);
                strengthRecAmt = new IdleNumber(800);
                QuestName = "Boss: Shawnaka";
                QuestDescription += "Our guild village is under siege!!  The great demon, Shawnaka, has finally arrived.  Defeat him, and claim victory for all of mankind!";
            }
        }
        else if(tIndex == 2)
        {
            // Marks the quest for the second town, so boss sprites, the beaten record and the
            // quest counter use the second set.
            town2Quest = true;

            // Second-tavern bosses 1 to 5. The later checks read bossLevel, which was set from
            // bLevel at the top, so they test the same value.
            if (bLevel == 1)
            {
                location = "Icy Crags";
                travelTime = 180f;
                QuestDescription += "Location: Icy Crags (Travel: 3m)\n";

                travelDescription = "Venturing toward the Ice Serpent's lair...";
                searchTime = 600f;

                enemyName = "the Ice Serpent";
                repeatedEnemyNames = "the ice serpent";
                battleDuration = 1300f;
                baseDamageMin = new IdleNumber(185);
                chanceDmgMin = .22f;
                baseDamageMax = new IdleNumber(300);
                chanceDmgMax = .18f;
                // Starts from 135000 instead of 125000: 135000 × 25 × 10 × 10 = 337,500,000.
                xpForQuest = new IdleNumber(135000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Speed";

                speedRecAmt = new IdleNumber(400);
                witsRecAmt = new IdleNumber(400);
                strengthRecAmt = new IdleNumber(400);
                speedRecAmt.AddNumber(295);
                QuestName = "Boss: The Ice Serpent";
                QuestDescription += "A new land, a new threat.  This Ice Serpent has kept the locals from fishing in the crags for a decade.";
            }   
            else if(bossLevel == 2)
            {
                location = "Battle-scarred Meadows";
                travelTime = 600f;
                QuestDescription += "Location: Battle-scarred Meadows (Travel: 10m)\n";

                battleDuration = 1600f;
                searchTime = 720f;
                baseDamageMin = new IdleNumber(33);
                chanceDmgMin = 90f;
                baseDamageMax = new IdleNumber(430);
                chanceDmgMax = .19f;
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Strength";

                speedRecAmt = new IdleNumber(450);
                witsRecAmt = new IdleNumber(450);
                strengthRecAmt = new IdleNumber(450);
                strengthRecAmt.AddNumber(450);
                travelDescription = "Seeking out Vlad...";
                enemyName = "Vlad, Scourge of the West";
                repeatedEnemyNames = "Vlad";
                QuestName = "Boss: Vlad, Scourge of the West";
                QuestDescription += "Terrorizing farms and villages for quite some time, the moment has come for someone to face the terrible Vlad.";
            }
            else if (bossLevel == 3)
            {
                location = "The Sands of Vukera";
                travelTime = 1200f;
                QuestDescription += "Location: Sands of Vukera (Travel: 20m)\n";

                battleDuration = 1500f;
                searchTime = 900f;
                baseDamageMin = new IdleNumber(520);
                chanceDmgMin = .23f;
                baseDamageMax = new IdleNumber(675);
                chanceDmgMax = .19f;
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Speed";

                speedRecAmt = new IdleNumber(650);
                witsRecAmt = new IdleNumber(650);
                strengthRecAmt = new IdleNumber(650);
                speedRecAmt.AddNumber(600);
                travelDescription = "Finding the giant scorpion...";
                enemyName = "the Scorpion King";
                repeatedEnemyNames = "the Scorpion King";
                QuestName = "Boss: The Scorpion King";
                QuestDescription += "Known only as the 'Scorpion King', this beast has claimed more victims than can be counted.";
            }
            else if (bossLevel == 4)
            {
                location = "Vukeran Pyramids";
                travelTime = 1380f;
                QuestDescription += "Location: Vukeran Pyramids (Travel: 23m)\n";

                searchTime = 920f;
                battleDuration = 1700f;
                baseDamageMin = new IdleNumber(620);
                chanceDmgMin = .23f;
                baseDamageMax = new IdleNumber(875);
                chanceDmgMax = .19f;
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Wits";

                speedRecAmt = new IdleNumber(800);
                witsRecAmt = new IdleNumber(800);
                strengthRecAmt = new IdleNumber(800);
                witsRecAmt.AddNumber(800);
                travelDescription = "Searching for the Sand Lich...";
                enemyName = "the Sand Lich";
                repeatedEnemyNames = "the Sand Lich";
                QuestName = "Boss: Sand Lich";
                QuestDescription += "A mighty undead wizard guards the power of the ancient kings.  Is someone strong enough, now, to claim it?";
            }
            else if (bossLevel == 5)
            {
                location = "The Lost Castle";
                travelTime = 2700f;
                QuestDescription += "Location: The Lost Castle (Travel: 45m)\n";

                searchTime = 720f;
                battleDuration = 1800f;
                baseDamageMin = new IdleNumber(620);
                chanceDmgMin = .23f;
                baseDamageMax = new IdleNumber(975);
                chanceDmgMax = .19f;
                xpForQuest = new IdleNumber(125000);
                xpForQuest.MultiplyBy(25f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                xpForQuest.MultiplyBy(10f);
                battleStat = "Strength";

                speedRecAmt = new IdleNumber(1000);
                witsRecAmt = new IdleNumber(1000);
                strengthRecAmt = new IdleNumber(1000);
                strengthRecAmt.AddNumber(1000);
                travelDescription = "Infiltrating the castle...";
                enemyName = "Roland, the Fallen King";
                repeatedEnemyNames = "Roland";
                QuestName = "Boss: Roland, the Fallen King";
                QuestDescription += "Jealous of your might and prestige, the King, himself, would lay your efforts to rest.";
            }
        }

        // GroupName takes the repeated enemy name, as in the other builders.
        GroupName = repeatedEnemyNames;

        // For Ursa Major the total is 150 + 40 + 30 = 220 seconds, so travel is 40/220 of it and
        // search 30/220.
        baseTotalTimeToComplete = battleDuration + travelTime + searchTime;
        float travelPercentage = travelTime / baseTotalTimeToComplete;
        float searchPercentage = searchTime / baseTotalTimeToComplete;

        qSegments.Add(new QuestSegment(travelDescription, baseTotalTimeToComplete, 0f, travelPercentage, "Speed", speedRecAmt, new IdleNumber(0), chanceDmgMax, new IdleNumber(0), chanceDmgMin, true, new IdleNumber(0)));

        // The search leg is named after the repeated enemy name, for example Searching for Ursa
        // Major...
        qSegments.Add(new QuestSegment("Searching for " + repeatedEnemyNames + "...", baseTotalTimeToComplete, travelPercentage, travelPercentage + searchPercentage, "Wits", witsRecAmt, new IdleNumber(0), chanceDmgMax, new IdleNumber(0), chanceDmgMin, false, new IdleNumber(0)));

        IdleNumber recStatAmt = strengthRecAmt;
        if (battleStat == "Speed")
        {
            recStatAmt = speedRecAmt;
        }
        else if (battleStat == "Wits")
        {
            recStatAmt = witsRecAmt;
        }
        
        // For the final first-tavern boss, the battle share (1 − travel − search) is cut into
        // three equal parts using Wits, then Speed, then Strength. With 5 seconds of travel, 30 of
        // search and 900 of battle, each part runs about 300 seconds and needs 800 of its stat.
        if (bossLevel == 8)
        {
            for (int i = 0; i < 3; i++)
            {
                // Each part starts from Wits and is overridden for parts 2 and 3. battleStat and
                // enemyName stay at their last values after the loop.
                recStatAmt = witsRecAmt;
                if(i == 1)
                {
                    recStatAmt = speedRecAmt;
                    battleStat = "Speed";
                    enemyName = "Shawnaka, pt. 2";
                }
                else if(i==2)
                {
                    recStatAmt = strengthRecAmt;
                    battleStat = "Strength";
                    enemyName = "Shawnaka, pt. 3";
                }

                // Part i spans from travel + search + i/3 of the battle share to travel + search +
                // (i + 1)/3 of it, so the last part ends exactly at fraction 1.
                qSegments.Add(new QuestSegment("Battling " + enemyName + "!", baseTotalTimeToComplete, travelPercentage + searchPercentage + i * (1f - travelPercentage - searchPercentage) / 3f, travelPercentage + searchPercentage + (i + 1) * (1f - travelPercentage - searchPercentage) / 3f, battleStat, recStatAmt, baseDamageMax, chanceDmgMax, baseDamageMin, chanceDmgMin, false, xpForQuest));
            }
        }
        else
        {
            // Every other boss has a single battle leg ending at fraction 1.
            qSegments.Add(new QuestSegment("Battling " + enemyName + "!", baseTotalTimeToComplete, travelPercentage + searchPercentage, 1f, battleStat, recStatAmt, baseDamageMax, chanceDmgMax, baseDamageMin, chanceDmgMin, false, xpForQuest));
        }

        // As with the arena, the quest starts on the travel leg in the camping state.
        currentSegment = qSegments[0];
        UpdateDescription();
        UpdateRewardText();
        camping = true;
    }

    /// <summary>
    /// Builds a repeatable quest for a tavern and tier by drawing a location and then an enemy type
    /// at random. A non-negative _locationIndex or _questIndex replaces some of those draws. Each
    /// enemy block sets times, damage, level-zero rewards, per-level increments, the treasure list
    /// and texts. A quest whose name is already used by a quest in either list is discarded and
    /// rebuilt with a random tier up to this one. The battle share is then cut into goalCount equal
    /// legs, the base values are saved, and SetLevel(1) applies the first level.
    /// </summary>
    public void BuildRandomQuest(int tavernIndex, int tier, int _locationIndex, int _questIndex)
    {
        // In tiers 1 to 4, index 1 takes the first-town blocks and any other value the second-town
        // ones. Other tiers ignore it when choosing, but an index of 2 still raises the
        // recommended stats below.
        if (tavernIndex == 2)
        {
            town2Quest = true;
        }

        Tier = tier;
        QuestID = HighQuestID + 1;
        HighQuestID++;

        questLevel = 1;

        qSegments = new List<QuestSegment>();

        qSegmentIndex = 0;

        timeSinceStart = 0f;

        QuestDescription = string.Empty;

        // Each completion has a 4% base chance of treasure before the class and milestone
        // adjustments in Update.
        treasureChance = 0.04f;
        possibleTreasures = new List<string>();

        float travelTime = 10f;
        float searchTime = 10f;
        string travelDescription = "don't know";
        string battleStat = "Strength";

        // Repeatable quests loop back to the search leg on completion and climb one level.
        Repeatable = true;
        // Number of battle legs. Blocks that fight a single large enemy set it to 1, and swarms
        // set it as high as 100.
        int goalCount = 10;

        float battleDuration = 8f;
        IdleNumber baseDamageMin = new IdleNumber(0);
        IdleNumber baseDamageMax = new IdleNumber(1);
        IdleNumber xpForQuest = new IdleNumber(1);
        float chanceDmgMin = .5f;
        float chanceDmgMax = .5f;
        string enemyName = "the nameless";
        string repeatedEnemyNames = "dunnoes";

        QuestSegment SpecialSegment = null;

        // Tier 1 holds the only blocks that honour _questIndex. In the first town both overrides
        // apply, and in the second only the location one does.
        if (tier == 1)
        {
            if (tavernIndex == 1)
            {
                // Each of the draw's values 0, 1 and 2 selects one location. A non-negative
                // _locationIndex replaces the draw, and a value above 2 selects none here.
                int rand = PlayerData.Rand.Next(3);
                if (_locationIndex >= 0)
                {
                    rand = _locationIndex;
                }

                if (rand == 0)
                {
                    location = "Figaro Forest";
                    travelTime = 40f;
                    QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";
                }
                else if(rand == 1)
                {
                    location = "Paid Piper Cemetery";
                    travelTime = 30f;
                    QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";
                }
                else if(rand == 2)
                {
                    location = "around the corner";
                    travelTime = 5f;
                    QuestDescription += "Location: Around the Corner (Travel: 5s)\n";
                }

                // The enemy block is chosen by comparing the location string set just above.
                if (location == "around the corner")
                {
                    searchTime = 9f;
                    travelDescription = "Heading around the corner...";

                    // A second draw picks the enemy. A non-negative _questIndex replaces it, and
                    // any value other than 0 or 1 lands in the last block.
                    rand = PlayerData.Rand.Next(3);
                    if (_questIndex >= 0)
                    {
                        rand = _questIndex;
                    }

                    if (rand == 0)
                    {
                        enemyName = "a wild dog";
                        repeatedEnemyNames = "a pack of wild dogs";
                        battleDuration = 7f;
                        baseDamageMin = new IdleNumber(0);
                        chanceDmgMin = .20f;
                        baseDamageMax = new IdleNumber(2);
                        chanceDmgMax = .15f;
                        xpForQuest = new IdleNumber(3);

                        // These are level-zero rewards. SetLevel adds the truncated goldAdd ×
                        // level and prestigeAdd × level to them, so at level 10 this pays 7 + 4 =
                        // 11 gold and 3 + 2 = 5 prestige before bonuses.
                        EndGoldReward = new IdleNumber(7);
                        EndPrestigeReward = new IdleNumber(3);

                        dpsMinAdd = .3f;
                        dpsMaxAdd = .33f;
                        xpAdd = .25f;
                        goldAdd = .4f;
                        prestigeAdd = .25f;
                        recStrAdd = 1.7f;

                        // Duplicates weight the draw: Pep Potion and Health Potion are each two of
                        // the six entries, so each comes up a third of the time.
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "Paw Patrol";
                        QuestDescription += "Wild dogs have been attacking the local townsfolk.  Help take care of the problem, and a few coins will be tossed your way.";
                    }
                    else if (rand == 1)
                    {
                        enemyName = "a street rat";
                        repeatedEnemyNames = "a nest of rats";
                        battleDuration = 5f;
                        baseDamageMin = new IdleNumber(0);
                        chanceDmgMin = .10f;
                        baseDamageMax = new IdleNumber(1);
                        chanceDmgMax = .28f;
                        xpForQuest = new IdleNumber(2);

                        EndGoldReward = new IdleNumber(6);
                        EndPrestigeReward = new IdleNumber(3);

                        dpsMinAdd = .25f;
                        dpsMaxAdd = .29f;
                        xpAdd = .22f;
                        goldAdd = .35f;
                        prestigeAdd = .22f;
                        recStrAdd = 1.25f;

                        possibleTreasures.Add("Health Potion");

                        QuestName = "Extermination";
                        QuestDescription += "The streets are infested with rats!  Please, someone put a dent in their numbers!";
                    }
                    else
                    {
                        enemyName = "a punk kid";
                        repeatedEnemyNames = "a gang of kids";
                        battleDuration = 5f;
                        baseDamageMin = new IdleNumber(0);
                        chanceDmgMin = .15f;
                        baseDamageMax = new IdleNumber(1);
                        chanceDmgMax = .33f;
                        xpForQuest = new IdleNumber(3);

                        EndGoldReward = new IdleNumber(6);
                        EndPrestigeReward = new IdleNumber(4);

                        dpsMinAdd = .29f;
                        dpsMaxAdd = .33f;
                        xpAdd = .26f;
                        goldAdd = .4f;
                        prestigeAdd = .3f;
                        recSpdAdd = 1.4f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Skill Potion");

                        QuestName = "Cleaning the Streets";
                        QuestDescription += "A gang of punk kids keeps trashing the tavern, during the day.  Just go catch them, and teach them some manners.";
                    }
                }
                else if (location == "Paid Piper Cemetery")
                {
                    searchTime = 8f;
                    travelDescription = "Riding to the cemetery...";

                    rand = PlayerData.Rand.Next(2);
                    if (_questIndex >= 0)
                    {
                        rand = _questIndex;
                    }

                    if (rand == 0)
                    {
                        enemyName = "an infant zombie";
                        repeatedEnemyNames = "baby zombies";
                        battleDuration = 6f;
                        baseDamageMin = new IdleNumber(2);
                        chanceDmgMin = .08f;
                        baseDamageMax = new IdleNumber(3);
                        chanceDmgMax = .19f;
                        xpForQuest = new IdleNumber(3);

                        EndGoldReward = new IdleNumber(4);
                        EndPrestigeReward = new IdleNumber(5);

                        dpsMinAdd = .35f;
                        dpsMaxAdd = .45f;
                        xpAdd = .3f;
                        goldAdd = .3f;
                        prestigeAdd = .4f;
                        recStrAdd = 1.4f;

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "Zombie Nanny";
                        QuestDescription += "Somehow, the zombies appear to be... breeding.  Go help take care of the young ones, before they grow into bigger problems.";
                    }
                    else
                    {
                        enemyName = "a harmless ghost";
                        repeatedEnemyNames = "annoying ghosts";
                        battleDuration = 5f;
                        baseDamageMin = new IdleNumber(0);
                        chanceDmgMin = .12f;
                        baseDamageMax = new IdleNumber(1);
                        chanceDmgMax = .30f;
                        xpForQuest = new IdleNumber(3);

                        EndGoldReward = new IdleNumber(6);
                        EndPrestigeReward = new IdleNumber(3);

                        dpsMinAdd = .29f;
                        dpsMaxAdd = .33f;
                        xpAdd = .26f;
                        goldAdd = .42f;
                        prestigeAdd = .3f;
                        recWitAdd = 1.4f;
                        battleStat = "Wits";

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "Easy Exorcism";
                        QuestDescription += "The cemetery is infested with harmless, but annoying ghosts.  Someone should chase some of them off...";
                    }
                }
                else if (location == "Figaro Forest")
                {
                    travelDescription = "Riding into the trees...";
                    recSpdAdd = 15f;

                    rand = PlayerData.Rand.Next(2);
                    if (_questIndex >= 0)
                    {
                        rand = _questIndex;
                    }

                    if (rand == 0)
                    {
                        enemyName = "a rabid squirrel";
                        repeatedEnemyNames = "a gang of squirrels";
                        searchTime = 22f;
                        battleDuration = 4f;
                        baseDamageMin = new IdleNumber(0);
                        chanceDmgMin = .20f;
                        baseDamageMax = new IdleNumber(1);
                        chanceDmgMax = .40f;
                        xpForQuest = new IdleNumber(3);

                        EndGoldReward = new IdleNumber(5);
                        EndPrestigeReward = new IdleNumber(1);

                        dpsMinAdd = .25f;
                        dpsMaxAdd = .30f;
                        xpAdd = .26f;
                        goldAdd = .4f;
                        prestigeAdd = .2f;
                        recSpdAdd = 1.4f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "Pesky Squirrels";
                        QuestDescription += "The forest squirrels have started turning aggressive!  We need to take care of them before they take over the hunting grounds.";
                    }
                    else
                    {
                        enemyName = "a wolf pup";
                        repeatedEnemyNames = "some young wolves";
                        searchTime = 14f;
                        battleDuration = 5f;
                        baseDamageMin = new IdleNumber(1);
                        chanceDmgMin = .17f;
                        baseDamageMax = new IdleNumber(2);
                        chanceDmgMax = .37f;
                        xpForQuest = new IdleNumber(3);

                        EndGoldReward = new IdleNumber(7);
                        EndPrestigeReward = new IdleNumber(4);

                        dpsMinAdd = .35f;
                        dpsMaxAdd = .40f;
                        xpAdd = .35f;
                        goldAdd = .43f;
                        prestigeAdd = .3f;
                        recSpdAdd = 1.5f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");

                        QuestName = "Control the Litter";
                        QuestDescription += "The forest wolves are multiplying like crazy!  Go take care of some of the weaker ones, before it's too late.";
                    }
                }
            }
            else
            {
                // A draw over a single value, so 0 selects the only location here. A non-negative
                // _locationIndex replaces the draw.
                int rand = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    rand = _locationIndex;
                }

                if (rand == 0)
                {
                    location = "Icy Crags";
                    travelTime = 180f;
                    QuestDescription += "Location: Icy Crags (Travel: 3m)\n";
                }

                if (location == "Icy Crags")
                {
                    travelDescription = "Climbing through freezing ice...";

                    // _questIndex does not replace this draw. The five values select five enemies,
                    // with the last reached through the final else.
                    rand = PlayerData.Rand.Next(5);
                    
                    if (rand == 0)
                    {
                        enemyName = "a tundra troll";
                        repeatedEnemyNames = "a pack of tundra trolls";
                        battleDuration = 30f;
                        // Ten 30-second fights after 90 seconds of searching and 180 of travel
                        // give a base total of 300 + 90 + 180 = 570 seconds.
                        goalCount = 10;
                        searchTime = 90f;
                        baseDamageMin = new IdleNumber(15);
                        chanceDmgMin = .2f;
                        baseDamageMax = new IdleNumber(30);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(2500);

                        // Second-town rewards start far higher, and so do the per-level additions:
                        // a goldAdd of 36000 makes level 10 pay 375000 + 360000 = 735000 gold
                        // before bonuses.
                        EndGoldReward = new IdleNumber(375000d);
                        EndPrestigeReward = new IdleNumber(180000d);

                        dpsMinAdd = 3f;
                        dpsMaxAdd = 4f;
                        xpAdd = 350f;
                        goldAdd = 36000f;
                        prestigeAdd = 17500f;
                        recStrAdd = 6f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");

                        QuestName = "We've Been Trolled!";
                        QuestDescription += "Until you've lived the mountain life, you know nothing of trolling.  Please, someone put a stop to it!";
                    }
                    else if (rand == 1)
                    {
                        enemyName = "a frost viper";
                        repeatedEnemyNames = "a nest of frost vipers";
                        battleDuration = 25f;
                        goalCount = 10;
                        searchTime = 120f;
                        baseDamageMin = new IdleNumber(7);
                        chanceDmgMin = .2f;
                        baseDamageMax = new IdleNumber(42);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(2500);

                        EndGoldReward = new IdleNumber(350000d);
                        EndPrestigeReward = new IdleNumber(200000d);

                        dpsMinAdd = 3f;
                        dpsMaxAdd = 4f;
                        xpAdd = 350f;
                        goldAdd = 35000f;
                        prestigeAdd = 19000f;
                        recSpdAdd = 6f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Time Charm");

                        QuestName = "Shivering Serpents";
                        QuestDescription += "The only thing worse than a hole in your boot is a snake in it.  We're paying for people to take out frost vipers.";
                    }
                    else if (rand == 2)
                    {
                        enemyName = "a demon goat";
                        repeatedEnemyNames = "a herd of demon goats";
                        battleDuration = 45f;
                        goalCount = 6;
                        searchTime = 90f;
                        baseDamageMin = new IdleNumber(15);
                        chanceDmgMin = .2f;
                        baseDamageMax = new IdleNumber(30);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(2500);

                        EndGoldReward = new IdleNumber(250000d);
                        EndPrestigeReward = new IdleNumber(240000d);

                        dpsMinAdd = 3f;
                        dpsMaxAdd = 4f;
                        xpAdd = 350f;
                        goldAdd = 29000f;
                        prestigeAdd = 19000f;
                        recSpdAdd = 6f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");

                        QuestName = "Tainted Goats";
                        QuestDescription += "Our goat herds are normally docile and friendly.  Now, they've murder in their eyes.  Please help!";
                    }
                    else if (rand == 3)
                    {
                        enemyName = "an ice hawk";
                        repeatedEnemyNames = "a flock of ice hawks";
                        battleDuration = 30f;
                        goalCount = 10;
                        searchTime = 90f;
                        baseDamageMin = new IdleNumber(15);
                        chanceDmgMin = .2f;
                        baseDamageMax = new IdleNumber(30);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(2500);

                        EndGoldReward = new IdleNumber(550000d);
                        EndPrestigeReward = new IdleNumber(100000d);

                        dpsMinAdd = 3f;
                        dpsMaxAdd = 4f;
                        xpAdd = 350f;
                        goldAdd = 45000f;
                        prestigeAdd = 10000f;
                        recWitAdd = 6f;
                        battleStat = "Wits";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");

                        QuestName = "Cold Weather Feathers";
                        QuestDescription += "The hawks that fly in the area are dangerous, but their feathers are very valuable.  I'll pay handsomely for them!";
                    }
                    else
                    {
                        enemyName = "a frost hound";
                        repeatedEnemyNames = "a pack of frost hounds";
                        battleDuration = 30f;
                        goalCount = 10;
                        searchTime = 90f;
                        baseDamageMin = new IdleNumber(15);
                        chanceDmgMin = .2f;
                        baseDamageMax = new IdleNumber(30);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(2500);

                        EndGoldReward = new IdleNumber(337000d);
                        EndPrestigeReward = new IdleNumber(215000d);

                        dpsMinAdd = 3f;
                        dpsMaxAdd = 4f;
                        xpAdd = 350f;
                        goldAdd = 34000f;
                        prestigeAdd = 19500f;
                        recWitAdd = 6f;
                        battleStat = "Wits";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");

                        QuestName = "Hush Puppies";
                        QuestDescription += "Ice hounds are notoriously clever.  Some have started attacking village folk, and howl incessantly.  Someone silence them for good!";
                    }
                }
            }
        }
        else if (tier == 2)
        {
            // Tier 2 in the first town draws both location and enemy with no override.
            if (tavernIndex == 1)
            {
                int rand = PlayerData.Rand.Next(3);

                if (rand == 0)
                {
                    location = "Figaro Forest";
                    travelTime = 40f;
                    QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";
                }
                else if (rand == 1)
                {
                    location = "the abandoned mines of Dundil";
                    travelTime = 480f;
                    QuestDescription += "Location: Abandoned Mines of Dundil (Travel: 8m)\n";
                }
                else if (rand == 2)
                {
                    location = "Lake Loguna";
                    travelTime = 180;
                    QuestDescription += "Location: Lake Loguna (Travel: 3m)\n";
                }

                if (location == "Figaro Forest")
                {
                    searchTime = 15f;
                    travelDescription = "Riding into the trees...";

                    rand = PlayerData.Rand.Next(2);
                    if (rand == 0)
                    {
                        enemyName = "a bear cub";
                        repeatedEnemyNames = "a sleuth of bear cubs";
                        battleDuration = 6f;
                        baseDamageMin = new IdleNumber(2);
                        chanceDmgMin = .15f;
                        baseDamageMax = new IdleNumber(4);
                        chanceDmgMax = .33f;
                        xpForQuest = new IdleNumber(15);

                        EndGoldReward = new IdleNumber(59);
                        EndPrestigeReward = new IdleNumber(40);

                        dpsMinAdd = .5f;
                        dpsMaxAdd = .85f;
                        xpAdd = .85f;
                        goldAdd = 5f;
                        prestigeAdd = 3f;
                        recStrAdd = 2.2f;
                        battleStat = "Strength";
                        
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Skill Potion");

                        QuestName = "Can't Bear to Watch";
                        QuestDescription += "A monstrous bear, Ursa Minor, and her cubs have begun slaying hunters in our forest.  Please, somebody help!";
                    }
                    else
                    {
                        enemyName = "a lowly bandit";
                        repeatedEnemyNames = "a gang of bandits";
                        battleDuration = 5f;
                        baseDamageMin = new IdleNumber(2);
                        chanceDmgMin = .18f;
                        baseDamageMax = new IdleNumber(3);
                        chanceDmgMax = .39f;
                        xpForQuest = new IdleNumber(12);

                        EndGoldReward = new IdleNumber(56);
                        EndPrestigeReward = new IdleNumber(35);

                        dpsMinAdd = .4f;
                        dpsMaxAdd = .8f;
                        xpAdd = .75f;
                        goldAdd = 4f;
                        prestigeAdd = 3f;
                        recSpdAdd = 2.1f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "Bandit Patrol";
                        QuestDescription += "Bandits are hiding throughout the forests, waiting to rob travelers.  Help rid us of them for pay.";
                    }
                }
                else if (location == "the abandoned mines of Dundil")
                {
                    searchTime = 60f;
                    travelDescription = "Crossing the plains, toward the mines...";

                    rand = PlayerData.Rand.Next(2);
                    if (rand == 0)
                    {
                        // A single-enemy quest: one 75-second battle after 60 seconds of search
                        // and 480 of travel.
                        goalCount = 1;
                        enemyName = "a cave troll";
                        repeatedEnemyNames = "the troll";
                        battleDuration = 75f;
                        baseDamageMin = new IdleNumber(3);
                        chanceDmgMin = .15f;
                        baseDamageMax = new IdleNumber(5);
                        chanceDmgMax = .33f;
                        xpForQuest = new IdleNumber(115);

                        EndGoldReward = new IdleNumber(75);
                        EndPrestigeReward = new IdleNumber(65);

                        dpsMinAdd = .55f;
                        dpsMaxAdd = .9f;
                        xpAdd = 1f;
                        goldAdd = 5f;
                        prestigeAdd = 4f;
                        recStrAdd = 2.4f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Experience Potion");

                        QuestName = "The Cave Troll";
                        QuestDescription += "A beast of a troll sleeps in the old mines of Dundil.  We cannot be safe until he is slain!";
                    }
                    else
                    {
                        enemyName = "a giant bat";
                        repeatedEnemyNames = "a colony of giant bats";
                        searchTime = 45f;
                        battleDuration = 5f;
                        baseDamageMin = new IdleNumber(1);
                        chanceDmgMin = .19f;
                        baseDamageMax = new IdleNumber(3);
                        chanceDmgMax = .4f;
                        xpForQuest = new IdleNumber(11);

                        EndGoldReward = new IdleNumber(59);
                        EndPrestigeReward = new IdleNumber(30);

                        dpsMinAdd = .4f;
                        dpsMaxAdd = .74f;
                        xpAdd = .75f;
                        goldAdd = 3f;
                        prestigeAdd = 2f;
                        recSpdAdd = 2.2f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "Driven Batty";
                        QuestDescription += "The bats of the mines have grown to MONSTROUS proportions.  Let's show them that humans still own this region...";
                    }
                }
                else if (location == "Lake Loguna")
                {
                    // The lake sets a Speed increment of 3 per level, which scales its Speed
                    // travel leg. The enemy blocks add the increment for their own battle stat.
                    travelDescription = "Traveling to the lake shore...";
                    recSpdAdd = 3f;
                    searchTime = 25f;

                    rand = PlayerData.Rand.Next(2);
                    if (rand == 0)
                    {
                        goalCount = 1;
                        enemyName = "Ol' Nessie";
                        repeatedEnemyNames = "the lake monster...";
                        searchTime = 75f;
                        battleDuration = 70f;
                        baseDamageMin = new IdleNumber(2);
                        chanceDmgMin = .1f;
                        baseDamageMax = new IdleNumber(5);
                        chanceDmgMax = .2f;
                        xpForQuest = new IdleNumber(125);

                        EndGoldReward = new IdleNumber(75);
                        EndPrestigeReward = new IdleNumber(60);

                        dpsMinAdd = .5f;
                        dpsMaxAdd = .98f;
                        xpAdd = 7.3f;
                        goldAdd = 5f;
                        prestigeAdd = 4f;
                        recStrAdd = 2.2f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Experience Potion");

                        QuestName = "The Elusive Lake Monster";
                        QuestDescription += "Lake Loguna is rumored to be home to a massive monster.  She may not be easy to find, but rewards are to be had for those who can claim her as a trophy.";
                    }
                    else
                    {
                        enemyName = "a merfolk warrior";
                        repeatedEnemyNames = "a school of merfolk";
                        searchTime = 27f;
                        battleDuration = 6f;
                        baseDamageMin = new IdleNumber(2);
                        chanceDmgMin = .15f;
                        baseDamageMax = new IdleNumber(4);
                        chanceDmgMax = .33f;
                        xpForQuest = new IdleNumber(15);

                        EndGoldReward = new IdleNumber(60);
                        EndPrestigeReward = new IdleNumber(41);

                        dpsMinAdd = .5f;
                        dpsMaxAdd = .85f;
                        xpAdd = 1f;
                        goldAdd = 4f;
                        prestigeAdd = 3f;
                        recWitAdd = 2.2f;
                        battleStat = "Wits";

                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "Here, Fishy Fishy!";
                        QuestDescription += "Merfolk are often a timid bunch, but those of Lake Loguna have gotten more aggressive.  It's time to thin their numbers.";
                    }
                }
            }
            else
            {
                int rand = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    rand = _locationIndex;
                }

                if (rand == 0)
                {
                    location = "Battle-scarred Meadows";
                    travelTime = 600f;
                    QuestDescription += "Location: Battle-scarred Meadows (Travel: 10m)\n";
                }

                if (location == "Battle-scarred Meadows")
                {
                    travelDescription = "Trudging through the meadows...";

                    rand = PlayerData.Rand.Next(2);
                    if (rand == 0)
                    {
                        enemyName = "a fallen soldier";
                        repeatedEnemyNames = "a troop of fallen soldiers";
                        battleDuration = 30f;
                        goalCount = 8;
                        searchTime = 180f;
                        baseDamageMin = new IdleNumber(15);
                        chanceDmgMin = .35f;
                        baseDamageMax = new IdleNumber(30);
                        chanceDmgMax = .41f;
                        xpForQuest = new IdleNumber(18500);

                        EndGoldReward = new IdleNumber(4000000d);
                        EndPrestigeReward = new IdleNumber(5000000d);

                        dpsMinAdd = 5.7f;
                        dpsMaxAdd = 8.5f;
                        xpAdd = 1000f;
                        goldAdd = 700000f;
                        prestigeAdd = 750000f;
                        recStrAdd = 8.5f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");

                        QuestName = "Forward, March!";
                        QuestDescription += "The meadows are not scarred only by the battles of yesterday.  The fight continues, still...";
                    }
                    else if (rand == 1)
                    {
                        enemyName = "a war elephant";
                        repeatedEnemyNames = "a war elephant";
                        battleDuration = 260f;
                        goalCount = 1;
                        searchTime = 165f;
                        baseDamageMin = new IdleNumber(14);
                        chanceDmgMin = .3f;
                        baseDamageMax = new IdleNumber(30);
                        chanceDmgMax = .43f;
                        xpForQuest = new IdleNumber(88900);

                        EndGoldReward = new IdleNumber(3900000d);
                        EndPrestigeReward = new IdleNumber(5100000d);

                        dpsMinAdd = 4.2f;
                        dpsMaxAdd = 9.1f;
                        xpAdd = 5000f;
                        goldAdd = 600000f;
                        prestigeAdd = 760000f;
                        recSpdAdd = 8.4f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");

                        QuestName = "Elephants Never Forget";
                        QuestDescription += "The ancient enemies of the meadows used mighty elephants as instruments of war.  Today, they and their offspring still roam and terrorize.";
                    }
                }
            }
        }
        else if (tier == 3)
        {
            if (tavernIndex == 1)
            {
                int rand = PlayerData.Rand.Next(2);
                if (rand == 0)
                {
                    location = "Barbaric Plains";
                    travelTime = 420f;
                    QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";
                }
                if (rand == 1)
                {
                    location = "Paid Piper Cemetery";
                    travelTime = 30f;
                    QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";
                }

                if (location == "Barbaric Plains")
                {
                    searchTime = 15f;
                    travelDescription = "Journeying across the plains...";

                    rand = PlayerData.Rand.Next(2);
                    if (rand == 0)
                    {
                        enemyName = "a primitive barbarian";
                        repeatedEnemyNames = "a horde of barbarians";
                        battleDuration = 12f;
                        searchTime = 35f;
                        baseDamageMin = new IdleNumber(4);
                        chanceDmgMin = .16f;
                        baseDamageMax = new IdleNumber(6);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(43);
                        
                        EndGoldReward = new IdleNumber(450);
                        EndPrestigeReward = new IdleNumber(450);

                        dpsMinAdd = 1f;
                        dpsMaxAdd = 1.9f;
                        xpAdd = 6f;
                        goldAdd = 35f;
                        prestigeAdd = 36f;
                        recStrAdd = 3.5f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Hermes' Wings");

                        QuestName = "A Barbaric Tradition";
                        QuestDescription += "Across the mighty plains, hordes of barbarians are sacrificing travelers to pagan ritual.  Cleanse this realm of their ilk!";
                    }
                    else
                    {
                        enemyName = "a lion";
                        repeatedEnemyNames = "a pride of lions";
                        battleDuration = 12f;
                        searchTime = 35f;
                        baseDamageMin = new IdleNumber(3);
                        chanceDmgMin = .25f;
                        baseDamageMax = new IdleNumber(6);
                        chanceDmgMax = .37f;
                        xpForQuest = new IdleNumber(45);

                        EndGoldReward = new IdleNumber(500);
                        EndPrestigeReward = new IdleNumber(400);

                        dpsMinAdd = .9f;
                        dpsMaxAdd = 1.9f;
                        xpAdd = 2f;
                        goldAdd = 45f;
                        prestigeAdd = 35f;
                        recSpdAdd = 3.6f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Skill Potion");

                        QuestName = "Gonna' Hear Me Roar";
                        QuestDescription += "We all like cats, but giant cats roaming the plains eating humans is a problem.  Let's help.";
                    }
                }
                else if (location == "Paid Piper Cemetery")
                {
                    searchTime = 8f;
                    travelDescription = "Riding to the cemetery...";

                    rand = 0;
                    if (rand == 0)
                    {
                        goalCount = 1;
                        enemyName = "a lich";
                        repeatedEnemyNames = "a lich";
                        battleDuration = 60f;
                        searchTime = 35f;
                        baseDamageMin = new IdleNumber(5);
                        chanceDmgMin = .12f;
                        baseDamageMax = new IdleNumber(7);
                        chanceDmgMax = .25f;
                        xpForQuest = new IdleNumber(400);

                        EndGoldReward = new IdleNumber(390);
                        EndPrestigeReward = new IdleNumber(520);

                        dpsMinAdd = 1f;
                        dpsMaxAdd = 1.9f;
                        xpAdd = 10f;
                        goldAdd = 25f;
                        prestigeAdd = 31f;
                        recWitAdd = 3.5f;
                        battleStat = "Wits";

                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Experience Potion");
                        possibleTreasures.Add("Fire Water");

                        QuestName = "99 Problems, a Lich is One";
                        QuestDescription += "We dealt with the zombies babies.  Now, the parents are awake, and angry.  Time to get to work!";
                    }
                }
            }
            else
            {
                int rand = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    rand = _locationIndex;
                }

                if (rand == 0)
                {
                    location = "The Sands of Vukera";
                    travelTime = 1200f;
                    QuestDescription += "Location: Sands of Vukera (Travel: 20m)\n";
                }

                if (location == "The Sands of Vukera")
                {
                    travelDescription = "Navigating through scorching sands...";

                    rand = PlayerData.Rand.Next(2);
                    if (rand == 0)
                    {
                        enemyName = "a giant vulture";
                        repeatedEnemyNames = "a giant vulture";
                        battleDuration = 240f;
                        goalCount = 1;
                        searchTime = 225f;
                        baseDamageMin = new IdleNumber(27);
                        chanceDmgMin = .25f;
                        baseDamageMax = new IdleNumber(42);
                        chanceDmgMax = .35f;
                        xpForQuest = new IdleNumber(401500);

                        EndGoldReward = new IdleNumber(9000000d);
                        EndPrestigeReward = new IdleNumber(12000000d);

                        dpsMinAdd = 8.7f;
                        dpsMaxAdd = 11.5f;
                        xpAdd = 21000f;
                        goldAdd = 1300000f;
                        prestigeAdd = 1250000f;
                        recStrAdd = 10.1f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Experience Potion");

                        QuestName = "Birds of Prey";
                        QuestDescription += "Known typically for carron clean-up, these vultures are much larger, and more threatening, than usual!";
                    }
                    else if (rand == 1)
                    {
                        enemyName = "a Vukeran raider";
                        repeatedEnemyNames = "a band of Vukeran raiders";
                        battleDuration = 37f;
                        goalCount = 6;
                        searchTime = 185f;
                        baseDamageMin = new IdleNumber(11);
                        chanceDmgMin = .30f;
                        baseDamageMax = new IdleNumber(35);
                        chanceDmgMax = .38f;
                        xpForQuest = new IdleNumber(88900);

                        EndGoldReward = new IdleNumber(4500000d);
                        EndPrestigeReward = new IdleNumber(4200000d);

                        dpsMinAdd = 3.8f;
                        dpsMaxAdd = 9.5f;
                        xpAdd = 7500f;
                        goldAdd = 700000f;
                        prestigeAdd = 560000f;
                        recWitAdd = 8.4f;
                        battleStat = "Wits";

                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");

                        QuestName = "Doom in the Dunes";
                        QuestDescription += "The Vukerans are guerilla, desert warriors that fear no civilized army.  The sands are not safe until they are found and thinned.";
                    }
                }
            }
        }
        else if (tier == 4)
        {
            if (tavernIndex == 1)
            {
                int rand = PlayerData.Rand.Next(2);             

                if (rand == 0)
                {
                    location = "Mount Killi";
                    travelTime = 1260f;
                    QuestDescription += "Location: Mount Killi (Travel: 21m)\n";
                }

                if (rand == 1)
                {
                    location = "Lake Loguna";
                    travelTime = 180;
                    QuestDescription += "Location: Lake Loguna (Travel: 3m)\n";
                }

                if (location == "Mount Killi")
                {
                    searchTime = 15f;
                    travelDescription = "Venturing toward Mt. Killi...";

                    rand = PlayerData.Rand.Next(2);
                    if (rand == 0)
                    {
                        enemyName = "a phoenix";
                        goalCount = 6;
                        repeatedEnemyNames = "a flock of phoenix";
                        battleDuration = 20f;
                        searchTime = 35f;
                        baseDamageMin = new IdleNumber(8);
                        chanceDmgMin = .2f;
                        baseDamageMax = new IdleNumber(12);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(225);

                        EndGoldReward = new IdleNumber(4500d);
                        EndPrestigeReward = new IdleNumber(7500d);

                        dpsMinAdd = 1.5f;
                        dpsMaxAdd = 3f;
                        xpAdd = 10f;
                        goldAdd = 80f;
                        prestigeAdd = 120f;
                        recSpdAdd = 4.3f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Fire Water");
                        possibleTreasures.Add("Fire Water");

                        QuestName = "Fire in the Sky";
                        QuestDescription += "Firebirds are destroying crops, each time they fly over-head.  Let's take some of them out.";
                    }
                    else
                    {
                        enemyName = "a fire elemental";
                        repeatedEnemyNames = "a fire elemental";
                        goalCount = 1;
                        battleDuration = 90f;
                        searchTime = 35f;
                        baseDamageMin = new IdleNumber(8);
                        chanceDmgMin = .20f;
                        baseDamageMax = new IdleNumber(15);
                        chanceDmgMax = .28f;
                        xpForQuest = new IdleNumber(950);

                        EndGoldReward = new IdleNumber(19000d);
                        EndPrestigeReward = new IdleNumber(18500d);

                        dpsMinAdd = 1.5f;
                        dpsMaxAdd = 3.1f;
                        xpAdd = 15f;
                        goldAdd = 300f;
                        prestigeAdd = 275f;
                        recWitAdd = 4.3f;
                        battleStat = "Wits";

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Skill Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Fire Water");
                        possibleTreasures.Add("Fire Water");

                        QuestName = "An Old Flame";
                        QuestDescription += "The spirits of our fallen warriors are said to turn dark, if they are burned after death.  These firey warriors must be put to rest.";
                    }
                }
                else
                {
                    searchTime = 400f;
                    travelDescription = "Traveling to Lake Loguna...";

                    rand = 0;
                    if (rand == 0)
                    {
                        goalCount = 1;
                        enemyName = "a great white";
                        repeatedEnemyNames = "a great white";
                        battleDuration = 105f;
                        searchTime = 55f;
                        baseDamageMin = new IdleNumber(8);
                        chanceDmgMin = .2f;
                        baseDamageMax = new IdleNumber(13);
                        chanceDmgMax = .31f;
                        xpForQuest = new IdleNumber(1000);

                        EndGoldReward = new IdleNumber(20000d);
                        EndPrestigeReward = new IdleNumber(14500d);

                        dpsMinAdd = 1.5f;
                        dpsMaxAdd = 3f;
                        xpAdd = 25f;
                        goldAdd = 350f;
                        prestigeAdd = 250f;
                        recStrAdd = 4.9f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Medium Experience Potion");

                        QuestName = "Sounds Fishy";
                        QuestDescription += "The biggest shark ever seen is rumored to swim around our very own Lake Loguna.  Can you catch it?";
                    }
                }
            }
            else
            {
                int rand = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    rand = _locationIndex;
                }

                if (rand == 0)
                {
                    location = "Vukeran Pyramids";
                    travelTime = 1380f;
                    QuestDescription += "Location: Vukeran Pyramids (Travel: 23m)\n";
                }

                if (location == "Vukeran Pyramids")
                {
                    travelDescription = "Approaching the pyramids...";

                    rand = PlayerData.Rand.Next(2);
                    // A gauntlet of three trap legs. The second leg is picked out by quest name in
                    // the battle loop below and tests Wits instead of Speed.
                    if (rand == 0)
                    {
                        enemyName = "a devious trap";
                        repeatedEnemyNames = "a gauntlet of traps";
                        battleDuration = 95f;
                        goalCount = 3;
                        searchTime = 235f;
                        baseDamageMin = new IdleNumber(40);
                        chanceDmgMin = .25f;
                        baseDamageMax = new IdleNumber(61);
                        chanceDmgMax = .35f;
                        xpForQuest = new IdleNumber(901500);

                        EndGoldReward = new IdleNumber(26000000d);
                        EndPrestigeReward = new IdleNumber(27000000d);

                        dpsMinAdd = 10.7f;
                        dpsMaxAdd = 13.5f;
                        xpAdd = 48000f;
                        goldAdd = 3200000f;
                        prestigeAdd = 1950000f;
                        recSpdAdd = 12.1f;
                        recWitAdd = 12.5f;
                        battleStat = "Speed";

                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Boost Charm");

                        QuestName = "Welcome to the Machine";
                        QuestDescription += "Before we can hope to reclaim the prize of the pyramids, a series of well-known traps must be disarmed.  Who is quick and clever enough to best them?";
                    }
                    else if (rand == 1)
                    {
                        enemyName = "a cursed scarab";
                        repeatedEnemyNames = "a swarm of scarabs";
                        battleDuration = 7f;
                        // Fifty 7-second battles make 350 seconds of fighting, split into 50 legs
                        // that each pay XP.
                        goalCount = 50;
                        searchTime = 165f;
                        baseDamageMin = new IdleNumber(20);
                        chanceDmgMin = .34f;
                        baseDamageMax = new IdleNumber(20);
                        chanceDmgMax = .43f;
                        xpForQuest = new IdleNumber(81500);

                        EndGoldReward = new IdleNumber(25000000d);
                        EndPrestigeReward = new IdleNumber(28000000d);

                        dpsMinAdd = 4.8f;
                        dpsMaxAdd = 4.8f;
                        xpAdd = 6200f;
                        goldAdd = 3100000f;
                        prestigeAdd = 1990000f;
                        recStrAdd = 12.5f;
                        battleStat = "Strength";

                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");

                        QuestName = "Entomophobia";
                        QuestDescription += "The guardians of the pyramids are not mighty, individually, but number in the thousands.  The scarab swarms are things of nightmares.";
                    }
                }
            }
        }
        else if (tier == 5)
        {
            // Tiers 5 to 7 do not check the tavern. Their location draw is between two first-town
            // places.
            int rand = PlayerData.Rand.Next(2);
            if (rand == 0)
            {
                location = "Figaro Forest";
                travelTime = 40f;
                QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";

                travelDescription = "Riding into the trees...";
            }
            else if (rand == 1)
            {
                location = "the abandoned mines of Dundil";
                travelTime = 480f;
                QuestDescription += "Location: Abandoned Mines of Dundil (Travel: 8m)\n";

                travelDescription = "Traveling toward the mines...";
            }

            if (location == "Figaro Forest")
            {
                searchTime = 150f;

                rand = PlayerData.Rand.Next(2);
                if (rand == 0)
                {
                    enemyName = "a dire wolf";
                    repeatedEnemyNames = "a pack of dire wolves";
                    battleDuration = 21f;
                    searchTime = 30f;
                    baseDamageMin = new IdleNumber(10);
                    chanceDmgMin = .2f;
                    baseDamageMax = new IdleNumber(25);
                    chanceDmgMax = .31f;
                    xpForQuest = new IdleNumber(1090);

                    EndGoldReward = new IdleNumber(45000d);
                    EndPrestigeReward = new IdleNumber(36000d);

                    dpsMinAdd = 2f;
                    dpsMaxAdd = 3f;
                    xpAdd = 30f;
                    goldAdd = 950f;
                    prestigeAdd = 650f;
                    recStrAdd = 5.6f;
                    battleStat = "Strength";

                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Hermes' Wings");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Skill Potion");

                    QuestName = "A Dire Situation";
                    QuestDescription += "The wolves have grown hungry, and the strongest of them pose a great threat.";
                }
                else
                {
                    enemyName = "a hydra head";
                    repeatedEnemyNames = "a hydra";
                    battleDuration = 21f;
                    searchTime = 30f;
                    baseDamageMin = new IdleNumber(8);
                    chanceDmgMin = .25f;
                    baseDamageMax = new IdleNumber(21);
                    chanceDmgMax = .37f;
                    xpForQuest = new IdleNumber(1050);

                    EndGoldReward = new IdleNumber(40000d);
                    EndPrestigeReward = new IdleNumber(60000d);

                    dpsMinAdd = 1.9f;
                    dpsMaxAdd = 2.8f;
                    xpAdd = 25f;
                    goldAdd = 900f;
                    prestigeAdd = 1200f;
                    recWitAdd = 5.6f;
                    battleStat = "Wits";

                    possibleTreasures.Add("Pep Potion");
                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Medium Experience Potion");

                    QuestName = "Put Our Heads Together";
                    QuestDescription += "Hydras haven't wondered the forests for a century.  However...  they are back.";
                }
            }
            else
            {
                searchTime = 400f;
                travelDescription = "Traveling to Lake Loguna...";

                int rand2 = 0;
                if (rand2 == 0)
                {
                    goalCount = 5;
                    enemyName = "a kraken tentacle";
                    repeatedEnemyNames = "the kraken";
                    battleDuration = 30f;
                    searchTime = 30f;
                    baseDamageMin = new IdleNumber(15);
                    chanceDmgMin = .2f;
                    baseDamageMax = new IdleNumber(30);
                    chanceDmgMax = .31f;
                    xpForQuest = new IdleNumber(1750);

                    EndGoldReward = new IdleNumber(100000d);
                    EndPrestigeReward = new IdleNumber(125000d);

                    dpsMinAdd = 2.5f;
                    dpsMaxAdd = 3.5f;
                    xpAdd = 50f;
                    goldAdd = 850f;
                    prestigeAdd = 1000f;
                    recSpdAdd = 5.6f;
                    battleStat = "Speed";

                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");

                    QuestName = "Let's Get Kraken";
                    QuestDescription += "Just when we thought the waters were safe...";
                }
            }
        }
        else if (tier == 6)
        {
            int rand = PlayerData.Rand.Next(2);
            if (rand == 0)
            {
                location = "Barbaric Plains";
                travelTime = 420f;
                QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";
            }
            if (rand == 1)
            {
                location = "Paid Piper Cemetery";
                travelTime = 30f;
                QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";
            }

            if (location == "Barbaric Plains")
            {
                searchTime = 175f;
                travelDescription = "Journeying across the plains...";

                int randNumbers = 0;
                if (randNumbers == 0)
                {
                    enemyName = "a group of barbarians";
                    repeatedEnemyNames = "a throng of barbarians";
                    battleDuration = 20f;
                    goalCount = 20;
                    searchTime = 30f;
                    baseDamageMin = new IdleNumber(9);
                    chanceDmgMin = .2f;
                    baseDamageMax = new IdleNumber(16);
                    chanceDmgMax = .31f;
                    xpForQuest = new IdleNumber(1650);

                    EndGoldReward = new IdleNumber(250000d);
                    EndPrestigeReward = new IdleNumber(150000d);

                    dpsMinAdd = 2f;
                    dpsMaxAdd = 3f;
                    xpAdd = 75f;
                    goldAdd = 65000f;
                    prestigeAdd = 49000f;
                    recStrAdd = 5.6f;
                    battleStat = "Strength";

                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Hermes' Wings");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");

                    QuestName = "A Barbaric Tradition, Pt. 2";
                    QuestDescription += "Despite our efforts, the barbarian hordes continue to grow.  We must mow them down, groups at a time!";
                }
            }
            else if (location == "Paid Piper Cemetery")
            {
                searchTime = 190f;
                travelDescription = "Riding to the cemetery...";

                int randNumbers = 0;
                if (randNumbers == 0)
                {
                    goalCount = 1;

                    enemyName = "a minor demon";
                    repeatedEnemyNames = "a minor demon";
                    battleDuration = 120f;
                    
                    searchTime = 30f;
                    baseDamageMin = new IdleNumber(17);
                    chanceDmgMin = .2f;
                    baseDamageMax = new IdleNumber(35);
                    chanceDmgMax = .31f;
                    xpForQuest = new IdleNumber(13500);

                    EndGoldReward = new IdleNumber(350000d);
                    EndPrestigeReward = new IdleNumber(500000d);

                    dpsMinAdd = 3f;
                    dpsMaxAdd = 4f;
                    xpAdd = 150f;
                    goldAdd = 70000f;
                    prestigeAdd = 120000f;
                    recWitAdd = 8f;
                    battleStat = "Wits";

                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");
                    possibleTreasures.Add("Fire Water");

                    QuestName = "The Little Devil";
                    QuestDescription += "The great demoness is not the only being of her kind, in this land.  In these dark times, lesser demons now roam our graveyards!";
                }
            }
        }
        else if (tier == 7)
        {
            int rand = PlayerData.Rand.Next(2);
            if (rand == 0)
            {
                location = "the abandoned mines of Dundil";
                travelTime = 480f;
                QuestDescription += "Location: Abandoned Mines of Dundil (Travel: 8m)\n";

                travelDescription = "Traveling toward the mines...";
            }
            if (rand == 1)
            {
                location = "Paid Piper Cemetery";
                travelTime = 30f;
                QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";

                travelDescription = "Riding to the cemetery...";
            }

            if (location == "the abandoned mines of Dundil")
            {
                int randNumbers = 0;
                if (randNumbers == 0)
                {
                    enemyName = "a goblin warrior";
                    repeatedEnemyNames = "an army of goblins";
                    battleDuration = 8f;
                    goalCount = 100;
                    searchTime = 30f;
                    baseDamageMin = new IdleNumber(15);
                    chanceDmgMin = .2f;
                    baseDamageMax = new IdleNumber(30);
                    chanceDmgMax = .31f;
                    xpForQuest = new IdleNumber(1250);

                    EndGoldReward = new IdleNumber(5000000d);
                    EndPrestigeReward = new IdleNumber(4000000d);

                    dpsMinAdd = 4.5f;
                    dpsMaxAdd = 8f;
                    xpAdd = 100f;
                    goldAdd = 800000f;
                    prestigeAdd = 650000f;
                    recStrAdd = 8f;
                    battleStat = "Strength";

                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");

                    QuestName = "Gobs of Goblins";
                    QuestDescription += "Some how, the goblins have returned, and in INCREDIBLE numbers!  The realm must be protected!";
                }
            }
            else if (location == "Paid Piper Cemetery")
            {
                int randNumbers = 0;
                if (randNumbers == 0)
                {
                    enemyName = "a demon twin";
                    repeatedEnemyNames = "the demon twins";
                    goalCount = 2;
                    battleDuration = 110f;
                    searchTime = 180f;
                    baseDamageMin = new IdleNumber(15);
                    chanceDmgMin = .35f;
                    baseDamageMax = new IdleNumber(30);
                    chanceDmgMax = .41f;
                    xpForQuest = new IdleNumber(18500);

                    EndGoldReward = new IdleNumber(4000000d);
                    EndPrestigeReward = new IdleNumber(5000000d);

                    dpsMinAdd = 5.7f;
                    dpsMaxAdd = 8.5f;
                    xpAdd = 1000f;
                    goldAdd = 700000f;
                    prestigeAdd = 750000f;
                    recWitAdd = 8.5f;
                    battleStat = "Wits";

                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");
                    possibleTreasures.Add("Fire Water");

                    QuestName = "Tweedle De, Tweedle Mon";
                    QuestDescription += "A pair of demon twins are organizing an invasion.  We must slow their efforts.";
                }
            }
        }
        else
        {
            // Tiers of 8 or more, and tiers below 1, land here with one fixed location and enemy.
            int rand = 0;
            if (rand == 0)
            {
                location = "Barbaric Plains";
                travelTime = 420f;
                QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";

                travelDescription = "Journeying across the plains...";
            }

            if (location == "Barbaric Plains")
            {
                int randNumbers = 0;
                if (randNumbers == 0)
                {
                    enemyName = "a demon warrior";
                    repeatedEnemyNames = "a platoon of demons";
                    battleDuration = 20f;
                    goalCount = 25;
                    searchTime = 30f;
                    baseDamageMin = new IdleNumber(21);
                    chanceDmgMin = .45f;
                    baseDamageMax = new IdleNumber(47);
                    chanceDmgMax = .5f;
                    xpForQuest = new IdleNumber(45500);

                    EndGoldReward = new IdleNumber(35000000d);
                    EndPrestigeReward = new IdleNumber(50000000d);

                    dpsMinAdd = 6.7f;
                    dpsMaxAdd = 9.9f;
                    xpAdd = 1800f;
                    goldAdd = 1800000f;
                    prestigeAdd = 950000f;
                    recStrAdd = 10.1f;
                    battleStat = "Strength";

                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");
                    possibleTreasures.Add("Boost Charm");
                    possibleTreasures.Add("Gold Charm");
                    possibleTreasures.Add("Prestige Charm");

                    QuestName = "Demonic Assault";
                    QuestDescription += "The armies of the underworld have identified their enemy - and it is you!";
                }
            }
        }

        // Duplicate guard: if any quest in either list already has this name, the build is thrown
        // away and restarted with a random tier from 1 to this tier and both overrides cleared.
        // The restart resets the legs, description and treasure list, and the return skips the
        // rest of this call. With tier 1 the retry is tier 1 again, relying on the location and
        // enemy draws to reach an unused name.
        foreach (GameObject g in QuestList())
        {
            QuestScript questComp = g.transform.GetComponent<QuestScript>();
            if (questComp.QuestName == QuestName)
            {
                BuildRandomQuest(tavernIndex, PlayerData.Rand.Next(tier) + 1, -1, -1);
                return;
            }
        }

        GroupName = repeatedEnemyNames;

        // For Paw Patrol the total is 10 × 7 + 5 + 9 = 84 seconds, with travel 5/84 of it and
        // search 9/84.
        baseTotalTimeToComplete = (goalCount * battleDuration) + travelTime + searchTime;
        float travelTimePercentage = travelTime / baseTotalTimeToComplete;
        float searchTimePercentage = searchTime / baseTotalTimeToComplete;
        
        // Second-town quests count six tiers higher for every recommended stat: tier 1 there
        // recommends (1 + 6)² × 10 = 490, against 10 in the first town.
        int tavernBonus = 0;
        if (tavernIndex == 2)
        {
            tavernBonus = 6;
        }
        IdleNumber speedRecAmt = new IdleNumber((tier + tavernBonus) * (tier + tavernBonus) * 10);
        
        // Icy Crags travel can hurt. Each damage roll hits for 2 base damage with a 75% chance,
        // because the 2s and the .75 fill the minimum-damage slot while the maximum slot has no
        // chance.
        if (location.Contains("Crags"))
        {
            qSegments.Add(new QuestSegment(travelDescription, baseTotalTimeToComplete, 0f, travelTimePercentage, "Speed", speedRecAmt, new IdleNumber(2), 0f, new IdleNumber(2), .75f, true, new IdleNumber(0)));
        }
        else
        {
            // Travel elsewhere carries the quest's damage chances but zero damage in both slots.
            qSegments.Add(new QuestSegment(travelDescription, baseTotalTimeToComplete, 0f, travelTimePercentage, "Speed", speedRecAmt, new IdleNumber(0), chanceDmgMax, new IdleNumber(0), chanceDmgMin, true, new IdleNumber(0)));
        }

        IdleNumber witsRecAmt = new IdleNumber((tier + tavernBonus) * (tier + tavernBonus) * 10);
        qSegments.Add(new QuestSegment("Searching for " + repeatedEnemyNames + "...", baseTotalTimeToComplete, travelTimePercentage, travelTimePercentage + searchTimePercentage, "Wits", witsRecAmt, new IdleNumber(0), chanceDmgMax, new IdleNumber(0), chanceDmgMin, false, new IdleNumber(0)));

        IdleNumber strengthRecAmt = new IdleNumber((tier + tavernBonus) * (tier + tavernBonus) * 10);
        
        // One leg per goal, each an equal 1/goalCount of the battle share. For Paw Patrol, leg i
        // runs from (14 + 7i)/84 to (14 + 7(i + 1))/84, which is seven seconds each.
        for (int i = 0; i < goalCount; i++)
        {
            IdleNumber recStatAmt = strengthRecAmt;
            if (battleStat == "Speed")
            {
                recStatAmt = speedRecAmt;
            }
            else if (battleStat == "Wits")
            {
                recStatAmt = witsRecAmt;
            }

            // The second trap of Welcome to the Machine is a Wits test that uses the Wits
            // recommendation.
            if (QuestName == "Welcome to the Machine" && i == 1)
            {
                qSegments.Add(new QuestSegment("Battling " + enemyName + "!", baseTotalTimeToComplete, travelTimePercentage + searchTimePercentage + i * (1f - travelTimePercentage - searchTimePercentage) / goalCount, travelTimePercentage + searchTimePercentage + (i + 1) * (1f - travelTimePercentage - searchTimePercentage) / goalCount, "Wits", witsRecAmt, baseDamageMax, chanceDmgMax, baseDamageMin, chanceDmgMin, false, xpForQuest));
            }
            else
            {
                qSegments.Add(new QuestSegment("Battling " + enemyName + "!", baseTotalTimeToComplete, travelTimePercentage + searchTimePercentage + i * (1f - travelTimePercentage - searchTimePercentage) / goalCount, travelTimePercentage + searchTimePercentage + (i + 1) * (1f - travelTimePercentage - searchTimePercentage) / goalCount, battleStat, recStatAmt, baseDamageMax, chanceDmgMax, baseDamageMin, chanceDmgMin, false, xpForQuest));
            }

            // All three recommendations are the same value here, so SetLevel starts every stat
            // from the same base before adding the per-level increments.
            baseRecommendedStrAmount = (float)strengthRecAmt.toDouble();
            baseRecommendedSpdAmount = (float)speedRecAmt.toDouble();
            baseRecommendedWitAmount = (float)witsRecAmt.toDouble();
        }

        if (SpecialSegment != null)
        {
            qSegments.Add(SpecialSegment);
        }

        // The level-zero values are stored as floats. SetLevel rebuilds every leg and reward from
        // them, so any later change to the legs' numbers is overwritten at the next level change.
        baseDpsMin = (float)baseDamageMin.toDouble();
        baseDpsMax = (float)baseDamageMax.toDouble();
        baseXpReward = (float)xpForQuest.toDouble();
        baseGoldReward = (float)EndGoldReward.toDouble();
        basePrestigeReward = (float)EndPrestigeReward.toDouble();

        // SetLevel(1) applies the first level's increments to the legs and rewards and refreshes
        // the reward and level texts itself.
        currentSegment = qSegments[0];
        UpdateDescription();
        SetLevel(1);
        camping = true;
    }

    /// <summary>
    /// Rescales a random quest to a level; boss and arena quests are left untouched. For each
    /// damaging non-travel leg, damage and XP become base + (int)(increment × level).
    /// Recommendations are set the same way for every leg by its stat, and gold and prestige
    /// follow. Each call starts from the base values, so SetLevel(5) after SetLevel(9) gives
    /// exactly the level-5 numbers. Paw Patrol at level 10 hits for 3 to 5, pays 5 XP per battle
    /// and recommends 27 Strength.
    /// </summary>
    public void SetLevel(int level)
    {
        if (bossLevel < 1 && !arenaQuest)
        {
            questLevel = level;

            foreach (QuestSegment seg in qSegments)
            {
                // Only legs that are not travel and whose current maximum damage is at least 1 are
                // rescaled. Search legs and ordinary travel keep zero damage and XP, and Icy Crags
                // travel keeps its fixed 2.
                if (seg.dpsMax.IsGreaterThanOrEqualTo(1) && !seg.startingTravel)
                {
                    seg.dpsMin.setFromDouble(baseDpsMin);
                    // Truncation applies to each product, so a dpsMinAdd of 0.3 adds (int)0.9 = 0
                    // at level 3 and only adds 1 from level 4.
                    seg.dpsMin.AddNumber((int)(dpsMinAdd * level));
                    seg.dpsMax.setFromDouble(baseDpsMax);
                    seg.dpsMax.AddNumber((int)(dpsMaxAdd * level));
                    seg.xpReward.setFromDouble(baseXpReward);
                    seg.xpReward.AddNumber((int)(xpAdd * level));
                }

                // Every leg, travel and search included, gets its recommendation from its own
                // stat. The Speed travel leg therefore grows by recSpdAdd and the Wits search leg
                // by recWitAdd.
                if (seg.PrimaryStat == "Strength")
                {
                    seg.recommendedStatAmount.setFromDouble(baseRecommendedStrAmount);
                    seg.recommendedStatAmount.AddNumber((int)(recStrAdd * level));
                }
                else if(seg.PrimaryStat == "Speed")
                {
                    seg.recommendedStatAmount.setFromDouble(baseRecommendedSpdAmount);
                    seg.recommendedStatAmount.AddNumber((int)(recSpdAdd * level));
                }
                else if(seg.PrimaryStat == "Wits")
                {
                    seg.recommendedStatAmount.setFromDouble(baseRecommendedWitAmount);
                    seg.recommendedStatAmount.AddNumber((int)(recWitAdd * level));
                }
            }

            EndGoldReward.setFromDouble(baseGoldReward);
            EndGoldReward.AddNumber((int)(goldAdd * level));
            EndPrestigeReward.setFromDouble(basePrestigeReward);
            EndPrestigeReward.AddNumber((int)(prestigeAdd * level));

            UpdateRewardText();
            UpdateLevelText();
        }
    }

    /// <summary>
    /// Writes level and wave into the textCount label, for example 7 . 3 for level 7 on the third
    /// battle leg, which is index 4.
    /// </summary>
    public void UpdateLevelText()
    {
        // The wave counter subtracts the travel and search segments, which stay in the list after
        // travel is removed, and counts from 1. It is clamped to at least 1.
        int lvlCount = qSegmentIndex - 1;

        if(lvlCount < 1)
        {
            lvlCount = 1;
        }

        this.gameObject.transform.FindChild("textCount").transform.GetComponent<Text>().text = questLevel + " . " + lvlCount;
    }

    /// <summary>
    /// Caches the bar transforms and the progress label, records each bar's full width from its
    /// background, and empties both foreground bars. RemoveHero calls it again; repeating it only
    /// rereads the background widths and zeroes the bars.
    /// </summary>
    private void Start()
    {
        progressBarRectTransform = this.gameObject.transform.Find("progressForeground").transform as RectTransform;
        progressBarBackgroundRectTransform = this.gameObject.transform.Find("progressBackground").transform as RectTransform;

        initialProgressWidth = progressBarBackgroundRectTransform.sizeDelta.x;

        segmentProgressBarRT = this.gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform as RectTransform;
        segmentProgressBackgroundRT = this.gameObject.transform.Find("questDescriptionBackground").transform as RectTransform;

        initialSegmentBarWidth = segmentProgressBackgroundRT.sizeDelta.x;

        segmentProgressBarRT.sizeDelta = new Vector2(0, segmentProgressBarRT.sizeDelta.y);
        progressBarRectTransform.sizeDelta = new Vector2(0, progressBarRectTransform.sizeDelta.y);

        questProgressText = this.gameObject.transform.Find("progressText").transform.GetComponent<Text>();
    }

    /// <summary>
    /// Returns the highest Strength recommendation among the legs, or a new value of 1 when no
    /// Strength leg reaches 1. Because the comparison is &gt;=, a later leg with an equal amount
    /// replaces an earlier one.
    /// </summary>
    public IdleNumber RecommendedStrength()
    {
        IdleNumber biggestAmt = new IdleNumber(1);
        foreach (QuestSegment seg in qSegments)
        {
            if (seg.PrimaryStat == "Strength"){
                if (seg.recommendedStatAmount.IsGreaterThanOrEqualTo(biggestAmt))
                {
                    biggestAmt = seg.recommendedStatAmount;
                }
            }
                
        }

        return biggestAmt;
    }

    /// <summary>
    /// The same search as RecommendedStrength, over Speed legs. Travel legs use Speed, so their
    /// recommendation counts here.
    /// </summary>
    public IdleNumber RecommendedSpeed()
    {
        IdleNumber biggestAmt = new IdleNumber(1);
        foreach (QuestSegment seg in qSegments)
        {
            if (seg.PrimaryStat == "Speed"){
                if (seg.recommendedStatAmount.IsGreaterThanOrEqualTo(biggestAmt))
                {
                    biggestAmt = seg.recommendedStatAmount;
                }
            }
                
        }

        return biggestAmt;
    }

    /// <summary>
    /// The same search as RecommendedStrength, over Wits legs, which include every search or entry
    /// leg.
    /// </summary>
    public IdleNumber RecommendedWits()
    {
        IdleNumber biggestAmt = new IdleNumber( 1);
        foreach (QuestSegment seg in qSegments)
        {
            if (seg.PrimaryStat == "Wits"){
                if (seg.recommendedStatAmount.IsGreaterThanOrEqualTo(biggestAmt))
                {
                    biggestAmt = seg.recommendedStatAmount;
                }
            }
                
        }

        return biggestAmt;
    }

    /// <summary>
    /// Formats seconds as days, hours, minutes and seconds. Each larger unit is written only when
    /// the value exceeds one of it, and its remainder is passed on: 3725 gives 1h 2m 5.0s. The
    /// tests are strict, so exactly 3600 gives 60m 0.0s and exactly 60 gives 60.0s. Seconds always
    /// show one decimal, with a group separator taken from the current culture.
    /// </summary>
    public static string FormatTime(float seconds)
    {
        string messageString = string.Empty;

        float remainder = seconds;

        float units = seconds / 60 / 60 / 24;
        if (units > 1)
        {
            messageString += (int)units + "d ";
			// A day is 86400 seconds. Only the part left over is passed on to the hours step.
			remainder = remainder % 86400;
        }

        units = remainder / 60 / 60;
        if (units > 1)
        {
            messageString += (int)units + "h ";
            remainder = remainder % 3600;
        }

        units = remainder / 60;
        if (units > 1)
        {
            messageString += (int)units + "m ";
            remainder = remainder % 60;
        }

        messageString += string.Format("{0:#,0.0}", remainder) + "s";

        return messageString;
    }
    
    /// <summary>
    /// Short form that writes only the largest unit exceeding one, with no smaller parts: 3725
    /// gives 1h, 90 gives 1m, and anything up to and including 60 seconds gives seconds such as
    /// 45.0s. Day, hour and minute results end with a trailing space.
    /// </summary>
    public static string FormatTimeB(float seconds)
    {
        string messageString = string.Empty;

        float remainder = seconds;

        float units = seconds / 60 / 60 / 24;
        if (units > 1)
        {
            messageString += (int)units + "d ";
			remainder = remainder % 86400;
        }
        else
        {
            units = remainder / 60 / 60;
            if (units > 1)
            {
                messageString += (int)units + "h ";
                remainder = remainder % 3600;
            }
            else
            {
                units = remainder / 60;
                if (units > 1)
                {
                    messageString += (int)units + "m ";
                    remainder = remainder % 60;
                }
                else
                {
                    messageString += string.Format("{0:#,0.0}", remainder) + "s";
                }
            }
        }
        return messageString;
    }

    /// <summary>
    /// Fills the reward area for the kind of quest. Arena fights show the arena sprite for
    /// questLevel and hide the enemy image, random quests show gold and prestige text, and bosses
    /// show their town's boss sprite. For a boss whose fight has not started, the challenge button
    /// appears when the current leg deals damage.
    /// </summary>
    public void UpdateRewardText()
    {
        if (arenaQuest)
        {
            this.gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = string.Empty;
            this.gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = string.Empty;
            this.gameObject.transform.Find("bossImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            this.gameObject.transform.Find("bossImage").transform.GetComponent<Image>().sprite = ArenaScript.enemyImage(questLevel);
            this.gameObject.transform.Find("enemyImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        else if (bossLevel < 1)
        {
            this.gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = EndGoldReward.StringVersionB();
            this.gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = EndPrestigeReward.StringVersionB();
        }
        else
        {
            this.gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = string.Empty;
            this.gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = string.Empty;
            this.gameObject.transform.Find("bossImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
            if (town2Quest)
            {
                this.gameObject.transform.Find("bossImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel,2);
            }
            else
            {
                this.gameObject.transform.Find("bossImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel,1);
            }

            if (!bossFightStarted && currentSegment.dpsMax.IsGreaterThanOrEqualTo(1))
            {
                this.gameObject.transform.FindChild("challengeBossButton").gameObject.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Per-frame driver, paused while SkillScript.skillGameActive is set. It first finishes any
	/// enemy defeat animation. For a quest with a hero it then acts on one of three states. While
	/// progressing, AddTime moves the timers, and a finished leg is rewarded and replaced by the
	/// next one or by the completion handling. While camping, the hero heals in ticks until full.
	/// While knocked out, a countdown runs until the hero wakes at the search leg.
	/// </summary>
	private void Update()
	{
        if(SkillScript.skillGameActive == false)
        {

            // After half a second, the defeat animation is switched back to the default trigger.
            if (enemyAnimationTime >= 0f)
            {
                enemyAnimationTime += Time.deltaTime;
                if (enemyAnimationTime >= 0.5f)
                {
                    this.gameObject.transform.FindChild("enemyImage").transform.GetComponent<Animator>().SetTrigger("default");
                    enemyAnimationTime = -1f;
                }
            }

			if (this.heroObject != null)
			{
                if (camping == false && koed == false)
                {
                    // AddTime can set koed through HeroCheck, which is why the remaining-time text
                    // below checks the flags again.
                    AddTime(Time.deltaTime);
    
                    // Until travel is passed, the bar covers the whole quest. After that it
                    // measures only the part after travel, so a looping quest's bar refills on
                    // each cycle.
                    if (travelRemoved == false)
                    {
                        progressBarRectTransform.sizeDelta = new Vector2(initialProgressWidth * totalTimePercent(), progressBarRectTransform.sizeDelta.y);
                    }
                    else
                    {
                        progressBarRectTransform.sizeDelta = new Vector2(initialProgressWidth * totalTimePercentWithoutTravel(), progressBarRectTransform.sizeDelta.y);
                    }
    
                    // The leg bar stays full once the leg's time has been reached.
                    if (timeSinceSegmentChange < currentSegment.modifiedTimeToComplete)
                    {
                        segmentProgressBarRT.sizeDelta = new Vector2(initialSegmentBarWidth * (timeSinceSegmentChange / currentSegment.modifiedTimeToComplete), segmentProgressBarRT.sizeDelta.y);
                    }
    					else
                    {
                        segmentProgressBarRT.sizeDelta = new Vector2(initialSegmentBarWidth, segmentProgressBarRT.sizeDelta.y);
                    }
    
                    if (!koed && !camping)
                    {
                        // The remaining time uses the hero-scaled total: with 84 seconds total and
                        // 40 elapsed, the label reads (44.0s).
                        questProgressText.text = "(" + FormatTime(totalTimeToComplete - timeSinceStart) + ")";
                    }
    
                    // Leg finished. XP is paid only for legs worth at least 1 XP, and the defeat
                    // animation plays only if the leg could deal damage.
                    if (timeSinceSegmentChange >= currentSegment.modifiedTimeToComplete)
                    {
                        if (currentSegment.xpReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                        {
                            if (heroObject.AddXP(currentSegment.xpReward))
                            {
                                //Hero leveled up
                            }

                            if (currentSegment.dpsMin.toDouble() > 0 || currentSegment.dpsMax.toDouble() > 0)
                            {
                                enemyAnimationTime = 0f;
                                this.gameObject.transform.FindChild("enemyImage").transform.GetComponent<Animator>().SetTrigger("defeated");
                            }
                        }

                        // Any time beyond the leg's length is discarded rather than carried into
                        // the next leg.
                        timeSinceSegmentChange = 0f;

                        //Quest completed
                        if (currentSegment == qSegments[qSegments.Count - 1])
                        {
                            // Last leg done: the enemy image is hidden and the completion is
                            // handled by kind of quest below.
                            this.gameObject.transform.FindChild("enemyImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);

                            if (bossLevel < 1 && !arenaQuest)
                            {
                                // Random quest payout. Gold is (EndGoldReward + the player's gold
                                // bonus) × the hero's GoldMod. Prestige adds the prestige bonus
                                // and is doubled for a Knight of level 10 or more.
                                IdleNumber tmpGold = new IdleNumber(EndGoldReward);
                                tmpGold.AddNumber(PlayerData.GoldBonus());
                                tmpGold.MultiplyBy(heroObject.GoldMod());

                                PlayerData.AddGold(tmpGold);

                                IdleNumber tmpPrestige = new IdleNumber(EndPrestigeReward);
                                tmpPrestige.AddNumber(PlayerData.PrestigeBonus());
                                if(heroObject.Class.Contains("Knight") && heroObject.heroLevel.IsGreaterThanOrEqualTo(10))
                                {
                                    tmpPrestige.MultiplyBy(new IdleNumber(2));
                                }
                                PlayerData.AddPrestige(tmpPrestige);

                                // The coin and prestige animations play only when the base reward
                                // is at least 1.
                                if (EndGoldReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                                {
                                    ShowGoldAnimation();
                                }

                                if (EndPrestigeReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                                {
                                    ShowPrestigeAnimation();
                                }

                                // Treasure odds start from treasureChance, double for a Rogue or
                                // Feline hero of level 10 or more, and are then adjusted on every
                                // tenth level.
                                float modTreasureChance = treasureChance;
                                if (heroObject.Class.Contains("Rogue") || heroObject.Class.Contains("Feline"))
                                {
                                    if (heroObject.heroLevel.IsGreaterThanOrEqualTo(10))
                                    {
                                        modTreasureChance *= 2f;
                                    }
                                }

                                // On a multiple of 10, a first clear guarantees treasure and a
                                // repeat triples the odds. Completing level 20 records 21 as the
                                // high level only afterwards, so on the first clear 20 + 1 > 20
                                // holds. On a repeat the record is at least 21, the test fails,
                                // and 0.04 becomes 0.12.
                                if (questLevel % 10 == 0)
                                {
                                    if (questLevel+1 > highestLevel(QuestName))
                                    {
                                        modTreasureChance = 1.0f;

                                        // The achievement banner shows on first clears of levels
                                        // 20 to 100 in steps of 20 and of 200 to 1000 in steps of
                                        // 200. These match the levels for which addHighLevel flags
                                        // a reward.
                                        if (questLevel % 20 == 0 && questLevel < 120)
                                        {
                                            AchievementsScript.AnimateExlam();
                                            PlayerData.ShowBigText("Achievement Unlocked!!!");
                                        }
                                        else if (questLevel % 200 == 0 && questLevel > 120 && questLevel < 1200)
                                        {
                                            AchievementsScript.AnimateExlam();
                                            PlayerData.ShowBigText("Achievement Unlocked!!!");
                                        }
                                    }
                                    else
                                    {
                                        modTreasureChance *= 3f;
                                    }
                                }

                                // Odds raised to 1.0 make the roll succeed for any draw below 1.
                                if (PlayerData.Rand.NextDouble() < modTreasureChance)
                                {
                                    hasTreasure = true;
                                    // Makes the treasure button visible; ClickTreasure hides it
                                    // again.
                                    this.gameObject.transform.FindChild("treasureButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                                    SoundEffects.PlayNewTreasure();
                                }
                            }

                            // From here on, progress is measured without travel.
                            travelRemoved = true;

                            // A repeatable quest whose first leg is travel restarts at the search
                            // leg, with timeSinceStart set to the travel time so
                            // totalTimePercentWithoutTravel reads zero. Otherwise it restarts at
                            // index 0 with no time elapsed.
                            if (Repeatable)
                            {
                                if(qSegments[0].startingTravel)
                                {
                                    qSegmentIndex = 1;
                                    currentSegment = qSegments[qSegmentIndex];
                                    timeSinceStart = qSegments[0].modifiedTimeToComplete;
                                }
                                else
                                {
                                    qSegmentIndex = 0;
                                    currentSegment = qSegments[qSegmentIndex];
                                    timeSinceStart = 0;
                                }
                            }

                            // Arena win. The hero is parked off-screen on the main canvas and set
                            // to travel home over the travel leg's scaled time. The quest count is
                            // lowered and saved, ArenaScript records the win, and this quest
                            // object is destroyed; the return stops any further use of it this
                            // frame.
                            if (this.arenaQuest)
                            {
                                this.heroObject.timeToTravel = qSegments[0].modifiedTimeToComplete;
                                this.heroObject.timeTravelledHome = 0;

                                heroObject.gameObject.transform.position = new Vector2(10000, 10000);
                                heroObject.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

                                heroObject.setLocation("Travelling home...");

                                PlayerData.NumberOfQuests--;
        		                TavernScript.SetQuestCount();
        		
        		                PlayerData.SaveData();
                                PlayerData.ShowBigText("Congratulations!\n\nArena Challenge Defeated!!!");
                                SoundEffects.PlayJingle();

                                ArenaScript.BeatChallenge();
                                Destroy(this.gameObject);
                                return;
                            }
                            else if(this.bossLevel > 0)
                            {
                                // Boss win. The hero heads home as after an arena win, the beaten
                                // level is stored for its town, and that town's quest count drops.
                                // A boss-kill animation carrying the boss sprite and tavern index
                                // is shown for 20 seconds, and then this object is destroyed.
                                this.heroObject.timeToTravel = qSegments[0].modifiedTimeToComplete;
                                this.heroObject.timeTravelledHome = 0;

                                heroObject.gameObject.transform.position = new Vector2(10000, 10000);
                                heroObject.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

                                heroObject.setLocation("Travelling home...");

                                if (town2Quest)
                                {
                                    TavernScript.BossLevelBeaten2 = this.bossLevel;
                                }
                                else
                                {
                                    TavernScript.BossLevelBeaten = this.bossLevel;
                                }
                                
                                if (town2Quest)
                                {
                                    PlayerData.NumberOfQuests2--;
                                }
                                else
                                {
                                    PlayerData.NumberOfQuests--;
                                }
                                TavernScript.ShowAnimation();

                                PlayerData.ShowBigText("Congratulations!\n\nBoss Defeated!!!");

                                GameObject bossKillAnim = (GameObject)Instantiate(Resources.Load("BossKillAnimationPrefab"));
                                if (town2Quest)
                                {
                                    bossKillAnim.transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel, 2);
                                }
                                else
                                {
                                    bossKillAnim.transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel,1);
                                }

                                if (town2Quest)
                                {
                                    bossKillAnim.transform.GetComponent<StoryScript>().tavernIndex = 2;
                                }
                                else
                                {
                                    bossKillAnim.transform.GetComponent<StoryScript>().tavernIndex = 1;
                                }

                                bossKillAnim.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                                // The animation object follows its own 20-second timer,
                                // independent of this quest's destruction.
                                Destroy(bossKillAnim, 20f);

                                SoundEffects.PlayJingle();
                                // Destroy takes effect at the end of the frame, so the count
                                // update and the save below still run.
                                Destroy(this.gameObject);
                                TavernScript.SetQuestCount();

                                PlayerData.SaveData();
                                return;
                            }
                            else
                            {
                                // Random quest: move up one level, rescale, recompute leg times
                                // for the hero and jump past travel. A new personal best is
                                // recorded, and the hero rests before the next cycle.
                                questLevel += 1;
                                SetLevel(questLevel);

                                SetHero(false, true);

                                // addHighLevel both reports and records the level, so it has to
                                // run after questLevel is raised.
                                if (addHighLevel(questLevel))
                                {
                                    showQuestText("New High Level!!!", Color.cyan);
                                }

								camping = true;
                            }
                        }
                        else
                        {
                            // Move to the next leg. For random quests the enemy image shows on any
                            // leg with a damage chance, and that includes the search leg because
                            // it carries the quest's chances.
                            qSegmentIndex++;
                            currentSegment = qSegments[qSegmentIndex];

                            if (bossLevel <= 0 && !arenaQuest && (currentSegment.minDamageChance > 0 || currentSegment.maxDamageChance > 0))
                            {
                                this.gameObject.transform.FindChild("enemyImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                            }
                            else
                            {
                                this.gameObject.transform.FindChild("enemyImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            }

                            // Entering a damaging leg refreshes the wave counter. For a boss not
                            // yet challenged it also shows the challenge button, and AddTime then
                            // holds this leg until StartBossFight is called.
                            if(currentSegment.dpsMin.toDouble() > 0 || currentSegment.dpsMax.toDouble() > 0)
                            {
                                UpdateLevelText();

                                if (bossLevel > 0 && !bossFightStarted)
                                {
                                    this.gameObject.transform.FindChild("challengeBossButton").gameObject.SetActive(true);
                                    PlayerData.ShowBigText("Hero is Approaching the Boss...");
                                }
                            }
                        }
    
                        // Both refreshes run after every finished leg, unless a completion above
                        // has already returned.
                        UpdateDescription();
                        UpdateSegmentImage();
                    }
    
                }
                else if(camping == true)
                {
                    // Camping. Each tick heals by dividing MaxHealth by maxSecondsPerCamp, so a
                    // hero at zero needs 30 ticks: 30 seconds, or 75 for a Feline hero with
                    // 2.5-second ticks.
                    timeToNextHeal -= Time.deltaTime;
    
                    if (timeToNextHeal <= 0f)
                    {
                        heroObject.HealHero(heroObject.MaxHealth().DivideBySixDigits(new IdleNumber((int)maxSecondsPerCamp)));
    
                        // Once full, health is clamped to the maximum and camping ends, so the
                        // next frame starts progressing.
                        if (heroObject.currentBaseHealth.IsGreaterThanOrEqualTo(heroObject.MaxHealth()))
                        {
                            heroObject.currentBaseHealth = new IdleNumber(heroObject.MaxHealth());
                            camping = false;
                            UpdateSegmentImage();
                            UpdateDescription();
                        }
    
                        heroObject.SetHealthBar();
    
                        timeToNextHeal = 1f;
                        if (heroObject.Class.Contains("Feline"))
                        {
                            timeToNextHeal += 1.5f;
                        }
                    }
                }
                else
                {
                    // Knocked out. The countdown runs in real time and is not affected by quest
                    // boosts.
                    timeToRevive -= Time.deltaTime;
    
                    if (heroTimerText == null)
                    {
                        // The label is looked up on the hero child by name only once, then kept.
                        heroTimerText = this.gameObject.transform.Find("HeroPrefab(Clone)").transform.FindChild("timerText").GetComponent<Text>();
                    }
    
                    heroTimerText.text = FormatTime(timeToRevive);
                    questProgressText.text = "Defeated!  (" + FormatTime(timeToRevive) + " until awake.)";
    
                    // On waking, the hero is fully healed and the quest resumes at the search leg
                    // with travel counted as done, whichever leg the hero fell on.
                    if (timeToRevive <= 0f)
                    {
						heroObject.InitTextAnimation("AWAKE!", Color.yellow);
                        heroObject.currentBaseHealth = new IdleNumber(heroObject.MaxHealth());
                        heroObject.UpdateSkillIcon();
                        koed = false;
                        Image img = this.gameObject.transform.Find("HeroPrefab(Clone)").transform.FindChild("deathImage").GetComponent<Image>();
                        img.color = new Color(255, 255, 255, 0);
    
                        travelRemoved = true;
                        qSegmentIndex = 1;
                        currentSegment = qSegments[qSegmentIndex];
                        timeSinceStart = qSegments[0].modifiedTimeToComplete;
                        timeSinceSegmentChange = 0f;
    
                        UpdateSegmentImage();
                        UpdateDescription();
                        heroObject.SetHealthBar();
    
                        timeToRevive = maxTimeToRevive;
                        heroTimerText.text = string.Empty;
                        this.gameObject.transform.Find("HeroPrefab(Clone)").transform.GetComponent<Image>().color = new Color(255, 255, 255, 1);
                    }
                }
    			
			}
        }
	}

    /// <summary>
    /// The player's challenge: it lets AddTime advance the boss's damaging leg and hides the
    /// button.
    /// </summary>
    public void StartBossFight()
    {
        bossFightStarted = true;
        DisableStartFightButton();
    }

    /// <summary>
    /// HeroCheck also calls this on a knock-out.
    /// </summary>
    public void DisableStartFightButton()
    {
        this.gameObject.transform.FindChild("challengeBossButton").gameObject.SetActive(false);
    }

	/// <summary>
	/// Sets the leg icon (campfire, skull, or the leg's stat) and colours the leg bar by comparing
	/// the hero's stat with the leg's recommendation. Twice the recommendation or more gives
	/// yellow, at or above it green, and below it red, each scaled by 0.7 in every channel, alpha
	/// included. With 10 recommended, 25 gives yellow, 15 green and 8 red. While camping or knocked
	/// out the hero stat stays 0, so the bar is red unless the recommendation is 0. Without a hero
	/// the icon is hidden.
	/// </summary>
	public void UpdateSegmentImage()
	{
		if(heroObject != null)
		{
            IdleNumber heroStat = new IdleNumber(0);
            IdleNumber statNeeded = new IdleNumber(0);

			if(camping == true)
			{
				Image campImage = this.gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").GetComponent<Image>();
				campImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("campfire");
			}
			else if (koed == true)
			{
				Image skullImage = this.gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").GetComponent<Image>();
				skullImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("SkullAndBones");
			}
			else if(currentSegment.PrimaryStat == "Wits")
			{
				Image witImage = this.gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").GetComponent<Image>();
                witImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Wits");
                heroStat = heroObject.Intelligence();
            }
			else if(currentSegment.PrimaryStat == "Strength")
			{
				Image strImage = this.gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").GetComponent<Image>();
				strImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Strength");
                heroStat = heroObject.Strength();
			}
			else if(currentSegment.PrimaryStat == "Speed")
			{
				Image spdImage = this.gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").GetComponent<Image>();
				spdImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Speed");
                heroStat = heroObject.Speed();
			}

            statNeeded = currentSegment.recommendedStatAmount;
            if (heroStat.IsGreaterThanOrEqualTo(statNeeded.GetMultipliedBy(new IdleNumber(2))))
            {
                this.gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform.GetComponent<Image>().color = Color.yellow * 0.7f;
            }
            else if (heroStat.IsGreaterThanOrEqualTo(statNeeded))
            {
                this.gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform.GetComponent<Image>().color = Color.green * 0.7f;
            }
            else
            {
                this.gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform.GetComponent<Image>().color = Color.red * 0.7f;
            }
		}
		else
		{
			Image questIcon = this.gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").GetComponent<Image>();

            questIcon.GetComponent<Image>().color = new Color(255, 255, 255, 0);
		}
	}

    /// <summary>
    /// Opens the hero selector for an empty slot when neither a selector nor a hero popup is open.
    /// The selector receives this quest object before Init is called.
    /// </summary>
    public void emptyQuestButtonClick()
    {
        if(this.heroObject == null && QuestHeroSelectorScript.QuestHeroSelectorPopupOpen == false && HeroObject.popupOpen == false)
        {
            QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
            GameObject questHero = (GameObject)Instantiate(Resources.Load("QuestHeroSelectorPrefab"));
            questHero.tag = "QuestHeroSelector";
            questHero.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            QuestHeroSelectorScript script = questHero.GetComponent<QuestHeroSelectorScript>();
            script.questObject = this.gameObject;
            script.Init();
        }
    }

	/// <summary>
	/// Retreats a living hero. Once travel is done, questLevel drops by one but not below 1,
	/// SetLevel rescales a random quest, and the quest restarts at the search leg; before that, it
	/// restarts travel. Either way the hero camps until full. Level 7 becomes 6, and level 1 stays
	/// 1.
	/// </summary>
	public void Flee()
	{
		if(heroObject != null && heroObject.IsAlive())
		{
			heroObject.InitTextAnimation("RUN AWAY!!", Color.yellow);

			if(travelRemoved)
			{
				questLevel = Mathf.Max(1, questLevel - 1);
				SetLevel(questLevel);

				qSegmentIndex = 1;
				currentSegment = qSegments[qSegmentIndex];
				timeSinceStart = qSegments[0].modifiedTimeToComplete;
			}
			else
			{
				qSegmentIndex = 0;
				currentSegment = qSegments[0];
				timeSinceStart = 0;
			}

			timeSinceSegmentChange = 0;
			camping = true;

			UpdateSegmentImage();
			UpdateDescription();
			UpdateLevelText();
		}
	}

    /// <summary>
    /// Clears the slot when the hero leaves. It hides the icon and the enemy image, shows the
    /// waiting message, empties the bars and resets the timers, returns a random quest to level 1
    /// and index 0 with travel pending, and reruns Start.
    /// </summary>
    public void RemoveHero()
    {
        this.gameObject.transform.FindChild("textCount").transform.GetComponent<Text>().text = string.Empty;
        this.gameObject.transform.FindChild("enemyImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        questProgressText.text = "Waiting for an adventurer...";

        this.gameObject.transform.Find("questDescriptionBackground").transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        this.gameObject.transform.Find("questDescriptionBackground").transform.FindChild("questDescription").transform.GetComponent<Text>().text = string.Empty;

        progressBarRectTransform.sizeDelta = new Vector2(0, progressBarRectTransform.sizeDelta.y);
        segmentProgressBarRT.sizeDelta = new Vector2(0, segmentProgressBarRT.sizeDelta.y);
        timeSinceSegmentChange = 0;
        timeSinceStart = 0;
        heroObject = null;

        SetLevel(1);
        qSegmentIndex = 0;
        travelRemoved = false;

        Start();
    }

    /// <summary>
    /// Attaches the hero child of this quest object. Unless leaveTimeAlone is set, it recomputes
    /// each leg's time from the hero's matching stat and places the quest at travel, or at the
    /// search leg with noTravel. A stat at or above the recommendation divides the base time by 1 +
    /// (stat − rec) / rec, which is the same as multiplying it by rec / stat; a stat below doubles
    /// it. With 10 recommended, a stat of 20 turns a 70-second leg into 35 seconds and a stat of 8
    /// makes it 140.
    /// </summary>
    public void SetHero(bool leaveTimeAlone, bool noTravel)
    {
        // The hero must already be a child named HeroPrefab(Clone) of this quest object.
        heroObject = this.gameObject.transform.Find("HeroPrefab(Clone)").transform.GetComponent<HeroObject>();
        heroObject.currentQuestID = QuestID;
        // Revive time grows 20s per hero level past 2, for the hero on this quest.
        maxTimeToRevive = 35f + (float)(heroObject.heroLevel.toDouble() - 2d) * 20f;

        if (leaveTimeAlone == false)
        {
            totalTimeToComplete = 0f;
            foreach (QuestSegment seg in qSegments)
            {
                if (seg.PrimaryStat == "Strength")
                {
                    IdleNumber heroStr = new IdleNumber(heroObject.Strength());
                    if (heroStr.IsGreaterThanOrEqualTo(seg.recommendedStatAmount))
                    {
                        double percentBonus = (heroStr.toDouble() - seg.recommendedStatAmount.toDouble()) / seg.recommendedStatAmount.toDouble();
                        // An exact match would leave the time unchanged; the tiny bonus makes the
                        // leg about 0.01% shorter than its base.
                        if (percentBonus == 0)
                        {
                            percentBonus = 0.0001;
                        }
                        double questSegmentTimeToComplete = seg.baseTimeToComplete * (1d / (1d + percentBonus));
                        totalTimeToComplete += (float)questSegmentTimeToComplete;
                        seg.modifiedTimeToComplete = (float)questSegmentTimeToComplete;
                    }
                    else
                    {
                        totalTimeToComplete += (seg.baseTimeToComplete * 2);
                        seg.modifiedTimeToComplete = seg.baseTimeToComplete * 2f;
                    }
                }
                else if (seg.PrimaryStat == "Speed")
                {
                    IdleNumber heroSpd = new IdleNumber(heroObject.Speed());
                    if (heroSpd.IsGreaterThanOrEqualTo(seg.recommendedStatAmount))
                    {
                        double percentBonus = (heroSpd.toDouble() - seg.recommendedStatAmount.toDouble()) / seg.recommendedStatAmount.toDouble();
                        if (percentBonus == 0)
                        {
                            percentBonus = 0.0001;
                        }
                        double questSegmentTimeToComplete = seg.baseTimeToComplete * (1d / (1d + percentBonus));
                        totalTimeToComplete += (float)questSegmentTimeToComplete;
                        seg.modifiedTimeToComplete = (float)questSegmentTimeToComplete;
                    }
                    else
                    {
                        totalTimeToComplete += (seg.baseTimeToComplete * 2);
                        seg.modifiedTimeToComplete = seg.baseTimeToComplete * 2f;
                    }
                }
                else if (seg.PrimaryStat == "Wits")
                {
                    IdleNumber heroWit = new IdleNumber(heroObject.Intelligence());
                    if (heroWit.IsGreaterThanOrEqualTo(seg.recommendedStatAmount))
                    {
                        double percentBonus = (heroWit.toDouble() - seg.recommendedStatAmount.toDouble()) / seg.recommendedStatAmount.toDouble();
                        if (percentBonus == 0)
                        {
                            percentBonus = 0.0001;
                        }
                        double questSegmentTimeToComplete = seg.baseTimeToComplete * (1d / (1d + percentBonus));
                        totalTimeToComplete += (float)questSegmentTimeToComplete;
                        seg.modifiedTimeToComplete = (float)questSegmentTimeToComplete;
                    }
                    else
                    {
                        totalTimeToComplete += (seg.baseTimeToComplete * 2);
                        seg.modifiedTimeToComplete = seg.baseTimeToComplete * 2f;
                    }
                }
            }

			// With noTravel the quest ends at the search leg, with travelRemoved set and the
			// elapsed time equal to the travel leg's new length.
			if(noTravel)
			{
                qSegmentIndex = 0;
                currentSegment = qSegments[0];
                timeSinceSegmentChange = 0;
                travelRemoved = false;
                timeSinceStart = 0;
				qSegmentIndex = 1;
				currentSegment = qSegments[1];
				timeSinceSegmentChange = 0;
				timeSinceStart = qSegments[0].modifiedTimeToComplete;
				travelRemoved = true;
			}
			else
			{
				qSegmentIndex = 0;
				currentSegment = qSegments[0];
				timeSinceSegmentChange = 0;
				travelRemoved = false;
				timeSinceStart = 0;
			}
        }

        // The icon and description refresh even when leaveTimeAlone keeps the times.
        UpdateSegmentImage();
        UpdateDescription();

        this.gameObject.transform.Find("questDescriptionBackground").transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(255, 255, 255, 1);
    }

	/// <summary>
	/// Writes the quest name and the status line. The line is empty with no hero, shows the resting
	/// text while camping or knocked out, and otherwise shows the current leg's description.
	/// </summary>
	public void UpdateDescription()
	{
        this.gameObject.transform.Find("questName").transform.gameObject.transform.GetComponent<Text>().text = QuestName;
        
		if(heroObject == null)
		{
			this.gameObject.transform.Find("questDescriptionBackground").transform.gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = string.Empty;
		}
		else if(camping == true)
		{
			this.gameObject.transform.Find("questDescriptionBackground").transform.gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = "Resting and recovering...";
		}
		else if(koed == true)
		{
			this.gameObject.transform.Find("questDescriptionBackground").transform.gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = "Resting and recovering...";
		}
		else
		{
			this.gameObject.transform.Find("questDescriptionBackground").transform.gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = CurrentDescription();
		}
	}

    /// <summary>
    /// Overall progress capped at 1, using the total from SetHero: 40 seconds of 84 gives about
    /// 0.476.
    /// </summary>
    public float totalTimePercent()
    {
        return Math.Min(1.0f, timeSinceStart / totalTimeToComplete);
    }

    /// <summary>
    /// Progress after travel, with the travel leg's time removed from both elapsed and total. With
    /// 84 total, 5 travel and 46.5 elapsed, (46.5 − 5) / (84 − 5) ≈ 0.525.
    /// </summary>
    public float totalTimePercentWithoutTravel()
    {
        return Math.Min(1.0f, (timeSinceStart - qSegments[0].modifiedTimeToComplete) / (totalTimeToComplete - qSegments[0].modifiedTimeToComplete));
    }

    /// <summary>
    /// Floats a coloured message over the quest. It clones the AnimatedText template at the
    /// template's position and scale, centres the text, stops it from catching raycasts so clicks
    /// pass through, and starts its AddText animation. Each clone is destroyed after 10 seconds.
    /// </summary>
    public void showQuestText(string s, Color c)
    {
        if (AnimatedText == null)
        {
            AnimatedText = this.gameObject.transform.FindChild("AnimatedText").gameObject;
        }

        GameObject textDisplay = Instantiate(AnimatedText);
        RectTransform rectTrans = textDisplay.GetComponent<RectTransform>();
        textDisplay.transform.SetParent(this.gameObject.transform);
        rectTrans.transform.localPosition = AnimatedText.transform.localPosition;
        rectTrans.transform.localScale = AnimatedText.transform.localScale;
        textDisplay.GetComponent<Text>().text = s;
        textDisplay.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;

        textDisplay.GetComponent<Text>().color = c;
        textDisplay.GetComponent<Text>().raycastTarget = false;
        textDisplay.GetComponent<Animator>().SetTrigger("AddText");
        Destroy(textDisplay, 10f);
    }

    /// <summary>
    /// Looks up a quest name in the player's parallel lists questsTaken and highestQuestLevels and
    /// returns its best level, or 0 for a name never recorded. Only the first matching entry is
    /// read.
    /// </summary>
    public static int highestLevel(string questName)
    {
        for (int i = 0; i < PlayerData.questsTaken.Count; i++)
        {
            if (PlayerData.questsTaken[i] == questName)
            {
                return PlayerData.highestQuestLevels[i];
            }
        }

        return 0;
    }

    /// <summary>
    /// Records level as the best for this quest name when it beats the stored value, and returns
    /// true when it does. An existing entry is updated, and its reward flag is set for levels 21,
    /// 41 up to 101 and 201, 401 up to 1001, which are the levels reached by clearing each
    /// milestone. A new name is appended to all three parallel lists with the flag false, which
    /// keeps the lists the same length so their indexes line up.
    /// </summary>
    public bool addHighLevel(int level)
    {
        if (level > highestLevel(QuestName))
        {
            for (int i = 0; i < PlayerData.questsTaken.Count; i++)
            {
                if (PlayerData.questsTaken[i] == QuestName)
                {
                    PlayerData.highestQuestLevels[i] = level;

                    if((level - 1) % 20 == 0 && level < 120)
                    {
                        PlayerData.rewardReady[i] = true;
                    }

                    if((level - 1) % 200 == 0 && level > 120 && level < 1200)
                    {
                        PlayerData.rewardReady[i] = true;
                    }

                    return true;
                }
            }

            PlayerData.questsTaken.Add(QuestName);
            PlayerData.highestQuestLevels.Add(level);
            PlayerData.rewardReady.Add(false);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Estimates a failure rate for offline runs. It sums minChance × dpsMin × time and maxChance ×
    /// dpsMax × time over every leg, then divides by the hero's max health and by 3. Ten 7-second
    /// Paw Patrol battles at 15% for 2 damage give 21; with 100 max health that is 0.21 / 3 = 0.07.
    /// The hero's damage reduction is not part of the sum.
    /// </summary>
    float failureChance()
    {
        double expectedDamage = 0;
        foreach (QuestSegment seg in qSegments)
        {
            expectedDamage += seg.minDamageChance * seg.dpsMin.toDouble() * seg.modifiedTimeToComplete;
            expectedDamage += seg.maxDamageChance * seg.dpsMax.toDouble() * seg.modifiedTimeToComplete;
        }

        return (float)(expectedDamage / heroObject.MaxHealth().toDouble()) / 3f;
    }

    /// <summary>
    /// Applies offline time. For a random quest it counts whole cycles after travel in the boosted
    /// idle seconds, removes a random share of them as failures, and rolls one treasure for the
    /// rest. It then stores the gold and prestige earned in idleGold and idlePrestige, grants the
    /// XP, and returns the quest to the search leg. Boss quests only advance unfinished travel, and
    /// arena quests are left as they are. Returns true only when AddXP returns true, after the leg
    /// times have been recomputed.
    /// </summary>
    public bool ProcesIdleTime(float seconds)
    {
        float idleSeconds = seconds * PlayerData.IdleMultiplier();
        if (bossLevel < 1 && !arenaQuest)
        {

            // Cycle length leaves out travel, because each repeat restarts at the search leg: 3600
            // idle seconds over an 84-second quest with 5 seconds of travel make (int)(3600 / 79)
            // = 45 cycles.
            int times = (int)(idleSeconds / (totalTimeToComplete - qSegments[0].modifiedTimeToComplete));
            // The hero is still travelling. The leftover travel time is paid first. If travel does
            // not finish, no cycles are awarded, failed or rolled for treasure.
            if (qSegmentIndex == 0){
                if ((idleSeconds + timeSinceStart) >= qSegments[0].modifiedTimeToComplete)
                {
                    qSegmentIndex = 1;
                    currentSegment = qSegments[qSegmentIndex];
                    timeSinceStart = qSegments[0].modifiedTimeToComplete;
                    timeSinceSegmentChange = 0;
                    travelRemoved = true;
                }
                else
                {
                    // While travelling, elapsed time and leg time move together because travel is
                    // the first leg.
                    timeSinceStart += idleSeconds;
                    timeSinceSegmentChange = timeSinceStart;
                    times = 0;
                }
            }

            // Failures are failureChance × a uniform draw × cycles, capped at the cycle count. The
            // fraction stays in idleTimesFailed and is truncated away from times: with 0.07, a
            // draw of 0.5 and 45 cycles, 1.575 fail and 43 remain.
            idleTimesFailed = failureChance() * (float)(PlayerData.Rand.NextDouble()) * times;
            if(idleTimesFailed > times)
            {
                idleTimesFailed = times;
            }
            times = (int)(times - idleTimesFailed);
            idleTimesProcessed = times;

            // The chance of at least one treasure over the run, treating treasureChance as rolled
            // once per 20 cycles. times / 20 is integer division, so 43 cycles use 2 rolls for 1 −
            // 0.96² ≈ 0.078, and fewer than 20 cycles give 0.
            float modTreasureChance = 1 - (float)Math.Pow((1 - treasureChance), times / 20);
            if (heroObject.Class.Contains("Rogue") || heroObject.Class.Contains("Feline"))
            {
                if (heroObject.heroLevel.IsGreaterThanOrEqualTo(10))
                {
                    modTreasureChance *= 2f;
                }
            }

            if (PlayerData.Rand.NextDouble() < modTreasureChance)
            {
                hasTreasure = true;
                this.gameObject.transform.FindChild("treasureButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }

            // Gold and prestige per cycle add only the player's flat bonuses and are multiplied by
            // the cycle count. Nothing here adds them to the player's totals.
            IdleNumber totalGold = new IdleNumber(EndGoldReward);
            totalGold.AddNumber(PlayerData.GoldBonus());
            idleGold = totalGold.GetMultipliedBy(new IdleNumber(times));

            IdleNumber totalPrestige = new IdleNumber(EndPrestigeReward);
            totalPrestige.AddNumber(PlayerData.PrestigeBonus());
            idlePrestige = totalPrestige.GetMultipliedBy(new IdleNumber(times));

            // XP per cycle is the sum over every leg, where travel and search are normally worth
            // 0: ten Paw Patrol battles at 3 XP make 30, so 43 cycles give 1290.
            IdleNumber xp = new IdleNumber(0);

            foreach (QuestSegment seg in qSegments)
            {
                xp.AddNumber(seg.xpReward);
            }

            // Once past travel, the quest is put back at the start of the search leg, and the UI
            // is refreshed without recomputing times. The hero is left camping unless knocked out.
            if (qSegmentIndex != 0)
            {
                qSegmentIndex = 1;
                currentSegment = qSegments[qSegmentIndex];
                timeSinceStart = qSegments[0].modifiedTimeToComplete;
                timeSinceSegmentChange = 0;

                SetHero(true, false);

                if (!koed)
                {
                    camping = true;
                }
            }

            // When AddXP returns true, the leg times are recomputed for the hero's current stats,
            // and the quest stays past travel if travel had already been passed.
            if (heroObject.AddXP(xp.GetMultipliedBy(new IdleNumber(times))))
            {
                SetHero(false, travelRemoved);
                return true;
            }
            
        }
        else
        {
            // Boss quests: only an unfinished travel leg moves forward, either finishing or adding
            // the idle seconds. No damage, XP or rewards are applied.
            if (!arenaQuest)
            {
                if (travelRemoved == false)
                {
                    if (qSegmentIndex == 0)
                    {
                        if ((idleSeconds + timeSinceStart) >= qSegments[0].modifiedTimeToComplete)
                        {
                            qSegmentIndex = 1;
                            currentSegment = qSegments[qSegmentIndex];
                            timeSinceStart = qSegments[0].modifiedTimeToComplete;
                            timeSinceSegmentChange = 0;
                            travelRemoved = true;
                        }
                        else
                        {
                            timeSinceStart += idleSeconds;
                            timeSinceSegmentChange = timeSinceStart;
                        }
                    }
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Advances the current leg by a frame's time and rolls enemy damage. A boss's damaging leg
	/// waits until the fight is challenged, and negative time is ignored. Quest time is boosted by
	/// the player's quest boost and the hero's own multiplier, and while a temple boost is active
	/// by 1 + its bonus. Damage timing uses unboosted seconds, so a faster quest takes fewer hits
	/// per leg.
	/// </summary>
	public void AddTime(float sec)
	{
        if (bossLevel <= 0 || bossFightStarted || currentSegment.dpsMax.IsGreaterThanOrEqualTo(1) == false)
        {
            if (sec < 0)
            {
                return;
            }

            // For 0.02 seconds with a quest boost of 2, a self multiplier of 1.5 and a temple
            // bonus of 0.5: 0.02 × 2 × 1.5 × 1.5 = 0.09 quest seconds.
            float fullTime = sec * PlayerData.QuestBoostAmount * heroObject.SelfBoostMultiplier();
            if (TempleScript.abilityBoostTimeLeft > 0)
            {
                fullTime *= (1f + TempleScript.boostBonus());
            }

            timeSinceStart += fullTime;
            timeSinceSegmentChange += fullTime;

            currentSegment.dpsTimer += sec;
            // Capping elapsed time at the total keeps the remaining-time text from going below
            // zero.
            if (timeSinceStart > totalTimeToComplete)
            {
                timeSinceStart = totalTimeToComplete;
            }
            // At most one roll per call, since the timer loses only 1 second. After a long frame,
            // the backlog is worked off at one roll per following frame.
            if (currentSegment.dpsTimer >= 1)
            {
                currentSegment.dpsTimer--;
                IdleNumber dmg = new IdleNumber(0);
                // Two draws: a minimum hit is tried first, and a maximum hit only on a miss. With
                // chances 0.20 and 0.15 that gives 20% for minimum damage, 0.8 × 0.15 = 12% for
                // maximum damage and 68% for none.
                if (PlayerData.Rand.NextDouble() < currentSegment.minDamageChance)
                {
                    dmg = new IdleNumber(currentSegment.dpsMin);
                }
                else if (PlayerData.Rand.NextDouble() < currentSegment.maxDamageChance)
                {
                    dmg = new IdleNumber(currentSegment.dpsMax);
                }

                // Damage lands only when the test cheat is off, SubtractNumber of the hero's
                // damage reduction returns true, and at least 1 remains. HeroCheck then handles a
                // possible knock-out.
                if (PlayerData.TEST_INVUL_CHEAT == false && dmg.SubtractNumber(heroObject.DamageReduction()) && dmg.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                {
                    heroObject.DamageHero(dmg);
                    HeroCheck(false);
                }
                
            }
        }

	}

    /// <summary>
    /// Handles health falling below 1. In the arena the challenge is lost: the hero goes home with
    /// 1 health, the quest count drops, the game is saved, and this quest is destroyed. Elsewhere
    /// the hero is knocked out: the quest drops to level 1 and to the search leg, the hero image is
    /// dimmed, and the revive countdown starts. With loadedDead true, the existing countdown is
    /// kept and no save is made.
    /// </summary>
    public void HeroCheck(bool loadedDead)
    {
        if (!heroObject.CurrentHealth().IsGreaterThanOrEqualTo(new IdleNumber(1)))
        {
            DisableStartFightButton();
            bossFightStarted = false;
            heroObject.UpdateSkillIcon();

            if (arenaQuest)
            {
                ArenaScript.timeSinceChallenge = 0;

                heroObject.currentBaseHealth = new IdleNumber(1);
                heroObject.timeToTravel = qSegments[0].modifiedTimeToComplete;
                heroObject.timeTravelledHome = 0;

                heroObject.gameObject.transform.position = new Vector2(10000, 10000);
                heroObject.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

                heroObject.setLocation("Travelling home...");

                PlayerData.NumberOfQuests--;
                TavernScript.SetQuestCount();

                PlayerData.SaveData();
                PlayerData.ShowBigText("Arena Challenge Failed!!");

                Destroy(this.gameObject);
            }
            else
            {
                koed = true;
                // Level 1 is set directly here and again through SetLevel, which only rescales
                // random quests.
                questLevel = 1;
                qSegmentIndex = 0;
                SetLevel(1);
                currentSegment = qSegments[1];
                qSegmentIndex = 1;
                timeSinceSegmentChange = 0;
                timeSinceStart = 0;
                if (!loadedDead)
                {
                    timeToRevive = maxTimeToRevive;
                }

                Image img = this.gameObject.transform.Find("HeroPrefab(Clone)").transform.FindChild("deathImage").GetComponent<Image>();
                // Colour values are written as fractions of 255: a dark grey overlay at half
                // alpha, and a grey, half-transparent hero.
                img.color = new Color(25f/255f, 25f/255f, 25f/255f, 0.5f);
                this.gameObject.transform.Find("HeroPrefab(Clone)").transform.GetComponent<Image>().color = new Color(100f/255f, 100f/255f, 100f/255f, 0.5f);
                heroTimerText = this.gameObject.transform.Find("HeroPrefab(Clone)").transform.FindChild("timerText").GetComponent<Text>();

                UpdateDescription();
                UpdateSegmentImage();

                if (!loadedDead)
                {
                    PlayerData.SaveData();
                }
            }
        }
    }

    /// <summary>
    /// Opens a treasure chest popup when treasure is waiting and no chest popup is open. The flag
    /// and the button clear first, so with an empty treasure list nothing opens and the flag stays
    /// cleared. The loot range is passed as (Tier − 1) × 2 and Tier × 2 + questLevel / 25 with
    /// integer division, so tier 2 at level 60 passes 2 and 6, together with one name drawn
    /// uniformly from possibleTreasures.
    /// </summary>
    public void ClickTreasure()
    {
        if (hasTreasure && !TreasureChestScript.POPUP_OPEN)
        {
            hasTreasure = false;
            this.gameObject.transform.FindChild("treasureButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            //select treasure
            if (possibleTreasures.Count > 0)
            {
                TreasureChestScript.POPUP_OPEN = true;
                GameObject newTreasure = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
                newTreasure.transform.GetComponent<TreasureChestScript>().SetLoot(((Tier - 1) * 2), Tier * 2 + questLevel / 25, treasureEquipmentChance, possibleTreasures[PlayerData.Rand.Next(possibleTreasures.Count)], town2Quest);
                newTreasure.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            }
        }
    }

    /// <summary>
    /// Plays the coin animation on this quest's rewardImageGold. The single static instance is made
    /// on first use, moved under the calling quest, scaled to half the quest's scale, triggered,
    /// and destroyed after 2 seconds. Unity reports a destroyed object as null, so a later call
    /// builds a fresh instance, while a call within the 2 seconds moves the existing one away from
    /// the earlier quest.
    /// </summary>
    public void ShowGoldAnimation()
    {
        if (goldPrefab == null)
        {
            goldPrefab = (GameObject)GameObject.Instantiate(Resources.Load("goldCoinPrefab"));
        }

        RectTransform rectT = goldPrefab.GetComponent<RectTransform>();
        goldPrefab.transform.SetParent(this.gameObject.transform.FindChild("rewardImageGold").transform, false);
        rectT.transform.localPosition = new Vector2(0, 0);
        rectT.transform.localScale = this.gameObject.transform.localScale * .5f;
        goldPrefab.GetComponent<Animator>().SetTrigger("AnimateCoins");

        Destroy(goldPrefab, 2f);
    }

    /// <summary>
    /// Same pattern as ShowGoldAnimation, with its own static instance, the rewardImagePrestige
    /// anchor and the StartPrestigeAnimation trigger.
    /// </summary>
    public void ShowPrestigeAnimation()
    {
        if (prestigePrefab == null)
        {
            prestigePrefab = (GameObject)GameObject.Instantiate(Resources.Load("PrestigeAnimationPrefab"));
        }

        RectTransform rectT = prestigePrefab.GetComponent<RectTransform>();
        prestigePrefab.transform.SetParent(this.gameObject.transform.FindChild("rewardImagePrestige").transform, false);
        rectT.transform.localPosition = new Vector2(0, 0);
        rectT.transform.localScale = this.gameObject.transform.localScale * .5f;
        prestigePrefab.GetComponent<Animator>().SetTrigger("StartPrestigeAnimation");

        Destroy(prestigePrefab, 2f);
    }

    /// <summary>
    /// Text for the current leg, which UpdateDescription shows when the hero is neither camping nor
    /// knocked out.
    /// </summary>
    public string CurrentDescription()
    {
        return currentSegment.description;
    }

    /// <summary>
    /// Collects quest objects from the Grid children of QuestList and QuestList2, taking every
    /// child whose name contains QuestPrefab, first-list children first. Both list objects must be
    /// found by GameObject.Find, which only sees active objects.
    /// </summary>
    public static List<GameObject> QuestList()
    {
        List<GameObject> tmp = new List<GameObject>();
        Transform trans = GameObject.Find("QuestList").transform.FindChild("Grid").transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            if (trans.GetChild(i).name.Contains("QuestPrefab"))
            {
                tmp.Add(trans.GetChild(i).gameObject);
            }
        }

        trans = GameObject.Find("QuestList2").transform.FindChild("Grid").transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            if (trans.GetChild(i).name.Contains("QuestPrefab"))
            {
                tmp.Add(trans.GetChild(i).gameObject);
            }
        }

        return tmp;
    }

    /// <summary>
    /// One leg of a quest. Its base time is fixed when it is built, and modifiedTimeToComplete is
    /// rescaled for each hero by SetHero. dpsTimer collects real seconds for AddTime's damage
    /// rolls.
    /// </summary>
    public class QuestSegment
    {
        public string description;
        /// <summary>
        /// Marks the travel leg, which SetLevel leaves unscaled and which repeats, flees and
        /// revives skip.
        /// </summary>
        public bool startingTravel;
        public float baseTimeToComplete;
        public float modifiedTimeToComplete;
        public string PrimaryStat;
        public IdleNumber recommendedStatAmount;
        public IdleNumber xpReward;
        public IdleNumber dpsMin;
        public IdleNumber dpsMax;
        /// <summary>
        /// Chance per damage roll of a maximum hit, tried only when the minimum roll misses.
        /// </summary>
        public float maxDamageChance;
        public float minDamageChance;
        public float dpsTimer;

        /// <summary>
        /// Legs are given as fractions of the quest total: a total of 84 with start 14/84 and end
        /// 21/84 gives a 7-second leg. The modified time starts equal to the base until SetHero
        /// rescales it.
        /// </summary>
        public QuestSegment(string _description, float baseQuestTotalTime, float startPercent, float endPercent, string primaryStat, IdleNumber recStatAmount, IdleNumber dps_max, float maxDChance, IdleNumber dps_min, float minDChance, bool startTravel, IdleNumber exp)
        {
            description = _description;
            modifiedTimeToComplete = baseTimeToComplete = baseQuestTotalTime * (endPercent - startPercent);
            dpsMax = dps_max;
            dpsMin = dps_min;
            recommendedStatAmount = recStatAmount;
            xpReward = exp;
            startingTravel = startTravel;
            PrimaryStat = primaryStat;
            maxDamageChance = maxDChance;
            minDamageChance = minDChance;
            dpsTimer = 0f;
        }

        /// <summary>
        /// Takes the leg length in seconds directly instead of as a fraction of the total.
        /// </summary>
        public QuestSegment(string _description, float baseQuestTotalTime, float baseSegmentTime, string primaryStat, IdleNumber recStatAmount, IdleNumber dps_max, float maxDChance, IdleNumber dps_min, float minDChance, bool startTravel, IdleNumber exp)
        {
            description = _description;
            modifiedTimeToComplete = baseTimeToComplete = baseSegmentTime;
            dpsMax = dps_max;
            dpsMin = dps_min;
            recommendedStatAmount = recStatAmount;
            xpReward = exp;
            startingTravel = startTravel;
            PrimaryStat = primaryStat;
            maxDamageChance = maxDChance;
            minDamageChance = minDChance;
            dpsTimer = 0f;
        }

        /// <summary>
        /// A default leg with all numbers at zero. description and PrimaryStat stay null, so it
        /// matches no stat except through the Wits fallback in CombatStat and
        /// HighestPercentageNonTravelStat.
        /// </summary>
        public QuestSegment()
        {
            recommendedStatAmount = new IdleNumber(0);
            xpReward = new IdleNumber(0);
            dpsMin = new IdleNumber(0);
            dpsMax = new IdleNumber(0);
            dpsTimer = 0f;
        }
    }
}
