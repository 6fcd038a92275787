/*
 * Opens, updates and closes an options popup that switches music and sound effects. ClickOptions
 * builds the popup from a prefab, places it under the main canvas and sets its labels from the
 * static flags. The other handlers act on this.gameObject, so they expect to run on the popup's
 * own instance. MusicOn and SoundEffectsOn are static, so their values carry over from one popup
 * to the next.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsScript : MonoBehaviour {
    
    /* Popup option variables*/
    public static bool PopupOpen = false;
    public static bool MusicOn = true;
    public static bool SoundEffectsOn = true;

    public void ClickOptions() {
		PopupOpen = true;
        SoundEffects.PlayOpenThing();
		GameObject popup;
		popup = (GameObject)Instantiate(Resources.Load("OptionsPrefab"));
		
		// Passing false keeps the prefab's local layout instead of its world position.
		popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
		
		/* Update text to show what's enabled/disabled */
		if(!MusicOn) {
			popup.transform.FindChild("Text (4)").transform.GetComponent<Text>().text = "Music: Off";
		}
		if(!SoundEffectsOn) {
			popup.transform.FindChild("Text (5)").transform.GetComponent<Text>().text = "Sound Effects: Off";
		}
    }

	void Start () {
	
	}


	void Update () {
	
	}

	public void ClickLink() {
		Application.OpenURL("https://www.reddit.com/r/IdleCombat/");
	}
	
	/* Close the popup window */
	public void ClickClose() {
		PopupOpen = false;
		Destroy(this.gameObject);
	}
	/* Toggle music */
	public void ToggleMusic() {
        // The flag is flipped first so that the branch sets the label and the mute to the new
        // state.
        MusicOn = !MusicOn;
		if(MusicOn) {
			this.gameObject.transform.FindChild("Text (4)").transform.GetComponent<Text>().text = "Music: On";
			GameObject.Find ("backgroundMusic").transform.GetComponent<AudioSource>().mute = false;
		} else {
			this.gameObject.transform.FindChild("Text (4)").transform.GetComponent<Text>().text = "Music: Off";
			GameObject.Find ("backgroundMusic").transform.GetComponent<AudioSource>().mute = true;
		}
	}
	/// <summary>
	/// This mutes the music without changing MusicOn, so the flag and the label can disagree
	/// afterwards.
	/// </summary>
	public static void TurnOffMusic() {
		GameObject.Find ("backgroundMusic").transform.GetComponent<AudioSource>().mute = true;
	}
	public static void TurnOffSoundEffects() {
	}

	public void ToggleSoundEffects() {
        // Only the flag and the label change here, and no audio is muted.
        SoundEffectsOn = !SoundEffectsOn;
		if(SoundEffectsOn) {
			this.gameObject.transform.FindChild("Text (5)").transform.GetComponent<Text>().text = "Sound Effects: On";
		} else {
			this.gameObject.transform.FindChild("Text (5)").transform.GetComponent<Text>().text = "Sound Effects: Off";
		}
	}
}
