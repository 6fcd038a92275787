/*
 * Handles the builders' hut level. The level button opens an upgrade popup showing cost and build
 * time, the popup's upgrade button sends the request to YesNoScript, and FinishBuilding raises
 * PlayerData.builderLevel and refreshes the sign. No gold check happens here, and once
 * builderLevel reaches maxLevel the popup hides its upgrade button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildersScript : MonoBehaviour {
    public static bool PopupOpen = false;
    public static bool UnderConstruction = false;

    private static int maxLevel = 4;

    /// <summary>
    /// Holds the most recently opened upgrade popup.
    /// </summary>
    public static GameObject UpgradePrefab;

    public void ClickUpgradeButton() {
            // Passes the current level's cost and time to YesNoScript without checking gold, then
            // destroys this object.
            IdleNumber gold = goldCost(PlayerData.builderLevel);
            float seconds = buildTime(PlayerData.builderLevel);
            if(PlayerData.TESTING) {
                seconds = 30f;
            }
            YesNoScript.GetConstructionYesNo("builders", "Builders", gold, seconds);
            PopupOpen = false;
            Destroy(this.gameObject);
    }

    public static void FinishBuilding() {
        PlayerData.builderLevel++;
        UnderConstruction = false;
        SetSign();

    }

    public static void SetSign() {
        GameObject.Find("buildersImage").transform.FindChild("levelPanel").transform.FindChild("buildersLevelButton").FindChild("Text").transform.GetComponent<Text>().text = PlayerData.builderLevel + "";
    }

    public void ClickLevelButton() {
        if(!UnderConstruction) {
            UpgradePrefab = (GameObject)Instantiate(Resources.Load("BuildersUpgradePrefab"));
            UpgradePrefab.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            UpgradePrefab.transform.FindChild("textBuilderCount").transform.GetComponent<Text>().text = "Builders: " + PlayerData.builderLevel;
            UpgradePrefab.transform.FindChild("textBuilderLevel").transform.GetComponent<Text>().text = "Builders, Level " + PlayerData.builderLevel;
            UpgradePrefab.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Gold Cost: " + goldCost(PlayerData.builderLevel).StringVersionC();
            UpgradePrefab.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(PlayerData.builderLevel));

            // At or above maxLevel the texts set above are overwritten and the upgrade button is
            // hidden.
            if(PlayerData.builderLevel >= maxLevel) {
                UpgradePrefab.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = string.Empty;
                UpgradePrefab.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
                UpgradePrefab.transform.FindChild("textBuilderCount").transform.GetComponent<Text>().text = "Builders: " + maxLevel + " (Max)";
                UpgradePrefab.transform.FindChild("Text (3)").transform.GetComponent<Text>().text = "Max Level Achieved";
                UpgradePrefab.transform.FindChild("upgradeButton").gameObject.SetActive(false);
            }

            PopupOpen = true;
            SoundEffects.PlayOpenThing();
        }
    }

    /// <summary>
    /// If AddNumber adds and MultiplyBy multiplies, this is 10000 * fromlevel^5: level 1 costs
    /// 10000, level 2 costs 320000 and level 0 costs nothing.
    /// </summary>
    private IdleNumber goldCost(int fromlevel) {
        IdleNumber cost = new IdleNumber(0);
        cost.AddNumber(fromlevel);
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(500));
        cost.MultiplyBy(new IdleNumber(20));
        return cost;
    }

    public void ClickHelp() {
        MessageScript.ShowOKMessage("Upgrade the Builders' Hut to increase the number of construction projects that can be undertaken at one time.", -1);
    }

    private float buildTime(int level) {
        // Every level takes 600 seconds (10 minutes); level is not used.
        return 600;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
