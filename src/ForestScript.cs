/*
 * Runs the forest building, which is built and upgraded with gold and, while one hero is assigned,
 * produces food every 10 seconds and on taps; the food is spent on four abilities. Nearly all
 * state is static (Level, Food, ability timers, assigned hero, popup), so every instance and the
 * static helpers share it, and Start must run before Food or forestObject are used. Clicks open
 * either a construction confirmation or an upgrade popup whose texts and button colors come from
 * the cost and bonus formulas below. FinishBuilding then raises Level and redraws the building
 * through SetBuilding. Update counts down the two timed abilities and drives passive collection,
 * refreshing an open popup after each collection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ForestScript : MonoBehaviour {
    /// <summary>
    /// Building level; 0 means not yet built, which ClickBuild requires and which SetBuilding,
    /// ClickLevelPanel and collection in Update treat as inactive. Every cost and bonus formula
    /// below scales with it.
    /// </summary>
    public static int Level;
    /// <summary>
    /// Set when the upgrade popup opens and cleared by ClickUpgrade; Update only refreshes the
    /// popup while this is true and popupObject exists.
    /// </summary>
    public static bool PopupOpen = false;
    public static bool UnderConstruction = false;
    /// <summary>
    /// Food stock, created in Start; any use before Start runs would hit null.
    /// </summary>
    public static IdleNumber Food;
    private static Sprite foodSprite;
    private static GameObject forestObject;
    public static GameObject popupObject;
    /// <summary>
    /// Seconds left on the regeneration ability; counts down in Update and is treated as active
    /// while above zero.
    /// </summary>
    public static float abilityRegenLeft;
    /// <summary>
    /// Seconds left on the speed ability, handled the same way.
    /// </summary>
    public static float abilityStatsTimeLeft;
    /// <summary>
    /// Accumulates frame time toward the 10-second passive collection tick; unlike the fields above
    /// it belongs to each instance.
    /// </summary>
    private float timeSinceUpdate = 0f;

    /// <summary>
    /// The single hero producing food; null means no production, so Tap, CollectAmount and Update
    /// all depend on it.
    /// </summary>
    public static HeroObject assignedHero;

    /// <summary>
    /// Handles only the first construction at level 0; the gold check happens here, and the
    /// confirmation dialog gets the cost and build time of level 1.
    /// </summary>
    public void ClickBuild() {
        if (!UnderConstruction && Level == 0) {
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level + 1))) {
                YesNoScript.GetConstructionYesNo("forest", "Hunting Grounds", goldCost(Level + 1), buildTime(Level + 1));
            }
            else {
                MessageScript.ShowMessage("You do not have enough gold!", 1);
            }
        }
    }

    public void ClickLevelPanel() {
        if (!UnderConstruction && Level > 0) {
            // A fresh popup is built each time and stored in the shared popupObject, which
            // ClickActivate later closes before calling back in here to rebuild it with updated
            // values.
            popupObject = (GameObject)Instantiate(Resources.Load("ForestUpgradePrefab"));
            popupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            popupObject.transform.GetComponent<ForestUpgradeScript>().SetForestScript(this);
            popupObject.transform.FindChild("textLevel").transform.GetComponent<Text>().text = "Forest, Level " + Level;
            // Fills button states, production rate and food count before the fixed texts.
            SetPopupValues();

            // The cost and time shown are for the next level.
            popupObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Cost: " + goldCost(Level + 1).StringVersionC();
            popupObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = QuestScript.FormatTime(buildTime(Level + 1));

            popupObject.transform.FindChild("Image").transform.FindChild("textDescription").transform.GetComponent<Text>().text = "+" + regenBonus() + " Health regenerated per second, for 30 minutes.";
            popupObject.transform.FindChild("Image").transform.FindChild("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(1).StringVersionC() + " Food";

            popupObject.transform.FindChild("Image (1)").transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Sell food to gain " + prestigeBonus() + " Prestige.";
            popupObject.transform.FindChild("Image (1)").transform.FindChild("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(2).StringVersionC() + " Food";

            popupObject.transform.FindChild("Image (2)").transform.FindChild("textDescription").transform.GetComponent<Text>().text = "+" + statBonus() + " to Speed to all Heroes for 6 hours.";
            popupObject.transform.FindChild("Image (2)").transform.FindChild("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(3).StringVersionC() + " Food";

            popupObject.transform.FindChild("Image (3)").transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Immediately heal all Heroes for " + healBonus() + " health.";
            popupObject.transform.FindChild("Image (3)").transform.FindChild("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(4).StringVersionC() + " Food";

            PopupOpen = true;
            SoundEffects.PlayOpenThing();
        }
    }

    public void ClickActivate(int index) {
        // The affordability check covers every index before branching; an index outside 1 to 4
        // costs 0 and matches no branch below.
        if (ForestScript.Food.IsGreaterThanOrEqualTo(ForestScript.AbilityFoodCost(index))) {
            if (index == 1) {
                if (abilityRegenLeft <= 0) {
                    ForestScript.Food.SubtractNumber(ForestScript.AbilityFoodCost(index));
                    // 1800 seconds, the 30 minutes the description states.
                    abilityRegenLeft = 3600 / 2;
                    PlayerData.SetEffectImages();
                    // Closing and reopening the panel rebuilds all texts and button colors with
                    // the new timer and food count.
                    popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                    ClickLevelPanel();
                }
                else {
                    MessageScript.ShowMessage("This ability is already active.", 2);
                }
            }
            else if (index == 2) {
                // This ability has no timer, so it can be used again as soon as food allows.
                ForestScript.Food.SubtractNumber(ForestScript.AbilityFoodCost(index));
                PlayerData.AddPrestige(new IdleNumber(prestigeBonus()));
                popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                ClickLevelPanel();
            }

            if (index == 3) {
                if (abilityStatsTimeLeft <= 0) {
                    ForestScript.Food.SubtractNumber(ForestScript.AbilityFoodCost(index));
                    // 21600 seconds, matching the six hours shown.
                    abilityStatsTimeLeft = 3600 * 6;
                    PlayerData.SetEffectImages();
                    popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                    ClickLevelPanel();
                }
                else {
                    MessageScript.ShowMessage("This ability is already active.", 2);
                }
            }
            else if (index == 4) {
                // Dead heroes are skipped; the food is charged regardless.
                List<HeroObject> heroList = GuildHallScript.HeroList();
                foreach (HeroObject ho in heroList) {
                    if (ho.IsAlive()) {
                        ho.HealHero(new IdleNumber(healBonus()));
                    }
                }
                ForestScript.Food.SubtractNumber(ForestScript.AbilityFoodCost(index));
                popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                ClickLevelPanel();
            }
        }
        else {
            MessageScript.ShowMessage("You do not yet have enough food!", 2);
        }
    }

    /// <summary>
    /// Costs grow with the square of Level; at Level 2 they are 2000, 3400, 2000 and 300 food for
    /// indices 1 to 4, and any other index returns 0. At Level 0 every cost is 0.
    /// </summary>
    static IdleNumber AbilityFoodCost(int index) {
        if (index == 1) {
            IdleNumber cost = new IdleNumber(500);
            cost.MultiplyBy(Level);
            cost.MultiplyBy(Level);
            return cost;
        }
        else if (index == 2) {
            IdleNumber cost = new IdleNumber(85);
            cost.MultiplyBy(10);
            cost.MultiplyBy(Level);
            cost.MultiplyBy(Level);
            return cost;
        }
        else if (index == 3) {
            IdleNumber cost = new IdleNumber(500);
            cost.MultiplyBy(Level);
            cost.MultiplyBy(Level);
            return cost;
        }
        else if (index == 4) {
            IdleNumber cost = new IdleNumber(75);
            cost.MultiplyBy(Level);
            cost.MultiplyBy(Level);
            return cost;
        }
        else {
            return new IdleNumber(0);
        }
    }

    /// <summary>
    /// Refreshes the parts of the popup that change over time. A timed ability's button turns
    /// yellow and shows its remaining time while it runs, green when it is affordable, and white
    /// otherwise. Indices 2 and 4 have no timer and only switch between green and white.
    /// </summary>
    void SetPopupValues() {
        if (popupObject != null) {
            if (abilityRegenLeft > 0) {
                popupObject.transform.FindChild("Image").transform.FindChild("Button").transform.FindChild("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityRegenLeft) + " Left";
                popupObject.transform.FindChild("Image").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1, 1, 0, 1);
            }
            else {
                popupObject.transform.FindChild("Image").transform.FindChild("Button").transform.FindChild("Text").transform.GetComponent<Text>().text = "Activate";
                if (ForestScript.Food.IsGreaterThanOrEqualTo(ForestScript.AbilityFoodCost(1))) {
                    popupObject.transform.FindChild("Image").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(0, 1, 0, 1);
                }
                else {
                    popupObject.transform.FindChild("Image").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }
            }

            if (ForestScript.Food.IsGreaterThanOrEqualTo(ForestScript.AbilityFoodCost(2))) {
                popupObject.transform.FindChild("Image (1)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(0, 1, 0, 1);
            }
            else {
                popupObject.transform.FindChild("Image (1)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }

            if (abilityStatsTimeLeft > 0) {
                popupObject.transform.FindChild("Image (2)").transform.FindChild("Button").transform.FindChild("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityStatsTimeLeft) + " Left";
                popupObject.transform.FindChild("Image (2)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1, 1, 0, 1);
            }
            else {
                popupObject.transform.FindChild("Image (2)").transform.FindChild("Button").transform.FindChild("Text").transform.GetComponent<Text>().text = "Activate";
                if (ForestScript.Food.IsGreaterThanOrEqualTo(ForestScript.AbilityFoodCost(3))) {
                    popupObject.transform.FindChild("Image (2)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(0, 1, 0, 1);
                }
                else {
                    popupObject.transform.FindChild("Image (2)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }
            }

            if (ForestScript.Food.IsGreaterThanOrEqualTo(ForestScript.AbilityFoodCost(4))) {
                popupObject.transform.FindChild("Image (3)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(0, 1, 0, 1);
            }
            else {
                popupObject.transform.FindChild("Image (3)").transform.FindChild("Button").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }

            // Passive collection happens once per 10 seconds, so the per-collection amount is
            // divided by 10; for example, 20 per tick shows as 2/s.
            popupObject.transform.FindChild("textProductionRate").transform.GetComponent<Text>().text = "Current Production: " + (CollectAmount(false) / 10f) + "/s";
            popupObject.transform.FindChild("FoodImage").transform.FindChild("Text").transform.GetComponent<Text>().text = ForestScript.Food.StringVersionC();
        }
    }

    /// <summary>
    /// Updates the building on the map and does nothing at level 0. While under construction, the
    /// add-hero button is hidden and the level button is made fully transparent. Otherwise the
    /// level is shown and the add-hero button appears only when no hero is assigned.
    /// </summary>
    public static void SetBuilding() {
        if (Level > 0) {
            GameObject forestBuilding = GameObject.Find("forestImage").gameObject;
            if (forestBuilding.transform.FindChild("buttonUpgrade") != null) {
                forestBuilding.transform.FindChild("buttonUpgrade").gameObject.SetActive(false);
            }

            if (!ForestScript.UnderConstruction) {
                forestBuilding.transform.FindChild("levelPanel").transform.FindChild("levelButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                forestBuilding.transform.FindChild("levelPanel").transform.FindChild("levelButton").transform.FindChild("Text").transform.GetComponent<Text>().text = Level.ToString();
                if (assignedHero == null) {
                    forestBuilding.transform.FindChild("addHeroButton").gameObject.SetActive(true);
                }
                else {
                    forestBuilding.transform.FindChild("addHeroButton").gameObject.SetActive(false);
                }
            }
            else {
                forestBuilding.transform.FindChild("addHeroButton").gameObject.SetActive(false);
                forestBuilding.transform.FindChild("levelPanel").transform.FindChild("levelButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
        }

    }

    public void ClickHelp() {
        MessageScript.ShowOKMessage("Assign your heroes here to acquire food.  You can also TAP the forest to speed up this process.  Upgrade to increase the effect levels, as well as the resources accumuluated.", -1);
    }

    /// <summary>
    /// Seconds to build toLevel, equal to toLevel*7200 + 7200: level 1 takes 14400 (4 hours) and
    /// level 2 takes 21600.
    /// </summary>
    public static float buildTime(int toLevel) {
        return toLevel * 3600 / 2 * 4 + 3600 * 2;
    }

    /// <summary>
    /// toLevel / 4 is integer division, so the multiplier steps up by one every four levels: level
    /// 1 costs 100000, and level 4 costs 16*100000*2 = 3200000.
    /// </summary>
    public static IdleNumber goldCost(int toLevel) {
        double multiplier = 1 + (toLevel / 4);
        return new IdleNumber(toLevel * toLevel * 100000 * multiplier);
    }

    /// <summary>
    /// Unlike ClickBuild there is no level check. PopupOpen is cleared so Update stops refreshing
    /// the popup, which ForestUpgradeScript closes right after this call.
    /// </summary>
    public void ClickUpgrade() {
        if (!ForestScript.UnderConstruction) {
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level + 1))) {
                YesNoScript.GetConstructionYesNo("forest", "Hunting Grounds", goldCost(Level + 1), buildTime(Level + 1));
                PopupOpen = false;
            }
            else {
                MessageScript.ShowMessage("You do not have enough gold.", 1.5f);
            }
        }
    }

    /// <summary>
    /// Called when construction completes; raises Level, clears the construction flag and redraws
    /// the building.
    /// </summary>
    public static void FinishBuilding() {
        Level++;
        ForestScript.UnderConstruction = false;
        SetBuilding();
    }

    /// <summary>
    /// The selector flag is set before the prefab is created so that a second click cannot open
    /// another selector; forForest is set before Init runs.
    /// </summary>
    public void AddHeroClick() {
        if (assignedHero == null && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen && !HeroObject.popupOpen) {
            QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;

            GameObject go = (GameObject)Instantiate(Resources.Load("QuestHeroSelectorPrefab"));
            go.tag = "QuestHeroSelector";
            go.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            QuestHeroSelectorScript qhss = go.GetComponent<QuestHeroSelectorScript>();
            qhss.forForest = true;
            qhss.Init();
        }
    }

    /// <summary>
    /// Sends the hero home: it is parked far off-screen under the canvas with timeToTravel 3, the
    /// hunting animation is hidden, and the add-hero button is shown. Clearing assignedHero stops
    /// passive collection and makes Tap do nothing.
    /// </summary>
    public static void ReturnHero() {
        if (assignedHero != null) {
            assignedHero.timeToTravel = 3f;
            assignedHero.timeTravelledHome = 0;
            assignedHero.gameObject.transform.position = new Vector2(10000, 10000);
            assignedHero.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            assignedHero.setLocation("Travelling home...");
            GameObject.Find("forestImage").transform.FindChild("huntingAnimation").gameObject.SetActive(false);

            assignedHero = null;
            GameObject.Find("forestImage").transform.FindChild("addHeroButton").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Places the hero under the forest's heroPanel at its origin with the building's scale, shows
    /// the hunting animation instead of the add-hero button, and puts the hero's image on its
    /// bedroom panel at 0.45 alpha.
    /// </summary>
    public static void SetHero(HeroObject hero) {
        GameObject go = GameObject.Find("forestImage").gameObject;

        GameObject.Find("forestImage").transform.FindChild("addHeroButton").gameObject.SetActive(false);
        GameObject.Find("forestImage").transform.FindChild("huntingAnimation").gameObject.SetActive(true);

        assignedHero = hero;

        hero.setLocation("Hunting in the Forest");
        hero.transform.SetParent(go.transform.FindChild("heroPanel").transform, false);
        hero.transform.localScale = go.transform.localScale;

        hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
        hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
        hero.transform.localPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Adds one collection's food, truncated to int, and spawns a floating "+count" label at a
    /// random x from -600 to 99 that is destroyed after 1.5 seconds. Relies on forestObject having
    /// been set in Start.
    /// </summary>
    public static void CollectResource(bool tapping) {
        double rand = PlayerData.Rand.NextDouble();

        int count = (int)CollectAmount(tapping);
        Food.AddNumber(count);

        GameObject go = (GameObject)Instantiate(Resources.Load("ResourceAnimation"));
        RectTransform rect = go.GetComponent<RectTransform>();
        go.transform.SetParent(forestObject.transform, false);
        rect.transform.localPosition = new Vector2(-600 + PlayerData.Rand.Next(700), 160);
        go.transform.FindChild("Text").transform.GetComponent<Text>().text = "+" + count;

        // The sprite is loaded once and cached in the static field.
        if (foodSprite == null) {
            foodSprite = Resources.Load<Sprite>("Sprites/Food");
        }
        go.transform.FindChild("IngotImage").transform.GetComponent<Image>().sprite = foodSprite;

        Destroy(go, 1.5f);
    }

    public void Tap() {
        if (assignedHero != null) {
            CollectResource(true);
        }
    }

    /// <summary>
    /// The passive amount is speed/20*Level+10, at least 10; a tap gives speed/250*Level, at least
    /// 1; both are truncated to whole numbers. With speed 100 at level 2, passive gives 20 and a
    /// tap gives 0.8, raised to 1. Returns 0 when no hero is assigned.
    /// </summary>
    public static float CollectAmount(bool tapping) {
        if (assignedHero != null) {
            if (!tapping) {
                return (int)Mathf.Max((float)assignedHero.Speed().toDouble() / 20f * Level + 10f, 10f);
            }
            else {
                return (int)Mathf.Max((float)assignedHero.Speed().toDouble() / 250f * Level, 1f);
            }
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Integer division: level 3 gives 3+1 = 4.
    /// </summary>
    public static int regenBonus() {
        return Level + Level / 2;
    }

    /// <summary>
    /// Level 2 gives 5+20 = 25.
    /// </summary>
    public static int statBonus() {
        return 5 + Level * Level * 5;
    }

    /// <summary>
    /// Level 2 gives 20.
    /// </summary>
    public static int healBonus() {
        return Level * Level * 5;
    }

    /// <summary>
    /// Grows with the cube of Level: level 2 gives 800.
    /// </summary>
    public static int prestigeBonus() {
        return Level * Level * Level * 100;
    }

    void Start() {
        // Because Food is static, every Start resets it to zero.
        forestObject = this.gameObject;
        Food = new IdleNumber(0);
    }

    void Update() {
        // Timers and collection pause entirely while the skill game is active.
        if (!SkillScript.skillGameActive) {
            if (abilityRegenLeft > 0) {
                abilityRegenLeft -= Time.deltaTime;
                if (abilityRegenLeft <= 0) {
                    // Effect icons are refreshed once, on the frame the timer runs out.
                    PlayerData.SetEffectImages();
                }
            }

            if (abilityStatsTimeLeft > 0) {
                abilityStatsTimeLeft -= Time.deltaTime;
                if (abilityStatsTimeLeft <= 0) {
                    PlayerData.SetEffectImages();
                }
            }

            // Only need to update when you are doing something.
            if (Level > 0 && !UnderConstruction && assignedHero != null) {
                timeSinceUpdate += Time.deltaTime;
                if (timeSinceUpdate >= 10.0f) {
                    // Subtracting instead of zeroing keeps the leftover time, so ticks stay on a
                    // 10-second rhythm.
                    timeSinceUpdate -= 10.0f;
                    CollectResource(false);
                    if (PopupOpen && popupObject != null) {
                        SetPopupValues();
                    }
                }
            }
        }
    }
}
