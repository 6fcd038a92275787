/*
 * Runs the marketplace building: static fields hold its level, construction flag, restock timer
 * and three shop slots, so every instance shares one market state. setBuilding sets the building's
 * UI from the tavern and market levels; once the market is built it caches nothing new but enables
 * the timer and updates the level sign. Update counts the timer down on the object named
 * marketplaceImage and calls SetInventory() to roll three new items when it runs out, while
 * SetInventory(string, string, string) refills the slots with given names. Build and upgrade
 * clicks compare gold with goldCost and pass cost and buildTime to YesNoScript, and FinishBuilding
 * later raises the level and refreshes the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketScript : MonoBehaviour
{

    /// <summary>
    /// Static countdown shared by all instances. It starts at 10 seconds, so the first restock
    /// comes 10 seconds after the timer is enabled; after that it resets to secondsPerUpdate.
    /// </summary>
    public static float secondsToNewItems = 10f;
    /// <summary>
    /// 600 seconds, ten minutes between restocks.
    /// </summary>
    private float secondsPerUpdate = 10f*60f;

    /// <summary>
    /// An empty name makes SetPrices blank that slot's cost text instead of reading its item
    /// object.
    /// </summary>
    public static string item1Name = string.Empty;
    public static string item2Name = string.Empty;
    public static string item3Name = string.Empty;

    public static int MarketLevel;
    /// <summary>
    /// Set only by setBuilding, in its built-market branch; Update does nothing until then.
    /// </summary>
    private static bool timerEnabled;

    public static bool UnderConstruction;

    /// <summary>
    /// Cached by setBuilding on each call, before it checks any level; Update checks it for null.
    /// </summary>
    private static Text timerText;

    /// <summary>
    /// Current slot objects; both SetInventory overloads destroy them before making replacements.
    /// </summary>
    private static GameObject item1;
    private static GameObject item2;
    private static GameObject item3;

    /// <summary>
    /// Set when the level popup opens and cleared when an upgrade is confirmed from it.
    /// </summary>
    public static bool PopupOpen;

    /// <summary>
    /// Three states: below tavern level 1 nothing changes; with the market unbuilt and idle, the
    /// upgrade button is labelled with the name and first-build cost; once built, the upgrade
    /// button is removed, the images made opaque white, the timer enabled and the sign updated. The
    /// 500 Gold label matches goldCost(0), which is 0 + 499 + 1.
    /// </summary>
    public static void setBuilding()
    {
        timerText = GameObject.Find("marketplaceImage").transform.FindChild("timerText").transform.GetComponent<Text>();

        if (PlayerData.TavernLevel < 1)
        {
            //not much here...
        }
        else if (MarketLevel < 1)
        {
            //not building yet
            if (!UnderConstruction)
            {
                GameObject button = GameObject.Find("marketplaceImage").transform.FindChild("buttonUpgrade").gameObject;
                button.transform.FindChild("Text").transform.GetComponent<Text>().text = "Marketplace";
                button.transform.FindChild("Text (1)").transform.GetComponent<Text>().text = "Cost: 500 Gold";
            }
            else
            {
                //under construction
            }
        }
        else
        {
            //Marketplace built
            foreach (Transform child in GameObject.Find("marketplaceImage").transform.GetComponentsInChildren<Transform>())
            {
                if (child.name == "buttonUpgrade")
                {
                    Destroy(child.gameObject);
                }
            }
            GameObject.Find("marketplaceImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            GameObject.Find("marketplaceImage").transform.FindChild("levelPanel").FindChild("levelButton").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            timerEnabled = true;
            SetSign();
        }
    }

    /// <summary>
    /// UnderConstruction is cleared after setBuilding runs, but with the level now at least 1,
    /// setBuilding takes the built branch, which does not read the flag.
    /// </summary>
    public static void FinishBuilding()
    {
        MarketLevel += 1;
        setBuilding();
        UnderConstruction = false;
    }

    /// <summary>
    /// Handles only the first build: the tavern must be built and the market still at level 0, so
    /// the cost is 500 gold and the time 300 seconds. Under TESTING the time is forced to 30
    /// seconds, overriding the 120 that buildTime returns.
    /// </summary>
    public void ClickBuildButton()
    {
        if (PlayerData.TavernLevel > 0 && MarketLevel < 1)
        {
            IdleNumber cost = goldCost(MarketLevel);
            float buildTime = this.buildTime(MarketLevel);
            if (PlayerData.TESTING)
            {
                buildTime = 30f;
            }

            // Gold is only compared here, not deducted; confirmation is handed to YesNoScript.
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(cost))
            {
                YesNoScript.GetConstructionYesNo("marketplace", "Marketplace", cost, buildTime);
            }
            else
            {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }
        }
    }

    /// <summary>
    /// Fills slots from given names. A null or empty name skips creating that slot's item: its old
    /// object is still destroyed, but its name field and cost text are not touched.
    /// </summary>
    public static void SetInventory(string i1, string i2, string i3)
    {

        // Unity's overloaded == reports destroyed objects as null, so a slot that was already
        // destroyed is skipped.
        if (item1 != null)
        {
            Destroy(item1);
        }
        if (item2 != null)
        {
            Destroy(item2);
        }
        if (item3 != null)
        {
            Destroy(item3);
        }

        GameObject marketImage = GameObject.Find("marketplaceImage").gameObject;



        if (i1 != null && i1 != string.Empty)
        {
            item1Name = i1;

            // Each slot follows the same steps: instantiate the prefab, mark it as a shop item
            // with its 1-based slot index, set its type, build equipment data for weapons and
            // armour, set the sprite, parent it into its panel and show its gold value.
            item1 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
            item1.transform.GetComponent<ItemScript>().itemName = i1;
            item1.transform.GetComponent<ItemScript>().InShop = true;
            item1.transform.GetComponent<ItemScript>().shopIndex = 1;
            // The type must be set first, because the next check decides whether BuildEquipment
            // runs.
            SetItemType(item1.transform.GetComponent<ItemScript>());
            if (item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
            {
                item1.transform.GetComponent<ItemScript>().BuildEquipment(item1Name, item1);
            }
            item1.transform.GetComponent<Image>().sprite = ItemScript.Sprite(i1);
            // Passing false keeps the prefab's local position and scale, so it lays out inside the
            // panel rather than keeping its world placement.
            item1.transform.SetParent(marketImage.transform.FindChild("itemPanel1").transform, false);

            GameObject.Find("marketplaceImage").transform.FindChild("item1CostText").transform.GetComponent<Text>().text = new IdleNumber(item1.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }

        if (i2 != null && i2 != string.Empty)
        {
            item2Name = i2;

            item2 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
            item2.transform.GetComponent<ItemScript>().itemName = i2;
            item2.transform.GetComponent<ItemScript>().InShop = true;
            item2.transform.GetComponent<ItemScript>().shopIndex = 2;
            SetItemType(item2.transform.GetComponent<ItemScript>());
            if (item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
            {
                item2.transform.GetComponent<ItemScript>().BuildEquipment(item2Name, item2);
            }
            item2.transform.GetComponent<Image>().sprite = ItemScript.Sprite(i2);
            item2.transform.SetParent(marketImage.transform.FindChild("itemPanel2").transform, false);

            GameObject.Find("marketplaceImage").transform.FindChild("item2CostText").transform.GetComponent<Text>().text = new IdleNumber(item2.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }

        if (i3 != null && i3 != string.Empty)
        {
            item3Name = i3;

            item3 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
            item3.transform.GetComponent<ItemScript>().itemName = i3;
            item3.transform.GetComponent<ItemScript>().InShop = true;
            item3.transform.GetComponent<ItemScript>().shopIndex = 3;
            SetItemType(item3.transform.GetComponent<ItemScript>());
            if (item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
            {
                item3.transform.GetComponent<ItemScript>().BuildEquipment(item3Name, item3);
            }
            item3.transform.GetComponent<Image>().sprite = ItemScript.Sprite(i3);
            item3.transform.SetParent(marketImage.transform.FindChild("itemPanel3").transform, false);

            GameObject.Find("marketplaceImage").transform.FindChild("item3CostText").transform.GetComponent<Text>().text = new IdleNumber(item3.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }

    }

    /// <summary>
    /// Maps ChestScript's category string to a type constant; any other string leaves the type as
    /// the prefab set it.
    /// </summary>
    private static void SetItemType(ItemScript script)
    {
        if (ChestScript.ItemType(script.itemName) == "Consumable Item")
        {
            script.type = ItemScript.TYPE_USABLE;
        }
        else if (ChestScript.ItemType(script.itemName) == "Weapon")
        {
            script.type = ItemScript.TYPE_WEAPON;
        }
        else if (ChestScript.ItemType(script.itemName) == "Armour")
        {
            script.type = ItemScript.TYPE_ARMOUR;
        }
        else if (ChestScript.ItemType(script.itemName) == "Trophy")
        {
            script.type = ItemScript.TYPE_TROPHY;
        }
    }

    /// <summary>
    /// Rolls a fresh stock: each slot independently has a 25% chance of equipment, otherwise it
    /// gets a consumable chosen for the market level. The default names are replaced in every
    /// branch.
    /// </summary>
    public static void SetInventory()
    {

        if (item1 != null)
        {
            Destroy(item1);
        }
        if (item2 != null)
        {
            Destroy(item2);
        }
        if (item3 != null)
        {
            Destroy(item3);
        }

        GameObject marketImage = GameObject.Find("marketplaceImage").gameObject;

        string name1 = "Health Potion";
        string name2 = "Dagger";
        string name3 = "Medium Health Potion";

        if (PlayerData.Rand.NextDouble() < 0.25)
        {
            // Integer division, then Next returns 0 up to one less than the bound. At level 3: 9 /
            // 2 = 4, plus 2 gives 6, so the equipment level rolls 0 to 5.
            int equipLevel = MarketLevel * MarketLevel / 2 + 2;
            equipLevel = PlayerData.Rand.Next(equipLevel);
            var possible = EquipmentObject.PossibleEquipment(equipLevel, false);
            // Needs a non-empty list; with none, Next(0) returns 0 and indexing the list throws.
            name1 = possible[PlayerData.Rand.Next(possible.Count)];
            // Level 0 gets no prefix; otherwise the name becomes, for example, "+3 " followed by
            // the base name.
            if (equipLevel > 0)
            {
                name1 = "+" + equipLevel + " " + name1;
            }
        }
        else
        {
            
            name1 = ItemScript.RandomConsumable(MarketLevel);
        }

        if (PlayerData.Rand.NextDouble() < 0.25)
        {
            // Same range as the first slot, with the 2 added inside the Next call instead.
            int equipLevel = MarketLevel * MarketLevel / 2;
            equipLevel = PlayerData.Rand.Next(equipLevel + 2);
            var possible = EquipmentObject.PossibleEquipment(equipLevel, false);
            name2 = possible[PlayerData.Rand.Next(possible.Count)];
            if (equipLevel > 0)
            {
                name2 = "+" + equipLevel + " " + name2;
            }
        }
        else
        {
            
            name2 = ItemScript.RandomConsumable(MarketLevel);
        }

        if (PlayerData.Rand.NextDouble() < 0.25)
        {
            int equipLevel = MarketLevel * MarketLevel / 2;
            equipLevel = PlayerData.Rand.Next(equipLevel + 2);
            var possible = EquipmentObject.PossibleEquipment(equipLevel, false);
            name3 = possible[PlayerData.Rand.Next(possible.Count)];
            if (equipLevel > 0)
            {
                name3 = "+" + equipLevel + " " + name3;
            }
        }
        else
        {
            
            name3 = ItemScript.RandomConsumable(MarketLevel);
        }

        // Slots are then built exactly as in the named overload, except that all three are always
        // created.
        item1Name = name1;

        item1 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
        item1.transform.GetComponent<ItemScript>().itemName = name1;
        item1.transform.GetComponent<ItemScript>().InShop = true;
        item1.transform.GetComponent<ItemScript>().shopIndex = 1;
        SetItemType(item1.transform.GetComponent<ItemScript>());
        if (item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
        {
            item1.transform.GetComponent<ItemScript>().BuildEquipment(item1Name, item1);
        }
        item1.transform.GetComponent<Image>().sprite = ItemScript.Sprite(name1);
        item1.transform.SetParent(marketImage.transform.FindChild("itemPanel1").transform, false);

        GameObject.Find("marketplaceImage").transform.FindChild("item1CostText").transform.GetComponent<Text>().text = new IdleNumber(item1.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        

        item2Name = name2;

        item2 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
        item2.transform.GetComponent<ItemScript>().itemName = name2;
        item2.transform.GetComponent<ItemScript>().InShop = true;
        item2.transform.GetComponent<ItemScript>().shopIndex = 2;
        SetItemType(item2.transform.GetComponent<ItemScript>());
        if (item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
        {
            item2.transform.GetComponent<ItemScript>().BuildEquipment(item2Name, item2);
        }
        item2.transform.GetComponent<Image>().sprite = ItemScript.Sprite(name2);
        item2.transform.SetParent(marketImage.transform.FindChild("itemPanel2").transform, false);

        GameObject.Find("marketplaceImage").transform.FindChild("item2CostText").transform.GetComponent<Text>().text = new IdleNumber(item2.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();

        item3Name = name3;

        item3 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
        item3.transform.GetComponent<ItemScript>().itemName = name3;
        item3.transform.GetComponent<ItemScript>().InShop = true;
        item3.transform.GetComponent<ItemScript>().shopIndex = 3;
        SetItemType(item3.transform.GetComponent<ItemScript>());
        if (item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
        {
            item3.transform.GetComponent<ItemScript>().BuildEquipment(item3Name, item3);
        }
        item3.transform.GetComponent<Image>().sprite = ItemScript.Sprite(name3);
        item3.transform.SetParent(marketImage.transform.FindChild("itemPanel3").transform, false);
        GameObject.Find("marketplaceImage").transform.FindChild("item3CostText").transform.GetComponent<Text>().text = new IdleNumber(item3.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
    }

    /// <summary>
    /// Refreshes the cost texts from each item's current gold value, so it relies on the slot
    /// object existing whenever its name is non-empty.
    /// </summary>
    public static void SetPrices()
    {
        if (item1Name != string.Empty)
        {
            GameObject.Find("marketplaceImage").transform.FindChild("item1CostText").transform.GetComponent<Text>().text = new IdleNumber(item1.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        else
        {
            GameObject.Find("marketplaceImage").transform.FindChild("item1CostText").transform.GetComponent<Text>().text = string.Empty;
        }
        if (item2Name != string.Empty)
        {
            GameObject.Find("marketplaceImage").transform.FindChild("item2CostText").transform.GetComponent<Text>().text = new IdleNumber(item2.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        else
        {
            GameObject.Find("marketplaceImage").transform.FindChild("item2CostText").transform.GetComponent<Text>().text = string.Empty;
        }
        if (item3Name != string.Empty)
        {
            GameObject.Find("marketplaceImage").transform.FindChild("item3CostText").transform.GetComponent<Text>().text = new IdleNumber(item3.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        else
        {
            GameObject.Find("marketplaceImage").transform.FindChild("item3CostText").transform.GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Builds 500 × 9 × level to the fifth power, plus 500: starting from 0, adding the level gives
    /// the level, and four more multiplications raise it to the fifth power. Level 0 costs 500,
    /// level 1 costs 5000, level 2 costs 32 × 4500 + 500 = 144500.
    /// </summary>
    private IdleNumber goldCost(int fromlevel)
    {
        IdleNumber cost = new IdleNumber(0);

        cost.AddNumber(fromlevel);
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(500));
        cost.MultiplyBy(new IdleNumber(9));
        cost.AddNumber(499);
        cost.AddNumber(1);

        return cost;
    }

    /// <summary>
    /// Build time in seconds to build up from a level; levels 0 to 5 are fixed steps, and above that it
    /// is two hours per level, so level 6 is 43200 seconds.
    /// </summary>
    private float buildTime(int level)
    {
        // Under TESTING every level takes 120 seconds.
        if(PlayerData.TESTING)
        {
            return 120f;
        }

        // The argument is the level being built from, so level 0 is the first build, at 5 minutes.
        if (level == 0)
        {
            return 300f;
        }
        else if (level == 1)
        {
            return 30 * 60f;
        }
        else if (level == 2)
        {
            return 90 * 60f;
        }
        else if (level == 3)
        {
            return 3 * 60 * 60f;
        }
        else if (level == 4)
        {
            return 6 * 60 * 60f;
        }
        else if (level == 5)
        {
            return 9 * 60 * 60f;
        }

        // Integer arithmetic converted to float; level 5 is 32400 seconds, so level 6 jumps by
        // three hours.
        return 3600 * level * 2;
    }

    /// <summary>
    /// Writes the market level into the level button's text.
    /// </summary>
    public static void SetSign()
    {
        GameObject.Find("marketplaceImage").transform.FindChild("levelPanel").FindChild("levelButton").FindChild("Text").transform.GetComponent<Text>().text = MarketLevel.ToString();
    }

    public void HelpClick()
    {
        MessageScript.ShowOKMessage("The Market will place wares for sale periodically.  You can upgrade the Market's level to improve the possible goods for offer.", -1);
    }

    /// <summary>
    /// Runs on the upgrade popup, which carries this script, so Destroy(gameObject) closes the
    /// popup after the confirmation is requested.
    /// </summary>
    public void ClickUpgradeButton()
    {
        // Upgrading is blocked while a build is running.
        if (!UnderConstruction && MarketLevel > 0)
        {
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(MarketLevel)))
            {
                // Cost and time come from the current level: upgrading from level 1 costs 5000
                // gold and takes 30 minutes.
                YesNoScript.GetConstructionYesNo("marketplace", "Marketplace", goldCost(MarketLevel), buildTime(MarketLevel));
                Destroy(gameObject);
                PopupOpen = false;
            }
            else
            {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }
        }
    }

    /// <summary>
    /// Opens the upgrade popup only while the market is built and idle. Its figures come from the
    /// same goldCost and buildTime calls that ClickUpgradeButton uses, so the popup matches the
    /// charge. At level 3 it shows a maximum of +5.
    /// </summary>
    public void LevelButtonClick()
    {
        if (!UnderConstruction && MarketLevel > 0)
        {
            GameObject upgradePanel = (GameObject)Instantiate(Resources.Load("MarketUpgradePrefab"));
            // Passing false keeps the prefab's local layout under the canvas.
            upgradePanel.transform.SetParent(GameObject.Find("MainGameCanvas").transform,false);

            // The shown maximum is the highest level that can roll, one less than the exclusive
            // bound used when restocking.
            upgradePanel.transform.FindChild("textEquipmentBonus").GetComponent<Text>().text = "Maximum Equipment Level: +" + ((MarketLevel * MarketLevel / 2) + 1);

            upgradePanel.transform.FindChild("textMarketLevel").GetComponent<Text>().text = "Market, Level " + MarketLevel;

            upgradePanel.transform.FindChild("textGoldCost").GetComponent<Text>().text = "Gold Cost: " + goldCost(MarketLevel).StringVersionC();
            upgradePanel.transform.FindChild("textBuildTime").GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(MarketLevel));

            SoundEffects.PlayOpenThing();
            // Only ClickUpgradeButton clears this flag.
            PopupOpen = true;
        }
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Stays off until setBuilding finds a built market, so no restock happens before that. Only
        // the building counts down, not the upgrade popup that also carries this script.
        if (timerEnabled && name == "marketplaceImage")
        {
            // Because the countdown is static, it keeps counting across instances; it is driven
            // only by this named building object.
            secondsToNewItems -= Time.deltaTime;
            if (timerText != null)
            {
                timerText.text = "New In: " + QuestScript.FormatTime(secondsToNewItems);
            }

            if (secondsToNewItems <= 0f)
            {
                SetInventory();
                // Resets to a full ten minutes rather than adding to the remainder, so any
                // overshoot in the frame is dropped.
                secondsToNewItems = secondsPerUpdate;
            }
        }
    }
}
