/*
 * Drives one moving skill node on the skill-game panel. SetData places it, picks its id and sprite
 * (with a small random chance of turning it into a gem node), Update drifts it and destroys it
 * when its lifetime runs out, and a pointer entering it applies that skill's effect. The done flag
 * is shared by Update and mouseEntered, so a node moves and pays out only until it is either
 * touched or expired, never both. Effects reach the game through static state in PlayerData,
 * GuildHallScript's hero list, the owning HeroObject and SkillScript.skillRecords. SetData must
 * run before the first Update or pointer event, since it sets the speeds, lifetime, owner and id
 * those paths read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillGameObjectScript : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// Set once the node has expired or been touched; both Update and mouseEntered skip all work
    /// when it is true, so a node can pay out at most once.
    /// </summary>
    public bool done;
    /// <summary>
    /// Base amount every effect branch scales from; the extra level-20 and big-click bonuses add
    /// multiples of this value.
    /// </summary>
    public float skillStrength = 1;
    private static GameObject skillButtonPrefab;
    /// <summary>
    /// Sprites are static, so each one is loaded from Resources on first need and then reused by
    /// every node for the life of the process.
    /// </summary>
    private static Sprite boostSprite;
    private static Sprite rageSprite;
    private static Sprite regenSprite;
    private static Sprite shieldSprite;
    private static Sprite treasureSprite;
    private static Sprite catSprite;
    private static Sprite smokeSprite;
    private static Sprite gemSprite;

    /// <summary>
    /// Horizontal and vertical drift in local units per second, applied each frame in Update.
    /// </summary>
    public float hPixelsPerSecond;
    public float vPixelsPerSecond;
    public float sizePerSecond;
    public float alphaPerSecond;

    /// <summary>
    /// Remaining lifetime in seconds; Update counts it down and destroys the node once it reaches
    /// zero or below.
    /// </summary>
    public float secondsLeft;
    /// <summary>
    /// Skill id used to pick both the sprite and the effect branch; 777 is the gem node's id, set
    /// only by the random roll in SetData.
    /// </summary>
    public int sID;
    /// <summary>
    /// Hero whose level and alive state decide the extra bonuses and, for rage and cat, who
    /// receives the effect.
    /// </summary>
    private HeroObject skillOwner;

    public void SetData(Vector2 initialPosition, Vector2 initialSize, Color color, float secondsToLive, float hPerSecond,
        float vPerSecond, float sPerSecond, float aPerSecond, int sid, float sStrength, HeroObject sOwner)
    {
        if (skillButtonPrefab == null)
        {
            skillButtonPrefab = (GameObject) Resources.Load("skillGameButton");
        }
        hPixelsPerSecond = hPerSecond;
        vPixelsPerSecond = vPerSecond;
        secondsLeft = secondsToLive;
        sizePerSecond = sPerSecond;
        alphaPerSecond = aPerSecond;
        skillStrength = sStrength;
        skillOwner = sOwner;
        if (SkillScript.skillGamePrefab != null)
        {
            // Parenting happens before the local position and scale are set, and
            // worldPositionStays is false, so those values are read relative to the
            // backgroundColor child of the skill-game panel. If skillGamePrefab is null, the node
            // keeps its current parent.
            gameObject.transform.SetParent(SkillScript.skillGamePrefab.transform.FindChild("backgroundColor").transform, false);
        }
        gameObject.transform.localPosition = initialPosition;
        gameObject.transform.localScale = initialSize;
        gameObject.transform.GetComponent<Image>().color = color;
        // The gem roll overrides the given sid: NextDouble returns a value in [0, 1), so about 3
        // calls in 100 turn the node into id 777 while free gems are available.
        if (PlayerData.FreeInGameGemsAvailable() && (PlayerData.Rand.NextDouble() < 0.03))
        {
            sID = 777;
        }
        else
        {
            sID = sid;
        }
        // Each branch loads its sprite lazily once; an id matching no branch keeps whatever sprite
        // the Image already had.
        if (sID == 777)
        {
            if (gemSprite == null)
            {
                gemSprite = Resources.Load<Sprite>("Gems");
            }
            gameObject.transform.GetComponent<Image>().sprite = gemSprite;
        }
        else if (sID == SkillScript.SKILL_BOOST)
        {
            if (boostSprite == null)
            {
                boostSprite = Resources.Load<Sprite>("Skills/LightningSkill");
            }
            gameObject.transform.GetComponent<Image>().sprite = boostSprite;
        }
        else if (sID == SkillScript.SKILL_RAGE)
        {
            if (rageSprite == null)
            {
                rageSprite = Resources.Load<Sprite>("Skills/RageSkill");
            }
            gameObject.transform.GetComponent<Image>().sprite = rageSprite;
        }
        else if (sID == SkillScript.SKILL_REGEN)
        {
            if (regenSprite == null)
            {
                regenSprite = Resources.Load<Sprite>("Skills/RegenSkill");
            }
            gameObject.transform.GetComponent<Image>().sprite = regenSprite;
        }
        else if (sID == SkillScript.SKILL_SHIELDS)
        {
            if (shieldSprite == null)
            {
                shieldSprite = Resources.Load<Sprite>("Skills/ShieldSkill");
            }
            gameObject.transform.GetComponent<Image>().sprite = shieldSprite;
        }
        else if (sID == SkillScript.SKILL_TREASURE)
        {
            if (treasureSprite == null)
            {
                treasureSprite = Resources.Load<Sprite>("Skills/TreasureSkill");
            }
            gameObject.transform.GetComponent<Image>().sprite = treasureSprite;
        }
        else if (sID == SkillScript.SKILL_CAT)
        {
            if (catSprite == null)
            {
                catSprite = Resources.Load<Sprite>("Skills/CatSkill");
            }
            gameObject.transform.GetComponent<Image>().sprite = catSprite;
        }
        else if (sID == SkillScript.SKILL_SMOKE)
        {
            if (smokeSprite == null)
            {
                smokeSprite = Resources.Load<Sprite>("Skills/SmokeSkill");
            }
            gameObject.transform.GetComponent<Image>().sprite = smokeSprite;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!done)
        {
            // Movement is scaled by frame time so speed does not depend on frame rate; with
            // hPixelsPerSecond 200 and a 0.016 s frame, x moves by 3.2.
            gameObject.transform.localPosition = new Vector2(gameObject.transform.localPosition.x + hPixelsPerSecond*Time.deltaTime,
            gameObject.transform.localPosition.y + vPixelsPerSecond * Time.deltaTime);

            secondsLeft -=Time.deltaTime;
            // Setting done before Destroy stops a pointer event that arrives in the same frame
            // from paying out an expired node.
            if (secondsLeft <= 0)
            {
                done = true;
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Unity's EventSystem calls this when the pointer enters the node's graphic, so merely
    /// hovering over the node triggers the payout.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseEntered();
    }

    public void mouseEntered()
    {
        if (!done)
        {
            var bigClick = false;
            var rect = gameObject.GetComponent<RectTransform>();
            // Gem nodes never get the big-click bonus. For other nodes, bigClick is true only when
            // the rect, widened by its sizeDelta, falls inside fixed local bounds; for example x =
            // -150 with width 60 gives -90, which passes the first test because it is above -100.
            if(sID != 777)
            {
           if (rect.localPosition.x + rect.sizeDelta.x > -100)
                {
                    if(rect.localPosition.x < 135)
                    {
                        if(rect.localPosition.y + rect.sizeDelta.y > -105)
                        {
                            if(rect.localPosition.y - rect.sizeDelta.y < 70)
                            {
                                bigClick = true;
                                // The child named Image is switched on only for a big click, as a
                                // visible marker of the bonus.
                                gameObject.transform.FindChild("Image").gameObject.SetActive(true);
                            }
                        }
                    }
                }
        }
            
            gameObject.GetComponent<Animator>().SetTrigger("Clicked");
            if (sID == 777)
            {
                // These checks read the lifetime count before the increment below, so a value of 9
                // means this pickup is the tenth; each hit sets gemRewardReady and shows the
                // achievement text.
                if (PlayerData.gemsCollectedLifetime == 9)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 29)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 69)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 299)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 999)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                PlayerData.Gems.AddNumber(1);
                PlayerData.gemsCollectedToday++;
                PlayerData.gemsCollectedLifetime++;
                // The daily total is always shown out of a fixed 10, whatever the count has
                // reached.
                PlayerData.ShowBigText("Daily Gems Collected: " + PlayerData.gemsCollectedToday + " / " + 10);
            }
            else if (sID == SkillScript.SKILL_BOOST)
            {
                // Boost adds skillStrength once, once more at hero level 20 or above, and once
                // more for a big click, then clamps to MaxBoost; strength 2 with both bonuses adds
                // 6 before the clamp.
                PlayerData.QuestBoostAmount += skillStrength;
                if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                {
                    PlayerData.QuestBoostAmount += skillStrength;
                }
                if (bigClick)
                {
                    PlayerData.QuestBoostAmount += skillStrength;
                }
                if (PlayerData.QuestBoostAmount > PlayerData.MaxBoost())
                {
                    PlayerData.QuestBoostAmount = PlayerData.MaxBoost();
                }
            }
            else if (sID == SkillScript.SKILL_REGEN)
            {
                var list = GuildHallScript.HeroList();
                foreach (var t in list)
                {
                    if (t.IsAlive())
                    {
                        // The cast binds before the multiply, so the big-click value is the
                        // truncated strength doubled: 3.7 gives 3, then 6. Only one of the two
                        // AddEffect calls runs for each living hero.
                        if (!bigClick)
                        {
                            t.AddEffect(SkillScript.SKILL_REGEN, 30, (int) skillStrength);
                        }
                        if (bigClick)
                        {
                            t.AddEffect(SkillScript.SKILL_REGEN, 30, (int) skillStrength*2);
                        }
                    }
                }
            }
            else if (sID == SkillScript.SKILL_RAGE)
            {
                if (skillOwner.IsAlive())
                {
                    // Rage calls AddEffect on the owner once, plus once per bonus, and then
                    // refreshes the effect icon; a dead owner gets nothing.
                    skillOwner.AddEffect(SkillScript.SKILL_RAGE, 45, (int) skillStrength);
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                    {
                        skillOwner.AddEffect(SkillScript.SKILL_RAGE, 45, (int) skillStrength);
                    }
                    if (bigClick)
                    {
                        skillOwner.AddEffect(SkillScript.SKILL_RAGE, 45, (int) skillStrength);
                    }
                    skillOwner.SetEffectIcon();
                }
            }
            else if (sID == SkillScript.SKILL_TREASURE)
            {
                // Each amount is truncated to int before it becomes an IdleNumber, so a strength
                // below 1 adds zero gold. The level-20 bonus is three times the strength and is
                // truncated after the multiply: 2.5 gives 7.
                PlayerData.AddGold(new IdleNumber((int) skillStrength));
                if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                {
                    PlayerData.AddGold(new IdleNumber((int) (skillStrength*3)));
                }
                if (bigClick)
                {
                    PlayerData.AddGold(new IdleNumber((int) skillStrength));
                }
            }
            else if (sID == SkillScript.SKILL_SHIELDS)
            {
                var list = GuildHallScript.HeroList();
                foreach (var t in list)
                {
                    if (t.IsAlive())
                    {
                        t.AddEffect(SkillScript.SKILL_SHIELDS, 30, (int) skillStrength);
                        if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                        {
                            // The cast applies before the division, so this is integer halving of
                            // the truncated strength: 5.7 becomes 5, then 2.
                            t.AddEffect(SkillScript.SKILL_SHIELDS, 30, (int) skillStrength/2);
                        }
                        if (bigClick)
                        {
                            t.AddEffect(SkillScript.SKILL_SHIELDS, 30, (int) skillStrength);
                        }
                        t.SetEffectIcon();
                    }
                }
            }
            else if (sID == SkillScript.SKILL_CAT)
            {
                // Cat needs a living owner with an active quest; each AddTime call, one base plus
                // up to two bonuses, passes the full skillStrength.
                if (skillOwner.IsAlive() && skillOwner.currentQuest != null)
                {
                    skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(skillStrength);
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                    {
                        skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(skillStrength);
                    }
                    if (bigClick)
                    {
                        skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(skillStrength);
                    }
                }
            }
            else if (sID == SkillScript.SKILL_SMOKE)
            {
                if(skillOwner.IsAlive())
                {
                    // Makes up to Count random picks; a pick can repeat, so a qualifying hero may
                    // be missed. With an empty hero list the loop does not run at all.
                    for(int x = 0; x < GuildHallScript.HeroList().Count; x++)
                    {
                        int i = PlayerData.Rand.Next(GuildHallScript.HeroList().Count);
                        // The first pick that is alive, at a location containing "Quest" and with
                        // a non-null currentQuest ends the loop through the assignment to x below,
                        // even if its quest then fails the segment, boss or arena checks. At most
                        // one quest advances per pass.
                        if (GuildHallScript.HeroList()[i].IsAlive() && GuildHallScript.HeroList()[i].location.Contains("Quest"))
                        {
                            if (GuildHallScript.HeroList()[i].currentQuest != null)
                            {
                                QuestScript questScript = GuildHallScript.HeroList()[i].currentQuest.transform.GetComponent<QuestScript>();
                                // Only a quest whose travel is removed or that is past its first
                                // segment qualifies, and boss and arena quests are excluded.
                                if (questScript.travelRemoved || questScript.qSegmentIndex > 0)
                                {
                                    if (questScript.bossLevel < 1 && (!questScript.arenaQuest))
                                    {
                                        // The payout is a quarter of the quest's end reward plus
                                        // the gold bonus, scaled by the hero's GoldMod; for
                                        // example, 100 reward, 20 bonus and GoldMod 1 gives 30.
                                        var reward = new IdleNumber(questScript.EndGoldReward);
                                        reward.AddNumber(PlayerData.GoldBonus());
                                        reward.MultiplyBy(questScript.heroObject.GoldMod()*0.25f);
                                        PlayerData.AddGold(reward);
                                        if(questScript.EndGoldReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                                        {
                                        questScript.ShowGoldAnimation();
                                        }
                                        // After the payout, the quest level goes up by one, the
                                        // hero is reassigned through SetHero, a new high level is
                                        // announced, and the quest is marked camping before its
                                        // description and segment image are refreshed.
                                        questScript.questLevel++;
                                        questScript.SetLevel(questScript.questLevel);

                                        questScript.SetHero(false, true);
                                        if (questScript.addHighLevel(questScript.questLevel))
                                        {
                                            questScript.showQuestText("New High Level!!!", Color.cyan);
                                        }
                                        questScript.camping = true;
                                        questScript.UpdateDescription();
                                        questScript.UpdateSegmentImage();
                                    }
                                }
                                x = GuildHallScript.HeroList().Count;
                            }
                        }
                    }
                    // A big click repeats the same single random advance once more, so it can skip
                    // a second quest, or the same quest again.
                    if (bigClick)
                    {
                        for (int x = 0; x < GuildHallScript.HeroList().Count; x++)
                        {
                            int i = PlayerData.Rand.Next(GuildHallScript.HeroList().Count);
                            if (GuildHallScript.HeroList()[i].IsAlive() && GuildHallScript.HeroList()[i].location.Contains("Quest"))
                            {
                                if (GuildHallScript.HeroList()[i].currentQuest != null)
                                {
                                    QuestScript questScript = GuildHallScript.HeroList()[i].currentQuest.transform.GetComponent<QuestScript>();
                                    if (questScript.travelRemoved || questScript.qSegmentIndex > 0)
                                    {
                                        if (questScript.bossLevel < 1 && (!questScript.arenaQuest))
                                        {

                                            var reward = new IdleNumber(questScript.EndGoldReward);
                                            reward.AddNumber(PlayerData.GoldBonus());
                                            reward.MultiplyBy(questScript.heroObject.GoldMod()*0.25f);
                                            PlayerData.AddGold(reward);
                                            if(questScript.EndGoldReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                                            {
                                                questScript.ShowGoldAnimation();
                                            }
                                            questScript.questLevel++;
                                            questScript.SetLevel(questScript.questLevel);
                                            questScript.SetHero(false, true);
                                            if (questScript.addHighLevel(questScript.questLevel))
                                            {
                                                questScript.showQuestText("New High Level!!!", Color.cyan);
                                            }
                                            questScript.camping = true;
                                            questScript.UpdateDescription();
                                            questScript.UpdateSegmentImage();
                                        }
                                    }
                                    x = GuildHallScript.HeroList().Count;
                                }
                            }
                        }
                    }
                }
            }
            if (sID != 777)
            {
                // The matching record is looked up by sgskillID; nodesClicked goes up by one, and
                // totalBenefit gains the strength once, or twice for a big click, regardless of
                // the level-20 bonuses applied above.
                SkillScript.skillRecords.Find(x => x.sgskillID == sID).nodesClicked++;
                SkillScript.skillRecords.Find(x => x.sgskillID == sID).totalBenefit += skillStrength;
            if(bigClick)
            {
                 SkillScript.skillRecords.Find(x => x.sgskillID == sID).totalBenefit += skillStrength;
            }
            }
            SoundEffects.PlayChime();
            // Setting done stops further movement and payouts, and the one-second destroy delay
            // leaves the node on screen after the Clicked trigger and chime.
            done = true;
            Destroy(gameObject, 1f);
        }
    }
}
