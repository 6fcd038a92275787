/*
 * Runs a quest detail popup. SetData fills its labels, colour and enemy image from the quest's
 * QuestScript, and decides whether the main button accepts a tavern quest or abandons a quest
 * already held. ClickButton then either passes the quest to PlayerData, clears the matching
 * TavernScript slot and destroys the tavern entry, or lowers the town's quest count and destroys
 * the quest itself. SetData must run before either button handler, since both read the fields it
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuestPopupScript : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every popup; this class only writes false to it, on each path
	/// that destroys the popup.
	/// </summary>
	public static bool PopupOpen = false;
	public bool inTavern;
	public GameObject questObject;
	public GameObject tavernQuestPrefab;

	public void ClickHelp(){
		MessageScript.ShowOKMessage("Most Quests have 3 components: Travel (Speed), Search (Wits) and Combat (Red Circled Number).\n\nIt is generally best to assign Heroes which meet or exceed the recommended stats in order to avoid penalties.");
	}

	/// <summary>
	/// In tavern mode everything depends on PlayerData.AddQuest: on failure the popup stays open
	/// and only a timed message appears.
	/// </summary>
	public void ClickButton(){
		if(inTavern){
			if(PlayerData.AddQuest (this.questObject)){
				// The tavern slot is found by the entry's parent name; a parent matching none of
				// these names clears no slot, but the entry and popup are still destroyed.
				if(tavernQuestPrefab.transform.parent.name == "questPanel1"){
					TavernScript.tavern1Quest = null;
					
				}else if(tavernQuestPrefab.transform.parent.name == "questPanel2"){
					TavernScript.tavern2Quest = null;
					
				}else if(tavernQuestPrefab.transform.parent.name == "questPanel3"){
					TavernScript.tavern3Quest = null;
					
				}else if(tavernQuestPrefab.transform.parent.name == "questPanel4"){
					TavernScript.tavern4Quest = null;
					
				}else if(tavernQuestPrefab.transform.parent.name == "questPanel21"){
					TavernScript.tavern2_1Quest = null;
					
				}else if(tavernQuestPrefab.transform.parent.name == "questPanel22"){
					TavernScript.tavern2_2Quest = null;
				}
				PopupOpen = false;
				Destroy (tavernQuestPrefab);
				PlayerData.SaveData ();
				
				// Advances the tutorial only from below 9, so a player whose step SetData just
				// raised to 8 moves on to 9 here.
				if(PlayerData.tutorialID < 9){
					PlayerData.tutorialID++;
					MessageScript.ShowOKMessage(PopupOkScript.TutorialText(9),9);
				}
				
				Destroy (this.gameObject);
			}else{
				MessageScript.ShowMessage("No quest slots are available.",1.5f);
			}
		}else{
			// Abandoning decrements the counter that belongs to the quest's town, then
			// SetQuestCount runs after the quest and popup are destroyed.
			if(questObject.transform.GetComponent<QuestScript>().town2Quest){
				PlayerData.NumberOfQuests2--;
			}else{
				PlayerData.NumberOfQuests--;
			}
			Destroy (questObject);
			PopupOpen = false;
			Destroy (this.gameObject);
			TavernScript.SetQuestCount();
		}
	}

	public void CloseButtonClick(){
		PopupOpen = false;
		Destroy (this.gameObject);
	}

	/// <summary>
	/// A null tQuestPrefab means the quest is already held, so the button becomes "Abandon Quest"
	/// and is hidden when the quest has a child named HeroPrefab(Clone).
	/// </summary>
	public void SetData(GameObject qObject, GameObject tQuestPrefab, int tavernIndex){
		questObject = qObject;
		tavernQuestPrefab = tQuestPrefab;
		if(tQuestPrefab != null){
			inTavern = true;
		}else{
			inTavern = false;
			this.gameObject.transform.Find ("Button").transform.Find ("Text").transform.GetComponent<Text> ().text = "Abandon Quest";
			Transform qh = qObject.transform.FindChild ("HeroPrefab(Clone)");
			if(qh != null)
				this.gameObject.transform.Find ("Button").gameObject.SetActive (false);
		}
		Text txt = this.gameObject.transform.FindChild ("textQuestName").transform.GetComponent<Text>();
		QuestScript qs = qObject.transform.GetComponent<QuestScript> ();
		txt.text = qs.QuestName;
		// Boss quests have bossLevel of 1 or more; arena quests, with a bossLevel below 1, take the
		// last branch.
		if(qs.bossLevel < 1 && !qs.arenaQuest)
			this.gameObject.transform.FindChild ("textQuestTypeAndLevel").transform.GetComponent<Text> ().text = "~ Tier " + qs.Tier + ", Ongoing Quest ~";
		else if (qs.bossLevel >= 1)
			this.gameObject.transform.FindChild ("textQuestTypeAndLevel").transform.GetComponent<Text> ().text = "~ Tier " + qs.questLevel + ", Boss Quest ~";
		else
			this.gameObject.transform.FindChild ("textQuestTypeAndLevel").transform.GetComponent<Text> ().text = "~ Arena Battle ~";
		// Boss quests force the value to 1, which matches no branch below, so they keep the
		// prefab's own colour, as do Tier 1 and any Tier above 6.
		int questColor = qs.Tier;
		if(qs.bossLevel > 0)
			questColor = 1;
		if(questColor == 2){
			this.gameObject.transform.GetComponent<Image>().color = new Color (127f/255f,248f/255f,163f/255f);
		}else if(questColor == 3){
			this.gameObject.transform.GetComponent<Image>().color = new Color (8f/255f,198f/255f,225f/255f);
		}else if(questColor == 4){
			this.gameObject.transform.GetComponent<Image>().color = new Color (225f/255f,219f/255f,8f/255f);
		}else if(questColor == 5){
			this.gameObject.transform.GetComponent<Image>().color = new Color (225f/255f,8f/255f,219f/255f);
		}else if(questColor == 6){
			this.gameObject.transform.GetComponent<Image>().color = new Color (225f/255f,5f/255f,0f);
		}
		this.gameObject.transform.FindChild ("textDescription").transform.GetComponent<Text> ().text = qs.QuestDescription;
		// Uses the same ongoing-quest test as the type label, so only ongoing quests get the
		// highest level line.
		if(qs.bossLevel < 1 && !qs.arenaQuest)
			this.gameObject.transform.FindChild ("textDescription").transform.GetComponent<Text> ().text += "\n\nHighest Level Achieved: " + QuestScript.highestLevel (qs.QuestName);
		// A recommended strength below 2 is shown as "N/A" rather than as a number.
		if(qs.RecommendedStrength().IsGreaterThanOrEqualTo(2)){
			this.gameObject.transform.FindChild ("textRecStrength").transform.GetComponent<Text> ().text = qs.RecommendedStrength().StringVersionA ();
		}else{
			this.gameObject.transform.FindChild ("textRecStrength").transform.GetComponent<Text> ().text = "N/A";
		}
		this.gameObject.transform.FindChild ("textRecSpeed").transform.GetComponent<Text> ().text = qs.RecommendedSpeed().StringVersionA ();
		this.gameObject.transform.FindChild ("textRecWit").transform.GetComponent<Text> ().text = qs.RecommendedWits().StringVersionA ();
		this.gameObject.transform.FindChild ("textGoldReward").transform.GetComponent<Text> ().text = qs.EndGoldReward.StringVersionC ();
		this.gameObject.transform.FindChild ("textPrestigeReward").transform.GetComponent<Text> ().text = qs.EndPrestigeReward.StringVersionC ();
		// Arena is tested first, so an arena quest uses the arena image whatever its bossLevel;
		// town 2 bosses pass 2 to bossImage.
		if(qs.arenaQuest){
			this.gameObject.transform.FindChild ("enemyImage").transform.GetComponent<Image>().sprite = ArenaScript.enemyImage(qs.questLevel);
		}else if(qs.bossLevel < 1){
			this.gameObject.transform.FindChild ("enemyImage").transform.GetComponent<Image>().sprite = TavernQuestScript.enemyImage (qs.GroupName);
		}else if(qs.town2Quest){
			this.gameObject.transform.FindChild ("enemyImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(qs.bossLevel,2);
		}else{
			this.gameObject.transform.FindChild ("enemyImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(qs.bossLevel);
		}
		// Boss quests blank the reward texts set just above and make two images fully transparent,
		// with alpha 0.
		if(qs.bossLevel > 0){
			this.gameObject.transform.FindChild ("textGoldReward").transform.GetComponent<Text>().text = string.Empty;
			this.gameObject.transform.FindChild ("textPrestigeReward").transform.GetComponent<Text>().text = string.Empty;
			this.gameObject.transform.FindChild ("Text (1)").transform.GetComponent<Text>().text = string.Empty;
			this.gameObject.transform.FindChild ("Image (3)").transform.GetComponent<Image>().color = new Color(0,0,0,0);
			this.gameObject.transform.FindChild ("Image (4)").transform.GetComponent<Image>().color = new Color(0,0,0,0);
		}
		// Only the stat named by CombatStat gets a 0.4 alpha white tint; any other string leaves
		// all three indicators unchanged.
		string combType = qs.CombatStat();
		if(combType == "Strength"){
			this.gameObject.transform.FindChild ("imageStrengthIndicator").transform.GetComponent<Image>().color = new Color(1,1,1,0.4f);
		}else if(combType == "Speed"){
			this.gameObject.transform.FindChild ("imageSpeedIndicator").transform.GetComponent<Image>().color = new Color(1,1,1,0.4f);
		}else if(combType == "Wits"){
			this.gameObject.transform.FindChild ("imageWitIndicator").transform.GetComponent<Image>().color = new Color(1,1,1,0.4f);
		}
		qs.tavernIndex = tavernIndex;
		
		// Opening a popup advances the tutorial only from below 8; for example, 7 becomes 8 and
		// shows tutorial text 8.
		if(PlayerData.tutorialID < 8){
			PlayerData.tutorialID++;
			MessageScript.ShowOKMessage(PopupOkScript.TutorialText(8),8);
		}
	}
	
	/// <summary>
	/// Start and Update do nothing; all setup happens in SetData.
	/// </summary>
	void Start () {
	
	}
	

	void Update () {
	
	}
}
