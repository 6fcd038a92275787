/*
 * Handles the OK button of message popups. Closing one clears a pointer arrow shared by all popups
 * and the open flag. For tutorial popups, it chains straight to the next tutorial step until the
 * auto-display limit, panning to the building that step describes. A gem popup instead grants 5
 * gems when closed. Tutorial text is looked up by step number, and ShowTutorial advances the saved
 * step from outside a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupOkScript : MonoBehaviour {

	public static bool PopupOpen;
	/// <summary>
	/// A value of -1 means the popup is neither a tutorial step nor a gem popup; otherwise it holds
	/// a step number or GemPopupID.
	/// </summary>
	public int id = -1;
	/// <summary>
	/// Steps below 6 advance on OK; from step 6 on, the next step appears only when ShowTutorial is
	/// called.
	/// </summary>
	private int lastAutoID = 6;//below which IDs the popup will display automatically
	public static int lastTutorialID = 10;
	public static int GemPopupID = -50;

	private static GameObject pointerArrow = null;

	/*
	IDs:
	0-10: tutorials
	 */

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OkClick()
	{
		SoundEffects.PlayOpenThing();
		if(pointerArrow != null)
		{
			Destroy(pointerArrow);
			pointerArrow = null;
		}
		PopupOpen = false;

		// Only tutorial popups with ids 0 to 9 chain to another step; id 10 just closes.
		if(id >-1 && id < lastTutorialID)
		{
			if(PlayerData.tutorialID < lastAutoID)
			{
				// For example, closing at step 5 moves to 6 and shows step 6 text with no camera
				// move; at 6 the check above stops further automatic steps.
				PlayerData.tutorialID++;
				MessageScript.ShowOKMessage(TutorialText(PlayerData.tutorialID),PlayerData.tutorialID);
				if(PlayerData.tutorialID == 1 || PlayerData.tutorialID == 0)
				{
					UIFunctions.MoveToBuilding("Tavern");
				}
				else if(PlayerData.tutorialID == 2)
				{
					UIFunctions.MoveToBuilding("Guildhall");
				}
				else if(PlayerData.tutorialID == 3)
				{
					UIFunctions.MoveToBuilding("Workers");
				}
				else if(PlayerData.tutorialID == 5)
				{
					UIFunctions.MoveToBuilding("Tavern");
				}
			}
		}
		else if(id == GemPopupID)
		{
			PlayerData.Gems.AddNumber(5);
		}
		// The popup is destroyed last, after any next message has already been shown.
		Destroy(this.gameObject);
	}

	public static string TutorialText(int _id)
	{
		// Ids outside 0 to 10 return an empty string.
		string toReturn = string.Empty;
		if(_id == 0)
		{
			toReturn += "Welcome to Idle Combat." + '\n' + '\n';
			toReturn += "This is your guild's headquarters, initially consisting of 3 modest buildings.";
			// Fetching the text for step 0 also pans to the Tavern.
			UIFunctions.MoveToBuilding("Tavern");
		}
		else if(_id == 1)
		{
			toReturn += "The Tavern attracts heroes which can be hired, and quests which can be undertaken by any heroes you've enlisted.";
		}
		else if(_id == 2)
		{
			toReturn += "Your Guildhall houses those heroes, and can be expanded to provide more rooms.";
		}
		else if(_id == 3)
		{
			toReturn += "The Worker's Hut determines how many building projects can be undertaken at one time.";
		}
		else if(_id == 4)
		{
			toReturn += "Building upgrades and Heroes require Gold (coins in the top display).  Your Tavern requires Prestige (blue star in the top display), before allowing you to undertake story-advancing boss quests.";
		}
		else if(_id == 5)
		{
			toReturn += "Start by hiring a hero and accepting a quest from the Tavern.";
		}
		else if(_id == 6)
		{
			toReturn += "Pick and Hire your first hero by clicking on their portrait from the Tavern, then pressing the Hire button.";
		}
		else if(_id == 7)
		{
			toReturn += "Nice choice!  Next, select a Quest from the Tavern.  The icon on the Quests indicate the primary combat statistic used.";
		}
		else if(_id == 8)
		{
			toReturn += "Great!  Note the statistic that's circled in red.  That's the one that'll be used for this Quest's combat.  It's best for your Hero to at least match that number, and even better to have more!";
		}
		else if(_id == 9)
		{
			toReturn += "Well done.  You'll notice your shiny new Quest sitting in the display panel at the bottom.  Now, click on the Quest's add button to select and send your Hero.";
		}
		else if(_id == 10)
		{
			toReturn += "Now you have it!  Your Hero will now accumulate Gold and Prestige at the end of each Quest level.  Keep building and questing, and good luck in Idle Combat!";
		}

		return toReturn;
	}

	public static void ShowTutorial()
	{
		// Stops at 10, so the step never moves past the last text.
		if(PlayerData.tutorialID < lastTutorialID)
		{
			PlayerData.tutorialID++;
			MessageScript.ShowOKMessage(TutorialText(PlayerData.tutorialID),PlayerData.tutorialID);
		}
	}
}
