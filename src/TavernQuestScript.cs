using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A quest card in a tavern panel (questPanel1-4, questPanel21-22). The quest itself is a separate
/// QuestPrefab object, questPrefab, which moves to the quest list when the player takes it.
/// </summary>
public class TavernQuestScript : MonoBehaviour {

	public GameObject questPrefab;
	public QuestScript questScript;

	/// <summary>
	/// The tavern (1 or 2) and its level, as TavernScript.SetQuests announced them when it made this
	/// card; read in Awake, since both taverns may post quests in the same frame.
	/// </summary>
	private int tavernIndex;
	private int tavernLevel;

	void Awake () {
		tavernIndex = TavernScript.nextTavernIndex;
		tavernLevel = TavernScript.nextTavernLevel;
	}

	/// <summary>
	/// A card filled from the save already has its quest, so only a new card builds one, at a
	/// random tier from 1 to the tavern's level.
	/// </summary>
	void Start () {
		if (questPrefab == null) {
			SetQuestBasic ();
			questScript.BuildRandomQuest (tavernIndex, PlayerData.Rand.Next (tavernLevel) + 1, -1, -1);
			SetSymbols ();
		}
	}

	/// <summary>
	/// Creates the quest object without any quest data.
	/// </summary>
	public void SetQuestBasic() {
		questPrefab = (GameObject)Instantiate (Resources.Load ("QuestPrefab"));
		questScript = questPrefab.transform.GetComponent<QuestScript> ();
	}

	public void SetSymbols() {
		gameObject.transform.FindChild ("textQuestName").transform.GetComponent<Text> ().text = questScript.QuestName;
		gameObject.transform.FindChild ("textQuestLevel").transform.GetComponent<Text> ().text = questScript.questLevel.ToString ();
		// The stat sprites are named after the stat, as on the quest's segment icon.
		gameObject.transform.FindChild ("statImage").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite> (questScript.CombatStat ());
		gameObject.transform.FindChild ("enemyImage").transform.GetComponent<Image> ().sprite = enemyImage (questScript.GroupName);
	}

	/// <summary>
	/// Opens the quest popup for this card; taking the quest there moves questPrefab to the quest
	/// list and destroys the card. The index passed is the quest's tavern slot (1-6).
	/// </summary>
	public void QuestClick() {
		if (!QuestPopupScript.PopupOpen && !HeroObject.popupOpen) {
			SoundEffects.PlayOpenThing ();
			GameObject questPopupObject = (GameObject)Instantiate (Resources.Load ("QuestPopupPrefab"));
			questPopupObject.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			questPopupObject.transform.GetComponent<QuestPopupScript> ().SetData (questPrefab, gameObject, questScript.tavernIndex);
			QuestPopupScript.PopupOpen = true;
		}
	}

	/// <summary>
	/// The picture of the quest's enemy group on the quest panel, which the panel shows during
	/// battles.
	/// </summary>
	public static void SetQuestBackgroundImage(GameObject questPanel, QuestScript qs) {
		questPanel.transform.FindChild ("enemyImage").transform.GetComponent<Image> ().sprite = enemyImage (qs.GroupName);
	}

	public static Sprite enemyImage(string groupName) {
		return Resources.Load<Sprite> ("EnemyImages/" + groupName);
	}

	public static Sprite enemyImageByQuest(string questName) {
		return Resources.Load<Sprite> ("QuestImages/" + questName);
	}

	public static Sprite bossImage(int bossLevel, int tavernIndex = 1) {
		return Resources.Load<Sprite> ("BossQuestImages/Boss" + tavernIndex + "_" + bossLevel);
	}
}
