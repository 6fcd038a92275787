using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two apothecaries: shop 1 on apothecaryImage (herbs 1-4), shop 2 on apothecaryImage2 (herbs
/// 5-8). All state is static so PlayerData and the mixing popup can reach it; each building's own
/// instance runs that shop's brewing and herb timers.
/// </summary>
public class ApothecaryScript : MonoBehaviour {
	public static int Level;
	public static int Level2;
	public static bool UnderConstruction = false;
	public static bool UnderConstruction2 = false;

	public static bool PopupOpen = false;
	public static GameObject popupObject;

	public static string itemName = string.Empty;
	public static string itemName2 = string.Empty;
	public static float secondsToFinishItem;
	public static float secondsToFinishItem2;

	public static bool[] knownRecipes = new bool[64];
	public static bool[] knownRecipes2 = new bool[64];

	/// <summary>
	/// Herbs held, by herb type: 1-4 are shop 1's, 5-8 shop 2's.
	/// </summary>
	public static int numPlant1, numPlant2, numPlant3, numPlant4;
	public static int numPlant5, numPlant6, numPlant7, numPlant8;

	/// <summary>
	/// Herb objects waiting to be picked on shop 1 (at most 3) and shop 2 (at most 2). They live in
	/// the scene, so the counts start again at 0 with it.
	/// </summary>
	public static int numPlants;
	private static int numPlants2;

	public static float timePerPlant = 600f;
	public static float timePerPlant2 = 1200f;

	/// <summary>
	/// While queued, a finished potion is followed by the last mix (lastplant11..13 for shop 1,
	/// lastplant21..23 for shop 2; -1 when nothing was mixed this session).
	/// </summary>
	public static bool queued = false;
	public static bool queued2 = false;
	public static int lastplant11 = -1, lastplant12 = -1, lastplant13 = -1;
	public static int lastplant21 = -1, lastplant22 = -1, lastplant23 = -1;

	private int shop = 1;
	private float plantTimer = 0f;
	private Text timerText;

	void Awake () {
		shop = gameObject.name == "apothecaryImage2" ? 2 : 1;
		if (shop == 1) {
			numPlants = 0;
		} else {
			numPlants2 = 0;
		}
	}

	void Start () {
		timerText = transform.FindChild ("itemTimer").transform.FindChild ("itemTimerText").transform.GetComponent<Text> ();
	}

	void Update () {
		if (shop == 1) {
			if (itemName != string.Empty) {
				secondsToFinishItem -= Time.deltaTime;
				Brewing (secondsToFinishItem);
			}
			Grow (Level, numPlants < 3, timePerPlant);
		} else {
			if (itemName2 != string.Empty) {
				secondsToFinishItem2 -= Time.deltaTime;
				Brewing (secondsToFinishItem2);
			}
			Grow (Level2, numPlants2 < 2, timePerPlant2);
		}
	}

	void Brewing (float secondsLeft) {
		timerText.text = QuestScript.FormatTime (secondsLeft);
		if (secondsLeft <= 0f) {
			FinishItem (shop);
		}
	}

	/// <summary>
	/// The herb timer only runs while the shop is built and has room for another herb.
	/// </summary>
	void Grow (int level, bool room, float secondsPerPlant) {
		if (level > 0 && room) {
			plantTimer += Time.deltaTime;
			if (plantTimer >= secondsPerPlant) {
				plantTimer = 0f;
				if (shop == 1) {
					AddPlant ();
				} else {
					AddPlant2 ();
				}
			}
		}
	}

	/// <summary>
	/// Level 0 offers the first build; a built shop opens the mixing popup, also while an upgrade
	/// is running.
	/// </summary>
	public void ClickBuilding () {
		int level = shop == 1 ? Level : Level2;
		if (level < 1) {
			if (!(shop == 1 ? UnderConstruction : UnderConstruction2)) {
				if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (goldCost (1, shop))) {
					YesNoScript.GetConstructionYesNo (shop == 1 ? "apothecary" : "apothecary2", "Apothecary", goldCost (1, shop), buildTime (1, shop));
				} else {
					MessageScript.ShowMessage ("You do not have enough gold!", 1f);
				}
			}
		} else if (!PopupOpen) {
			popupObject = (GameObject)Instantiate (Resources.Load ("ApothecaryUpgradePrefab"));
			popupObject.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			if (shop == 1) {
				popupObject.transform.GetComponent<ApothecaryUpgradeScript> ().SetToType1 ();
			} else {
				popupObject.transform.GetComponent<ApothecaryUpgradeScript> ().SetToType2 ();
			}
			popupObject.transform.FindChild ("textLevel").transform.GetComponent<Text> ().text = "Apothecary, Level " + level;
			popupObject.transform.FindChild ("textGoldCost").transform.GetComponent<Text> ().text = "Upgrade Cost: " + goldCost (level + 1, shop).StringVersionC ();
			popupObject.transform.FindChild ("textBuildTime").transform.GetComponent<Text> ().text = QuestScript.FormatTime (buildTime (level + 1, shop));
			PopupOpen = true;
			SoundEffects.PlayOpenThing ();
		}
	}

	/// <summary>
	/// From the mixing popup; true when the upgrade dialog was opened, so the popup can close.
	/// </summary>
	public static bool ClickUpgradeButton (int index) {
		int level = index == 1 ? Level : Level2;
		if (index == 1 ? UnderConstruction : UnderConstruction2) {
			MessageScript.ShowMessage ("The Apothecary is already under construction!", 1.5f);
			return false;
		}
		if (!PlayerData.GoldPieces.IsGreaterThanOrEqualTo (goldCost (level + 1, index))) {
			MessageScript.ShowMessage ("You do not have enough gold!", 1f);
			return false;
		}
		YesNoScript.GetConstructionYesNo (index == 1 ? "apothecary" : "apothecary2", "Apothecary", goldCost (level + 1, index), buildTime (level + 1, index));
		return true;
	}

	public static void FinishBuilding (int index) {
		if (index == 1) {
			Level++;
			UnderConstruction = false;
		} else {
			Level2++;
			UnderConstruction2 = false;
		}
		SetBuilding ();
	}

	public static void SetBuilding () {
		SetShop ("apothecaryImage", Level, UnderConstruction, 1);
		SetShop ("apothecaryImage2", Level2, UnderConstruction2, 2);
	}

	/// <summary>
	/// The build offer (buttonUpgrade) shows only at level 0 with no build running; the level
	/// button is hidden until the shop is built and while it is being upgraded.
	/// </summary>
	static void SetShop (string building, int level, bool underConstruction, int index) {
		Transform b = GameObject.Find (building).transform;
		Transform offer = b.FindChild ("buttonUpgrade");
		if (offer != null) {
			offer.gameObject.SetActive (level < 1 && !underConstruction);
			offer.FindChild ("Text").transform.GetComponent<Text> ().text = "Apothecary";
			offer.FindChild ("Text (1)").transform.GetComponent<Text> ().text = "Cost: " + goldCost (1, index).StringVersionC () + " Gold";
		}
		Transform levelButton = b.FindChild ("levelPanel").transform.FindChild ("levelButton");
		levelButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, (level > 0 && !underConstruction) ? 1f : 0f);
		levelButton.FindChild ("Text").transform.GetComponent<Text> ().text = level > 0 ? level.ToString () : string.Empty;
	}

	/// <summary>
	/// Shop 2 costs twenty times shop 1: 25000 gold for shop 1's first level, then toLevel^2 times.
	/// </summary>
	static IdleNumber goldCost (int toLevel, int index) {
		return new IdleNumber ((double)toLevel * toLevel * 25000 * (index == 1 ? 1 : 20));
	}

	/// <summary>
	/// One hour plus two per level for shop 1 (level 1: 3 hours); shop 2 takes twice as long.
	/// </summary>
	static float buildTime (int toLevel, int index) {
		return (1f + 2f * toLevel) * 3600f * index;
	}

	/// <summary>
	/// Brewing seconds: the basic potions are quickest, medium and large ones take longer, and the
	/// shop-2 potions longest.
	/// </summary>
	public static float timeToBuild (string item) {
		switch (item) {
		case "Health Potion":
		case "Minor Elixer":
			return 300f;
		case "Pep Potion":
		case "Experience Potion":
			return 600f;
		case "Medium Health Potion":
		case "Medium Pep Potion":
		case "Medium Experience Potion":
			return 1200f;
		case "Skill Potion":
		case "Fire Water":
		case "Strength Tonic":
		case "Speed Tonic":
		case "Wit Tonic":
			return 1800f;
		case "Large Health Potion":
		case "Large Pep Potion":
		case "Large Experience Potion":
			return 2400f;
		default:
			return 3600f;
		}
	}

	/// <summary>
	/// Starts a brew (from Mix) or resumes a saved one (from LoadData, where seconds may already
	/// be below 0 and the potion is delivered on the next frame).
	/// </summary>
	public static void SetItem (string item, float seconds, int index) {
		if (index == 1) {
			itemName = item;
			secondsToFinishItem = seconds;
		} else {
			itemName2 = item;
			secondsToFinishItem2 = seconds;
		}
		ShowItem (index, item);
	}

	static void ShowItem (int index, string item) {
		Transform b = GameObject.Find (index == 1 ? "apothecaryImage" : "apothecaryImage2").transform;
		b.FindChild ("itemTimer").gameObject.SetActive (item != string.Empty);
		Image itemPanel = b.FindChild ("itemPanel1").transform.GetComponent<Image> ();
		itemPanel.color = new Color (1f, 1f, 1f, item != string.Empty ? 1f : 0f);
		if (item != string.Empty) {
			itemPanel.sprite = ItemScript.Sprite (item);
		}
	}

	/// <summary>
	/// The potion goes to the chest; a queued shop then brews its last mix again while the herbs
	/// last, and stops queuing when they do not.
	/// </summary>
	static void FinishItem (int index) {
		string item = index == 1 ? itemName : itemName2;
		if (index == 1) {
			itemName = string.Empty;
			secondsToFinishItem = 0f;
		} else {
			itemName2 = string.Empty;
			secondsToFinishItem2 = 0f;
		}
		ChestScript.AddItem (item);
		ChestScript.ShowCollectAnimation ();
		MessageScript.ShowMessage (item + " has been added to your chest!", 2f);
		ShowItem (index, string.Empty);

		if (index == 1 && queued) {
			queued = HasHerbs (lastplant11, lastplant12, lastplant13) && ApothecaryUpgradeScript.Mix (1, lastplant11, lastplant12, lastplant13);
		} else if (index == 2 && queued2) {
			queued2 = HasHerbs (lastplant21, lastplant22, lastplant23) && ApothecaryUpgradeScript.Mix (2, lastplant21, lastplant22, lastplant23);
		}
	}

	static bool HasHerbs (int type1, int type2, int type3) {
		for (int t = 1; t <= 8; t++) {
			int needed = (type1 == t ? 1 : 0) + (type2 == t ? 1 : 0) + (type3 == t ? 1 : 0);
			if (needed > Herbs (t)) {
				return false;
			}
		}
		return true;
	}

	static int Herbs (int plantType) {
		switch (plantType) {
		case 1: return numPlant1;
		case 2: return numPlant2;
		case 3: return numPlant3;
		case 4: return numPlant4;
		case 5: return numPlant5;
		case 6: return numPlant6;
		case 7: return numPlant7;
		case 8: return numPlant8;
		}
		return 0;
	}

	public static void AddPlant () {
		if (numPlants < 3) {
			NewPlant ("apothecaryImage").SetType1 ();
			numPlants++;
		}
	}

	public static void AddPlant2 () {
		if (numPlants2 < 2) {
			NewPlant ("apothecaryImage2").SetType2 ();
			numPlants2++;
		}
	}

	static PlantScript NewPlant (string building) {
		GameObject plant = (GameObject)Instantiate (Resources.Load ("PlantPrefab"));
		plant.transform.SetParent (GameObject.Find (building).transform, false);
		plant.transform.localPosition = new Vector2 (-120 + PlayerData.Rand.Next (240), -60);
		return plant.transform.GetComponent<PlantScript> ();
	}

	/// <summary>
	/// A picked herb (PlantScript.Click): one more of its type held, one fewer waiting on its shop.
	/// </summary>
	public static void CollectPlant (int plantType) {
		switch (plantType) {
		case 1: numPlant1++; break;
		case 2: numPlant2++; break;
		case 3: numPlant3++; break;
		case 4: numPlant4++; break;
		case 5: numPlant5++; break;
		case 6: numPlant6++; break;
		case 7: numPlant7++; break;
		case 8: numPlant8++; break;
		}
		if (plantType < 5) {
			numPlants--;
		} else {
			numPlants2--;
		}
	}
}
