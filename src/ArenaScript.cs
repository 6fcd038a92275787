/*
 * Runs the arena, whose progress and cooldown live in static fields shared by every instance and
 * by ArenaQuestScript. ClickPanel builds the panel with one row per rank; each row's
 * ArenaQuestScript then calls prestigeRequirement and BuildQuest when its button is pressed.
 * BeatChallenge moves the rank up and marks a prize as pending, which the next ClickPanel pays out
 * once as a treasure chest. Update moves the challenge cooldown forward every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaScript : MonoBehaviour {
	/// <summary>
	/// Number of challenges beaten; the next challenge is rank + 1, which is also the number shown
	/// on the arena button.
	/// </summary>
	public static int rank = 0;

	public static void SetPanel() {
		// GameObject.Find returns null when no active object has that name, so this only works
		// while the ArenaBackground hierarchy is active.
		Transform arenaButtonText = GameObject.Find ("ArenaBackground").transform.FindChild("levelPanel").transform.FindChild ("arenaLevelButton").transform.FindChild ("Text").transform;
		arenaButtonText.GetComponent<Text> ().text =  (rank+1).ToString();
	}

	/// <summary>
	/// Seconds. A challenge is open whenever timeSinceChallenge &gt;= timePerChallenge, so starting
	/// both at 3600 makes the first challenge available at once.
	/// </summary>
	public static float timeSinceChallenge = 3600f;
	public static float timePerChallenge = 3600f;

	/// <summary>
	/// False only between BeatChallenge and the next ClickPanel, which shows the chest and sets
	/// this back to true so the prize is given once.
	/// </summary>
	public static bool prizeClaimed = true;

	
	public void _clickPanel() {
		ClickPanel ();
	}
	public static void ClickPanel() {
		// Arena button opens panel that spawns corresponding ArenaQuestPrefabs
		GameObject arenaPrefab = (GameObject)Instantiate(Resources.Load("ArenaPrefab"));
		arenaPrefab.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
		arenaPrefab.transform.FindChild ("textName").transform.GetComponent<Text> ().text = "Arena, Rank " + (rank + 1);

		// The next unbeaten rank goes into the grid first, so it sits at the top of the list.
		GameObject nextAQPrefab = (GameObject)Instantiate(Resources.Load("ArenaQuestPrefab"));
		initAQPrefab (arenaPrefab, nextAQPrefab, rank + 1);
		nextAQPrefab.transform.SetParent(arenaPrefab.transform.FindChild("QuestList").transform.FindChild("Grid").transform, false);

		// Defeated ranks follow in descending order, e.g. rank 3 gives rows 4, 3, 2, 1; at rank 0
		// only row 1 appears.
		for (int thisRank = rank; thisRank > 0; thisRank -= 1) {
			GameObject defeatedAQPrefab = (GameObject)Instantiate(Resources.Load("ArenaQuestPrefab"));
			initAQPrefab (arenaPrefab, defeatedAQPrefab, thisRank);
			defeatedAQPrefab.transform.SetParent(arenaPrefab.transform.FindChild("QuestList").transform.FindChild("Grid").transform, false);
		}

		if (!prizeClaimed) {
			prizeClaimed = true;
			TreasureChestScript.POPUP_OPEN = true;
			GameObject chestPrefab = (GameObject)Instantiate (Resources.Load ("TreasureChestPopupPrefab"));
			// rank has already been raised by BeatChallenge, so prize(rank) is the reward for the
			// rank just beaten.
			chestPrefab.transform.GetComponent<TreasureChestScript> ().SetStaticItem (prize (rank));
			chestPrefab.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
		}

		// Get ScrollRect and set to top
		arenaPrefab.transform.FindChild("QuestList").transform.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
	}

	/// <summary>
	/// The order matters: the rank goes up before prizeClaimed is cleared, so the pending chest in
	/// ClickPanel uses the new rank.
	/// </summary>
	public static void BeatChallenge() {
		rank += 1;
		prizeClaimed = false;
		ArenaScript.SetPanel ();
	}
	private static void updateButtonText(GameObject aqPrefab) {
		// The challenge button shows the time left only while cooling down, e.g. 600 of 3600
		// seconds passed shows 3000 seconds formatted.
		if (timeSinceChallenge < timePerChallenge) {
			Text challengeButtonText = aqPrefab.transform.FindChild ("ChallengeButton").transform.FindChild ("Text").transform.GetComponent<Text> ();
			challengeButtonText.text = QuestScript.FormatTime (timePerChallenge - timeSinceChallenge);
		}
	}
	private static void initAQPrefab(GameObject parentPrefab, GameObject aqPrefab, int rnk) {
		Text aqDescription = aqPrefab.transform.FindChild ("textDescription").transform.GetComponent<Text> ();
		Text aqRank = aqPrefab.transform.FindChild ("textRank").transform.GetComponent<Text> ();
		Image prizeImage = aqPrefab.transform.FindChild ("PrizeImage").transform.GetComponent<Image> ();
		Image enemyImage = aqPrefab.transform.FindChild ("EnemyImage").transform.GetComponent<Image> ();
		GameObject defeatedImage = aqPrefab.transform.FindChild ("DefeatedImage").gameObject;
		GameObject challengeButton = aqPrefab.transform.FindChild ("ChallengeButton").gameObject;
		
		aqDescription.text = "Prestige: " + ArenaScript.prestigeRequirement (rnk).StringVersionC();
		aqRank.text = "Rank " + (rnk);
		prizeImage.sprite = ItemScript.Sprite(ArenaScript.prize(rnk));
		enemyImage.sprite = ArenaScript.enemyImage(rnk);
		aqPrefab.transform.GetComponent<ArenaQuestScript> ().prefab = parentPrefab;
		aqPrefab.transform.GetComponent<ArenaQuestScript> ().rank = rnk;
		// Rows above the current rank are unbeaten and keep their button but hide the Defeated
		// stamp. Rows at or below the current rank hide the button instead.
		if (ArenaScript.rank < rnk) {
			defeatedImage.SetActive(false);
			updateButtonText(aqPrefab);
		} else {
			challengeButton.SetActive(false);
		}
	}

	/// <summary>
	/// If AddNumber adds and MultiplyBy multiplies, the result is 250*(r+5)^5 + 350 + 100*(r+5).
	/// For r = 1, i = 6: 6^5 = 7776, then *250 = 1,944,000, +350 +600 = 1,944,950.
	/// </summary>
	public static IdleNumber prestigeRequirement(int rnk) {
		int i = rnk + 5;
		IdleNumber inum = new IdleNumber (0);
		inum.AddNumber (i);
		inum.MultiplyBy (new IdleNumber (i));
		inum.MultiplyBy (new IdleNumber (i));
		inum.MultiplyBy (new IdleNumber (i));
		inum.MultiplyBy (new IdleNumber (i));
		inum.MultiplyBy (new IdleNumber (250));
		inum.AddNumber (350);
		inum.AddNumber (i * 100);

		return inum;
	}

	/// <summary>
	/// Ranks 1 to 10 have fixed prizes. From rank 11 on, the prize alternates: odd ranks get Time
	/// Charm and even ranks get Crown, e.g. 11 gives Time Charm and 12 gives Crown. Rank 0 falls to
	/// the default and gives Crown.
	/// </summary>
	public static string prize(int rnk) {
		switch (rnk) {
		case 1:
			return "Golden Artifact";
		case 2:
			return "Time Charm";
		case 3:
			return "Large Experience Potion";
		case 4:
			return "Crown";
		case 5:
			return "Time Charm";
		case 6:
			return "Super Experience Potion";
		case 7:
			return "Time Charm";
		case 8:
			return "Golden Artifact";
		case 9:
			return "Crown";
		case 10:
			return "Time Charm";
		default:
			if(rnk % 2 ==0) {
				return "Crown";
			} else {
				return "Time Charm";
			}
		}
	}
	/// <summary>
	/// Portraits repeat every ten ranks through rnk % 10, e.g. rank 13 uses case 3. Ranks 10, 20
	/// and so on give 0 and land on the default.
	/// </summary>
	public static Sprite enemyImage(int rnk) {
		switch (rnk % 10) {
		case 1:
			return Resources.Load <Sprite>("HeroImages/ChunkPortrait");
		case 2:
			return Resources.Load<Sprite>("HeroImages/MagePortrait");
		case 3:
			return Resources.Load<Sprite>("HeroImages/KittiaraPortrait");
		case 4:
			return Resources.Load<Sprite>("HeroImages/DwarfPortrait");
		case 5:
			return Resources.Load<Sprite>("HeroImages/FemaleElfPortrat");
		case 6:
			return Resources.Load<Sprite>("HeroImages/FemaleRoguePortrait");
		case 7:
			return Resources.Load<Sprite>("HeroImages/KnightPortrait");
		case 8:	
			return Resources.Load<Sprite>("BossQuestImages/BossBandit");
		case 9:
			return Resources.Load<Sprite>("BossQuestImages/LichBoss");
		default:
			return Resources.Load<Sprite>("BossQuestImages/DemonBoss");
		}
	}

	/// <summary>
	/// Returns a newly created quest object. The arenaQuest flag is what ArenaQuestScript scans for
	/// to allow only one arena challenge at a time.
	/// </summary>
	public static GameObject BuildQuest(int rnk) {
		GameObject questObject = (GameObject)Instantiate (Resources.Load ("QuestPrefab"));
		QuestScript qs = questObject.GetComponent<QuestScript> ();
		qs.BuildArenaQuest (rnk);
		qs.arenaQuest = true;
		qs.tavernIndex = -1;
		TavernQuestScript.SetQuestBackgroundImage (questObject, qs);
		qs.UpdateRewardText ();
		return questObject;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The timer only runs during cooldown. The "ready" text appears on the single frame it
		// crosses the limit, and only at TavernLevel 8 or above.
		if (timeSinceChallenge < timePerChallenge) {
			timeSinceChallenge+=Time.deltaTime;
			if(timeSinceChallenge >= timePerChallenge && PlayerData.TavernLevel >= 8){
				PlayerData.ShowBigText("Arena Challenge Ready!");
			}
		}
	}
}
