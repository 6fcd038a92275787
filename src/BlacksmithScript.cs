/*
 * Runs the blacksmith building: its first construction, its level upgrades, and a single-slot
 * equipment upgrade with a countdown. All state is static, so Level, the item held in itemName and
 * the remaining seconds are shared by every instance. setBuilding must run before SetItem or
 * TakeItem because it caches the timer objects they use. Construction requests pass a gold check
 * and go to YesNoScript, while SetItem(string) charges gold directly, pulls the item out of
 * ChestScript.Equipment and starts the countdown that Update runs down. TakeItem then hands the
 * item back with a higher plus prefix through a treasure chest popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlacksmithScript : MonoBehaviour {
    /// <summary>
    /// Blacksmith level, where 0 means not yet built; the click handlers gate on it being below 1
    /// or at least 1.
    /// </summary>
    public static int Level;
    /// <summary>
    /// Update lowers this each frame while timerEnabled is set, and an item counts as ready once it
    /// reaches 0 or below.
    /// </summary>
    public static float secondsToFinishUpgrade = 10f;
    /// <summary>
    /// Name of the item in the upgrade slot; empty means the slot is free, which TakeItem and
    /// Update both test.
    /// </summary>
    public static string itemName = string.Empty;

    /// <summary>
    /// Set by setBuilding and by both SetItem overloads, and cleared by Update when the countdown
    /// ends.
    /// </summary>
    private static bool timerEnabled = false;
    public static bool UnderConstruction = false;
    /// <summary>
    /// Cached by setBuilding; Update checks timerText for null, so the countdown can run before
    /// these objects are found.
    /// </summary>
    private static Text timerText;
    private static GameObject timer;

    public static bool PopupOpen = false;
    /// <summary>
    /// Selector popup made by AddItemClick, destroyed by SetItem(string) once an item is chosen.
    /// </summary>
    private static GameObject popupObject;

    public static void setBuilding() {
        // The timer is looked up before branching because SetItem, TakeItem and Update all use the
        // cached objects whatever the level.
        timer = GameObject.Find("blacksmithImage").transform.FindChild("itemTimer").gameObject;
        timerText = timer.transform.FindChild("itemTimerText").transform.GetComponent<Text>();

        // Below level 1 this only relabels the build button, and only while no construction is
        // running.
        if(Level < 1) {
            if (UnderConstruction == false) {
                GameObject button = GameObject.Find("blacksmithImage").transform.FindChild("buttonUpgrade").gameObject;
                button.transform.FindChild("Text").transform.GetComponent<Text>().text = "Blacksmith";
                button.transform.FindChild("Text (1)").transform.GetComponent<Text>().text = "Cost: 5k Gold";

            }
            else {
            }
        }
        else {
            foreach(Transform child in GameObject.Find("blacksmithImage").transform.GetComponentsInChildren<Transform>()) {
                if(child.name == "buttonUpgrade") {
                    // Removes every descendant named buttonUpgrade, so once the level is 1 or more
                    // the build button is gone.
                    Destroy(child.gameObject);
                }
            }
            GameObject.Find("blacksmithImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            GameObject.Find("blacksmithImage").transform.FindChild("levelPanel").transform.FindChild("levelButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // Starts the countdown on load; if no item is set, Update hides the timer once
            // secondsToFinishUpgrade falls to zero.
            timerEnabled = true;
            GameObject.Find("blacksmithImage").transform.FindChild("buttonAddItem").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            SetSign();
        }
    }

    public static void FinishBuilding() {
        // Level is raised before setBuilding so the rebuilt UI sees the new level, e.g. going from
        // 0 to 1 removes the build button.
        Level++;
        setBuilding();
        UnderConstruction = false;
    }

    public void ClickBuildButton() {
        if(Level < 1) {
            IdleNumber gold = goldCost(Level);
            float seconds = buildTime(Level);
            if(PlayerData.TESTING) {
                // Under TESTING this 30 seconds replaces the value from buildTime, which itself
                // returns 60 in that mode.
                seconds = 30f;
            }

            // Only affordability is checked here; the amount and time go to YesNoScript for
            // confirmation.
            if(PlayerData.GoldPieces.IsGreaterThanOrEqualTo(gold)) {
                YesNoScript.GetConstructionYesNo("blacksmith", "Blacksmith", gold, seconds);

            }
            else {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }

        }
        else {
            MessageScript.ShowMessage("You must first reach Tavern level 2.", 1f);
        }
    }

    /// <summary>
    /// If AddNumber adds and MultiplyBy multiplies, this is 5 * (5000 * fromlevel^5 + 1000): level
    /// 0 gives 5000, matching the build button label, and level 1 gives 30000.
    /// </summary>
    public static IdleNumber goldCost(int fromlevel) {
        IdleNumber cost = new IdleNumber(0);
        cost.AddNumber(fromlevel);
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(100));
        cost.MultiplyBy(new IdleNumber(50));
        cost.AddNumber(999);
        cost.AddNumber(1);
        cost.MultiplyBy(5f);
        return cost;
    }

    private static float buildTime(int level) {
        if(PlayerData.TESTING) {
            return 60f;
        }

        // Seconds per level: 0 takes 7200 (2 hours), up to level 5 at 172800 (48 hours).
        if(level == 0) return 2 * 60 * 60;
        if(level == 1) return 4 * 60 * 60;
        if(level == 2) return 12 * 60 * 60;
        if(level == 3) return 24 * 60 * 60;
        if(level == 4) return 36 * 60 * 60;
        if(level == 5) return 48 * 60 * 60;
        // Past level 5 the time is half the level in days: level 6 gives 24 * 3600 * 3 = 259200
        // seconds.
        return 24 * 60 * 60 * (level / 2f);
    }

    public static void SetSign() {
        GameObject.Find("blacksmithImage").transform.FindChild("levelPanel").transform.FindChild("levelButton").transform.FindChild("Text").transform.GetComponent<Text>().text = Level + "";
    }

    /// <summary>
    /// Cap on an item's bonus level, (Level+1) squared: at level 1 only items with a BonusLevel
    /// below 4 can be chosen, at level 2 below 9.
    /// </summary>
    private int maxUpgradeLevel() {
        return (Level + 1) * (Level + 1);
    }

    public void AddItemClick() {
        if(Level > 0) {
            // Builds the selector from the current Equipment list, one row per entry; duplicate
            // entries give duplicate rows.
            popupObject = (GameObject)Instantiate(Resources.Load("BlacksmithSelectorPrefab"));
            popupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            foreach(string s in ChestScript.Equipment) {
                // Items already at the cap get no row, and each row shows cost and time for the
                // next bonus level.
                if(EquipmentObject.BonusLevel(s) < maxUpgradeLevel()) {
                    GameObject item = (GameObject)Instantiate(Resources.Load("ItemSelectorPrefab"));

                    item.transform.SetParent(popupObject.transform.FindChild("ItemList").transform.FindChild("Grid").transform, false);
                    item.transform.FindChild("itemImage").transform.GetComponent<Image>().sprite = ItemScript.Sprite(s);
                    item.transform.FindChild("itemName").transform.GetComponent<Text>().text = s;
                    item.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Cost: " + upgradeGoldCost(EquipmentObject.BonusLevel(s) + 1).StringVersionC() + " Gold";
                    item.transform.FindChild("textTimeCost").transform.GetComponent<Text>().text = "Time: " + QuestScript.FormatTime(upgradeTimeCost(EquipmentObject.BonusLevel(s) + 1));
                    // Clicking a row calls SetItem(string), which charges gold and closes this
                    // popup.
                    item.transform.GetComponent<Button>().onClick.AddListener(() => SetItem(s));
                }
            }
            PopupOpen = true;

        }
    }

    /// <summary>
    /// Gold to reach toLevel is toLevel^4 + toLevel + 10, e.g. toLevel 2 costs 16 + 2 + 10 = 28.
    /// </summary>
    private static IdleNumber upgradeGoldCost(int toLevel) {
        return new IdleNumber(System.Math.Pow(toLevel, 4) + toLevel + 10);
    }

    private static float upgradeTimeCost(int toLevel) {
        float bonusTime = 1 + (Level / 5f);
        // toLevel * toLevel / 2 and the division by 50 use integer math: toLevel 3 gives 9/2 = 4,
        // 4*3600/50 = 288, plus 10 = 298 seconds, divided by 1 + Level/5 (1.2 at level 1) for
        // about 248 seconds; toLevel 1 rounds down to 10 seconds before the divide.
        return ((((toLevel * toLevel / 2) * 3600) / 50) + 10) / bonusTime;
    }

    /// <summary>
    /// Returns true only when the confirmation dialog was opened, which BlacksmithUpgradeScript
    /// uses to close its popup; under construction, below level 1 or short of gold it returns
    /// false.
    /// </summary>
    public static bool ClickUpgradeButton() {
        if(!UnderConstruction && Level > 0) {
            if(PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level))) {
                // Cost and time are those of the current Level, the level being upgraded from.
                YesNoScript.GetConstructionYesNo("blacksmith", "Blacksmith", goldCost(Level), buildTime(Level));
                PopupOpen = false;
                return true;
            }
            else {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }

        }
        return false;
    }

    public void LevelButtonClick() {
        if(!UnderConstruction && Level > 0) {

            GameObject instance = (GameObject)Instantiate(Resources.Load("BlacksmithUpgradePrefab"));
            instance.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            // The same (Level+1) squared cap that maxUpgradeLevel applies.
            instance.transform.FindChild("textMaximumUpgrade").transform.GetComponent<Text>().text = "Maximum Upgrade: +" + ((Level + 1) * (Level + 1));
            instance.transform.FindChild("textLevel").transform.GetComponent<Text>().text = "Blacksmith, Level " + Level;
            instance.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Gold Cost: " + goldCost(Level).StringVersionC();
            instance.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(Level));

            PopupOpen = true;
            SoundEffects.PlayOpenThing();
        }
    }

    /// <summary>
    /// Puts an item into the slot with a given remaining time, without charging gold or closing a
    /// popup; timer must already be set by setBuilding.
    /// </summary>
    public static void SetItem(string iName, float time) {
        itemName = iName;

        // Removes only the first matching entry, so other copies of the same name stay in the
        // chest.
        for(int i=0;i<ChestScript.Equipment.Count;i++) {
            if(ChestScript.Equipment[i] == iName) {
                ChestScript.Equipment.RemoveAt(i);
                break;
            }
        }

        GameObject addButton = GameObject.Find("blacksmithImage").transform.FindChild("buttonAddItem").gameObject;
        // Alpha 0 hides the add button and disabling the Button stops clicks while the slot is
        // full.
        addButton.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        addButton.transform.GetComponent<Button>().enabled = false;

        GameObject itemPanel = GameObject.Find("blacksmithImage").transform.FindChild("itemPanel1").gameObject;
        itemPanel.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        itemPanel.transform.GetComponent<Image>().sprite = ItemScript.Sprite(iName);

        secondsToFinishUpgrade = time;
        timerEnabled = true;
        timer.SetActive(true);
    }

    public static void SetItem(string iName) {
        // Cost and time come from BonusLevel before the item leaves Equipment, both for the next
        // bonus level.
        if(PlayerData.GoldPieces.IsGreaterThanOrEqualTo(upgradeGoldCost(EquipmentObject.BonusLevel(iName) + 1))) {
            PlayerData.GoldPieces.SubtractNumber(upgradeGoldCost(EquipmentObject.BonusLevel(iName) + 1));

            itemName = iName;
            secondsToFinishUpgrade = upgradeTimeCost(EquipmentObject.BonusLevel(iName) + 1);

            for(int i=0;i<ChestScript.Equipment.Count;i++) {
                if(ChestScript.Equipment[i] == iName) {
                    ChestScript.Equipment.RemoveAt(i);
                    break;
                }
            }

            GameObject addButton = GameObject.Find("blacksmithImage").transform.FindChild("buttonAddItem").gameObject;
            addButton.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            addButton.transform.GetComponent<Button>().enabled = false;

            GameObject itemPanel = GameObject.Find("blacksmithImage").transform.FindChild("itemPanel1").gameObject;
            itemPanel.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            itemPanel.transform.GetComponent<Image>().sprite = ItemScript.Sprite(iName);

            Destroy(popupObject);
            // PopupOpen is cleared along with the popup so other screens stop treating it as open.
            PopupOpen = false;


            timerEnabled = true;
            timer.SetActive(true);
            // Saves only after gold, slot and chest list have all been updated.
            PlayerData.SaveData();
        }
        else {
            MessageScript.ShowMessage("You do not have enough gold!", 2f);
        }

    }

    public void TakeItem() {
        // Nothing happens until an item is in the slot and its countdown has reached zero; the
        // empty check also keeps the first-character test below from running on an empty name.
        if(itemName != string.Empty) {
            if(secondsToFinishUpgrade <= 0f) {
                TreasureChestScript.POPUP_OPEN = true;
                GameObject chestPopup = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
                if(itemName.ToCharArray()[0] == '+') {
                    char[] spaceCharArray = " ".ToCharArray();
                    // A name starting with '+' has its prefix swapped for the next bonus (with
                    // BonusLevel giving 2, "+2 Dagger" becomes "+3 Dagger"); an unprefixed name
                    // gets "+1 ".
                    itemName = "+" + (EquipmentObject.BonusLevel(itemName) + 1) + " " + itemName.Split(spaceCharArray, 2)[1];
                }
                else {
                    itemName = "+1 " + itemName;
                }

                chestPopup.transform.GetComponent<TreasureChestScript>().SetStaticItem(itemName);
                // The returned item cannot be sold from this popup.
                chestPopup.transform.GetComponent<TreasureChestScript>().DisableSellButton();
                chestPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                // Clearing itemName frees the slot before the add button is shown and enabled
                // again.
                itemName = string.Empty;

                GameObject addButton = GameObject.Find("blacksmithImage").transform.FindChild("buttonAddItem").gameObject;
                addButton.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                addButton.transform.GetComponent<Button>().enabled = true;

                GameObject itemPanel = GameObject.Find("blacksmithImage").transform.FindChild("itemPanel1").gameObject;
                itemPanel.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);

                timerText.text = string.Empty;
                timer.SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	void Update () {
        if(timerEnabled) {
            secondsToFinishUpgrade -= Time.deltaTime;
            if(timerText != null) {
                // On the frame the count crosses zero this shows a negative time briefly, and the
                // branch below replaces it.
                timerText.text = QuestScript.FormatTime(secondsToFinishUpgrade);
            }

            // At zero the timer is hidden if the slot is empty, otherwise it reads Ready!; either
            // way counting stops until a SetItem call restarts it.
            if(secondsToFinishUpgrade <= 0f) {
                if(timerText != null) {
                    if(itemName == string.Empty) {
                        timerText.text = string.Empty;
                        timer.SetActive(false);
                    }
                    else {
                        timerText.text = "Ready!";
                        PlayerData.ShowBigText("Equipment Upgrade Complete!");
                    }
                }
                timerEnabled = false;
            }
        }
	}
}
