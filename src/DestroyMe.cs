/*
 * Close handlers for popup panels. Each one clears the static open flag of the script that owns
 * the panel, and also its stored popup reference where that script has one. It then destroys this
 * GameObject through FinishMeOff, which plays the open sound first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyMe : MonoBehaviour {

	public float secondsRemaining = 8f;

	public void FinishIdlePopup(){
		PlayerData.AddGold (PlayerData.idleGold);
		PlayerData.AddPrestige (PlayerData.idlePrestige);
		// The pending amounts are reset only after AddGold and AddPrestige have both read them.
		PlayerData.idleGold = new IdleNumber (0);
		PlayerData.idlePrestige = new IdleNumber (0);
		PlayerData.IdlePopupOpen = false;
		SoundEffects.PlayOpenThing ();
		Destroy (gameObject);
	}

	public void FinishMeOff(){
		SoundEffects.PlayOpenThing ();
		Destroy (gameObject);
	}

	public void FinishPopupPanel(){
		HeroObject.popupOpen = false;
		FinishMeOff ();
	}

	public void FinishMinePanel(){
		MineScript.popupObject = null;
		MineScript.PopupOpen = false;
		FinishMeOff();
	}
	
	public void FinishForestPanel(){
		ForestScript.popupObject = null;
		ForestScript.PopupOpen = false;
		FinishMeOff();
	}

	public void FinishTemplePanel(){
		TempleScript.popupObject = null;
		TempleScript.PopupOpen = false;
		FinishMeOff();
	}
		public void FinishApothecaryPanel(){
		ApothecaryScript.popupObject = null;
		ApothecaryScript.PopupOpen = false;
		FinishMeOff();
	}
	public void FinishInventoryPopup(){
		// Closing is left to ChestScript.CloseMe, so this method does not destroy this object or
		// play the sound here.
		ChestScript.CloseMe ();
	}

	public void FinishBlacksmithPopup(){
		BlacksmithScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishBuildersPopup(){
		BuildersScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishMarketPopup(){
		MarketScript.PopupOpen = false;
		FinishMeOff ();
	}
	
	public void FinishAfterXSeconds(float seconds){
		// Invoke finds the method by its name, so renaming FinishMeOff silently breaks the delayed
		// close.
		Invoke ("FinishMeOff", seconds);
	}
}
