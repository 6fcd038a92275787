/*
 * Forwards the upgrade popup's buttons to the MineScript given through SetMineScript, and
 * upgrading also closes this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineUpgradeScript : MonoBehaviour {

	public MineScript mineScript;

	public void SetMineScript(MineScript ms) {
		mineScript = ms;
	}

	public void ClickActivate(int index) {
		mineScript.ClickActivate (index);
	}

	public void ClickUpgrade() {
		mineScript.ClickUpgrade ();
		this.transform.GetComponent<DestroyMe>().FinishMinePanel();
	}

	public void ClickHelp() {
		mineScript.ClickHelp ();
	}

	void Start() {
	}
	
	void Update() {

	}
}
