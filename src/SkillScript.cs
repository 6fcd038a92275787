/*
 * Runs a hero's activated skills. SetSkill binds a skill ID and owner and sets the cooldown
 * length. ClickSkillButton applies any immediate effects. For every skill except Drain, it also
 * joins the shared static activeSkills list and opens the shared skill mini-game panel. While a
 * skill's 20-second active window runs, Update spawns clickable nodes into that panel at random
 * intervals, with strength derived from the owner's stats, and counts them in the static
 * skillRecords. The last active skill to expire destroys the panel and shows a summary of those
 * records, while Update separately counts down the cooldown and greys the skill button until it is
 * ready again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillScript : MonoBehaviour
{
	public int skillID = SKILL_RAGE;
	/// <summary>
	/// IDs 1 to 8 select the branch in every if-chain below; SkillSprite falls back to the shield
	/// sprite for any other value.
	/// </summary>
	public const int SKILL_RAGE = 1;
	public const int SKILL_REGEN = 2;
	public const int SKILL_SHIELDS = 3;
	public const int SKILL_TREASURE = 4;
	public const int SKILL_BOOST = 5;
	public const int SKILL_CAT = 6;
	public const int SKILL_SMOKE = 7;
	public const int SKILL_DRAIN = 8;

	/// <summary>
	/// Shared by all instances and created lazily on first activation; the last entry drives the
	/// panel's timer text, and its count decides which expiring skill tears the panel down.
	/// </summary>
	public static List<SkillScript> activeSkills;

	/// <summary>
	/// Recomputed on every spawn tick rather than accumulated.
	/// </summary>
	private int extraMonkNodes = 0;
	private Text timeText;

	/// <summary>
	/// Holds the instantiated panel, not the loaded asset; being non-null is what skillGameActive
	/// reports, and all instances spawn into this one panel.
	/// </summary>
	public static GameObject skillGamePrefab = null;
	private RectTransform skillGameRectTransform;
	private HeroObject skillOwner;
	/// <summary>
	/// Overwritten by SetSkill; Drain uses 120 seconds.
	/// </summary>
	private float maxCooldownTime = 300f; //Five minutes
	public float timeToCooldown = 0f;
	/// <summary>
	/// Seconds between node spawns; starts at 0.33 and is re-rolled after each spawn to a value
	/// between 0.2 and 1.45.
	/// </summary>
	private float timePerAdd = 0.33f;

	/// <summary>
	/// Update runs the mini-game logic only while this is positive.
	/// </summary>
	private float activeTimeLeft = 0f;
	private float timeSinceGameAdd = 0f;

	/// <summary>
	/// One tally per activation; this class only increments nodesPossible, while nodesClicked and
	/// totalBenefit start at zero in StartSkillGame.
	/// </summary>
	public class skillGameRecord
	{
		public int sgskillID;
		public int nodesPossible;
		public int nodesClicked;
		public float totalBenefit;
	}

	/// <summary>
	/// Replaced with an empty list whenever a new panel is created, so it covers only activations
	/// since the current panel opened.
	/// </summary>
	public static List<skillGameRecord> skillRecords = new List<skillGameRecord>();

	public GameObject skillButton;
	private Image buttonImage;
	public bool skillReady = true;

	public static bool skillGameActive
	{
		get
		{
			return skillGamePrefab != null;
		}
	}

	/// <summary>
	/// Loads the sprite from Resources on every call instead of caching it.
	/// </summary>
	public static Sprite SkillSprite(int id)
	{
		if (id == SKILL_RAGE)
		{
			return Resources.Load<Sprite>("Skills/RageSkill");
		}
		if (id == SKILL_REGEN)
		{
			return Resources.Load<Sprite>("Skills/RegenSkill");
		}
		if (id == SKILL_SHIELDS)
		{
			return Resources.Load<Sprite>("Skills/ShieldSkill");
		}
		if (id == SKILL_BOOST)
		{
			return Resources.Load<Sprite>("Skills/LightningSkill");
		}
		if (id == SKILL_TREASURE)
		{
			return Resources.Load<Sprite>("Skills/TreasureSkill");
		}
		if (id == SKILL_CAT)
		{
			return Resources.Load<Sprite>("Skills/CatSkill");
		}
		if (id == SKILL_SMOKE)
		{
			return Resources.Load<Sprite>("Skills/SmokeSkill");
		}
		if (id == SKILL_DRAIN)
		{
			return Resources.Load<Sprite>("Skills/DrainSkill");
		}
		return Resources.Load<Sprite>("Skills/ShieldSkill");
	}

	/// <summary>
	/// Resets timeToCooldown to zero; an unrecognised ID leaves maxCooldownTime at whatever value
	/// it already had.
	/// </summary>
	public void SetSkill(int ID, HeroObject owner)
	{

		skillID = ID;
		skillOwner = owner;
		if (skillID == SKILL_RAGE)
		{
			maxCooldownTime = 300f; // five minutes
		}
		else if (skillID == SKILL_REGEN)
		{
			maxCooldownTime = 300f; // five minutes
		}
		else if (skillID == SKILL_SHIELDS)
		{
			maxCooldownTime = 300f; // five minutes
		}
		else if (skillID == SKILL_BOOST)
		{
			maxCooldownTime = 300f; // five minutes
		}
		else if (skillID == SKILL_TREASURE)
		{
			maxCooldownTime = 300f; // five minutes
		}
		else if (skillID == SKILL_CAT)
		{
			maxCooldownTime = 300f; // five minutes
		}
		else if (skillID == SKILL_SMOKE)
		{
			maxCooldownTime = 300f; // five minutes
		}
		else if (skillID == SKILL_DRAIN)
		{
			maxCooldownTime = 120f; // 2 minutes
		}
		timeToCooldown = 0f;
	}

	public void ClickSkillButton()
	{
		// Only the Drain branch can set this; an aborted use leaves the skill ready with no
		// cooldown.
		bool abort = false;
		// A dead owner or an unfinished cooldown makes the click do nothing.
		if (skillReady && skillOwner.IsAlive())
		{
			if (skillID == SKILL_RAGE)
			{
				// Every mini-game skill gets the same 20-second window, and joining activeSkills
				// before StartSkillGame lets Update see it as the newest active skill.
				activeTimeLeft = 20f;
				if (activeSkills == null)
				{
					activeSkills = new List<SkillScript>();
				}
				activeSkills.Add(this);
				StartSkillGame(skillID);
            }
            else if (skillID == SKILL_REGEN)
            {
                activeTimeLeft = 20f;
                if (activeSkills == null)
                {
                    activeSkills = new List<SkillScript>();
                }
                activeSkills.Add(this);
                StartSkillGame(skillID);
                //Revive all heroes on quests
                foreach(HeroObject h in GuildHallScript.HeroList())
				{
				    if (h.IsAlive())
				    {
                        continue;
				    }
                    // At owner level 20 or above, each dead hero currently on a quest has its
                    // revive timer zeroed; the level is rechecked for every hero.
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20) && h.currentQuest != null)
                    {
                        h.currentQuest.gameObject.GetComponent<QuestScript>().timeToRevive = 0f;
                    }
				}
            }
            else if (skillID == SKILL_SHIELDS)
            {
                activeTimeLeft = 20f;
                if (activeSkills == null)
                {
                    activeSkills = new List<SkillScript>();
                }
                activeSkills.Add(this);
                StartSkillGame(skillID);
            }
            else if (skillID == SKILL_BOOST)
            {
                activeTimeLeft = 20f;
                if (activeSkills == null)
                {
                    activeSkills = new List<SkillScript>();
                }
                activeSkills.Add(this);
                // The boost amount grows only at owner level 20 or above, but the 45-second boost
                // timer is reset on every use.
                if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                {
                    PlayerData.QuestBoostAmount++;
                }
                PlayerData.QuestBoostTimeRemaining = 45f;

                StartSkillGame(skillID);
            }
            else if (skillID == SKILL_TREASURE)
            {
                activeTimeLeft = 20f;
                if (activeSkills == null)
                {
                    activeSkills = new List<SkillScript>();
                }
                activeSkills.Add(this);
                StartSkillGame(skillID);
            }
            else if (skillID == SKILL_CAT)
            {
                activeTimeLeft = 20f;
                if (activeSkills == null)
                {
                    activeSkills = new List<SkillScript>();
                }
                activeSkills.Add(this);
                StartSkillGame(skillID);
            }
            else if (skillID == SKILL_SMOKE)
            {
                activeTimeLeft = 20f;
                if (activeSkills == null)
                {
                    activeSkills = new List<SkillScript>();
                }
                activeSkills.Add(this);
                StartSkillGame(skillID);
            }
            else if (skillID == SKILL_DRAIN)
            {
                // Drain needs the owner to be on a quest; otherwise the else branch aborts and
                // shows a message.
                if (skillOwner.location.Contains("Quest") && skillOwner.currentQuest != null)
                {
                    float efficiency = 1f;
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(10))
                    {
                        // Level 10 or above doubles both the quest time added and the healing.
                        efficiency = 2;
                    }
                    QuestScript q = skillOwner.currentQuest.GetComponent<QuestScript>();
                    if (q.travelRemoved || q.qSegmentIndex > 0)
                    {
                        if (q.currentSegment.dpsMax.IsGreaterThanOrEqualTo(1))
                        {
                            // Progress is capped at the time left in the segment: with efficiency
                            // 2, a modified time of 100 and 90 seconds elapsed, min(30, 10) adds
                            // 10.
                            q.AddTime(Mathf.Min(15f * efficiency, q.currentSegment.modifiedTimeToComplete - q.timeSinceSegmentChange));
                        }
                    }
                    
                    foreach (HeroObject h in GuildHallScript.HeroList())
                    {
                        if (h.IsAlive())
                        {
                            // Healing uses the owner's quest for every living hero: tier 3, quest
                            // level 10 and efficiency 2 give (81 + 10) × 2 = 182.
                            h.HealHero(new IdleNumber((Mathf.Pow(q.Tier, 4) + q.questLevel) * efficiency));
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                            {
                                if (h.location.Contains("Quest") && h.currentQuest != null)
                                {
                                    QuestScript heroQuest = h.currentQuest.GetComponent<QuestScript>();
                                    // The owner is skipped because its quest was already advanced
                                    // above.
                                    if (h != skillOwner)
                                    {
                                        if (heroQuest.travelRemoved || heroQuest.qSegmentIndex > 0)
                                        {
                                            if (heroQuest.currentSegment.dpsMax.IsGreaterThanOrEqualTo(1))
                                            {
                                                heroQuest.AddTime(Mathf.Min(15f * efficiency, heroQuest.currentSegment.modifiedTimeToComplete - heroQuest.timeSinceSegmentChange));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    abort = true;
                    MessageScript.ShowMessage("Your Warlock must be on a Quest to use this skill!", 2f);
                }
            }

            // Every accepted use starts the cooldown, including Drain, which never opens the
            // mini-game.
            if (!abort)
            {
                skillReady = false;
                timeToCooldown = maxCooldownTime;
                if (skillOwner.weaponName.Contains("Recharge Staff"))
                {
                    // The staff multiplier is max(0.33, 0.8 − level/100): level 30 gives 0.5, and
                    // level 50 would give 0.3, so it is clamped to 0.33.
                    timeToCooldown *= Mathf.Max(0.33f, 0.8f - skillOwner.weapon.equipmentLevel / 100f);
                }
                foreach (HeroObject h in GuildHallScript.HeroList())
                {
                    // The reductions compound: 150 seconds with two heroes at 0.1 each gives 150 ×
                    // 0.9 × 0.9 = 121.5.
                    timeToCooldown *= 1f - h.GlobalSkillTimeReduction();
                }
            }
		}
	}

	/// <summary>
	/// The panel is created only once under MainGameCanvas, so overlapping skills share it; every
	/// call still appends its own record, so several records can share an ID.
	/// </summary>
	private void StartSkillGame(int id)
	{
		if (skillGamePrefab == null)
		{
			skillGamePrefab = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("skillGamePrefab"));
			skillGamePrefab.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
			skillRecords = new List<skillGameRecord>();
		}
        skillRecords.Add(new skillGameRecord { sgskillID = id, nodesClicked = 0, nodesPossible = 0, totalBenefit = 0 });
        SoundEffects.PlayChime();
    }

	// Use this for initialization
	void Start()
	{
    }
	
	// Update is called once per frame
	void Update()
	{
		if (activeTimeLeft > 0)
		{
			activeTimeLeft -= Time.deltaTime;
			timeSinceGameAdd += Time.deltaTime;
			if (skillGameRectTransform == null)
			{
				skillGameRectTransform = skillGamePrefab.GetComponent<RectTransform>();
			}
            if (skillGamePrefab != null)
			{
                // Only the most recently activated skill writes the timer, so with overlapping
                // skills the panel shows the newest one's remaining time.
                if (activeSkills.Count > 0 && this == activeSkills[activeSkills.Count - 1])
				{
				    if (timeText == null)
				        timeText = skillGamePrefab.transform.FindChild("textTime").transform.GetComponent<Text>();
                    timeText.text = QuestScript.FormatTime(activeTimeLeft);
				}
			    if (timeSinceGameAdd >= timePerAdd)
			    {
			        // Each Monk at level 20 or above has a 50% chance to add one node per tick, so
			        // two such Monks yield 1 to 3 nodes.
			        extraMonkNodes = 0;
                    foreach (HeroObject h in GuildHallScript.HeroList())
                    {
                        if (h.Class == "Monk" && h.heroLevel.IsGreaterThanOrEqualTo(20) && PlayerData.Rand.NextDouble() < 0.5)
                        {
                            extraMonkNodes++;
                        }
                    }

                    for (int i = 0; i < 1 + extraMonkNodes; i++)
					{
						// Side-entering nodes start at x = panel width × backwards, so backwards =
						// −1 moves the start to the opposite edge.
						float xNodePos = skillGameRectTransform.sizeDelta.x;
						// A value in [0, 0.5) added to both scale components, giving scales from
						// 0.55 to 1.1 across the node's axes.
						float size = (float)(PlayerData.Rand.NextDouble() * 0.5);
						bool spawnFromTop = false;
						float yNodePos = 0;
						float backwards = 1;
						GameObject gob = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("skillGameButton"));
						float nodeStrength = 1;
						// nodeStrength is the value passed to each node as its strength. Where
						// spawnFromTop is false, nodes enter from the side at a random height, and
						// backwards = -1 mirrors both the start position and the speed.
						if (skillID == SKILL_RAGE)
						{
                            // With Strength 400, this is 10 + 20 / 2 = 20.
                            nodeStrength = 10 + Mathf.Sqrt((float)(skillOwner.Strength().toDouble())) / 2;
						}
                        else if (skillID == SKILL_REGEN)
                        {
                            // Intelligence is divided by 100, with a floor of 1.
                            nodeStrength = (float)(skillOwner.Intelligence().toDouble() / 100);
                            if (nodeStrength < 1)
                            {
                                nodeStrength = 1;
                            }
                            spawnFromTop = true;
                            // Regen nodes enter from the top with yNodePos between −160 and −249,
                            // and x lies between a quarter of the width and a quarter plus a third
                            // of it.
                            yNodePos = -160 - PlayerData.Rand.Next(90);
                            xNodePos = PlayerData.Rand.Next((int)(skillGameRectTransform.sizeDelta.x / 3)) + skillGameRectTransform.sizeDelta.x / 4;
                        }
                        else if (skillID == SKILL_TREASURE)
                        {
                            // Strength grows with level in steps: level 4 gives 16, level 10 gives
                            // 100 → 1000 → 5000, and level 15 gives 225 → 3375 → 25312.5 →
                            // 189843.75.
                            nodeStrength = (float)(skillOwner.heroLevel.toDouble() * skillOwner.heroLevel.toDouble());
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(5))
                            {
                                nodeStrength = (float)(nodeStrength * skillOwner.heroLevel.toDouble());
                            }
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(10))
                            {
                                nodeStrength = (float)(nodeStrength * skillOwner.heroLevel.toDouble() * 0.5);
                            }
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(15))
                            {
                                nodeStrength = (float)(nodeStrength * skillOwner.heroLevel.toDouble() * 0.5);
                            }
                            backwards = -1;
                        }
                        else if (skillID == SKILL_SHIELDS)
                        {
                            // Strength × 0.66 is square-rooted with a floor of 1; backwards = 0
                            // makes the speed argument passed to SetData zero.
                            nodeStrength = Mathf.Sqrt((float)(skillOwner.Strength().toDouble() * 0.66));
                            if (nodeStrength < 1)
                            {
                                nodeStrength = 1;
                            }
                            spawnFromTop = true;
                            yNodePos = -140 - PlayerData.Rand.Next(90);
                            backwards = 0;
                            xNodePos = skillGameRectTransform.sizeDelta.x * -0.5f + PlayerData.Rand.Next((int)((skillGameRectTransform.sizeDelta.x - 0.4f * size)));
                        }
                        else if (skillID == SKILL_CAT)
                        {
                            // Speed is divided by 40, with a minimum of 2.
                            nodeStrength = Mathf.Max((float)(skillOwner.Speed().toDouble() / 40), 2);
                            backwards = -1;
                        }
                        else if (skillID == SKILL_SMOKE)
                        {
                            nodeStrength = 1;
                            backwards = -1;
                        }
                        else if (skillID == SKILL_BOOST)
						{
                            // With Intelligence 10000, this is 0.1 + 100 / 100 = 1.1.
                            nodeStrength = 0.1f + (Mathf.Sqrt((float)(skillOwner.Intelligence().toDouble())) / 100);
                            spawnFromTop = true;
                            yNodePos = -140 - PlayerData.Rand.Next(90);
                            backwards = -1;
                            // Places the node in the left half of the panel, from −width/2 to just
                            // under zero.
                            xNodePos = PlayerData.Rand.Next((int)((skillGameRectTransform.sizeDelta.x / 2) - 0.4f * size)) - skillGameRectTransform.sizeDelta.x / 2;
						}
                        // Top spawns start at y = 285 and receive yNodePos separately, while side
                        // spawns pick y in [−260, 260); both pass (−140 − r) × backwards as the
                        // speed, with r in [0, 90).
                        if (spawnFromTop)
						{
							gob.transform.GetComponent<SkillGameObjectScript>().SetData(new Vector2(xNodePos, 285), new Vector2(0.55f + size, 0.6f + size), Color.white, 12f, (-140 - PlayerData.Rand.Next(90)) * backwards, yNodePos, 0, 0, skillID, nodeStrength, skillOwner);
						}
						else
						{
							gob.transform.GetComponent<SkillGameObjectScript>().SetData(new Vector2(xNodePos * backwards, -260 + PlayerData.Rand.Next(520)), new Vector2(0.55f + size, 0.6f + size), Color.white, 12f, (-140 - PlayerData.Rand.Next(90)) * backwards, yNodePos, 0, 0, skillID, nodeStrength, skillOwner);
						}
						// These are reset for every node, so when Monks add extra nodes in one
						// frame, the last roll sets the next interval.
						timeSinceGameAdd = 0;
						timePerAdd = (float)(PlayerData.Rand.NextDouble() * 1.25 + 0.2);
						// Only the first record with this ID is counted, even when overlapping
						// activations have added several.
						skillRecords.Find(x => x.sgskillID == skillID).nodesPossible++;
					}
				}
			}
			if (activeTimeLeft <= 0)
			{
				// Only the last remaining active skill destroys the panel and reports; earlier
				// ones just leave the list at the remove step below.
				if (activeSkills.Count <= 1)
				{
					Destroy(skillGamePrefab);
					skillGamePrefab = null;
					string summaryText = "Skill Summary\n";
					// One flag per summary line, indexed Boost 0 to Smoke 6, so each skill type
					// appears once, using its first record.
					int[] addedSkills = { 0, 0, 0, 0, 0, 0, 0 };
					foreach (skillGameRecord r in skillRecords)
					{
						if (r.sgskillID == SKILL_BOOST && addedSkills[0] == 0)
						{
							summaryText += "\nBoost: " + r.nodesClicked + " Collected, +" + r.totalBenefit + "X Boost.";
							addedSkills[0] = 1;
						}
						else if (r.sgskillID == SKILL_RAGE && addedSkills[1] == 0)
						{
							// Rage benefit is shown as (int)(benefit × 10) / 1000: 1234.5 becomes
							// 12345, then 12.345.
							summaryText += "\nRage: " + r.nodesClicked + " Collected, +" + (int)(r.totalBenefit * 10f) / 1000f + "X Self Boost.";
							addedSkills[1] = 1;
						}
						else if (r.sgskillID == SKILL_REGEN && addedSkills[2] == 0)
						{
							summaryText += "\nRegeneration: " + r.nodesClicked + " Collected, +" + r.totalBenefit + " Health Regen Granted.";
							addedSkills[2] = 1;
						}
						else if (r.sgskillID == SKILL_TREASURE && addedSkills[3] == 0)
						{
							summaryText += "\nTreasure: " + r.nodesClicked + " Collected, +" + r.totalBenefit + " Gold.";
							addedSkills[3] = 1;
						}
						else if (r.sgskillID == SKILL_SHIELDS && addedSkills[4] == 0)
						{
							summaryText += "\nShields: " + r.nodesClicked + " Collected, +" + r.totalBenefit + " Armour.";
							addedSkills[4] = 1;
						}
						else if (r.sgskillID == SKILL_CAT && addedSkills[5] == 0)
						{
							summaryText += "\nClaws: " + r.nodesClicked + " Collected, +" + r.totalBenefit + " Quest Seconds.";
							addedSkills[5] = 1;
						}
						else if (r.sgskillID == SKILL_SMOKE && addedSkills[6] == 0)
						{
							summaryText += "\nSmoke: " + r.nodesClicked + " Collected, +" + r.totalBenefit + " Quests Skipped.";
							addedSkills[6] = 1;
						}
					}
					SoundEffects.PlayChime();
					MessageScript.ShowOKMessage(summaryText, -1);
				}
				// Runs whether or not this instance tore the panel down.
				activeSkills.Remove(this);
			}
		}
		if (!skillReady)
		{
			// The first cooldown frame only caches the image, so the grey tint appears from the
			// next frame onward.
			if (buttonImage == null)
			{
				buttonImage = skillButton.transform.GetComponent<Image>();
			}
			else
			{
				buttonImage.color = new Color(0.5f, 0.5f, 0.5f, 0.7f);
			}
			timeToCooldown -= Time.deltaTime;
			// When the cooldown ends, the countdown text is cleared and the button returns to full
			// white.
			if (timeToCooldown <= 0)
			{
				skillButton.transform.FindChild("Text").transform.GetComponent<Text>().text = string.Empty;
				skillReady = true;
				if (buttonImage == null)
				{
					buttonImage = skillButton.transform.GetComponent<Image>();
				}
				else
				{
					buttonImage.color = new Color(1f, 1f, 1f, 1f);
				}
			}
			else if (skillButton != null)
			{
				// Otherwise the button shows the remaining cooldown every frame.
				skillButton.transform.FindChild("Text").transform.GetComponent<Text>().text = QuestScript.FormatTimeB(timeToCooldown);
			}
		}
	}
}
