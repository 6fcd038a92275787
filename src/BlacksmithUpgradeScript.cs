using UnityEngine;

public class BlacksmithUpgradeScript : MonoBehaviour {
	
	public void ClickUpgradeButton() {
        // The upgrade popup closes only when the blacksmith accepted the request; otherwise it
        // stays open after the gold message.
        if(BlacksmithScript.ClickUpgradeButton()) {
            Destroy(this.gameObject);
        }
	}

    public void ClickHelp() {
        MessageScript.ShowOKMessage("The Blacksmith will upgrade your weapons and armour for gold.  Increase the Blacksmith's level to improve equipment at higher levels.", -1);
    }
	
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
