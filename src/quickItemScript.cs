/*
 * Quick-use item button whose state is all static, so it works with a single button instance.
 * Start caches the button's image, quantity text and next button, and every later static call
 * draws on those references. The selection is held as an index into ChestScript.ConsumableItems
 * plus that item's name. setItemList rebuilds the distinct names on each call, keeping the first
 * index where each occurs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class quickItemScript : MonoBehaviour {
    public static string quickItemName = "";
    public static int quickItemIndex = 0;
    /// <summary>
    /// Set only in Start; the static setQuickItem methods need a started button to draw on.
    /// </summary>
    static GameObject buttonObject;
    static GameObject nextButtonObject;
    static Image buttonImage;
    static Text buttonText;

    static List<string> itemNames;
    static List<int> itemInts;
    static int itemListIndex = 0;

    // Use this for initialization
    void Start () {
        buttonObject = gameObject;
        buttonImage = buttonObject.transform.GetComponent<Image>();
        buttonText = buttonObject.transform.FindChild("textQuantity").transform.GetComponent<Text>();
        nextButtonObject = buttonObject.transform.FindChild("nextButton").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void clickButton() {
        if (quickItemName != "") {
            // Using the item can change ConsumableItems, so the selection is looked up again by
            // name.
            ItemScript.UseQuickItem(quickItemName);
            setQuickItem(quickItemName);
         }
    }

    static void setItemList() {
        itemNames = new List<string>();
        itemInts = new List<int>();

        // Example: ConsumableItems [potion, potion, elixir] gives itemNames [potion, elixir] and
        // itemInts [0, 2].
        for (int i = 0; i < ChestScript.ConsumableItems.Count; i++) {
            if (!itemNames.Contains(ChestScript.ConsumableItems[i])) {
                itemNames.Add(ChestScript.ConsumableItems[i]);
                itemInts.Add(i);
            }
        }
    }

    public void clickNextButton() {
        setItemList();
        if (itemInts.Count > 0) {
            // IndexOf returns -1 for a name no longer present, which restarts at the first
            // distinct item. With the example lists, potion gives 1, so quickItemIndex becomes 2
            // (elixir).
            itemListIndex = itemNames.IndexOf(quickItemName) + 1;
            // Moves on from the item shown now, wrapping around to the first distinct item after the
            // last one.
            if (itemListIndex >= itemInts.Count) { itemListIndex = 0; }
            quickItemIndex = itemInts[itemListIndex];
            setQuickItem();
        }
    }

    public static void setQuickItem(string item) {
        setItemList();
        foreach(int integer in itemInts) {
            if (ChestScript.ConsumableItems[integer] == item) {
                quickItemIndex = integer;
                setQuickItem();
                return;
            }
        }

        // With no copy left, the old index is kept, and the branches below show whatever now sits
        // there, or the first item.
        setQuickItem();
    }

    public static void setQuickItem() {
        setItemList();
        if (ChestScript.ConsumableItems.Count > quickItemIndex) {
            quickItemName = ChestScript.ConsumableItems[quickItemIndex];
            buttonImage.sprite = ItemScript.Sprite(quickItemName);
            buttonImage.color = new Color(1f, 1f, 1f, 1f);
            buttonText.text = "x" + ChestScript.consumableItemQuantity(quickItemName);
        } else if (ChestScript.ConsumableItems.Count > 0) {
            quickItemIndex = 0;
            setQuickItem();
        } else {
            buttonImage.sprite = null;
            buttonImage.color = new Color(1f, 1f, 1f, 0.5f);
            buttonText.text = "";
            quickItemName = "";
        }

        // The next button is shown and clickable only with at least two distinct items to cycle
        // through.
        if (itemNames.Count > 1) {
            nextButtonObject.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            nextButtonObject.transform.GetComponent<Button>().enabled = true;

        } else {
            nextButtonObject.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            nextButtonObject.transform.GetComponent<Button>().enabled = false;

        }
    }
}
