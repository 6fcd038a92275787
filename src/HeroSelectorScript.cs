/*
 * Assigns the chosen hero to a quest, or to the mine, forest, temple or dojo when the matching
 * public flag is set. The quest path moves the hero under the quest object and updates its
 * display, and the other paths hand the hero to a static SetHero. Each path ends by closing the
 * selector through its QuestHeroSelectorScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSelectorScript : MonoBehaviour
{
	public GameObject questObject;
	public GameObject questHeroSelectorObject;
	public HeroObject heroObject;
	/// <summary>
	/// The flags are tested in the order mine, forest, temple, dojo, so if several are set only the
	/// first one counts.
	/// </summary>
	public bool forMine = false;
	public bool forForest = false;
	public bool forTemple = false;
	public bool forDojo = false;

	public void Click()
	{
		if (!forMine && !forForest && !forTemple && !forDojo)
		{
			QuestScript questScript = questObject.transform.GetComponent<QuestScript>();

			Color spriteColor = questObject.transform.Find("adventurerImage").GetComponent<Image>().color;
			// Only the alpha is set to zero, which hides the placeholder image and keeps its
			// colour.
			questObject.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, 0f);

			heroObject.setLocation("Quest, " + questScript.QuestName);
			heroObject.currentQuest = questObject;

			// Passing false keeps local coordinates, so the position set below is relative to the
			// quest object.
			heroObject.transform.SetParent(questObject.transform, false);
			heroObject.transform.localScale = questObject.transform.localScale;
			heroObject.bedroomPanel.GetComponent<Image>().sprite = heroObject.heroImage;
			heroObject.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
			heroObject.transform.localPosition = new Vector2(-335.0f, 0f);

			questScript.SetHero(false, false);

			// The tutorial step only advances while it is below 10.
			if (PlayerData.tutorialID < 10)
			{
				PlayerData.tutorialID++;
				MessageScript.ShowOKMessage(PopupOkScript.TutorialText(10), 10);
			}

			PlayerData.SaveData();

			questHeroSelectorObject.transform.GetComponent<QuestHeroSelectorScript>().Close();
		}
		else if (forMine)
		{
			MineScript.SetHero(heroObject);
			PlayerData.SaveData();
			questHeroSelectorObject.transform.GetComponent<QuestHeroSelectorScript>().Close();
		}
		else if (forForest)
		{
			ForestScript.SetHero(heroObject);
			PlayerData.SaveData();
			questHeroSelectorObject.transform.GetComponent<QuestHeroSelectorScript>().Close();
		}
		else if (forTemple)
		{
			TempleScript.SetHero(heroObject);
			PlayerData.SaveData();
			questHeroSelectorObject.transform.GetComponent<QuestHeroSelectorScript>().Close();
		}
		else if (forDojo)
		{
			// Gold is checked and spent before the hero is set. Without enough gold only the
			// message appears, and the selector still closes.
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(DojoScript.TrainGoldCost()))
			{
				PlayerData.GoldPieces.SubtractNumber(DojoScript.TrainGoldCost());

				DojoScript.SetHero(heroObject);
				PlayerData.SaveData();
			}
			else
				MessageScript.ShowMessage("You do not have enough gold to train!", 2f);

			questHeroSelectorObject.transform.GetComponent<QuestHeroSelectorScript>().Close();
		}

	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
