/*
 * Runs a single training building whose state is all static, so every instance of this component
 * reads the same level, hero and timer. AddHeroClick opens a hero selector, and SetHero places the
 * chosen hero in the building. While a hero is assigned, Update adds frame time to timeTrained and
 * shows a countdown from 3600 seconds. At 3600 it adds the gain for trainingType and sends the
 * hero home through ReturnHero. SetBuilding redraws the building from level, UnderConstruction and
 * assignedHero.
 */
using UnityEngine;
using UnityEngine.UI;

public class DojoScript : MonoBehaviour {

	public static int level;
	public static HeroObject assignedHero;
	public static bool UnderConstruction;
	public static bool PopupOpen;
	public static float timeTrained;

	/// <summary>
	/// Per-instance cache, looked up on the first Update that needs it.
	/// </summary>
	private Text timerText;
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Update acts only on Health, Strength, Speed and Wits; any other value ends the session with
	/// no gain. SetBuilding turns null or empty into Health.
	/// </summary>
	public static string trainingType = "Strength";

	/// <summary>
	/// Requires assignedHero to be set. Gives the hero a 3-second trip home, moves it out of view
	/// under the main canvas, then clears the assignment and redraws so the add button returns.
	/// </summary>
	public static void ReturnHero(){
		assignedHero.timeToTravel = 3f;
		assignedHero.timeTravelledHome = 0f;
		assignedHero.gameObject.transform.position = new Vector2 (10000, 10000);
		assignedHero.gameObject.transform.SetParent(GameObject.Find ("MainGameCanvas").transform, false);
		assignedHero.setLocation ("Travelling home...");
		assignedHero = null;
		SetBuilding ();
	}

	// Update is called once per frame
	void Update () {
		if (assignedHero != null) {
			timeTrained += Time.deltaTime;
			if (timerText == null) {
				timerText = GameObject.Find ("trainingGrounds").transform.FindChild ("timerText").GetComponent<Text>();
			}
			// For example, after 1800 seconds of training this shows 1800 seconds left.
			timerText.text = QuestScript.FormatTime(3600 - timeTrained);
			if (timeTrained >= 3600) {
				// For example, at level 2 the chosen stat gains 5+12+4 = 21; healthPerTrain gives
				// the same amount.
				switch(trainingType){
				case "Health":
					assignedHero.maxBaseHealth.AddNumber(healthPerTrain());
					break;
				case "Strength":
					assignedHero.baseStrength.AddNumber(statPerTrain());
					break;
				case "Speed":
					assignedHero.baseSpeed.AddNumber(statPerTrain());
					break;
				case "Wits":
					assignedHero.baseIntelligence.AddNumber(statPerTrain());
					break;
				}
				ReturnHero();
				SetBuilding();
				PlayerData.ShowBigText("Hero Training Completed!");
				// Starts the next session from zero; AddHeroClick also resets it.
				timeTrained = 0;
			}
			
		} else {
			if (timerText == null) {
				timerText = GameObject.Find ("trainingGrounds").transform.FindChild ("timerText").GetComponent<Text>();
			}
			timerText.text = "";
		}
	}

