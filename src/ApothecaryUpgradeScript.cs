/*
 * Runs a two-shop potion-mixing popup where the player picks three ingredients, brews a potion and
 * browses the recipes they have found. SetToType1 or SetToType2 chooses the shop and copies its
 * stock into local slot counts. ClickPlant then fills the three selection slots from those counts,
 * and ClickMix passes the selection to the static Mix. Mix checks the shop state, records the
 * recipe through MakeRecipeKnown and checks the level through mixResult and mixAvailable. It then
 * starts brewing, deducts the shared stock and saves. Shared state, including stock, levels, queue
 * flags and known-recipe arrays, lives in static fields of ApothecaryScript, and the close paths
 * here clear ApothecaryScript.PopupOpen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ApothecaryUpgradeScript : MonoBehaviour {
    /// <summary>
    /// Ingredient ids in the three mixing slots, with 0 meaning empty: 1-4 in shop 1 and 5-8 in
    /// shop 2. ClickPlant fills type1, then type2, then type3, so a nonzero type3 means all three
    /// are set.
    /// </summary>
    int type1;
    int type2;
    int type3;
    /// <summary>
    /// Stock left in each of the four slots for this popup only, copied from ApothecaryScript and
    /// decremented as ingredients are picked. The shared counts change only when Mix succeeds, so
    /// an abandoned selection costs nothing.
    /// </summary>
    int slot1Count;
    int slot2Count;
    int slot3Count;
    int slot4Count;

    /// <summary>
    /// Selects the shop; starts at 1 and is changed by SetToType2. Start, ClickMixAndQueue, Mix,
    /// ClickPlant, the recipe book and the upgrade button all branch on it.
    /// </summary>
    int apothecaryIndex = 1;

    static System.Collections.Generic.Dictionary<string, int> recipeLookup;

    /// <summary>
    /// Shop 2 shows ingredients 5-8 in the same four slots as shop 1, so the local counts
    /// slot1Count..slot4Count always refer to the slot, not the ingredient number.
    /// </summary>
    public void SetToType2(){
        apothecaryIndex = 2;
        gameObject.transform.FindChild ("textPlant1").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant5.ToString();
        gameObject.transform.FindChild ("textPlant2").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant6.ToString();
        gameObject.transform.FindChild ("textPlant3").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant7.ToString();
        gameObject.transform.FindChild ("textPlant4").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant8.ToString();
        slot1Count = ApothecaryScript.numPlant5;
        slot2Count = ApothecaryScript.numPlant6;
        slot3Count = ApothecaryScript.numPlant7;
        slot4Count = ApothecaryScript.numPlant8;
        // Only the shop-2 setup swaps the slot icons to plants 5-8.
        gameObject.transform.FindChild("Image").GetComponent<Image>().sprite = PlantScript.plantimage(5);
        gameObject.transform.FindChild("Image (1)").GetComponent<Image>().sprite = PlantScript.plantimage(6);
        gameObject.transform.FindChild("Image (2)").GetComponent<Image>().sprite = PlantScript.plantimage(7);
        gameObject.transform.FindChild("Image (3)").GetComponent<Image>().sprite = PlantScript.plantimage(8);
    }

    /// <summary>
    /// Reloads the shop-1 stock into the slot counts and labels but sets no sprites, so the slot
    /// images keep whatever they currently show.
    /// </summary>
    public void SetToType1(){
        apothecaryIndex = 1;
        gameObject.transform.FindChild ("textPlant1").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant1.ToString();
        gameObject.transform.FindChild ("textPlant2").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant2.ToString();
        gameObject.transform.FindChild ("textPlant3").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant3.ToString();
        gameObject.transform.FindChild ("textPlant4").transform.GetComponent<Text> ().text = ApothecaryScript.numPlant4.ToString();
        slot1Count = ApothecaryScript.numPlant1;
        slot2Count = ApothecaryScript.numPlant2;
        slot3Count = ApothecaryScript.numPlant3;
        slot4Count = ApothecaryScript.numPlant4;
    }




	// Use this for initialization
	void Start () {
	    // Start runs before the first frame, after any code that ran right after instantiation, so
	    // a SetToType2 call made there is already in effect here. The level test comes before the
	    // queued test, so below level 3 the button is hidden even if the shop is queued.
	    if (apothecaryIndex == 1 && ApothecaryScript.Level < 3) {
            transform.FindChild ("queueItemButton").gameObject.SetActive (false);
        } else if (apothecaryIndex == 1 && ApothecaryScript.queued){
            transform.FindChild("queueItemButton").transform.FindChild("Text").transform.GetComponent<Text>().text = "Dequeue";
        } else if (apothecaryIndex == 2 && ApothecaryScript.Level2 < 3) {
            transform.FindChild ("queueItemButton").gameObject.SetActive (false);
        } else if (apothecaryIndex == 2 && ApothecaryScript.queued2){
            transform.FindChild("queueItemButton").transform.FindChild("Text").transform.GetComponent<Text>().text = "Dequeue";
        } 
	}


	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Toggles the current shop's queue flag, but only after Mix has stored a last mix for that
	/// shop (lastplant11 or lastplant21 above -1). Turning the queue on closes the popup; turning
	/// it off only relabels the button.
	/// </summary>
	public void ClickMixAndQueue(){
		if (apothecaryIndex == 1 && ApothecaryScript.lastplant11 > -1) {
			ApothecaryScript.queued = !ApothecaryScript.queued;
			if (ApothecaryScript.queued) {
                transform.FindChild("queueItemButton").transform.FindChild("Text").transform.GetComponent<Text>().text = "Dequeue";
                MessageScript.ShowMessage ("The last mixed potion will be brewed during this session.", 2.5f);
				ClickClose ();
			} else {
                transform.FindChild("queueItemButton").transform.FindChild("Text").transform.GetComponent<Text>().text = "Queue";
            }
		} else if (apothecaryIndex == 2 && ApothecaryScript.lastplant21 > -1) {
			ApothecaryScript.queued2 = !ApothecaryScript.queued2;
			if (ApothecaryScript.queued2) {
                transform.FindChild("queueItemButton").transform.FindChild("Text").transform.GetComponent<Text>().text = "Dequeue";
				MessageScript.ShowMessage ("The last mixed potion will be brewed during this session.", 2.5f);
				ClickClose ();
			} else {
                transform.FindChild("queueItemButton").transform.FindChild("Text").transform.GetComponent<Text>().text = "Queue";
            }
		} else {
			MessageScript.ShowOKMessage ("You must mix a potion during this session prior to queuing!", -1);
		}
	}


    /// <summary>
    /// Static and driven only by its arguments plus ApothecaryScript state, so it works without a
    /// popup instance. It returns true only when brewing has started. Every false path leaves the
    /// stock and the last-mix fields unchanged, but a level failure has already recorded the recipe
    /// as known.
    /// </summary>
    public static bool Mix(int apothecaryIndex, int type1, int type2, int type3){

        if (apothecaryIndex == 1) { 

                
                // try to mix with current ingredients
                if (ApothecaryScript.itemName == string.Empty) {
                    // make sure three ingredients.
                    if (type3 != 0) {
                        // MakeRecipeKnown returns false only the first time an ordered triple is
                        // seen, so the banner appears once per combination; (1,2,3) and (3,2,1)
                        // are separate discoveries.
                        if (!MakeRecipeKnown (type1, type2, type3)) {
                            PlayerData.ShowBigText ("New Recipe Discovered!");
                        }
                        // The level check deliberately runs after discovery: a player learns a
                        // recipe by trying it even when the shop cannot brew it yet.
                        if (!mixAvailable (type1, type2, type3, ApothecaryScript.Level)) {
                            MessageScript.ShowMessage ("Your Apothecary is not high enough level for that mixture!", 1.5f);
                            return false;
                        } else {
                            // SetItem receives the potion name, its build time from timeToBuild
                            // and the shop number.
                            ApothecaryScript.SetItem (mixResult (type1, type2, type3), ApothecaryScript.timeToBuild (mixResult (type1, type2, type3)), apothecaryIndex);
                        // While shop 1 is queued, the confirmation message is not shown.
                        if (ApothecaryScript.queued){
                        } else {
                            MessageScript.ShowOKMessage ("Your mixture is brewing.  Check back later to collect it!", -1);
                        }
                            // Each of the three switches deducts one unit on its own, so a
                            // repeated ingredient is deducted once per occurrence: (3,3,1) removes
                            // two from numPlant3 and one from numPlant1. Only ids 1-4 are handled
                            // for shop 1.
                            switch (type1) {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            }
                            switch (type2) {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            }
                            switch (type3) {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            }
                        // Stores the triple that was just brewed; ClickMixAndQueue treats
                        // lastplant11 above -1 as proof that a mix happened.
                        ApothecaryScript.lastplant11 = type1;
                        ApothecaryScript.lastplant12 = type2;
                        ApothecaryScript.lastplant13 = type3;
                            // Saves once, after the stock and last-mix fields have both changed.
                            PlayerData.SaveData ();
                            return true;
                        }
                    } else {
                        MessageScript.ShowMessage ("You must include 3 ingredients!", 1.5f);
                    }
                } else {
                    MessageScript.ShowMessage ("A potion is already brewing!", 1.5f);
                }
        } else if (apothecaryIndex == 2){ 
                
                // try to mix with current ingredients
                if (ApothecaryScript.itemName2 == string.Empty) {
                    // make sure three ingredients.
                    if (type3 != 0) {
                        // Shop 2 follows the same order as shop 1: discovery first, then the level
                        // check against Level2.
                        if (!MakeRecipeKnown (type1, type2, type3)) {
                            PlayerData.ShowBigText ("New Recipe Discovered!");
                        }
                        if (!mixAvailable (type1, type2, type3, ApothecaryScript.Level2)) {
                            MessageScript.ShowMessage ("Your Apothecary is not high enough level for that mixture!", 1.5f);
                        return false;
                        } else {
                            ApothecaryScript.SetItem (mixResult (type1, type2, type3), ApothecaryScript.timeToBuild (mixResult (type1, type2, type3)), apothecaryIndex);
                        // Suppresses the confirmation while shop 2 is queued.
                        if (!ApothecaryScript.queued2){
                            MessageScript.ShowOKMessage ("Your mixture is brewing.  Check back later to collect it!", -1);
                        }
                            // Shop 2's switches accept ids 1-8, although ClickPlant in shop 2 only
                            // ever stores 5-8.
                            switch (type1) {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            case 5:
                                ApothecaryScript.numPlant5--;
                                break;
                            case 6:
                                ApothecaryScript.numPlant6--;
                                break;
                            case 7:
                                ApothecaryScript.numPlant7--;
                                break;
                            case 8:
                                ApothecaryScript.numPlant8--;
                                break;
                            }
                            switch (type2) {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            case 5:
                                ApothecaryScript.numPlant5--;
                                break;
                            case 6:
                                ApothecaryScript.numPlant6--;
                                break;
                            case 7:
                                ApothecaryScript.numPlant7--;
                                break;
                            case 8:
                                ApothecaryScript.numPlant8--;
                                break;
                            }
                            switch (type3) {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            case 5:
                                ApothecaryScript.numPlant5--;
                                break;
                            case 6:
                                ApothecaryScript.numPlant6--;
                                break;
                            case 7:
                                ApothecaryScript.numPlant7--;
                                break;
                            case 8:
                                ApothecaryScript.numPlant8--;
                                break;
                            }
                        // These are the fields ClickMixAndQueue checks for shop 2.
                        ApothecaryScript.lastplant21 = type1;
                        ApothecaryScript.lastplant22 = type2;
                        ApothecaryScript.lastplant23 = type3;
                            PlayerData.SaveData ();
                            return true;
                        }
                    } else {
                        MessageScript.ShowMessage ("You must include 3 ingredients!", 1.5f);
                    }
                } else {
                    MessageScript.ShowMessage ("A potion is already brewing!", 1.5f);
                }
        }
        // Reached when a potion is already brewing, when the third slot is empty, or when
        // apothecaryIndex is neither 1 nor 2.
        return false;
    }


	/// <summary>
	/// The popup closes only on success; on failure the selection and local counts stay as they
	/// were.
	/// </summary>
	public void ClickMix(){
        if (Mix (apothecaryIndex, type1, type2, type3)) {
			ClickClose ();
		}
	}
	
	/// <summary>
	/// type is the position (1-4) of the clicked ingredient button, not a global id; shop 2
	/// converts it to 5-8 below.
	/// </summary>
	public void ClickPlant(int type){

        if (apothecaryIndex == 1) {
           
            if (type == 1){
                // With no stock left in that slot the click is ignored, so no selection slot is
                // filled.
                if (slot1Count < 1) return;
                else slot1Count--;
            }
            if (type == 2){
                if (slot2Count < 1) return;
                else slot2Count--;
            }
            if (type == 3){
                if (slot3Count < 1) return;
                else slot3Count--;
            }
            if (type == 4){
                if (slot4Count < 1) return;
                else slot4Count--;
            }
            Sprite sprite = PlantScript.plantimage(type);
            // The ingredient goes into the first empty selection slot, and its image is set to
            // full opacity.
            if (type1 == 0){
                type1 = type;
                if (apothecaryIndex == 2) type1 += 4;
                transform.FindChild("item1").transform.GetComponent<Image>().sprite = sprite;
                transform.FindChild("item1").transform.GetComponent<Image>().color = new Color(1,1,1,1f);
            } else if (type2 == 0){
                type2 = type;
                if (apothecaryIndex == 2) type2 += 4;
                transform.FindChild("item2").transform.GetComponent<Image>().sprite = sprite;
                transform.FindChild("item2").transform.GetComponent<Image>().color = new Color(1,1,1,1f);
            } else if (type3 == 0){
                type3 = type;
                if (apothecaryIndex == 2) type3 += 4;
                transform.FindChild("item3").transform.GetComponent<Image>().sprite = sprite;
                transform.FindChild("item3").transform.GetComponent<Image>().color = new Color(1,1,1,1f);
            } else {
                // A click when all three slots are full clears the selection instead of adding an
                // ingredient. The counts are reloaded from shared stock, which undoes every local
                // decrement, including this click's own. Example: slot 1 starts at 5 and is picked
                // three times, leaving 2; a fourth click drops it to 1, then the reset puts it
                // back at 5.
                slot1Count = ApothecaryScript.numPlant1;
                slot2Count = ApothecaryScript.numPlant2;
                slot3Count = ApothecaryScript.numPlant3;
                slot4Count = ApothecaryScript.numPlant4;
                type1 = type2 = type3 = 0;
                transform.FindChild("item1").transform.GetComponent<Image>().sprite = null;
                transform.FindChild("item2").transform.GetComponent<Image>().sprite = null;
                transform.FindChild("item3").transform.GetComponent<Image>().sprite = null;
                // An alpha of 0.3 marks an empty selection slot; filled slots use 1.
                transform.FindChild("item1").transform.GetComponent<Image>().color = new Color(1,1,1,0.3f);
                transform.FindChild("item2").transform.GetComponent<Image>().color = new Color(1,1,1,0.3f);
                transform.FindChild("item3").transform.GetComponent<Image>().color = new Color(1,1,1,0.3f);
            }
            // Labels are refreshed after every accepted click, including a reset; ignored clicks
            // returned earlier without touching them.
            transform.FindChild ("textPlant1").transform.GetComponent<Text> ().text = slot1Count.ToString();
            transform.FindChild ("textPlant2").transform.GetComponent<Text> ().text = slot2Count.ToString();
            transform.FindChild ("textPlant3").transform.GetComponent<Text> ().text = slot3Count.ToString();
            transform.FindChild ("textPlant4").transform.GetComponent<Text> ().text = slot4Count.ToString();
        } else if (apothecaryIndex == 2) {
            // The position is shifted to a global id 5-8 first, so the stock check, sprite lookup
            // and stored type all use 5-8. The slot counts still follow position: id 5 uses
            // slot1Count.
            type += 4;
            if (type == 5){
                if (slot1Count < 1) return;
                else slot1Count--;
            }
            if (type == 6){
                if (slot2Count < 1) return;
                else slot2Count--;
            }
            if (type == 7){
                if (slot3Count < 1) return;
                else slot3Count--;
            }
            if (type == 8){
                if (slot4Count < 1) return;
                else slot4Count--;
            }
            Sprite sprite = PlantScript.plantimage(type);
            if (type1 == 0){
                type1 = type;
                transform.FindChild("item1").transform.GetComponent<Image>().sprite = sprite;
                transform.FindChild("item1").transform.GetComponent<Image>().color = new Color(1,1,1,1f);
            } else if (type2 == 0){
                type2 = type;
                transform.FindChild("item2").transform.GetComponent<Image>().sprite = sprite;
                transform.FindChild("item2").transform.GetComponent<Image>().color = new Color(1,1,1,1f);
            } else if (type3 == 0){
                type3 = type;
                transform.FindChild("item3").transform.GetComponent<Image>().sprite = sprite;
                transform.FindChild("item3").transform.GetComponent<Image>().color = new Color(1,1,1,1f);
            } else {
                // The reset reloads shop-2 stock (plants 5-8) into the same four slot counts.
                slot1Count = ApothecaryScript.numPlant5;
                slot2Count = ApothecaryScript.numPlant6;
                slot3Count = ApothecaryScript.numPlant7;
                slot4Count = ApothecaryScript.numPlant8;
                type1 = type2 = type3 = 0;
                transform.FindChild("item1").transform.GetComponent<Image>().sprite = null;
                transform.FindChild("item2").transform.GetComponent<Image>().sprite = null;
                transform.FindChild("item3").transform.GetComponent<Image>().sprite = null;
                transform.FindChild("item1").transform.GetComponent<Image>().color = new Color(1,1,1,0.3f);
                transform.FindChild("item2").transform.GetComponent<Image>().color = new Color(1,1,1,0.3f);
                transform.FindChild("item3").transform.GetComponent<Image>().color = new Color(1,1,1,0.3f);
            }
            transform.FindChild ("textPlant1").transform.GetComponent<Text> ().text = slot1Count.ToString();
            transform.FindChild ("textPlant2").transform.GetComponent<Text> ().text = slot2Count.ToString();
            transform.FindChild ("textPlant3").transform.GetComponent<Text> ().text = slot3Count.ToString();
            transform.FindChild ("textPlant4").transform.GetComponent<Text> ().text = slot4Count.ToString();
        }

	}
	
	/// <summary>
	/// Maps an ordered triple to a potion name, and the first matching test wins, so order matters:
	/// (3,2,1) gives "Large Experience Potion" but (1,2,3) gives "Experience Potion". Mix,
	/// mixAvailable and the recipe book all call this, and mixAvailable switches on the exact
	/// returned strings.
	/// </summary>
	public static string mixResult(int ing1, int ing2, int ing3){
        // mix results

        if (ing1 == 3 && ing2 == 2 && ing3 == 1) return "Large Experience Potion";
        if (ing1 == 3 && ing2 == 3 && ing3 == 1) return "Medium Experience Potion";
        if (ing1 == 3 && ing2 == 1 && ing3 == 3) return "Medium Experience Potion";
        if (ing1 == 1 && ing2 == 3 && ing3 == 3) return "Medium Experience Potion";

        if (ing1 == 1 && ing2 == 3 && ing3 == 1) return "Experience Potion";
        if (ing1 == 1 && ing2 == 1 && ing3 == 3) return "Experience Potion";
        if (ing1 == 1 && ing2 == 2 && ing3 == 3) return "Experience Potion";
        if (ing1 == 3 && ing2 == 1 && ing3 == 2) return "Experience Potion";
        if (ing1 == 2 && ing2 == 1 && ing3 == 3) return "Experience Potion";
        if (ing1 == 2 && ing2 == 3 && ing3 == 1) return "Experience Potion";

        if (ing1 == 3 && ing2 == 3 && ing3 == 3) return "Fire Water";
        if (ing1 == 3 && ing2 == 3 && ing3 == 4) return "Fire Water";
        if (ing1 == 4 && ing2 == 3 && ing3 == 3) return "Fire Water";
        
        if (ing1 == 4 && ing2 == 4 && ing3 == 4) return "Skill Potion";
        if (ing1 == 4 && ing2 == 1 && ing3 == 4) return "Skill Potion";
        if (ing1 == 4 && ing2 == 3 && ing3 == 4) return "Skill Potion";
        if (ing1 == 4 && ing2 == 4 && ing3 == 1) return "Skill Potion";

        if (ing1 == 2 && ing2 == 4 && ing3 == 2) return "Large Pep Potion";

        if (ing1 == 2 && ing2 == 2 && ing3 == 4) return "Medium Pep Potion";
        if (ing1 == 2 && ing2 == 4 && ing3 == 3) return "Medium Pep Potion";
        if (ing1 == 4 && ing2 == 2 && ing3 == 2) return "Medium Pep Potion";

        if (ing1 == 4 && ing2 == 4 && ing3 == 2) return "Pep Potion";
        if (ing1 == 4 && ing2 == 2 && ing3 == 4) return "Pep Potion";
        if (ing1 == 2 && ing2 == 4 && ing3 == 4) return "Pep Potion";
        if (ing1 == 2 && ing2 == 2 && ing3 == 2) return "Pep Potion";

        if (ing1 == 1 && ing2 == 2 && ing3 == 2) return "Pep Potion";
        if (ing1 == 2 && ing2 == 2 && ing3 == 3) return "Pep Potion";
        if (ing1 == 3 && ing2 == 2 && ing3 == 2) return "Pep Potion";

        if (ing1 == 1 && ing2 == 1 && ing3 == 2) return "Large Health Potion";
        if (ing1 == 2 && ing2 == 1 && ing3 == 1) return "Large Health Potion";
        if (ing1 == 2 && ing2 == 2 && ing3 == 1) return "Large Health Potion";

        if (ing1 == 3 && ing2 == 4 && ing3 == 3) return "Medium Health Potion";
        if (ing1 == 3 && ing2 == 4 && ing3 == 4) return "Medium Health Potion";
        if (ing1 == 3 && ing2 == 4 && ing3 == 1) return "Medium Health Potion";
        if (ing1 == 4 && ing2 == 1 && ing3 == 3) return "Medium Health Potion";
        if (ing1 == 1 && ing2 == 3 && ing3 == 4) return "Medium Health Potion";
        if (ing1 == 4 && ing2 == 4 && ing3 == 3) return "Medium Health Potion";

        // The tonic tests need only two of the three positions to hold the same id; the third can
        // be anything. Because they come first, (8,8,5) yields "Strength Tonic". For (6,6,8), none
        // of the strength pairs hold two 8s, so the speed test gives "Speed Tonic".
        if (ing1 == 8 && ing2 == 8) return "Strength Tonic";
        if (ing2 == 8 && ing3 == 8) return "Strength Tonic";
        if (ing1 == 8 && ing3 == 8) return "Strength Tonic";
        if (ing1 == 6 && ing2 == 6) return "Speed Tonic";
        if (ing2 == 6 && ing3 == 6) return "Speed Tonic";
        if (ing1 == 6 && ing3 == 6) return "Speed Tonic";
        if (ing1 == 7 && ing2 == 7) return "Wit Tonic";
        if (ing2 == 7 && ing3 == 7) return "Wit Tonic";
        if (ing1 == 7 && ing3 == 7) return "Wit Tonic";

        // The remaining named shop-2 triples contain no repeated 6, 7 or 8, so the tonic tests
        // above cannot capture them.
        if (ing1 == 5 && ing2 == 5 && ing3 == 5) return "Super Experience Potion";

        if (ing1 == 5 && ing2 == 8 && ing3 == 6) return "Potion of Shielding";
        if (ing1 == 8 && ing2 == 5 && ing3 == 6) return "Potion of Shielding";
        if (ing1 == 8 && ing2 == 6 && ing3 == 5) return "Potion of Shielding";
        if (ing1 == 7 && ing2 == 5 && ing3 == 6) return "Major Elixer";

        // Fallback for unmatched triples: one starting with 1-4, such as (1,4,2), is a "Health
        // Potion"; any other, such as (5,6,7) or (5,5,6), is a "Minor Elixer".
        if (ing1 == 1 || ing1 == 2 || ing1 == 3 || ing1 == 4) return "Health Potion";
        return "Minor Elixer";
    }
	
	/// <summary>
	/// Gives the minimum shop level for the potion that mixResult returns. Names not listed, such
	/// as "Health Potion", "Pep Potion" and "Minor Elixer", fall to default and are allowed at any
	/// level. Example: (3,3,3) is "Fire Water", false at level 3 and true at level 4.
	/// </summary>
	public static bool mixAvailable(int ing1, int ing2, int ing3, int level){
		// check if mix result is available 
		switch (mixResult(ing1,ing2,ing3)){
		case "Medium Health Potion":
			return (level >= 2);
		case "Large Health Potion":
			return (level >= 3);
			// Medium Pep
		case "Medium Pep Potion":
			return (level >= 3);
			// Large Pep 
		case "Large Pep Potion":
			return (level >= 5);
			// Skill Potion
		case "Skill Potion":
			return (level >= 3);
		case "Fire Water":
			return (level >= 4);
		case "Experience Potion":
			return (level >= 2);
		case "Medium Experience Potion":
			return (level >= 3);
		case "Large Experience Potion":
			return (level >= 5);
		case "Strength Tonic":
            return (level >= 2);
		case "Speed Tonic":
            return (level >= 2);
		case "Wit Tonic":
            return (level >= 2);
		case "Major Elixer":
			return (level >= 5);
		case "Super Experience Potion":
			return (level >= 3);
		case "Potion of Shielding":
			return (level >= 4);
		default:
			return true;
		}

		
	}
	
	//  each possible recipe is matched to an index:
    //  ingredients 1-4 use knownRecipes, ingredients 5-8 use knownRecipes2
    //  array size is 4^3 = 64
    //  index = (ing1 - 1)*16 + (ing2 - 1)*4 + (ing3 - 1)
    // then MakeRecipeKnown(ing1, ing2, ing3) can be set:
    //  new known if( arr[index] ) return true; -- existing recipe
    //  else { arr[index] = true; return false; } -- new recipe 
	
	public static bool MakeRecipeKnown(int t1, int t2, int t3){
        // Both arrays are ensured on every call, whichever shop is mixing. An array shorter than
        // 64 is replaced by a new all-false one, which drops the flags it held.
        if (ApothecaryScript.knownRecipes == null || ApothecaryScript.knownRecipes.Length < 64) {
            ApothecaryScript.knownRecipes = new bool[64];
        }
        if (ApothecaryScript.knownRecipes2 == null || ApothecaryScript.knownRecipes2.Length < 64) {
            ApothecaryScript.knownRecipes2 = new bool[64];
        }
        // A triple goes to the first array only when all three ids are below 5. To keep the index
        // within 0-63, ids must all be 1-4 or all be 5-8; Mix's type3 != 0 guard keeps a 0 out of
        // the third slot. Example: (3,3,1) gives 2*16 + 2*4 + 0 = 40; (7,5,6) gives 2*16 + 0*4 + 1
        // = 33.
        if (t1 < 5 && t2 < 5 && t3 < 5) {
            int recipeIndex = (t1 - 1)*16 + (t2 - 1)*4 + (t3 - 1);
            if (ApothecaryScript.knownRecipes[recipeIndex]) {
                return true;
            } else {
                ApothecaryScript.knownRecipes[recipeIndex] = true;
                return false;
            }
        } else {
            int recipeIndex = (t1 - 5)*16 + (t2 - 5)*4 + (t3 - 5);
            if (ApothecaryScript.knownRecipes2[recipeIndex]) {
                return true;
            } else {
                ApothecaryScript.knownRecipes2[recipeIndex] = true;
                return false;
            }
        }
        }
	
	public void ClickRecipeButton(){
		// A new popup is built from a Resources prefab on each click and parented to
		// MainGameCanvas with worldPositionStays false, so it takes the canvas's local layout.
		GameObject popup = (GameObject)Instantiate (Resources.Load ("PotionRecipePrefab"));
		popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
		
		bool anyRecipes = false;


        if (apothecaryIndex == 1) { 
            // Walking indexes 0-63 in order lists entries sorted by first ingredient, then second,
            // then third.
            for (int a = 0; a < 64; a++) {
                if (ApothecaryScript.knownRecipes != null && ApothecaryScript.knownRecipes[a]) {
                    anyRecipes = true;
                    GameObject recipeItem = (GameObject)Instantiate (Resources.Load ("PotionRecipeItem"));
                    recipeItem.transform.SetParent (popup.transform.FindChild ("RecipeList").transform.FindChild ("Grid").transform, false);
                    // Reverses MakeRecipeKnown's index: a = 40 gives 40/16 = 2, then (40%16)/4 =
                    // 2, then 8%4 = 0; adding 1 gives (3,3,1).
                    int ing1 = (a / 16) + 1;
                    int ing2 = ((a % 16) / 4) + 1;
                    int ing3 = ((a % 16) % 4) + 1;
                    recipeItem.transform.FindChild ("ing1").transform.GetComponent<Image> ().sprite = PlantScript.plantimage (ing1);
                    recipeItem.transform.FindChild ("ing2").transform.GetComponent<Image> ().sprite = PlantScript.plantimage (ing2);
                    recipeItem.transform.FindChild ("ing3").transform.GetComponent<Image> ().sprite = PlantScript.plantimage (ing3);
                    // The result icon is filled only when the recipe can be brewed at the current
                    // level. Because Mix records recipes before its level check, locked recipes
                    // can appear here with ingredients but no result icon.
                    if (mixAvailable (ing1, ing2, ing3, ApothecaryScript.Level)) { 
                        recipeItem.transform.FindChild ("result").transform.GetComponent<Image> ().sprite = ItemScript.Sprite (mixResult (ing1, ing2, ing3)); 
                    }
                }
            }

        } else { //  apothecaryIndex 2
            for (int a = 0; a < 64; a++) {
                if (ApothecaryScript.knownRecipes2 != null && ApothecaryScript.knownRecipes2[a]) {
                    anyRecipes = true;
                    GameObject recipeItem = (GameObject)Instantiate (Resources.Load ("PotionRecipeItem"));
                    recipeItem.transform.SetParent (popup.transform.FindChild ("RecipeList").transform.FindChild ("Grid").transform, false);
                    // Adding 5 maps the same 0-63 layout back onto ids 5-8, matching the t - 5
                    // offsets in MakeRecipeKnown.
                    int ing1 = (a / 16) + 5;
                    int ing2 = ((a % 16) / 4) + 5;
                    int ing3 = ((a % 16) % 4) + 5;
                    recipeItem.transform.FindChild ("ing1").transform.GetComponent<Image> ().sprite = PlantScript.plantimage (ing1);
                    recipeItem.transform.FindChild ("ing2").transform.GetComponent<Image> ().sprite = PlantScript.plantimage (ing2);
                    recipeItem.transform.FindChild ("ing3").transform.GetComponent<Image> ().sprite = PlantScript.plantimage (ing3);
                    if (mixAvailable (ing1, ing2, ing3, ApothecaryScript.Level2)) { 
                        recipeItem.transform.FindChild ("result").transform.GetComponent<Image> ().sprite = ItemScript.Sprite (mixResult (ing1, ing2, ing3)); 
                    }
                }
            }    

        }

		// The placeholder text stays visible only when no known recipe was found for this shop.
		if (anyRecipes) 
			popup.transform.FindChild("noPotionsText").gameObject.SetActive(false);
		SoundEffects.PlayOpenThing ();
	}
	
	
	/// <summary>
	/// The upgrade itself is handled by ApothecaryScript.ClickUpgradeButton for the current shop.
	/// The popup closes only when that returns true; otherwise it stays open.
	/// </summary>
	public void ClickUpgradeButton(){


    

        if (apothecaryIndex == 1) { 

            if (ApothecaryScript.ClickUpgradeButton (1)) {
                ApothecaryScript.PopupOpen = false;
                Destroy (gameObject);
            }    

        } else if (apothecaryIndex == 2) { 

            if (ApothecaryScript.ClickUpgradeButton (2)) {
                ApothecaryScript.PopupOpen = false;
                Destroy (gameObject);
            }  

        }
    }


    public void ClickHelp() {
        MessageScript.ShowOKMessage("Make potions!  Different combinations of ingredients will yeild different results.  \"Mix & Queue\" will continuously build potions.  Upgrade to unlock higher tiered / types of potions.", -1);
    }

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the next line still runs. Every path that
	/// closes the popup here, including a successful upgrade, also sets PopupOpen to false.
	/// </summary>
	public void ClickClose(){
		Destroy(this.gameObject);
		ApothecaryScript.PopupOpen = false;
	}
	
}
