using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Messages on the main canvas: one that closes by itself, and one that stays until its OK button
/// is pressed.
/// </summary>
public class MessageScript : MonoBehaviour {

	/// <summary>
	/// The PopupMessage prefab under MainGameCanvas, destroyed by its DestroyMe after the given
	/// seconds.
	/// </summary>
	public static void ShowMessage(string message, float seconds) {
		GameObject popupMessage = (GameObject)Instantiate (Resources.Load ("PopupMessage"));
		popupMessage.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
		popupMessage.transform.GetComponentInChildren<Text> ().text = message;
		popupMessage.GetComponent<DestroyMe> ().FinishAfterXSeconds (seconds);
	}

	/// <summary>
	/// The PopupOkMessage prefab under MainGameCanvas; it stays until PopupOkScript.OkClick, which
	/// reads id (tutorial steps chain the next one, GemPopupID pays the gem reward, -1 only closes)
	/// and clears PopupOpen.
	/// </summary>
	public static void ShowOKMessage(string message, int id = -1) {
		GameObject popupOk = (GameObject)Instantiate (Resources.Load ("PopupOkMessage"));
		popupOk.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
		popupOk.transform.GetComponentInChildren<Text> ().text = message;
		popupOk.GetComponent<PopupOkScript> ().id = id;
		PopupOkScript.PopupOpen = true;
	}
}