	/// <summary>
	/// Hides the add button, parents the hero under heroPanel with the dojo's scale, and shows the
	/// hero sprite semi-transparent on bedroomPanel.
	/// </summary>
	public static void SetHero(HeroObject hero){
		GameObject dojo = GameObject.Find ("trainingGrounds").gameObject;
		dojo.transform.FindChild ("addHeroButton").gameObject.SetActive(false);
		assignedHero = hero;
		hero.setLocation ("Training at the Dojo");
		
		hero.transform.SetParent (dojo.transform.FindChild ("heroPanel").transform, false);
		hero.transform.localScale = dojo.transform.localScale;
		hero.bedroomPanel.GetComponent<Image> ().sprite = hero.heroImage;
		hero.bedroomPanel.GetComponent<Image> ().color = new Color (255, 255, 255, .45f);
		hero.transform.localPosition = new Vector2 (0,0);
		
		// assignedHero was just set to hero, so the timer image and button show for any non-null
		// hero.
		if (assignedHero != null) {
			dojo.transform.FindChild ("timerText").transform.FindChild("Image").GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			dojo.transform.FindChild ("timerText").transform.FindChild("Button").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// timeTrained is reset even when the selector does not open. The selector opens only when no
	/// hero is assigned and neither it nor a hero popup is already open; forDojo is set before Init
	/// runs.
	/// </summary>
	public void AddHeroClick(){
		timeTrained = 0;
		if (assignedHero == null && QuestHeroSelectorScript.QuestHeroSelectorPopupOpen == false && HeroObject.popupOpen == false) {
			QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
			GameObject panel = (GameObject)GameObject.Instantiate (Resources.Load ("QuestHeroSelectorPrefab"));
			panel.tag = "QuestHeroSelector";
			panel.transform.SetParent(GameObject.Find ("MainGameCanvas").transform, false);
			QuestHeroSelectorScript q = panel.GetComponent<QuestHeroSelectorScript>();
			q.forDojo = true;
			q.Init();
		}
	}

	/// <summary>
	/// At level 3 this gives 5+18+9 = 32; statPerMinute at level 3 gives 15+9 = 24.
	/// </summary>
	public static IdleNumber statPerTrain(){
		return new IdleNumber (5 + 6 * level + level * level);
	}

	public static IdleNumber statPerMinute(){
		return new IdleNumber (5 * level + level * level);
	}

	public static IdleNumber healthPerTrain(){
		return new IdleNumber(5 + 6 * level + level * level);
	}

	public static IdleNumber healthPerMinute(){
		return new IdleNumber (5 * level + level * level);
	}

	/// <summary>
	/// Opens the upgrade panel only once the dojo is built and no construction is running.
	/// </summary>
	public void ClickLevelButton(){
		if (UnderConstruction == false) {
			if(level > 0){
				GameObject panel = (GameObject)GameObject.Instantiate (Resources.Load ("DojoUpgradePrefab"));
				panel.transform.SetParent(GameObject.Find ("MainGameCanvas").transform, false);
				panel.transform.GetComponent<DojoUpgradeScript>().Init();
				SoundEffects.PlayOpenThing();
				PopupOpen = true;
			}
		}
	}
	public void ClickBuild(){
		if (UnderConstruction == false) {
			// Building applies only at level 0; higher levels are upgraded through
			// DojoUpgradeScript.
			if(level == 0){
				if(PlayerData.GoldPieces.IsGreaterThanOrEqualTo(BuildGoldCost())){
					YesNoScript.GetConstructionYesNo("Dojo", "Training Grounds", BuildGoldCost(), BuildTimeCost());
				}
				else{
					MessageScript.ShowMessage("You do not have enough gold!", 1f);
				}
			}
		}
	}

	/// <summary>
	/// Loops level times, each pass multiplying by (level+1) and by (level/3+1) with integer
	/// division. Level 0 gives 50000; level 2 gives 50000·3·1·3·1 = 450000.
	/// </summary>
	public static IdleNumber TrainGoldCost(){
		IdleNumber num = new IdleNumber (50000);
		for (int i=0; i<level; i++) {
			num.MultiplyBy (level+1);
			num.MultiplyBy ((level/3)+1);
		}
		return num;
	}

	/// <summary>
	/// Equals 500000·(level+1)^(2·level). Level 0 gives 500000, level 1 gives 2,000,000, and level
	/// 2 gives 500000·81 = 40,500,000.
	/// </summary>
	public static IdleNumber BuildGoldCost(){
		IdleNumber num = new IdleNumber (500000);
		for (int i=0; i<level; i++) {
			num.MultiplyBy(level+1);
			num.MultiplyBy(level+1);
		}
		return num;
	}

	public static float BuildTimeCost(){
		// Seconds: 8 hours plus 2 hours per level, so level 1 gives 36000.
		return 60 * 60 * 8 + 60 * 60 * 2 * level;
	}

	public static void SetBuilding(){
		// At level 0 nothing is redrawn.
		if (level > 0) {
			GameObject d = GameObject.Find ("trainingGrounds").transform.gameObject;
			d.transform.GetComponent<Image>().color = new Color (1, 1, 1, 1);
			if(d.transform.FindChild ("buttonUpgrade") != null){
				d.transform.FindChild ("buttonUpgrade").gameObject.SetActive (false);
			}
			if (UnderConstruction == false) {
				d.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				d.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.FindChild ("Text").transform.GetComponent<Text> ().text = level.ToString();
				if(assignedHero == null){
					d.transform.FindChild("addHeroButton").gameObject.SetActive(true);
				}
				else{
					d.transform.FindChild("addHeroButton").gameObject.SetActive(false);
				}
				
			} else {
				d.transform.FindChild("addHeroButton").gameObject.SetActive(false);
				// Alpha 0 hides the level button while construction runs.
				d.transform.FindChild ("levelPanel").transform.FindChild ("levelButton").transform.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
			}
			if(assignedHero != null){
				d.transform.FindChild ("timerText").transform.FindChild("Image").GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				d.transform.FindChild ("timerText").transform.FindChild("Button").gameObject.SetActive(true);
			}
			else{
				d.transform.FindChild ("timerText").transform.FindChild("Image").GetComponent<Image> ().color = new Color (1, 1, 1, 0);
				d.transform.FindChild ("timerText").transform.FindChild("Button").gameObject.SetActive(false);
			}
			if(trainingType == null || trainingType == ""){
				trainingType = "Health";
			}
		}
	}
}
