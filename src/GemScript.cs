/*
 * Runs the gem-spending confirmation popup and the shared rewarded-ad timer. A scene button calls
 * ClickObjectButton with a source key, which picks a price and message, creates a GemUsePrefab
 * popup under MainGameCanvas and copies the key, price and construction slot onto the popup's own
 * GemScript. The popup's buttons then call ClickUseGems, ClickGetGems or ClickNo, and ClickNo
 * always ends by destroying the object holding the script. The static ad fields are shared by all
 * instances: UpdateAdTimer counts down, AdReady tests it, and ShowAd resets it and hides the ad
 * icon that ShowAdAnimation makes visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GemScript : MonoBehaviour {

	/// <summary>
	/// Starts at 35 so the first ad is offered sooner than later ones, which wait secondsPerAd (70)
	/// after ShowAd resets this.
	/// </summary>
	public static float timeToNextAd = 35;
	static float secondsPerAd = 70;
	/// <summary>
	/// Set true when a popup is created in ClickObjectButton and false in ClickNo.
	/// </summary>
	public static bool PopupOpen;
	int gemsNeeded;
	string sourceName = string.Empty;
	/// <summary>
	/// Static because ClickObjectButton runs on the hero's object but ClickUseGems runs on the
	/// separate popup instance, which reads the hero from here.
	/// </summary>
	public static HeroObject deadHero;
	/// <summary>
	/// -1 means no construction slot; the "Construction" key only gets its price when this is 0 or
	/// more.
	/// </summary>
	public int constructionIndex = -1;

	public static bool AdReady()
	{
		// The timer is never clamped, so it keeps going below zero and the ad stays ready until
		// ShowAd resets it.
		return timeToNextAd <= 0;
	}

	public static void UpdateAdTimer()
	{
		// Subtracts this frame's elapsed time, so the timer tracks real seconds only when called
		// once per frame.
		timeToNextAd -= Time.deltaTime;
	}

	static Image adImage;

	public static void ShowAdAnimation()
	{
		// The GemsPanel lookup by name runs only the first time, then the cached Image is reused
		// here and in ShowAd.
		if (adImage == null) {
			adImage = GameObject.Find ("GemsPanel").transform.FindChild ("AdImage").transform.GetComponent<Image> ();
		}
		adImage.color = new Color (1f, 1f, 1f, 1f);
	}

	public void ClickUseGems()
	{
		// The gems panel has a price of 0, so this check always passes for it and an ad plays
		// instead of a purchase.
		if (PlayerData.Gems.IsGreaterThanOrEqualTo (gemsNeeded)) {
			if (sourceName == "GemsPanel") {
				ShowAd ();
				ClickNo ();
			} else {
				if (sourceName == "HeroRefresh") {
					TavernScript.secondsToHeroUpdate = 2.5f;
				}else if (sourceName == "HeroRefresh2") {
					TavernScript.secondsToHeroUpdate2 = 2.5f;
				} else if (sourceName == "QuestRefresh") {
					TavernScript.secondsToQuestUpdate = 2.5f;
				} else if (sourceName == "QuestRefresh2") {
					TavernScript.secondsToQuestUpdate2 = 2.5f;
				} else if (sourceName == "Construction") {
					PlayerData.builderTimes [constructionIndex] = 4.5f;
				} else if (sourceName == "deadHero") {
					Debug.Log (deadHero.name);
					// 120 seconds matches the "2 minutes" promised in the popup text.
					deadHero.currentQuest.transform.GetComponent<QuestScript> ().timeToRevive -= 120;
				} else if (sourceName == "arena") {
					ArenaScript.timeSinceChallenge = ArenaScript.timePerChallenge;
					ArenaScript.ClickPanel ();
				} else if (sourceName == "Dojo") {
					DojoScript.timeTrained = 3595;
				} else if (sourceName == "blacksmithItem") {
					BlacksmithScript.secondsToFinishUpgrade = 3;
				}
				// Gems are taken for every key except GemsPanel, including a key that matched no
				// branch above.
				PlayerData.Gems.SubtractNumber (new IdleNumber (gemsNeeded));
				ClickNo ();
			}
		} else {
			MessageScript.ShowMessage ("You don't have enough gems!", 1f);
		}
	}

	public void ClickNo()
	{
		PopupOpen = false;
		Destroy (this.gameObject);
	}

	private void ShowAd()
	{
		if (Advertisement.IsReady ("rewardedVideo")) {
			PlayerData.gettingGems = true;
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
			// The timer is reset as soon as the ad starts, not when its result arrives.
			timeToNextAd = secondsPerAd;
			if (adImage == null)
			{
				adImage = GameObject.Find("GemsPanel").transform.FindChild("AdImage").transform.GetComponent<Image>();
			}
			// Alpha 0 hides the ad icon until ShowAdAnimation makes it opaque again.
			adImage.color = new Color(1f, 1f, 1f, 0f);
			ClickNo();
		} else {
			MessageScript.ShowMessage ("Your ad is not yet ready.  Please try again in a moment.", 3f);
		}
	}

	public void ClickGetGems()
	{
		// Enables in-game purchasing!
		if (sourceName == "GemsPanel") {
			GameObject go = (GameObject)Instantiate (Resources.Load ("GemStorePrefab"));
			go.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			Debug.Log ("TEST");
			ClickNo ();
		} else {
			// ClickNo runs first so PopupOpen is cleared before the gems panel popup is requested.
			ClickNo();
			ClickObjectButton("GemsPanel");
		}
	}

	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			int reward = 5;
			Debug.Log ("Thank you!  Reward: " + reward + " Gems!");
			MessageScript.ShowOKMessage("Thank you!  Reward: +" + reward + " Gems.", PopupOkScript.GemPopupID);
			break;
		case ShowResult.Skipped:
			Debug.Log ("It looks like the video didn't finish playing.  Please try again!");
			MessageScript.ShowMessage ("It looks like the video didn't finish playing.  Please try again!", 3f);
			break;
		case ShowResult.Failed:
			Debug.LogError ("Uh oh!  The video failed to be shown.  Please try again, later!");
			MessageScript.ShowMessage ("Uh oh!  The video failed to be shown.  Please try again, later!", 3f);
			break;
		}
	}

	public void ClickObjectButton(string sourceObject)
	{
		// While PlayerData reports an open popup, the click is ignored entirely.
		if (!PlayerData.PopupIsOpen ()) {
			sourceName = sourceObject;
			string text = string.Empty;
			if (sourceName == "HeroRefresh") {
				gemsNeeded = 10;
				text = "Refresh the Tavern Heroes now for 10 gems?";
			} else if (sourceName == "HeroRefresh2") {
				// Second-tavern keys return without a popup until that tavern is built.
				if (PlayerData.tavern2Level < 1) {
					return;
				}
				gemsNeeded = 10;
				text = "Refresh this Tavern's Heroes now for 10 gems?";
			}  else if (sourceName == "QuestRefresh") {
				gemsNeeded = 5;
				text = "Refresh the Tavern Quests now for 5 gems?";
			} else if (sourceName == "QuestRefresh2") {
				if (PlayerData.tavern2Level < 1) {
					return;
				}
				gemsNeeded = 5;
				text = "Refresh this Tavern's Quests now for 5 gems?";
			}  else if (sourceName == "GemsPanel") {
				gemsNeeded = 0;
				text = "Gems are handy for speeding up various processes, and for acquiring certain rare and powerful heroes!";
			} else if (sourceName == "Construction" && constructionIndex >= 0) {
				// Example: 7200 seconds left gives 7200 / 3600 * 4 = 8, so 13 gems; 900 seconds
				// gives 1 after truncation, so 6 gems.
				gemsNeeded = 5 + (int)(PlayerData.builderTimes [constructionIndex] / 3600 * 4); // 4 per hour, but never under 5 gems
				text = "Rush building construction for " + gemsNeeded + " gems?";
			}  else if (sourceName == "deadHero") {
				deadHero = this.gameObject.transform.GetComponent<HeroObject>();
				gemsNeeded = 4;
				text = "Reduce revive time by 2 minutes for 4 gems?";
			}  else if (sourceName == "arena") {
				gemsNeeded = 5;
				text = "Challenge again, instantly, for 5 gems?";
			} else if (sourceName == "Dojo") {
				gemsNeeded = 25;
				text = "Train, instantly, for 25 gems?";
			} else if (sourceName == "blacksmithItem") {
				if (BlacksmithScript.secondsToFinishUpgrade > 5) {// only show if at least 5 seconds left on the forge
					// Example: 6000 seconds gives 5 gems; 3000 seconds gives 2.5, truncated to 2,
					// raised to the minimum of 3.
					gemsNeeded = Mathf.Max((int)(BlacksmithScript.secondsToFinishUpgrade / 1200), 3);
					text = "Complete this item upgrade for " + gemsNeeded + " gems?";
				} else {
					return;
				}
			}
			// A key matching no branch still creates a popup, with empty text and whatever
			// gemsNeeded this instance last held.
			GameObject go = (GameObject)Instantiate (Resources.Load ("GemUsePrefab"));
			go.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			// The popup has its own GemScript, so the chosen values must be copied onto it for
			// ClickUseGems to act on.
			go.GetComponentInChildren<GemScript>().sourceName = sourceName;
			go.GetComponentInChildren<GemScript>().gemsNeeded = gemsNeeded;
			go.GetComponentInChildren<GemScript>().constructionIndex = constructionIndex;

			// With a price of zero the OK button is relabelled "Free Gems" and the TV icon shown
			// when an ad is ready; otherwise the button is hidden.
			if (gemsNeeded == 0) {
				if (AdReady()) { // shows a 'free gems' ok button
					go.transform.FindChild ("okButton").transform.FindChild ("Text").transform.GetComponent<Text> ().text = "Free Gems";
					go.transform.FindChild ("tvImage").transform.GetComponent<Image> ().color = new Color(1f, 1f, 1f, 1f);
				} else {
					go.transform.FindChild ("okButton").transform.GetComponent<Button> ().gameObject.SetActive (false);
					go.transform.FindChild ("okButton").transform.FindChild ("Text").transform.GetComponent<Text> ().text = string.Empty;
				}
			}

			go.transform.FindChild ("messageText").transform.GetComponent<Text> ().text = text;
			GemScript.PopupOpen = true;
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
