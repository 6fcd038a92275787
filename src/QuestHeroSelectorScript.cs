/*
 * Builds a popup's list of heroes from the guild-hall bedroom panels, so one can be picked either
 * for a quest or for the mine, forest, temple or dojo. Init reads the forMine, forForest,
 * forTemple and forDojo flags. With none set, it fills in quest details from questObject and
 * colours each hero's stats against the quest's recommended values. With one set, it writes a
 * building heading and hides the recommendation widgets. In both cases it walks ten fixed bedroom
 * panels, makes one HeroSelectorPrefab row per panel that holds a hero clone, and passes that
 * row's HeroSelectorScript the hero, this popup and either the quest or the flags; Close clears
 * the shared static open flag and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component on the popup object. Its public fields are its inputs and must be set before Init
/// runs, because Start is empty and nothing else here fills the list.
/// </summary>
public class QuestHeroSelectorScript : MonoBehaviour {

/// <summary>
/// The quest card this popup was opened for. In quest mode Init reads its "questName" label and its
/// QuestScript, and hands it to every row. The building branch never reads it.
/// </summary>
public GameObject questObject;
/// <summary>
/// Mode flags that are copied onto every row in building mode. Init tests them in the order mine,
/// forest, temple, dojo, so if several are true only the first sets the heading, while all four
/// still go to the rows unchanged.
/// </summary>
public bool forMine;
public bool forForest;
public bool forTemple;
public bool forDojo;
/// <summary>
/// Static, so it is shared by every popup instance. Within this class it starts false and is only
/// ever assigned false, in Close.
/// </summary>
public static bool QuestHeroSelectorPopupOpen = false;

	

	/// <summary>
	/// Every lookup below is by a fixed child or scene-object name. Unity's Find returns null for a
	/// missing object, and GameObject.Find also returns null for an inactive one, so a renamed
	/// child or a hidden hall makes the next .gameObject or GetComponent access throw. Calling Init
	/// twice adds a second set of rows, because existing HeroGrid children are never removed.
	/// </summary>
	public void Init () {

		// Quest mode is the case where all four flags are false. Any true flag sends control to
		// the building branch further down.
		if(!forMine && !forForest && !forTemple && !forDojo)
		{

		// Copies the heading straight from the quest card's own "questName" label, so the popup
		// shows whatever text that label holds at this moment.
		this.gameObject.transform.Find("textQuestName").gameObject.transform.GetComponent<Text>().text = questObject.transform.Find("questName").gameObject.transform.GetComponent<Text>().text;


	    	// The recommended stats and the combat stat all come from this QuestScript. It must
	    	// sit on questObject itself, not on a child, since GetComponent looks only at that
	    	// object.
	    	QuestScript qs = questObject.transform.GetComponent<QuestScript>();


		// Recommended strength below 2 is shown as "N/A". Speed and wits have no such threshold
		// and are always printed with StringVersionB. For example, a recommended strength of 1
		// shows "N/A", while a recommended speed of 1 is printed as a number.
		if(qs.RecommendedStrength().IsGreaterThanOrEqualTo(2))
			this.gameObject.transform.FindChild("recStrengthText").transform.GetComponent<Text>().text = qs.RecommendedStrength().StringVersionB();
		else
			this.gameObject.transform.FindChild("recStrengthText").transform.GetComponent<Text>().text = "N/A";

		// RecommendedSpeed and RecommendedWits are called again for every hero row below. These
		// labels only show the values as they are now.
		this.gameObject.transform.Find("recSpeedText").gameObject.transform.GetComponent<Text>().text = qs.RecommendedSpeed().StringVersionB();
		this.gameObject.transform.Find("recWitsText").gameObject.transform.GetComponent<Text>().text = qs.RecommendedWits().StringVersionB();

	
		// Exactly one stat indicator is tinted white at half alpha. The string test is exact, so
		// any value other than "Strength" or "Speed", including a different casing, falls through
		// to the wits indicator.
		if(qs.CombatStat() == "Strength"){
			this.gameObject.transform.FindChild("strIndicatorImage").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f); 
		}
		else if(qs.CombatStat() == "Speed"){
			this.gameObject.transform.FindChild("spdIndicatorImage").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f); 
		}
		else{
			this.gameObject.transform.FindChild("witIndicatorImage").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f); 
		}



		// Rows are parented under HeroList/HeroGrid inside this popup. This panel reference is
		// reused for all ten bedroom panels.
		GameObject heroListPanel = this.gameObject.transform.Find("HeroList").transform.Find("HeroGrid").gameObject;
		// First of the ten panels scanned: bedroomPanel1 and bedroomPanel2 under guildHallImage,
		// the panels under town2Guildhall1 and town2Guildhall2, then guildHallBedroom3 to 8. The
		// order of these checks sets the order of rows in the grid.
		GameObject bedroomPanel = GameObject.Find("guildHallImage").gameObject.transform.FindChild("bedroomPanel1").gameObject;


			// A panel counts as occupied when it has a child named "HeroPrefab(Clone)", the name
			// Unity gives an instantiated HeroPrefab. FindChild returns the first such child, so
			// each panel yields at most one row.
			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					// Blanks the empty-list message. It runs once per occupied panel, which does
					// no harm because it only writes an empty string. With no hero in any panel,
					// the message keeps its prefab text.
					disableNoHeroesText();
				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				// Loads HeroSelectorPrefab from a Resources folder and clones it. If the asset
				// cannot be found, Resources.Load returns null and Instantiate throws.
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					// Name and portrait come straight from the HeroObject. Stats use
					// StringVersionB, the same format as the recommended values at the top of the
					// popup.
					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
				    // Each stat gets one of three looks. The hero's value goes into a new
				    // IdleNumber, and SubtractNumber is called on it with twice the recommended
				    // value. When that call returns true, the text turns yellow and its font grows
				    // by half.
				    IdleNumber tempStrength = new IdleNumber(heroObject.Strength());
					// The doubled threshold is built fresh each time by multiplying
					// RecommendedStrength by an IdleNumber of 2. For example, a recommended
					// strength of 10 gives a yellow test against 20, while the red test below
					// still compares with 10.
					if(tempStrength.SubtractNumber(qs.RecommendedStrength().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						// The cast to int truncates the enlarged size: a prefab size of 14 becomes
						// 21, and 15 becomes 22.5, stored as 22.
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempStrength.IsGreaterThanOrEqualTo(qs.RecommendedStrength())){
						// Red is reached only when the yellow test failed and tempStrength is not
						// at least the recommended value. This test runs on tempStrength after the
						// SubtractNumber call, so it sees whatever state that call left it in. A
						// value between the two thresholds keeps the prefab's text colour.
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					// Speed follows the same yellow, red or unchanged rule, measured against
					// RecommendedSpeed and twice that.
					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
				    IdleNumber tempSpeed = new IdleNumber(heroObject.Speed());
					if(tempSpeed.SubtractNumber(qs.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempSpeed.IsGreaterThanOrEqualTo(qs.RecommendedSpeed())){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					// Wits takes the hero's value from Intelligence() and its thresholds from
					// RecommendedWits(), with the same three outcomes as strength and speed.
					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();
				    IdleNumber tempWits = new IdleNumber(heroObject.Intelligence());
					if(tempWits.SubtractNumber(qs.RecommendedWits().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempWits.IsGreaterThanOrEqualTo(qs.RecommendedWits())){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}



					// Image and text fields are set before the row is parented, so the row is
					// complete when it joins the grid.
					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;
				    // Passing false keeps the row's local position, rotation and scale from the
				    // prefab, rather than keeping its world placement from Instantiate.
				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    // The row's HeroSelectorScript receives the quest, this popup and the hero. In
				    // quest mode its four flags are not assigned, so they keep the prefab's
				    // values.
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.questObject = questObject;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;


			}

		// Same steps as the first panel, for bedroomPanel2 under guildHallImage. The whole
		// row-building block is repeated for each panel, so a change to one copy must be made in
		// all of them.
		bedroomPanel = GameObject.Find("guildHallImage").gameObject.transform.FindChild("bedroomPanel2").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
				     IdleNumber tempStrength = new IdleNumber(heroObject.Strength());
					if(tempStrength.SubtractNumber(qs.RecommendedStrength().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempStrength.IsGreaterThanOrEqualTo(qs.RecommendedStrength())){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
				     IdleNumber tempSpeed = new IdleNumber(heroObject.Speed());
					if(tempSpeed.SubtractNumber(qs.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempSpeed.IsGreaterThanOrEqualTo(qs.RecommendedSpeed())){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();
				     IdleNumber tempWits = new IdleNumber(heroObject.Intelligence());
					if(tempWits.SubtractNumber(qs.RecommendedWits().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempWits.IsGreaterThanOrEqualTo(qs.RecommendedWits())){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


						
					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.questObject = questObject;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}

		// The second town's guild halls are separate scene objects, each with one child named
		// plainly "bedroomPanel". If either hall is inactive or missing, GameObject.Find returns
		// null and this line throws.
		bedroomPanel = GameObject.Find("town2Guildhall1").gameObject.transform.FindChild("bedroomPanel").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
				     IdleNumber tempStrength = new IdleNumber(heroObject.Strength());
					if(tempStrength.SubtractNumber(qs.RecommendedStrength().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempStrength.IsGreaterThanOrEqualTo(qs.RecommendedStrength())){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
				     IdleNumber tempSpeed = new IdleNumber(heroObject.Speed());
					if(tempSpeed.SubtractNumber(qs.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempSpeed.IsGreaterThanOrEqualTo(qs.RecommendedSpeed())){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();
				     IdleNumber tempWits = new IdleNumber(heroObject.Intelligence());
					if(tempWits.SubtractNumber(qs.RecommendedWits().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempWits.IsGreaterThanOrEqualTo(qs.RecommendedWits())){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}



					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.questObject = questObject;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}

		// Fourth fixed panel, under town2Guildhall2. It is handled exactly like the one above.
		bedroomPanel = GameObject.Find("town2Guildhall2").gameObject.transform.FindChild("bedroomPanel").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
				     IdleNumber tempStrength = new IdleNumber(heroObject.Strength());
					if(tempStrength.SubtractNumber(qs.RecommendedStrength().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempStrength.IsGreaterThanOrEqualTo(qs.RecommendedStrength())){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
				     IdleNumber tempSpeed = new IdleNumber(heroObject.Speed());
					if(tempSpeed.SubtractNumber(qs.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempSpeed.IsGreaterThanOrEqualTo(qs.RecommendedSpeed())){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();
				     IdleNumber tempWits = new IdleNumber(heroObject.Intelligence());
					if(tempWits.SubtractNumber(qs.RecommendedWits().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempWits.IsGreaterThanOrEqualTo(qs.RecommendedWits())){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}



					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.questObject = questObject;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}




		// Bedrooms 3 to 8 inclusive, six panels in total. Each is found at
		// guildHallImage/guildHallBedroom{i}/bedroomPanel; for example, i = 3 looks up
		// "guildHallBedroom3".
		for(int i = 3; i <= 8; i++)
		{

			// guildHallImage is looked up again on every pass. Each bedroom in the range must
			// exist as a child, or the chained .gameObject access throws partway through the list.
			bedroomPanel = GameObject.Find("guildHallImage").gameObject.transform.FindChild("guildHallBedroom"+i).gameObject.transform.FindChild("bedroomPanel").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
				disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
				    IdleNumber tempStrength = new IdleNumber(heroObject.Strength());
					if(tempStrength.SubtractNumber(qs.RecommendedStrength().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempStrength.IsGreaterThanOrEqualTo(qs.RecommendedStrength())){
						heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
				    IdleNumber tempSpeed = new IdleNumber(heroObject.Speed());
					if(tempSpeed.SubtractNumber(qs.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempSpeed.IsGreaterThanOrEqualTo(qs.RecommendedSpeed())){
						heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}


					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();
				    IdleNumber tempWits = new IdleNumber(heroObject.Intelligence());
					if(tempWits.SubtractNumber(qs.RecommendedWits().GetMultipliedBy(new IdleNumber(2)))){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0.0f); 
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5f);
					}
					else if(!tempWits.IsGreaterThanOrEqualTo(qs.RecommendedWits())){
						heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1.0f, 0.0f, 0.0f); 
					}



					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.questObject = questObject;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}
		    
		}
		}
		else{
		    // Only the first true flag sets the heading. Mine and forest put their static Level
		    // into the title, while temple and dojo leave textQuestName as the prefab has it.
		    if(forMine){
				this.gameObject.transform.Find("textQuestName").gameObject.transform.GetComponent<Text>().text = "Mines, Level "+MineScript.Level;
				this.gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Production Based on Strength";
			}
			else if(forForest){
				this.gameObject.transform.Find("textQuestName").gameObject.transform.GetComponent<Text>().text = "Forest, Level "+ForestScript.Level;
				this.gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Production Based on Speed";
			}
			else if(forTemple){
				// Temple mode changes only the description line, so the title stays at whatever
				// the prefab holds.
				this.gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Production Based on Wits";
			}
			else if(forDojo){
				// The dojo line joins the static trainingType with TrainGoldCost, formatted by
				// StringVersionC rather than the StringVersionB used for hero stats.
				this.gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Training "+DojoScript.trainingType+" Costs "+DojoScript.TrainGoldCost().StringVersionC()+" Gold.";
			}

		    // Building mode hides the children named Image, Image (1) and Image (2), along with
		    // the three recommended-stat labels. None of these receive values in this branch.
		    this.gameObject.transform.Find("Image").gameObject.SetActive(false);
		    this.gameObject.transform.Find("Image (1)").gameObject.SetActive(false);
		    this.gameObject.transform.Find("Image (2)").gameObject.SetActive(false);
		    this.gameObject.transform.Find("recStrengthText").gameObject.SetActive(false);
		    this.gameObject.transform.Find("recSpeedText").gameObject.SetActive(false);
		    this.gameObject.transform.Find("recWitsText").gameObject.SetActive(false);


			// Same ten panels in the same order as the quest branch. Rows here show only the
			// hero's raw stats, with no colour or font change.
			GameObject heroListPanel = this.gameObject.transform.Find("HeroList").transform.Find("HeroGrid").gameObject;
			GameObject bedroomPanel = GameObject.Find("guildHallImage").gameObject.transform.FindChild("bedroomPanel1").gameObject;


			// An occupied panel is detected the same way as in quest mode, so again there is at
			// most one row per panel.
			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();
				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					// No comparison is made here because there are no quest requirements. Each
					// stat is printed as its StringVersionB text.
					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();


					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;
				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    // The row gets all four flags as they are and no questObject, so its
				    // questObject keeps whatever the prefab holds.
				    scriptReference.forMine = forMine;
				    scriptReference.forTemple = forTemple;
				    scriptReference.forForest = forForest;
				    scriptReference.forDojo = forDojo;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			}

		// Second panel under guildHallImage, handled the same as bedroomPanel1 in this branch.
		bedroomPanel = GameObject.Find("guildHallImage").gameObject.transform.FindChild("bedroomPanel2").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();


					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.forMine = forMine;
				    scriptReference.forTemple = forTemple;
				    scriptReference.forForest = forForest;
				    scriptReference.forDojo = forDojo;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}

		// First panel of the second town, named "bedroomPanel" under town2Guildhall1.
		bedroomPanel = GameObject.Find("town2Guildhall1").gameObject.transform.FindChild("bedroomPanel").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();


					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.forMine = forMine;
				    scriptReference.forTemple = forTemple;
				    scriptReference.forForest = forForest;
				    scriptReference.forDojo = forDojo;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}

		// Last fixed panel before the numbered bedrooms, under town2Guildhall2.
		bedroomPanel = GameObject.Find("town2Guildhall2").gameObject.transform.FindChild("bedroomPanel").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();



					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.forMine = forMine;
				    scriptReference.forTemple = forTemple;
				    scriptReference.forForest = forForest;
				    scriptReference.forDojo = forDojo;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}




		// Bedrooms 3 to 8 inclusive again, so building mode lists heroes from the same ten panels
		// as quest mode.
		for(int i = 3; i <= 8; i++)
		{

			bedroomPanel = GameObject.Find("guildHallImage").gameObject.transform.FindChild("guildHallBedroom"+i).gameObject.transform.FindChild("bedroomPanel").gameObject;


			if(bedroomPanel.transform.FindChild("HeroPrefab(Clone)") != null) {
					disableNoHeroesText();

				GameObject heroPrefab = bedroomPanel.transform.FindChild("HeroPrefab(Clone)").gameObject;
				GameObject heroSelectorRow = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));
				HeroObject heroObject = heroPrefab.GetComponent<HeroObject>();

					heroSelectorRow.transform.FindChild("nameText").gameObject.transform.GetComponent<Text>().text = heroObject.Name;
					heroSelectorRow.transform.FindChild("strengthText").gameObject.transform.GetComponent<Text>().text = heroObject.Strength().StringVersionB();
					heroSelectorRow.transform.FindChild("speedText").gameObject.transform.GetComponent<Text>().text = heroObject.Speed().StringVersionB();
					heroSelectorRow.transform.FindChild("witsText").gameObject.transform.GetComponent<Text>().text = heroObject.Intelligence().StringVersionB();



					heroSelectorRow.transform.FindChild("heroImage").gameObject.transform.GetComponent<Image>().sprite = heroObject.heroImage;


				    heroSelectorRow.transform.SetParent(heroListPanel.transform, false);
				    HeroSelectorScript scriptReference = heroSelectorRow.gameObject.transform.GetComponent<HeroSelectorScript>();
				    scriptReference.forMine = forMine;
				    scriptReference.forTemple = forTemple;
				    scriptReference.forForest = forForest;
				    scriptReference.forDojo = forDojo;
				    scriptReference.questHeroSelectorObject = this.gameObject;
				    scriptReference.heroObject = heroObject;
			    

			}

		}
		}


	}

	/// <summary>
	/// Clears the "noAdventurersText" label instead of deactivating it, so that object stays active
	/// with empty text.
	/// </summary>
	private void disableNoHeroesText()
	{
		this.gameObject.transform.Find("noAdventurersText").GetComponent<Text>().text = string.Empty;
	}

	/// <summary>
	/// Closes the popup and clears the shared static flag.
	/// </summary>
	public void Close()
	{
	    // The flag is reset before Destroy, so code that reads QuestHeroSelectorPopupOpen later in
	    // this frame already sees the popup as closed.
	    QuestHeroSelectorPopupOpen = false;
	    // Destroy takes effect at the end of the frame. The hero rows are removed with the popup
	    // because they are children of its HeroGrid.
	    Destroy(this.gameObject);
	}
	// Use this for initialization
	void Start () {



	     
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
