using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One statue, on statueImage1 ("Statue 0" for the builders) or statueImage2 ("Statue 1"). The type
/// is chosen at the first build and kept: gold or prestige every 5 seconds, or a bonus to every
/// hero's Strength, Wits and Speed.
/// </summary>
public class StatueScript : MonoBehaviour {

	public static int TYPE_GOLD = 1;
	public static int TYPE_PRESTIGE = 2;
	public static int TYPE_STATS = 3;

	public int level;
	public int type;
	public bool UnderConstruction;
	/// <summary>
	/// Gold or prestige per 5 seconds, or the stat bonus; 0 until the first build completes.
	/// </summary>
	public IdleNumber boostPerTick = new IdleNumber (0);

	private float timeSinceUpdate = 0;

	/// <summary>
	/// The statue's buttons pass the type; only the first build takes it, later upgrades keep the
	/// statue's type.
	/// </summary>
	public void ClickBuild(int type) {
		if (UnderConstruction) {
			MessageScript.ShowMessage ("This statue is already under construction.", 1.5f);
		} else if (!PlayerData.GoldPieces.IsGreaterThanOrEqualTo (goldCost (level + 1))) {
			MessageScript.ShowMessage ("You do not have enough gold!", 1f);
		} else {
			if (level == 0) {
				this.type = type;
			}
			YesNoScript.GetConstructionYesNo (ConstructionName (), "Statue", goldCost (level + 1), buildTime (level + 1));
		}
	}

	/// <summary>
	/// The builder name PlayerData uses for this statue.
	/// </summary>
	string ConstructionName() {
		if (gameObject.name == "statueImage1") {
			return "Statue 0";
		}
		return "Statue 1";
	}

	/// <summary>
	/// Called when construction completes; it raises the level by exactly one.
	/// </summary>
	public void FinishConstruction() {
		level++;
		UnderConstruction = false;
		SetBuilding ();
	}

	/// <summary>
	/// Sets boostPerTick from the level, and once built shows the level and the type.
	/// </summary>
	public void SetBuilding() {
		boostPerTick = new IdleNumber (10 * level * level);
		if (level > 0) {
			Transform levelButton = gameObject.transform.FindChild ("levelPanel").transform.FindChild ("levelButton");
			levelButton.FindChild ("Text").transform.GetComponent<Text> ().text = level.ToString ();
			if (!UnderConstruction) {
				levelButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			} else {
				levelButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			}

			string typeText = "+" + boostPerTick.StringVersionC () + " to all Hero Stats";
			if (type == TYPE_GOLD) {
				typeText = "+" + boostPerTick.StringVersionC () + " Gold every 5s";
			} else if (type == TYPE_PRESTIGE) {
				typeText = "+" + boostPerTick.StringVersionC () + " Prestige every 5s";
			}
			gameObject.transform.FindChild ("textType").transform.GetComponent<Text> ().text = typeText;
		}
	}

	/// <summary>
	/// Level 2 costs 2*2*150000 = 600000 gold.
	/// </summary>
	public static IdleNumber goldCost(int toLevel) {
		return new IdleNumber (toLevel * toLevel * 150000.0);
	}

	/// <summary>
	/// Two hours plus two hours per target level.
	/// </summary>
	public static float buildTime(int toLevel) {
		return 2f * 3600f + toLevel * 2f * 3600f;
	}

	/// <summary>
	/// Pays boostPerTick once per 5 seconds while built, the rate LoadData pays for time away.
	/// Subtracting 5 keeps the leftover time.
	/// </summary>
	void Update() {
		if (level > 0 && !UnderConstruction && (type == TYPE_GOLD || type == TYPE_PRESTIGE)) {
			timeSinceUpdate += Time.deltaTime;
			if (timeSinceUpdate >= 5) {
				timeSinceUpdate -= 5;
				if (type == TYPE_GOLD) {
					PlayerData.AddGold (boostPerTick);
				} else {
					PlayerData.AddPrestige (boostPerTick);
				}
			}
		}
	}
}
