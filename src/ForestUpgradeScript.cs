/*
 * Relays the forest popup's button clicks to the ForestScript handed over through SetForestScript,
 * which ClickLevelPanel calls right after creating the popup; upgrading also closes the panel
 * afterward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

public class ForestUpgradeScript : MonoBehaviour {

    public ForestScript forestScript;

    public void SetForestScript(ForestScript forest) {
        forestScript = forest;
    }

    public void ClickActivate(int index) {
        forestScript.ClickActivate(index);
    }

    public void ClickUpgrade() {
        forestScript.ClickUpgrade();
        gameObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
    }
    public void ClickHelp() {
        forestScript.ClickHelp();
    }

    void Start () {	
	}
	
	void Update () {
	}
}
