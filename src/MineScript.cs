/*
 * Runs the mine building. It handles the building's construction and upgrades, paid in gold pieces
 * through a confirmation dialog. A hero can be assigned to the mine, and while one is, copper,
 * iron, silver or gold is produced every ten seconds in Update, with each tap producing one extra
 * roll. It also runs four abilities that are paid for in those metals. Almost all state is static,
 * so it is shared with other scripts and across instances. Start must run before any collection,
 * because it creates the metal counters and records the object that resource animations are
 * parented to. ClickLevelPanel builds the upgrade popup, and SetPopupValues refreshes it while
 * PopupOpen is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MineScript : MonoBehaviour {

	/// <summary>
	/// Zero means the mine is not built yet: ClickBuild acts only at zero and ClickLevelPanel only
	/// above it. Every cost, bonus and chance below scales with this value.
	/// </summary>
	public static int Level;
	/// <summary>
	/// Blocks building, upgrading and opening the panel. FinishBuilding clears it.
	/// </summary>
	public static bool UnderConstruction = false;
	/// <summary>
	/// Update refreshes the popup only while this is true and popupObject is not null. ClickUpgrade
	/// clears it.
	/// </summary>
	public static bool PopupOpen;
	/// <summary>
	/// The four metal counters are created at zero in Start and spent by ClickActivate.
	/// </summary>
	public static IdleNumber Copper;
	public static IdleNumber Iron;
	public static IdleNumber Silver;
	public static IdleNumber Gold;

	/// <summary>
	/// Assigned in Start and used by the static CollectResource as the parent for its floating
	/// animations.
	/// </summary>
	private static GameObject mineObject;

	public static GameObject popupObject;
	/// <summary>
	/// Each ability timer holds seconds left: it is set to 21600 (six hours) on activation and
	/// counted down in Update. Zero or below means inactive.
	/// </summary>
	public static float abilityStatsTimeLeft;
	public static float abilityArmourTimeLeft;
	public static float abilityConstructionTimeLeft;

	/// <summary>
	/// Accumulates frame time toward the next ten-second production tick.
	/// </summary>
	private float timeSinceUpdate = 0;

	/// <summary>
	/// Null means no hero is assigned. Production, tapping and the add-hero button all depend on
	/// it.
	/// </summary>
	public static HeroObject assignedHero;

	/// <summary>
	/// Acts only for the first build, comparing gold pieces with goldCost(1) = 100000. Nothing is
	/// deducted here; the confirmation dialog receives the cost and the build time.
	/// </summary>
	public void ClickBuild() {
		if (!UnderConstruction && Level == 0) {

			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost (Level + 1))) {
				YesNoScript.GetConstructionYesNo ("mines", "Mines", goldCost(Level + 1), buildTime(Level + 1));
			}
			else {
				MessageScript.ShowMessage("You do not have enough gold!", 1);
			}
		}
	}

	/// <summary>
	/// Builds the upgrade popup under MainGameCanvas and points its MineUpgradeScript back at this
	/// instance, so the popup's buttons call into this object.
	/// </summary>
	public void ClickLevelPanel() {
		if (!UnderConstruction && Level > 0) {

			popupObject = (GameObject)Instantiate (Resources.Load ("MineUpgradePrefab"));
			popupObject.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);

			popupObject.transform.GetComponent<MineUpgradeScript> ().SetMineScript (this);


			popupObject.transform.FindChild ("textLevel").transform.GetComponent<Text> ().text = "Mines, Level " + Level;

			// Runs after popupObject is assigned, because SetPopupValues does nothing while it is
			// null.
			SetPopupValues ();

			//sets the dynamic elements
			popupObject.transform.FindChild ("textGoldCost").transform.GetComponent<Text> ().text = "Upgrade Cost: " + goldCost (Level + 1).StringVersionC ();
			popupObject.transform.FindChild ("textBuildTime").transform.GetComponent<Text> ().text = QuestScript.FormatTime (buildTime (Level + 1));

			// At Level 2 these read +25 Strength, +8 Armour, +40% construction and a maximum bonus
			// of +5.
			popupObject.transform.FindChild ("Image").transform.FindChild ("textDescription").transform.GetComponent<Text> ().text = "+" + statBonus() + " to Strength to all Heroes for 6 hours.";
			popupObject.transform.FindChild ("Image (1)").transform.FindChild ("textDescription").transform.GetComponent<Text> ().text = "+" + armourBonus() + " to Armour for all Heroes for 6 hours.";
			popupObject.transform.FindChild ("Image (2)").transform.FindChild ("textDescription").transform.GetComponent<Text> ().text = "+" + constructionBonus()*100f + "% to Construction Rate for 6 hours.";
			popupObject.transform.FindChild ("Image (3)").transform.FindChild ("textDescription").transform.GetComponent<Text> ().text = "Random Equipment, Maximum Bonus of +" + treasureBonusLevel();

			// Each ability lists only the metals its cost functions price above zero. At Level 2,
			// ability 1 costs 2000 copper, 400 iron and 40 silver.
			popupObject.transform.FindChild ("Image").transform.FindChild ("textCost").transform.GetComponent<Text> ().text = "Cost: " + AbilityCopperCost(1).StringVersionC() + " Copper, " + AbilityIronCost(1).StringVersionC() + " Iron, " + AbilitySilverCost(1).StringVersionC() + " Silver";
			popupObject.transform.FindChild ("Image (1)").transform.FindChild ("textCost").transform.GetComponent<Text> ().text = "Cost: " + AbilityCopperCost(2).StringVersionC() + " Copper, " + AbilityIronCost(2).StringVersionC() + " Iron,";
			popupObject.transform.FindChild ("Image (2)").transform.FindChild ("textCost").transform.GetComponent<Text> ().text = "Cost: " + AbilityGoldCost(3).StringVersionC() + " Gold";
			popupObject.transform.FindChild ("Image (3)").transform.FindChild ("textCost").transform.GetComponent<Text> ().text = "Cost: " + AbilitySilverCost(4).StringVersionC() + " Silver, " + AbilityGoldCost(4).StringVersionC() + " Gold";

			SoundEffects.PlayOpenThing ();
			PopupOpen = true;
		}
	}

	/// <summary>
	/// All four metals are checked first. Metals that an index does not use cost zero and pass the
	/// check. An index outside 1–4 prices everything at zero, so it passes the check and then
	/// matches no branch, and nothing happens.
	/// </summary>
	public void ClickActivate(int index) {
		if (Gold.IsGreaterThanOrEqualTo(AbilityGoldCost(index)) && Silver.IsGreaterThanOrEqualTo(AbilitySilverCost(index)) && Iron.IsGreaterThanOrEqualTo(AbilityIronCost(index)) && Copper.IsGreaterThanOrEqualTo(AbilityCopperCost(index))) {
			// Timed abilities 1–3 work only while their timer is expired. After paying, the panel
			// is closed and rebuilt through ClickLevelPanel so the button shows the new time left.
			if (index == 1) {
				if (abilityStatsTimeLeft <= 0) {
					Copper.SubtractNumber (AbilityCopperCost (index));
					Iron.SubtractNumber (AbilityIronCost (index));
					Silver.SubtractNumber (AbilitySilverCost (index));
					Gold.SubtractNumber (AbilityGoldCost (index));
					abilityStatsTimeLeft = (3600f * 6);
					PlayerData.SetEffectImages ();
					popupObject.transform.GetComponent<DestroyMe> ().FinishMinePanel ();
					ClickLevelPanel ();
				} else {
					MessageScript.ShowMessage ("This ability is already active.", 2f);
				}
			}
			if (index == 2) {
				if (abilityArmourTimeLeft <= 0) {
					Copper.SubtractNumber (AbilityCopperCost (index));
					Iron.SubtractNumber (AbilityIronCost (index));
					Silver.SubtractNumber (AbilitySilverCost (index));
					Gold.SubtractNumber (AbilityGoldCost (index));
					abilityArmourTimeLeft = (3600f * 6);
					PlayerData.SetEffectImages ();
					popupObject.transform.GetComponent<DestroyMe> ().FinishMinePanel ();
					ClickLevelPanel ();
				} else {
					MessageScript.ShowMessage ("This ability is already active.", 2f);
				}
			}
			if (index == 3) {
				if (abilityConstructionTimeLeft <= 0) {
					Copper.SubtractNumber (AbilityCopperCost (index));
					Iron.SubtractNumber (AbilityIronCost (index));
					Silver.SubtractNumber (AbilitySilverCost (index));
					Gold.SubtractNumber (AbilityGoldCost (index));
					abilityConstructionTimeLeft = (3600f * 6);
					PlayerData.SetEffectImages ();
					popupObject.transform.GetComponent<DestroyMe> ().FinishMinePanel ();
					ClickLevelPanel ();
				} else {
					MessageScript.ShowMessage ("This ability is already active.", 2f);
				}
			}
			// Ability 4 has no timer and can be bought repeatedly. It opens a treasure chest whose
			// bonus comes from treasureBonusLevel, and it closes the panel without reopening it.
			if (index == 4) {
				Copper.SubtractNumber (AbilityCopperCost (index));
				Iron.SubtractNumber (AbilityIronCost (index));
				Silver.SubtractNumber (AbilitySilverCost (index));
				Gold.SubtractNumber (AbilityGoldCost (index));


				TreasureChestScript.POPUP_OPEN = true;

				GameObject newChestPopup = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
				newChestPopup.transform.GetComponent<TreasureChestScript>().SetLoot(1, treasureBonusLevel(), 1f, "", false);
				newChestPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
				popupObject.transform.GetComponent<DestroyMe>().FinishMinePanel();
			}
		} else {
			MessageScript.ShowMessage ("You do not yet have enough metals!", 2f);
		}
	}

	/// <summary>
	/// Every ability cost is a base amount times Level squared. At Level 3, ability 3 costs 450
	/// gold and ability 4 costs 387. Other indices cost no gold.
	/// </summary>
	static IdleNumber AbilityGoldCost(int index) {
		if (index == 3) {
			IdleNumber cost = new IdleNumber (50);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}
		if (index == 4) {
			IdleNumber cost = new IdleNumber (43);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}

		return new IdleNumber (0);
	}

	/// <summary>
	/// Silver base amounts are 10 for ability 1 and 100 for ability 4, both times Level squared.
	/// </summary>
	static IdleNumber AbilitySilverCost(int index) {
		if (index == 1) {
			IdleNumber cost = new IdleNumber (10);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}
		if (index == 4) {
			IdleNumber cost = new IdleNumber (100);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}
		return new IdleNumber (0);
	}
	/// <summary>
	/// Iron base amounts are 100 for ability 1 and 250 for ability 2, both times Level squared.
	/// </summary>
	static IdleNumber AbilityIronCost(int index) {
		if (index == 1) {
			IdleNumber cost = new IdleNumber (100);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}
		if (index == 2) {
			IdleNumber cost = new IdleNumber (250);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}
		return new IdleNumber (0);
	}
	/// <summary>
	/// Copper base amounts are 500 for ability 1 and 375 for ability 2, both times Level squared.
	/// </summary>
	static IdleNumber AbilityCopperCost(int index) {
		if (index == 1) {
			IdleNumber cost = new IdleNumber (500);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}
		if (index == 2) {
			IdleNumber cost = new IdleNumber (375);
			cost.MultiplyBy (Level);
			cost.MultiplyBy (Level);
			return cost;
		}
		return new IdleNumber (0);
	}


	/// <summary>
	/// For each timed ability the button shows the time left in yellow. Otherwise it reads
	/// "Activate", turning green if the metals cover the cost and white if not. Ability 4's button
	/// only changes colour.
	/// </summary>
	void SetPopupValues() {
		if (popupObject != null) {
			if (abilityStatsTimeLeft > 0) {
				popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = QuestScript.FormatTime (abilityStatsTimeLeft) + " Left";
				popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1, 1, 0, 1);
			} else {
				popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = "Activate";
				if (Gold.IsGreaterThanOrEqualTo (AbilityGoldCost (1)) && Silver.IsGreaterThanOrEqualTo (AbilitySilverCost (1)) && Iron.IsGreaterThanOrEqualTo (AbilityIronCost (1)) && Copper.IsGreaterThanOrEqualTo (AbilityCopperCost (1))) {
					popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (0, 1, 0, 1);
				} else {
					popupObject.transform.FindChild ("Image").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				}
			}
			if (abilityArmourTimeLeft > 0) {
				popupObject.transform.FindChild ("Image (1)").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = QuestScript.FormatTime (abilityArmourTimeLeft) + " Left";
				popupObject.transform.FindChild ("Image (1)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1, 1, 0, 1);
			} else {
				popupObject.transform.FindChild ("Image (1)").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = "Activate";
				if (Gold.IsGreaterThanOrEqualTo (AbilityGoldCost (2)) && Silver.IsGreaterThanOrEqualTo (AbilitySilverCost (2)) && Iron.IsGreaterThanOrEqualTo (AbilityIronCost (2)) && Copper.IsGreaterThanOrEqualTo (AbilityCopperCost (2))) {
					popupObject.transform.FindChild ("Image (1)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (0, 1, 0, 1);
				} else {
					popupObject.transform.FindChild ("Image (1)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				}
			}
			if (abilityConstructionTimeLeft > 0) {
				popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = QuestScript.FormatTime (abilityConstructionTimeLeft) + " Left";
				popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1, 1, 0, 1);
			} else {
				popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.FindChild ("Text").transform.GetComponent<Text> ().text = "Activate";
				if (Gold.IsGreaterThanOrEqualTo (AbilityGoldCost (3)) && Silver.IsGreaterThanOrEqualTo (AbilitySilverCost (3)) && Iron.IsGreaterThanOrEqualTo (AbilityIronCost (3)) && Copper.IsGreaterThanOrEqualTo (AbilityCopperCost (3))) {
					popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (0, 1, 0, 1);
				} else {
					popupObject.transform.FindChild ("Image (2)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				}
			}
			if (Gold.IsGreaterThanOrEqualTo (AbilityGoldCost (4)) && Silver.IsGreaterThanOrEqualTo (AbilitySilverCost (4)) && Iron.IsGreaterThanOrEqualTo (AbilityIronCost (4)) && Copper.IsGreaterThanOrEqualTo (AbilityCopperCost (4))) {
				popupObject.transform.FindChild ("Image (3)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (0, 1, 0, 1);
			} else {
				popupObject.transform.FindChild ("Image (3)").transform.FindChild ("Button").transform.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			}

			// CollectAmount(false) is the yield of one ten-second tick, so dividing by 10 gives a
			// rate per second. With strength 100 at Level 2 the tick yields 20, shown as 2/s.
			popupObject.transform.FindChild ("textProductionRate").transform.GetComponent<Text> ().text = "Current Production: " + CollectAmount(false) / 10f + "/s";
			popupObject.transform.FindChild ("CopperImage").transform.FindChild ("Text").transform.GetComponent<Text> ().text = Copper.StringVersionC ();
			popupObject.transform.FindChild ("IronImage").transform.FindChild ("Text").transform.GetComponent<Text> ().text = Iron.StringVersionC ();
			popupObject.transform.FindChild ("SilverImage").transform.FindChild ("Text").transform.GetComponent<Text> ().text = Silver.StringVersionC ();
			popupObject.transform.FindChild ("GoldImage").transform.FindChild ("Text").transform.GetComponent<Text> ().text = Gold.StringVersionC ();
		}
	}

	/// <summary>
	/// Does nothing before the first build completes. While under construction the level button
	/// turns transparent and the add-hero button is hidden. Otherwise the level is shown and the
	/// add-hero button appears only when no hero is assigned.
	/// </summary>
	public static void SetBuilding() {
		if (Level > 0) {
			GameObject mineBuilding = GameObject.Find ("mineImage").gameObject;
			if (mineBuilding.transform.FindChild ("buttonUpgrade") != null) {
				mineBuilding.transform.FindChild ("buttonUpgrade").gameObject.SetActive (false);
			}
			if (!UnderConstruction) {
				mineBuilding.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				mineBuilding.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.FindChild ("Text").transform.GetComponent<Text> ().text = Level.ToString ();

				if (assignedHero == null) {
					mineBuilding.transform.FindChild ("addHeroButton").gameObject.SetActive (true);
				} else {
					mineBuilding.transform.FindChild ("addHeroButton").gameObject.SetActive (false);
				}

			} else {
				mineBuilding.transform.FindChild ("addHeroButton").gameObject.SetActive (false);
				mineBuilding.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			}
		}
	}

	public void ClickHelp() {
		MessageScript.ShowOKMessage ("Assign your heroes here to accumulate precious metals for various effects.  You can also TAP the mines to speed up this process.  Upgrade to increase the effect levels, as well as the resources accumuluated.", -1);
	}

	/// <summary>
	/// Seconds are 7200 per target level plus 7200. Level 1 takes 14400 s (4 h) and level 3 takes
	/// 28800 s (8 h).
	/// </summary>
	public static float buildTime(int toLevel) {
		float seconds = toLevel * 1800f * 4f;
		seconds += 2f * 3600f;
		return seconds;
	}

	/// <summary>
	/// toLevel / 4 is integer division, so the multiplier rises by one every four levels. toLevel 3
	/// costs 900000 and toLevel 4 costs 3200000. The square times 100000 is int arithmetic, which
	/// holds for toLevel up to 146.
	/// </summary>
	public static IdleNumber goldCost(int toLevel) {
		double modifier = 1;
		modifier+= toLevel / 4;
		return new IdleNumber(toLevel * toLevel * 100000 * modifier);
	}

	/// <summary>
	/// Unlike ClickBuild, this gives no message when gold is short. PopupOpen is cleared because
	/// MineUpgradeScript closes the panel right after this call.
	/// </summary>
	public void ClickUpgrade() {
		if (!UnderConstruction && PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level + 1))) {
			YesNoScript.GetConstructionYesNo ("mines", "Mines", goldCost(Level + 1), buildTime(Level + 1));
			PopupOpen = false;
		}
	}

	/// <summary>
	/// Level is raised before SetBuilding runs, because SetBuilding skips a level of zero; this
	/// order is what shows a freshly built mine.
	/// </summary>
	public static void FinishBuilding() {
		Level++;
		UnderConstruction = false;
		SetBuilding ();
	}

	/// <summary>
	/// Assigning the metals here resets the shared counters to zero whenever a mine object starts.
	/// </summary>
	void Start() {
		mineObject = this.gameObject;

		Gold = new IdleNumber (0);
		Silver = new IdleNumber (0);
		Iron = new IdleNumber (0);
		Copper = new IdleNumber (0);
	}

	/// <summary>
	/// Opens the hero selector only when no hero is assigned and no selector or hero popup is
	/// already open. forMine is set before Init.
	/// </summary>
	public void AddHeroClick() {
		if (assignedHero == null && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen && !HeroObject.popupOpen) {
			QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
			GameObject qHeroSelector = (GameObject)Instantiate (Resources.Load ("QuestHeroSelectorPrefab"));
			qHeroSelector.tag = "QuestHeroSelector";
			qHeroSelector.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);

			QuestHeroSelectorScript qhs = qHeroSelector.GetComponent<QuestHeroSelectorScript> ();
			qhs.forMine = true;
			qhs.Init ();
		}
	}

	/// <summary>
	/// Sends the hero on a three-unit trip home, moves it out of view under the main canvas, stops
	/// the pickaxe animation and frees the slot for a new hero.
	/// </summary>
	public static void ReturnHero() {
		if (assignedHero != null) {
			assignedHero.timeToTravel = 3;
			assignedHero.timeTravelledHome = 0;
			assignedHero.gameObject.transform.position =  new Vector2 (10000f, 10000f);
			assignedHero.gameObject.transform.SetParent (GameObject.Find("MainGameCanvas").transform, false);

			assignedHero.setLocation ("Travelling home...");

			GameObject.Find ("mineImage").transform.FindChild ("pickaxeAnimation").gameObject.SetActive (false);

			assignedHero = null;
			GameObject.Find ("mineImage").transform.FindChild ("addHeroButton").gameObject.SetActive (true);

		}
	}

	/// <summary>
	/// Places the hero inside the mine's hero panel at its origin and scale, starts the pickaxe
	/// animation and hides the add-hero button.
	/// </summary>
	public static void SetHero(HeroObject hero) {
		
		GameObject mineBuilding = GameObject.Find ("mineImage").gameObject;
		GameObject.Find ("mineImage").transform.FindChild ("addHeroButton").gameObject.SetActive (false);
		GameObject.Find ("mineImage").transform.FindChild ("pickaxeAnimation").gameObject.SetActive (true);

		assignedHero = hero;
		hero.setLocation ("Laboring at the Mines");

		hero.transform.SetParent(mineBuilding.transform.FindChild("heroPanel").transform, false);
		hero.transform.localScale = mineBuilding.transform.localScale;

		hero.bedroomPanel.GetComponent<UnityEngine.UI.Image> ().sprite = hero.heroImage;
		hero.bedroomPanel.GetComponent<UnityEngine.UI.Image> ().color = new Color (255, 255, 255, 0.45f);

		hero.transform.localPosition = new Vector2 (0, 0);

	}

	/// <summary>
	/// Timers and production pause entirely while the skill game is active. Each timer refreshes
	/// the effect icons once, on the frame it reaches zero.
	/// </summary>
	void Update() {
		if (!SkillScript.skillGameActive) {
			if(abilityArmourTimeLeft > 0) {
				abilityArmourTimeLeft -= Time.deltaTime;
				if (abilityArmourTimeLeft <= 0) {
					PlayerData.SetEffectImages();
				}
			}
			if(abilityConstructionTimeLeft > 0) {
				abilityConstructionTimeLeft -= Time.deltaTime;
				if (abilityConstructionTimeLeft <= 0) {
					PlayerData.SetEffectImages();
				}
			}
			if(abilityStatsTimeLeft > 0) {
				abilityStatsTimeLeft -= Time.deltaTime;
				if (abilityStatsTimeLeft <= 0) {
					PlayerData.SetEffectImages();
				}
			}
			if (Level > 0 && !UnderConstruction) {
				if (assignedHero != null) {
					timeSinceUpdate += Time.deltaTime;
					if (timeSinceUpdate >= 10) {
						// Subtracting 10 instead of resetting keeps the leftover time: a total of
						// 10.3 leaves 0.3 toward the next tick. Only one collection happens per
						// frame.
						timeSinceUpdate -= 10;
						CollectResource(false);

						if (PopupOpen && popupObject != null) {
							SetPopupValues();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rises 0.04 per level and reaches its 0.45 cap at Level 5. All three chances are cumulative
	/// thresholds for CollectResource's single roll, not separate odds.
	/// </summary>
	public static float IronChance() {
		//Level coefficient for iron
		float levelCoeff = 0.04f;
		//max chance is 45%.
		return Mathf.Min (0.2500f + (levelCoeff * Level), 0.45f);
	}

	/// <summary>
	/// Reaches the 0.25 cap at Level 6.
	/// </summary>
	public static float SilverChance() {
		//Level coefficient for silver
		float levelCoeff = 0.04f;
		//max chance is 25%.
		return Mathf.Min (0.01f + (levelCoeff * Level), 0.25f);
	}

	/// <summary>
	/// Level 12 gives 0.245, and the cap applies from Level 13.
	/// </summary>
	public static float GoldChance() {
		//Level coefficient for gold
		float levelCoeff = 0.02f;
		//max chance is 25%.
		return Mathf.Min (0.005000f + (levelCoeff * Level), 0.25f);
	}

	/// <summary>
	/// One random value is tested against the gold, silver and iron thresholds in that order, with
	/// copper as the fallback. At Level 1 the thresholds are 0.025, 0.05 and 0.29, giving gold
	/// 2.5%, silver 2.5%, iron 24% and copper 71%.
	/// </summary>
	public static void CollectResource(bool tapping) {
		double chance = PlayerData.Rand.NextDouble ();
		Color colorToUse;

		int collectAmount = (int)CollectAmount (tapping);

		if (chance <= GoldChance ()) {
			Gold.AddNumber (collectAmount);
			colorToUse = new Color (0.9843137f, 1, 0);
		} else if (chance <= SilverChance ()) {
			Silver.AddNumber (collectAmount);
			colorToUse = new Color (1f, 1f, 1f);
		} else if (chance <= IronChance ()) {
			Iron.AddNumber (collectAmount);
			colorToUse = new Color (0.6862745f, 0.6862745f, 0.6862745f);
		} else {
			Copper.AddNumber (collectAmount);
			colorToUse = new Color (1, 0.5176471f, 0);
		}
			
		GameObject resourceAnimation = (GameObject)Instantiate (Resources.Load ("ResourceAnimation"));
		RectTransform rect = resourceAnimation.GetComponent<RectTransform> ();
		resourceAnimation.transform.SetParent (mineObject.transform, false);
		// Next(430) returns 0–429, so the popup text appears at an x between -180 and 249. It is
		// destroyed after 1.5 seconds.
		rect.transform.localPosition = new Vector2 (-180 + PlayerData.Rand.Next (430), 160);
		resourceAnimation.transform.FindChild ("IngotImage").transform.GetComponent<Image> ().color = colorToUse;
		resourceAnimation.transform.FindChild ("Text").transform.GetComponent<Text> ().text = "+" + collectAmount;
		Destroy (resourceAnimation, 1.5f);
	}

	public void Tap() {
		if (assignedHero != null) {
			CollectResource (true);
		}
	}

	/// <summary>
	/// A passive tick yields strength / 20 × Level + 10, with a minimum of 10. A tap yields
	/// strength / 250 × Level, with a minimum of 1. Both are truncated to whole numbers. For
	/// strength 500 at Level 2 that is 60 per tick and 4 per tap. Without a hero the yield is 0.
	/// </summary>
	public static float CollectAmount(bool tapping) {
		

		if (assignedHero != null) {
			if (!tapping) {
				float baseValue = (float)assignedHero.Strength ().toDouble () / 20f * Level;
				return (int)(Mathf.Max (baseValue + 10f, 10));
			} else {
				float baseValue = (float)assignedHero.Strength ().toDouble () / 250f * Level;
				return (int)(Mathf.Max (baseValue, 1));
			}
		} else {
			return 0;
		}

	}
	/// <summary>
	/// At Level 3 this gives 50.
	/// </summary>
	public static int statBonus() {
		return 5 + Level * Level * 5;
	}
	/// <summary>
	/// At Level 3 this gives 18.
	/// </summary>
	public static int armourBonus() {
		return Level * Level * 2;
	}
	/// <summary>
	/// Level / 2 is integer division with a floor of 1. Level 1 gives 3 and Level 4 gives 13.
	/// </summary>
	public static int treasureBonusLevel() {
		return 1 + Level + Level * Mathf.Max(1, Level/2);
	}
	/// <summary>
	/// Level 3 gives 0.6, which the panel shows as 60%.
	/// </summary>
	public static float constructionBonus() {
		return 0.2f * Level;
	}
}
