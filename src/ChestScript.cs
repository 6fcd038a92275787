/*
 * Keeps the player's inventory as three static string lists (consumables, equipment, trophies) and
 * builds the inventory popup from them. AddItem files a name into a list using ItemType, which
 * classifies by substring. ChestClick makes tiles through MakeItem, merging repeated consumables
 * and trophies into one tile with a count. Start creates the lists and seeds six potions, so
 * AddItem and ChestClick depend on it having run, and CloseAndReopen schedules a rebuild that
 * Update carries out after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChestScript : MonoBehaviour {
    /// <summary>
    /// The open inventory popup; CloseMe and CloseAndReopen trigger its animation and destroy it.
    /// </summary>
    public static GameObject ChestInstance;
    public static bool IsOpen = false;

    public static List<string> ConsumableItems;
    public static List<string> Equipment;
    public static List<string> Trophies;

    /// <summary>
    /// Tiles made during the current ChestClick, searched by MakeItem to merge duplicates and
    /// recreated empty on each opening.
    /// </summary>
    private static List<GameObject> ConsumableItemPrefabs;
    private static List<GameObject> TrophyPrefabs;

    /// <summary>
    /// Seconds until Update reopens the chest; zero or below means no reopen is pending.
    /// </summary>
    private static float openingInSeconds = -1;

    public void ChestClick() {
        // Ignored while the skill game runs or another popup is open.
        if(!SkillScript.skillGameActive && !PlayerData.PopupIsOpen()) {
            ConsumableItemPrefabs = new List<GameObject>();
            TrophyPrefabs = new List<GameObject>();

            IsOpen = true;
            GameObject inventoryInstance = (GameObject)MonoBehaviour.Instantiate(Resources.Load("InventoryPrefab"));
            ChestInstance = inventoryInstance;
            inventoryInstance.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            Transform consumableParent = inventoryInstance.transform.Find("ConsumablesPanel").transform.FindChild("Grid").transform;
            foreach(string s in ConsumableItems) {
                MakeItem(s, consumableParent);
            }

            Transform equipmentParent = inventoryInstance.transform.Find("EquipmentPanel").transform.FindChild("Grid").transform;
            foreach(string s in Equipment) {
                MakeItem(s, equipmentParent);
            }

            Transform trophyParent = inventoryInstance.transform.Find("TrophiesPanel").transform.FindChild("Grid").transform;
            foreach(string s in Trophies) {
                MakeItem(s, trophyParent);
            }

            SoundEffects.PlayOpenThing();
        }
    }

    public static void ShowCollectAnimation() {
        GameObject.Find("MainGameCanvas").transform.FindChild("Chest").transform.GetComponent<Animator>().Play("CollectAnimation", -1, 0);
        SoundEffects.PlayGetItem();
    }

    public static void AddItem(string itemName) {
        // Each name lands in exactly one list, since ItemType always returns one of these four
        // strings.
        string type = ItemType(itemName);
        if(type == "Consumable Item") {
            ConsumableItems.Add(itemName);
        }
        else if(type == "Weapon" || type == "Armour") {
            Equipment.Add(itemName);
        }
        else if(type == "Trophy") {
            Trophies.Add(itemName);
        }
    }

    public static string ItemType(string itemName) {
        // Checks run in order and the first substring match wins, so prefixed names such as "+2
        // Dagger" still classify as Weapon.
        if(itemName.Contains("Copper Broadsword")) {
            return "Weapon";
        }
        if(itemName.Contains("Leather Armour")) {
            return "Armour";
        }
        if(itemName.Contains("Iron Sword and Shield")) {
            return "Weapon";
        }
        if(itemName.Contains("Simple Wand")) {
            return "Weapon";
        }
        if(itemName.Contains("Small Staff")) {
            return "Weapon";
        }
        if(itemName.Contains("Sage's Staff")) {
            return "Weapon";
        }
        if(itemName.Contains("Recharge Staff")) {
            return "Weapon";
        }
        if(itemName.Contains("Mage's Cloak")) {
            return "Armour";
        }
        if(itemName.Contains("Quicksilver Cloak")) {
            return "Armour";
        }
        if(itemName.Contains("Cloak of Regeneration")) {
            return "Armour";
        }
        if(itemName.Contains("Iron Longsword")) {
            return "Weapon";
        }
        if(itemName.Contains("Hand Axe")) {
            return "Weapon";
        }
        if(itemName.Contains("Warhammer")) {
            return "Weapon";
        }
        if(itemName.Contains("Dagger")) {
            return "Weapon";
        }
        if(itemName.Contains("Cloth Tunic")) {
            return "Armour";
        }
        if(itemName.Contains("Chainmail Armour")) {
            return "Armour";
        }
        if(itemName.Contains("Ancient Chainmail")) {
            return "Armour";
        }
        if(itemName.Contains("Dwarven Battle Axe")) {
            return "Weapon";
        }
        if(itemName.Contains("Stiletto")) {
            return "Weapon";
        }
        if(itemName.Contains("Katana")) {
            return "Weapon";
        }
        // Any name containing one of these, e.g. "Crown" anywhere in it, counts as a Trophy.
        if(itemName.Contains("Gold Charm") || itemName.Contains("Gold Trophy") || itemName.Contains("Quicksilver Charm") || itemName.Contains("Prestige Charm") || itemName.Contains("Brute Charm") || itemName.Contains("Wisdom Charm") || itemName.Contains("Time Charm") || itemName.Contains("Golden Artifact") || itemName.Contains("Crown") || itemName.Contains("Boost Charm")) {
            return "Trophy";
        }

        // Every name that matches nothing above falls through to Consumable Item.
        return "Consumable Item";

    }

    public static int consumableItemQuantity(string itemName) {
        int count = 0;
        // Counts exact matches only, so each copy in the list adds one.
        foreach(string s in ConsumableItems) {
            if(s == itemName) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// For consumables and trophies, a second copy of a name bumps the existing tile's counter
    /// instead of making a new tile: empty text becomes "2", after that it is parsed and raised by
    /// one, so three copies show 3.
    /// </summary>
    private static void MakeItem(string itemName, Transform parent) {
        string type = ItemType(itemName);
        if(type == "Consumable Item") {
            foreach(GameObject go in ConsumableItemPrefabs) {
                // Matches on ItemScript.itemName, which is set when the first tile for that name
                // is made below.
                if(go.transform.GetComponent<ItemScript>().itemName == itemName) {
                    //combine it
                    go.transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(0, 0, 0, 1);
                    go.transform.FindChild("quantityImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    if(go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text == string.Empty) {
                        go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text = "2";
                    }
                    else {
                        go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text = (int.Parse(go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text) + 1) + "";
                    }
                    return;
                }
            }

        }
        else if(type == "Trophy") {
            foreach(GameObject go in TrophyPrefabs) {
                if(go.transform.GetComponent<ItemScript>().itemName == itemName) {
                    //combine it
                    go.transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(0, 0, 0, 1);
                    go.transform.FindChild("quantityImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    if(go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text == string.Empty) {
                        go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text = "2";
                    }
                    else {
                        go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text = (int.Parse(go.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text) + 1) + "";
                    }
                    return;
                }
            }
        }

        // Weapons and armour are never merged, so each copy gets its own tile with stats built by
        // BuildEquipment.
        GameObject item = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
        item.transform.GetComponent<ItemScript>().itemName = itemName;
        item.transform.GetComponent<Image>().sprite = ItemScript.Sprite(itemName);

        item.transform.SetParent(parent, false);

        if(type == "Consumable Item") {
            // Only consumable and trophy tiles are tracked for merging.
            ConsumableItemPrefabs.Add(item);
            item.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_USABLE;
        }
        else if(type == "Weapon") {
            item.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_WEAPON;
            item.transform.GetComponent<ItemScript>().BuildEquipment(itemName, item);
        }
        else if(type == "Armour") {
            item.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_ARMOUR;
            item.transform.GetComponent<ItemScript>().BuildEquipment(itemName, item);
        }
        else if(type == "Trophy") {
            TrophyPrefabs.Add(item);
            item.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_TROPHY;
        }
    }
    
    public static void CloseMe() {
        // IsOpen is cleared at once while destruction waits 0.75 seconds, leaving time for the
        // CloseInventory animation.
        ChestInstance.transform.GetComponent<Animator>().SetTrigger("CloseInventory");
        IsOpen = false;
        GameObject.Destroy(ChestInstance, 0.75f);
    }

    public static void CloseAndReopen() {
        // Same close with a 0.2 second delay; Update calls ChestClick after the same 0.2 seconds
        // to build a fresh popup from the current lists, and if ChestClick declines at that moment
        // it is not tried again.
        ChestInstance.transform.GetComponent<Animator>().SetTrigger("CloseInventory");
        IsOpen = false;
        GameObject.Destroy(ChestInstance, 0.2f);
        openingInSeconds = 0.2f;
    }

    // Use this for initialization
    void Start () {
        // The lists are created here, so calling AddItem or ChestClick before Start would hit null
        // lists.
        ConsumableItems = new List<string>();
        Equipment = new List<string>();
        Trophies = new List<string>();

        ConsumableItems.Add("Pep Potion");
        ConsumableItems.Add("Pep Potion");
        ConsumableItems.Add("Pep Potion");
        ConsumableItems.Add("Health Potion");
        ConsumableItems.Add("Health Potion");
        ConsumableItems.Add("Health Potion");
    }
	
	// Update is called once per frame
	void Update () {
        // Counts down only while a reopen is pending.
        if(openingInSeconds > 0) {
            openingInSeconds -= Time.deltaTime;
            if(openingInSeconds <= 0) {
                ChestClick();
            }
        }
    }
}
