/*
 * Runs a temple building whose state is static and shared across the scene: level, a construction
 * flag, the Piety counter, three ability timers and at most one assigned hero. While the temple is
 * built and a hero is assigned, Update adds Piety once every 10 seconds through CollectResource,
 * and taps add a smaller amount. Piety buys three timed abilities whose costs grow with Level
 * squared. ClickLevelPanel builds the popup and SetPopupValues refreshes it, while build and
 * upgrade clicks go to a yes/no construction dialog and FinishBuilding raises Level. Piety is null
 * until Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempleScript : MonoBehaviour
{
	/// <summary>
	/// While true, ClickBuild, ClickUpgrade and ClickLevelPanel do nothing and Update collects no
	/// Piety; FinishBuilding clears it.
	/// </summary>
	public static bool UnderConstruction = false;

	/// <summary>
	/// Zero means not built yet: only ClickBuild accepts zero, while the level panel and
	/// SetBuilding need it above zero, and all ability costs and bonuses scale from it.
	/// </summary>
	public static int Level;
	public static bool PopupOpen;

	public static IdleNumber Piety;
	private static Sprite pietySprite;
	private static GameObject templeObject;
	public static GameObject popupObject;

	/// <summary>
	/// Timers in seconds; a value above zero means the ability is active, and Update counts each
	/// one down to zero or below.
	/// </summary>
	public static float abilityBoostTimeLeft;
	public static float abilityStatsTimeLeft;
	public static float abilityPietyTimeLeft;

	/// <summary>
	/// Per-instance accumulator of frame time; Update spends it in 10-second steps.
	/// </summary>
	private float timeSinceUpdate;

	/// <summary>
	/// Null means nothing is produced and the add-hero button is shown; SetHero and ReturnHero are
	/// the two places that change it.
	/// </summary>
	public static HeroObject assignedHero;

	/// <summary>
	/// Only for the first build, so the price and time are for level 1. Gold is only compared here,
	/// not subtracted.
	/// </summary>
	public void ClickBuild()
	{
		if (UnderConstruction == false && Level == 0) {
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (goldCost (Level + 1))) {
				YesNoScript.GetConstructionYesNo ("temple", "Temple", goldCost (Level + 1), buildTime (Level + 1));
			} else {
				MessageScript.ShowMessage ("You do not have enough gold!", 1f);
			}
		}
	}

	/// <summary>
	/// Needs Level above zero because every ability cost is Level squared times a base. Worked
	/// example at Level 2: the Wits ability shows +25 for 480 Piety, the boost shows +0.15X for
	/// 400, and the Prestige ability shows +20% for 360.
	/// </summary>
	public void ClickLevelPanel()
	{
		if (UnderConstruction == false && Level > 0) {
			popupObject = (GameObject)Instantiate(Resources.Load("TempleUpgradePrefab"));
			popupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
			// Lets the popup's buttons call back into this instance, which ClickActivate relies on
			// when it reopens the panel.
			popupObject.transform.GetComponent<TempleUpgradeScript>().SetTempleScript(this);
			popupObject.transform.FindChild("textLevel").transform.GetComponent<Text>().text="Temple, Level "+Level;
			// Must come after popupObject is assigned, since SetPopupValues does nothing while it
			// is null.
			SetPopupValues();
			popupObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text="Upgrade Cost: "+goldCost(Level+1).StringVersionC();
			popupObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = QuestScript.FormatTime (buildTime (Level + 1));

			popupObject.transform.FindChild("Image").transform.FindChild("textDescription").transform.GetComponent<Text>().text="+" + statBonus ()+" to Wits to all Heroes for 6 hours.";
			popupObject.transform.FindChild("Image").transform.FindChild("textCost").transform.GetComponent<Text>().text="Cost: "+AbilityPietyCost(1).StringVersionC() + " Piety";

            popupObject.transform.FindChild("Image (1)").transform.FindChild("textDescription").transform.GetComponent<Text>().text = "+" + boostBonus() + "X Boost to all quests for 10 minutes.";
            popupObject.transform.FindChild("Image (1)").transform.FindChild("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityPietyCost(2).StringVersionC() + " Piety";

            popupObject.transform.FindChild("Image (2)").transform.FindChild("textDescription").transform.GetComponent<Text>().text = "+" + ( pietyBoost () * 100f) + "% bonus to all Prestige gained for 6 hours.";
			popupObject.transform.FindChild("Image (2)").transform.FindChild("textCost").transform.GetComponent<Text>().text = "Cost: "+AbilityPietyCost(3).StringVersionC() + " Piety";

			SoundEffects.PlayOpenThing ();
			// Tells Update to refresh this popup after each 10-second collection.
			PopupOpen = true;
		}
	}

	/// <summary>
	/// Index 1 is the Wits ability, 2 the quest boost and 3 the Prestige bonus. Affordability is
	/// checked before the already-active check. Any other index costs zero, so it passes the check
	/// and then does nothing.
	/// </summary>
	public void ClickActivate(int index)
	{
		if (Piety.IsGreaterThanOrEqualTo (AbilityPietyCost (index))) {
			if (index == 1) {
				if (abilityStatsTimeLeft <= 0f) {
					Piety.SubtractNumber (AbilityPietyCost (index));
					// Six hours, 21600 seconds.
					abilityStatsTimeLeft = 6f * 60f * 60f;
					PlayerData.SetEffectImages ();
					// The old popup goes to DestroyMe.FinishTemplePanel, then ClickLevelPanel
					// builds a fresh one showing the new timer and remaining Piety.
					popupObject.transform.GetComponent<DestroyMe> ().FinishTemplePanel ();
					ClickLevelPanel ();
				} else {
					MessageScript.ShowMessage ("This ability is already active.", 2f);
				}
			} else if (index == 2) {
				if (abilityBoostTimeLeft <= 0f) {
					Piety.SubtractNumber (AbilityPietyCost (index));
					// Ten minutes, 600 seconds.
					abilityBoostTimeLeft = 10f * 60f;
					PlayerData.SetEffectImages ();
					popupObject.transform.GetComponent<DestroyMe> ().FinishTemplePanel ();
					ClickLevelPanel ();
				} else {
					MessageScript.ShowMessage ("This ability is already active.", 2f);
				}
			} else if (index == 3) {
				if (abilityPietyTimeLeft <= 0f) {
					Piety.SubtractNumber (AbilityPietyCost (index));
					abilityPietyTimeLeft = 6f * 60f * 60f;
					PlayerData.SetEffectImages ();
					popupObject.transform.GetComponent<DestroyMe> ().FinishTemplePanel ();
					ClickLevelPanel ();
				} else {
					MessageScript.ShowMessage ("This ability is already active.", 2f);
				}
			}
		} else {
			MessageScript.ShowMessage ("You do not yet have enough Piety!", 2f);
		}
	}

	/// <summary>
	/// Cost is base × Level × Level, with bases 120, 100 and 90. At Level 3 that gives 1080, 900
	/// and 810. Level 0 or an unknown index costs 0.
	/// </summary>
	private static IdleNumber AbilityPietyCost(int index)
	{
		if (index == 1) {
			IdleNumber n = new IdleNumber (120);
			n.MultiplyBy (Level);
			n.MultiplyBy (Level);
			return n;
		} else if (index == 2) {
			IdleNumber n = new IdleNumber (100);
			n.MultiplyBy (Level);
			n.MultiplyBy (Level);
			return n;
		} else if (index == 3) {
			IdleNumber n = new IdleNumber (90);
			n.MultiplyBy (Level);
			n.MultiplyBy (Level);
			return n;
		}
		return new IdleNumber (0);
	}

	/// <summary>
	/// For each ability, an active timer shows the time left on a yellow button. An idle ability
	/// shows "Activate" on green when affordable and on white when not.
	/// </summary>
	private void SetPopupValues()
	{
		if (popupObject != null) {
			if (abilityStatsTimeLeft > 0f) {
				popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = QuestScript.FormatTime (abilityStatsTimeLeft) + " Left";
				popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1f, 1f, 0f, 1f);
			} else {
				popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = "Activate";
				if (Piety.IsGreaterThanOrEqualTo (AbilityPietyCost (1))) {
					popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (0f, 1f, 0f, 1f);
				} else {
					popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
			}

            if (abilityBoostTimeLeft > 0f)
            {
                popupObject.transform.FindChild("Image (1)").transform.FindChild("Button").transform.FindChild("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityBoostTimeLeft) + " Left";
                popupObject.transform.FindChild("Image (1)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
            }
            else
            {
                popupObject.transform.FindChild("Image (1)").transform.FindChild("Button").transform.FindChild("Text").transform.GetComponent<Text>().text = "Activate";
                if (Piety.IsGreaterThanOrEqualTo(AbilityPietyCost(2)))
                {
                    popupObject.transform.FindChild("Image (1)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                }
                else
                {
                    popupObject.transform.FindChild("Image (1)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

			if (abilityPietyTimeLeft > 0f) {
				popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = QuestScript.FormatTime (abilityPietyTimeLeft) + " Left";
				popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1f, 1f, 0f, 1f);
			} else {
				popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = "Activate";
				if (Piety.IsGreaterThanOrEqualTo (AbilityPietyCost (3))) {
					popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (0f, 1f, 0f, 1f);
				} else {
					popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
			}

			// Dividing by 10 turns one passive collection per 10 seconds into a rate. Intelligence
			// 200 at Level 2 gives 30 per collection, shown as 3/s.
			popupObject.transform.FindChild ("textProductionRate").transform.GetComponent<Text> ().text = "Current Production: " + (CollectAmount(false)/10f) + "/s";

			popupObject.transform.FindChild ("PietyImage").transform.FindChild ("Text").transform.GetComponent<Text> ().text = Piety.StringVersionC ();
		}
	}

	/// <summary>
	/// Does nothing at Level 0. While under construction, the add-hero button is hidden and the
	/// level button is made fully transparent. Otherwise the button shows only when no hero is
	/// assigned.
	/// </summary>
	public static void SetBuilding()
	{
		if (Level > 0) {
			GameObject b = GameObject.Find ("templeImage").gameObject;
			if (b.transform.FindChild ("buttonUpgrade") != null) {
				b.transform.FindChild ("buttonUpgrade").gameObject.SetActive (false);
			}
			if (Level > 0) {
				b.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			}
			if (UnderConstruction == false) {
				b.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				b.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.FindChild ("Text").transform.GetComponent<Text> ().text = Level.ToString ();
				if(assignedHero==null){
					b.transform.FindChild ("addHeroButton").gameObject.SetActive (true);
				}
				else{
					b.transform.FindChild ("addHeroButton").gameObject.SetActive (false);
				}
			} else {
				b.transform.FindChild ("addHeroButton").gameObject.SetActive (false);
				b.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			}
		}
	}

	public void ClickHelp()
	{
		MessageScript.ShowOKMessage ("Assign your heroes here to accumulate the gods' favor for various effects.  You can also TAP the temple to speed up this process.  Upgrade to increase the effect levels, as well as the piety accumuluated.", -1);
	}

	/// <summary>
	/// Seconds: 7200 per target level plus a 7200 base, so level 1 takes 14400 (4 hours) and level
	/// 2 takes 21600.
	/// </summary>
	public static float buildTime(int toLevel)
	{
		return toLevel * 1800f * 4f + 60f * 60f * 2f;
	}

	public static IdleNumber goldCost(int toLevel)
	{
		// toLevel / 4 is integer division, so the multiplier steps up by one every four levels: 1
		// for levels 1 to 3 and 2 for levels 4 to 7. Level 1 costs 100000 and level 4 costs 16 ×
		// 100000 × 2 = 3200000.
		double multiplier = 1d + toLevel / 4;
		return new IdleNumber(toLevel * toLevel * 100000 * multiplier);
	}

	/// <summary>
	/// Unlike ClickBuild, this works at any level.
	/// </summary>
	public void ClickUpgrade()
	{
		if(UnderConstruction==false){
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (goldCost (Level + 1))) {
				YesNoScript.GetConstructionYesNo ("temple", "Temple", goldCost (Level + 1), buildTime (Level + 1));
			} else {
				MessageScript.ShowMessage ("Not enough gold!", 1.2f);
			}
		}
	}

	public static void FinishBuilding()
	{
        Level++;
        // Cleared before SetBuilding so the refresh shows the level number and add-hero button
        // rather than the construction look.
        UnderConstruction = false;
        SetBuilding ();
	}

    public void AddHeroClick()
	{
        // Opens only when no hero is assigned and no selector or hero popup is already open. The
        // selector flag is set at once, so a second click before the popup appears is ignored.
        if (assignedHero == null && QuestHeroSelectorScript.QuestHeroSelectorPopupOpen == false && HeroObject.popupOpen == false) {
			QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;

			GameObject popup = (GameObject)Instantiate (Resources.Load ("QuestHeroSelectorPrefab"));
			popup.tag = "QuestHeroSelector";
			popup.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);

			QuestHeroSelectorScript qhs = popup.GetComponent<QuestHeroSelectorScript> ();
			// Set before Init so the selector is set up for the temple.
			qhs.forTemple = true;
			qhs.Init ();
		}
	}

	public static void ReturnHero()
	{
		// Clearing assignedHero also stops Update's collection. The hero is parked at 10000,10000
		// under the canvas with travel fields reset.
		if (TempleScript.assignedHero != null) {
			assignedHero.timeToTravel = 3f;
			assignedHero.timeTravelledHome = 0f;
			assignedHero.gameObject.transform.position = new Vector2 (10000f, 10000f);
			assignedHero.gameObject.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			assignedHero.setLocation ("Travelling home...");
			GameObject.Find ("templeImage").transform.FindChild ("pickaxeAnimation").gameObject.SetActive (false);

			TempleScript.assignedHero = null;
			GameObject.Find ("templeImage").transform.FindChild ("addHeroButton").gameObject.SetActive (true);
		}
	}

	public static void SetHero(HeroObject hero)
	{
		GameObject b = GameObject.Find ("templeImage").gameObject;
		GameObject.Find ("templeImage").transform.FindChild ("addHeroButton").gameObject.SetActive (false);
		// The hero is stored before it is reparented. From the next 10-second tick, Update starts
		// collecting.
		TempleScript.assignedHero = hero;

		hero.setLocation ("Praying to the Gods");

		hero.transform.SetParent (b.transform.FindChild ("heroPanel").transform, false);
		hero.transform.localScale = b.transform.localScale;

		// The bedroom slot keeps the hero's picture as a faded placeholder.
		hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
		hero.bedroomPanel.GetComponent<Image>().color = new Color (255f,255f,255f,0.45f);

		hero.transform.localPosition = new Vector2 (0f, 0f);
	}

	public static void CollectResource(bool tapping)
	{
		// The sprite is loaded on the first collection and reused after that.
		if (pietySprite == null) {
			pietySprite = Resources.Load<Sprite> ("Sprites/Piety");
		}

		double rand = PlayerData.Rand.NextDouble ();

		// CollectAmount already returns whole numbers, so the cast loses nothing.
		int pietyCollected = (int)CollectAmount (tapping);

		Piety.AddNumber (pietyCollected);

		GameObject resource = (GameObject)Instantiate (Resources.Load ("ResourceAnimation"));
		RectTransform resourceTransform = resource.GetComponent<RectTransform> ();

		// templeObject is set in Start, so this needs Start to have run.
		resource.transform.SetParent (templeObject.transform, false);
		// Next(430) gives 0 to 429, so the label lands between x = -250 and 179.
		resourceTransform.transform.localPosition = new Vector2 (-250 + PlayerData.Rand.Next (430), 160f);

		resource.transform.FindChild ("Text").transform.GetComponent<Text> ().text = "+" + pietyCollected;
		resource.transform.FindChild ("IngotImage").transform.GetComponent<Image> ().sprite = pietySprite;

		Destroy (resource, 1.5f);
	}

	/// <summary>
	/// Has no cooldown, so each tap collects once.
	/// </summary>
	public void Tap()
	{
		if (assignedHero != null) {
			CollectResource (true);
		}
	}

	public static float CollectAmount(bool tapping)
	{
		// Passive is (Intelligence / 20 × Level + 10), at least 10. A tap is Intelligence / 250 ×
		// Level, at least 1, and both are truncated to whole numbers. With Intelligence 500 at
		// Level 2, passive gives 60 and a tap gives 4. With Intelligence 100 at Level 1, a tap
		// gives 0.4, which is raised to 1.
		if (assignedHero != null) {
			if (tapping == false) {
				return (int)Mathf.Max (((float)assignedHero.Intelligence ().toDouble () / 20f) * Level + 10f, 10f);
			} else {
				return (int)Mathf.Max (((float)assignedHero.Intelligence ().toDouble () / 250f) * Level, 1f);
			}
		} else {
			return 0f;
		}
	}

	public static int statBonus()
	{
		// 5 + 5 × Level², so 10 at level 1 and 50 at level 3.
		return 5 + ((Level * Level) * 5);
	}

	public static float boostBonus()
	{
		// 0.05 plus 0.05 per level, so 0.1 at level 1.
		return (Level / 20f) + 0.05f;
	}

	public static float pietyBoost()
	{
		// A fraction; level 1 gives 0.1, which the popup shows as 10%.
		return (Level / 10f);
	}

	// Use this for initialization
	void Start ()
	{
		templeObject = gameObject;
		Piety = new IdleNumber (0);
	}

	void Update ()
	{
		// Everything, including the ability timers, is frozen while the skill game runs.
		if(SkillScript.skillGameActive==false){
			if (abilityStatsTimeLeft > 0f) {
				abilityStatsTimeLeft -= Time.deltaTime;
				// Effect icons are refreshed once, on the frame the timer crosses zero.
				if (abilityStatsTimeLeft <= 0f) {
					PlayerData.SetEffectImages ();
				}
			}
			if (abilityBoostTimeLeft > 0f) {
				abilityBoostTimeLeft -= Time.deltaTime;
				if (abilityBoostTimeLeft <= 0f) {
					PlayerData.SetEffectImages ();
				}
			}
			if (abilityPietyTimeLeft > 0f) {
				abilityPietyTimeLeft -= Time.deltaTime;
				if (abilityPietyTimeLeft <= 0f) {
					PlayerData.SetEffectImages ();
				}
			}

			if(Level>0 && UnderConstruction==false && assignedHero!=null){
				timeSinceUpdate += Time.deltaTime;

				if(timeSinceUpdate>=10f){
					// Subtracting keeps the leftover time rather than dropping it. Still, only one
					// collection happens per frame, even after a frame longer than 20 seconds.
					timeSinceUpdate -= 10f;

					CollectResource (false);

					if (PopupOpen) {
						if(popupObject!=null){
							SetPopupValues ();
						}
					}
				}
			}
		}
	}
}
