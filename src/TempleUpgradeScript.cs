/*
 * Forwards the temple popup's button clicks to the TempleScript given by SetTempleScript;
 * upgrading also closes this popup through DestroyMe.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempleUpgradeScript : MonoBehaviour
{
	public TempleScript tScript;

	public void SetTempleScript(TempleScript temple)
	{
		tScript = temple;
	}

	public void ClickActivate(int index)
	{
		tScript.ClickActivate (index);
	}

	public void ClickUpgrade()
	{
		tScript.ClickUpgrade ();
		this.gameObject.transform.GetComponent<DestroyMe> ().FinishTemplePanel ();
	}

	public void ClickHelp()
	{
		tScript.ClickHelp ();
	}

	void Start ()
	{
	}

	void Update ()
	{
	}
}
