/*
 * Handles the challenge button on one arena rank row. Once the cooldown has run out, it allows
 * only one arena quest at a time and checks guild Prestige against the rank's requirement before
 * adding the quest. During cooldown it passes the click to the gem handler with "arena". In both
 * cases it closes the arena panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaQuestScript : MonoBehaviour {
	public int rank;
	public GameObject prefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClickChallenge() {
		if (ArenaScript.timeSinceChallenge>=ArenaScript.timePerChallenge) {
			foreach (GameObject questPrefab in QuestScript.QuestList()) {
				if (questPrefab.transform.GetComponent<QuestScript>().arenaQuest) {
					MessageScript.ShowMessage ("You've already undertaken an arena challenge!", 1.5f);
					return;
				}
			}
			if (PlayerData.Prestige.IsGreaterThanOrEqualTo (ArenaScript.prestigeRequirement (rank))) {
				if (PlayerData.AddQuest (ArenaScript.BuildQuest (rank))) {
					PlayerData.ShowBigText ("Arena Challenge Entered!");
				} else {
					MessageScript.ShowMessage ("No quest slots are available!", 1.2f);
				}
				// The panel closes even when no quest slot was free, so the player has to reopen
				// it to try again.
				Destroy(prefab);
			} else {
				MessageScript.ShowMessage ("Your Guild must acquire more Prestige!", 1.5f);
			}
		} else {
			gameObject.transform.GetComponent<GemScript>().ClickObjectButton("arena");
			Destroy (prefab);
		}
	}



}
