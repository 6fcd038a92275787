/*
 * Confirmation dialog for the main game canvas. Static factories build it from the YesNoDialog
 * resource, and the button handlers store the player's answer in choice. A construction dialog
 * carries a building key, a cost and a build time. On Yes it checks the gold balance and asks
 * PlayerData to queue the construction; only if that succeeds does it take the gold, update that
 * building's static construction state and scene objects, and save. A plain dialog from GetYesNo
 * leaves the key empty, so Yes only records the answer. Opening any dialog first destroys the
 * existing ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoScript : MonoBehaviour {
	/// <summary>
	/// Answer codes stored in choice; EMPTY means neither button has been pressed yet.
	/// </summary>
	public static int YES = 1;
	public static int NO = 2;
	public static int EMPTY = 3;

	public int choice = EMPTY;
	/// <summary>
	/// Building key, matched case-sensitively in ClickYes, so "tavern" and "Tavern 2" are different
	/// keys. It is empty for plain questions, which makes Yes record the answer only.
	/// </summary>
	public string buildingname = "";
	/// <summary>
	/// Price in gold, subtracted only after AddConstruction has accepted the job.
	/// </summary>
	public IdleNumber cost = new IdleNumber(0);
	/// <summary>
	/// Passed unchanged to PlayerData.AddConstruction.
	/// </summary>
	public float buildtime;

	public void ClickYes() {
		choice = YES;
		Debug.Log(buildingname);
		// With no building key nothing is charged and the dialog is not destroyed here, so a plain
		// Yes leaves it on screen.
		if (buildingname != "") {
			// Affordability is checked first, so an unaffordable purchase never reaches
			// AddConstruction.
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(cost)) {
				// Gold is taken only when AddConstruction returns true. A false result leaves the
				// gold, the building flags and the save untouched, but the dialog still closes
				// below.
				if (PlayerData.AddConstruction (buildingname, buildtime)) {
					PlayerData.GoldPieces.SubtractNumber (cost);
					// Each branch marks its building as under construction in that building's
					// static state and removes its upgrade button. A key that matches no branch is
					// still charged and saved, but no scene object changes.
					if (buildingname == "tavern") {
						TavernUpgradeScript.UnderConstruction = true;
						TavernUpgradeScript.rewardReceived = false;
						TavernScript.StopAnimation ();
					} else if (buildingname == "Tavern 2") {
						TavernScript.Tavern2UnderConstruction = true;
						if (GameObject.Find ("buttonBuildTavern2") != null) {
							GameObject.Find ("buttonBuildTavern2").gameObject.SetActive (false);
						}
						TavernUpgradeScript.rewardReceived = false;
					} else if (buildingname == "apothecary") {
						ApothecaryScript.UnderConstruction = true;
						GameObject apothecaryObject = GameObject.Find ("apothecaryImage").gameObject;
						if (apothecaryObject.transform.Find ("buttonUpgrade") != null) {
							Destroy (apothecaryObject.transform.Find ("buttonUpgrade").gameObject);
						}
					} else if (buildingname == "apothecary2") {
						ApothecaryScript.UnderConstruction2 = true;
						GameObject apothecaryObject = GameObject.Find ("apothecaryImage2").gameObject;
						if (apothecaryObject.transform.Find ("buttonUpgrade") != null) {
							Destroy (apothecaryObject.transform.Find ("buttonUpgrade").gameObject);
						}
					} else if (buildingname == "blacksmith") {
						BlacksmithScript.UnderConstruction = true;
						GameObject blacksmithObject = GameObject.Find ("blacksmithImage").gameObject;
						if (blacksmithObject.transform.Find ("buttonUpgrade") != null) {
							Destroy (blacksmithObject.transform.Find ("buttonUpgrade").gameObject);
						}
					} else if (buildingname == "builders"){
						BuildersScript.UnderConstruction = true;
					} else if (buildingname == "forest") {
						ForestScript.UnderConstruction = true;
						ForestScript.ReturnHero ();
						ForestScript.SetBuilding ();
						if (GameObject.Find ("forestImage").transform.Find ("buttonUpgrade") != null) {
							Destroy (GameObject.Find ("forestImage").transform.Find ("buttonUpgrade").gameObject);
						}
					} else if (buildingname == "mines") {
						MineScript.UnderConstruction = true;
						MineScript.ReturnHero ();
						MineScript.SetBuilding ();
						if (GameObject.Find ("mineImage").transform.Find ("buttonUpgrade") != null) {
							Destroy (GameObject.Find ("mineImage").transform.Find ("buttonUpgrade").gameObject);
						}
					} else if (buildingname == "temple") {
                        TempleScript.UnderConstruction = true;
                        TempleScript.ReturnHero();
                        TempleScript.SetBuilding();
                        if (GameObject.Find("templeImage").transform.Find("buttonUpgrade") != null) {
                            Destroy(GameObject.Find("templeImage").transform.Find("buttonUpgrade").gameObject);
                        }
                    } else if (buildingname == "Dojo")
                    {
                        DojoScript.UnderConstruction = true;
                        DojoScript.SetBuilding();
                        if (GameObject.Find("trainingGrounds").transform.Find("buttonUpgrade") != null)
                        {
                            Destroy(GameObject.Find("trainingGrounds").transform.Find("buttonUpgrade").gameObject);
                        }
                    } else if (buildingname == "marketplace") {
                        MarketScript.UnderConstruction = true;
                        GameObject marketObject = GameObject.Find("marketplaceImage").gameObject;
                        if (marketObject.transform.Find("buttonUpgrade") != null)
                        {
                            Destroy(marketObject.transform.Find("buttonUpgrade").gameObject);
                        }
                    } else if (buildingname == "guildHallBedroom3") {
						// Guild hall rooms set no construction flag. Their add-room button is
						// destroyed and the room panel is tinted fully transparent white (alpha
						// 0).
						GameObject roomObject = GameObject.Find ("guildHallBedroom3").gameObject;
						Destroy (roomObject.transform.Find ("buttonAddRoom").gameObject);
						roomObject.transform.Find ("bedroomPanel").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
					} else if (buildingname == "guildHallBedroom4") {
						GameObject roomObject = GameObject.Find ("guildHallBedroom4").gameObject;
						Destroy (roomObject.transform.Find ("buttonAddRoom").gameObject);
						roomObject.transform.Find ("bedroomPanel").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
					} else if (buildingname == "guildHallBedroom5") {
						GameObject roomObject = GameObject.Find ("guildHallBedroom5").gameObject;
						Destroy (roomObject.transform.Find ("buttonAddRoom").gameObject);
						roomObject.transform.Find ("bedroomPanel").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
					} else if (buildingname == "guildHallBedroom6") {
						GameObject roomObject = GameObject.Find ("guildHallBedroom6").gameObject;
						Destroy (roomObject.transform.Find ("buttonAddRoom").gameObject);
						roomObject.transform.Find ("bedroomPanel").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
					} else if (buildingname == "guildHallBedroom7") {
						GameObject roomObject = GameObject.Find ("guildHallBedroom7").gameObject;
						Destroy (roomObject.transform.Find ("buttonAddRoom").gameObject);
						roomObject.transform.Find ("bedroomPanel").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
					} else if (buildingname == "guildHallBedroom8") {
						GameObject roomObject = GameObject.Find ("guildHallBedroom8").gameObject;
						Destroy (roomObject.transform.Find ("buttonAddRoom").gameObject);
						roomObject.transform.Find ("bedroomPanel").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
					} else if (buildingname == "town2GuildHallBedroom1") {
						// Second-town guild hall rooms only lose their upgrade button; the key
						// differs from the scene object name it maps to.
						GameObject roomObject = GameObject.Find ("town2Guildhall1").gameObject;
						Destroy (roomObject.transform.Find ("buttonUpgrade").gameObject);
					} else if (buildingname == "town2GuildHallBedroom2") {
						GameObject roomObject = GameObject.Find ("town2Guildhall2").gameObject;
						Destroy (roomObject.transform.Find ("buttonUpgrade").gameObject);
					}
					// Saving happens only after a construction was accepted and paid for.
					PlayerData.SaveData ();
				}
			} else {
				// Shown for 1.5 seconds; the dialog still closes right after.
				MessageScript.ShowMessage ("You need to earn some more gold, first!", 1.5f);
			}
			// Any Yes on a construction dialog closes it, whether or not the construction started.
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// No records NO and always closes the dialog, including plain questions.
	/// </summary>
	public void ClickNo() {
		choice = NO;
		Destroy (gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Destroys every active object under MainGameCanvas whose name contains YesNo, which includes
    /// instantiated YesNoDialog(Clone) copies. Unity destroys them at the end of the frame, so they
    /// still exist while the new dialog is built.
    /// </summary>
    static void CloseAllYesNo() {
        foreach (Transform child in GameObject.Find("MainGameCanvas").transform.GetComponentsInChildren<Transform>()) {
            if (child.name.Contains("YesNo")) {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Replaces any open dialog with a construction prompt, e.g. friendlyBuilding "Blacksmith"
    /// reads "Start Blacksmith construction for &lt;cost&gt; Gold?", with the cost formatted by
    /// StringVersionC. The key, time and cost are stored on the dialog's script for ClickYes.
    /// </summary>
    public static GameObject GetConstructionYesNo(string building, string friendlyBuilding, IdleNumber cost, float buildTime) {
        CloseAllYesNo();
		GameObject g = Instantiate ((GameObject)Resources.Load("YesNoDialog"));
		g.transform.FindChild ("messageText").transform.GetComponent<Text> ().text = "Start " + friendlyBuilding + " construction for " + cost.StringVersionC() + " Gold?";
		g.transform.GetComponent<YesNoScript> ().buildingname = building;
		g.transform.GetComponent<YesNoScript> ().buildtime = buildTime;
		g.transform.GetComponent<YesNoScript> ().cost = cost;
		// worldPositionStays false keeps the prefab's local layout relative to the canvas instead
		// of preserving its world position.
		g.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
		return g;
	}

	/// <summary>
	/// Plain question; buildingname stays empty, so Yes never charges gold.
	/// </summary>
	public static GameObject GetYesNo(string text) {
        CloseAllYesNo();
        GameObject g = Instantiate ((GameObject)Resources.Load("YesNoDialog"));
		g.transform.FindChild ("messageText").transform.GetComponent<Text> ().text = text;
		g.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
		return g;
	}
}
