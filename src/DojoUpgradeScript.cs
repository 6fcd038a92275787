/*
 * Fills the dojo upgrade panel. Init writes the cost, build time, level, per-session gains and
 * current training type from DojoScript's static values. tapStat changes the training type and
 * reruns Init to refresh the labels. ClickUpgrade asks for construction confirmation, and it and
 * ClickClose both clear DojoScript.PopupOpen and destroy the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DojoUpgradeScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init(){
		// This is the same BuildGoldCost that ClickUpgrade checks and passes on.
		gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Cost: " + DojoScript.BuildGoldCost().StringVersionC();
		gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = "Upgrade Time: " + QuestScript.FormatTime(DojoScript.BuildTimeCost());
		gameObject.transform.FindChild("textLevel").transform.GetComponent<Text>().text = "Dojo, Level " + DojoScript.level;
		// The labels say "/ Hour" because one training session in DojoScript.Update lasts 3600
		// seconds.
		gameObject.transform.FindChild ("textHealthRate").transform.GetComponent<Text> ().text = "+" + DojoScript.healthPerTrain ().StringVersionC () + " Health / Hour";
		gameObject.transform.FindChild ("textStrengthRate").transform.GetComponent<Text> ().text = "+" + DojoScript.statPerTrain ().StringVersionC () + " Strength / Hour";
		gameObject.transform.FindChild ("textSpeedRate").transform.GetComponent<Text> ().text = "+" + DojoScript.statPerTrain ().StringVersionC () + " Speed / Hour";
		gameObject.transform.FindChild ("textWitsRate").transform.GetComponent<Text> ().text = "+" + DojoScript.statPerTrain ().StringVersionC () + " Wits / Hour";
		gameObject.transform.FindChild ("textCurrentlyTraining").transform.GetComponent<Text> ().text = "Currently Training: " + DojoScript.trainingType;
	}

	public void ClickUpgrade(){
		// When gold is short or construction is running, the click does nothing and the panel
		// stays open.
		if (DojoScript.UnderConstruction == false && PlayerData.GoldPieces.IsGreaterThanOrEqualTo(DojoScript.BuildGoldCost())) {
			YesNoScript.GetConstructionYesNo("Dojo", "Dojo", DojoScript.BuildGoldCost(), DojoScript.BuildTimeCost());
			DojoScript.PopupOpen = false;
			Destroy(gameObject);
		}
	}

	public void tapStat(string type){
		// Any string is stored here, but only the four stat names produce a gain in
		// DojoScript.Update.
		DojoScript.trainingType = type;
		Init ();
	}

	public void ClickClose(){
		DojoScript.PopupOpen = false;
		Destroy (gameObject);
	}

	public void ClickHelp(){
		MessageScript.ShowOKMessage ("Send your Heroes here to train.  Training costs both time and money, but the rewards are permanent.", -1);
	}
}
