/*
 * Builds and runs an achievements panel. clickTrophyButton instantiates the panel prefab and calls
 * setItems, which adds one row per achievement to its grid and keeps a running tally of earned
 * over possible trophies; Close destroys the panel. Quest achievements come in pairs: a first
 * stage lit at levels 20 to 100 and a second stage lit at 200 to 1k. Both stages share one
 * reward-ready flag per taken quest in PlayerData.rewardReady, while the Prestige and Skill Gems
 * rows read their own flags. ClaimAchievement runs from a row and reads the row's name to pick the
 * flag and reward table, then opens a treasure chest popup, clears the flag and hides the row's
 * button. A static exclamation animation marks pending rewards: AnimateExlam replaces it, and
 * ClaimAchievement removes it once no reward flag is left set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsScript : MonoBehaviour {

    /// <summary>
    /// Static, so it is one flag shared by all instances. clickTrophyButton sets it and Close
    /// clears it.
    /// </summary>
    public static bool isOpen = false;
    /// <summary>
    /// The single exclamation animation this class tracks, or null. AnimateExlam destroys the
    /// previous one before storing a new one, and ClaimAchievement destroys it when no reward flag
    /// remains set.
    /// </summary>
    public static GameObject exclamationAnimation;

    /// <summary>
    /// Possible trophies over all rows added to this instance. Each Add method adds 5 whether its
    /// row is revealed or masked, so after setItems it is 76 rows times 5, that is 380.
    /// </summary>
    private int rewardMax;
    /// <summary>
    /// Trophies earned, incremented once per threshold met while rows are built. With rewardMax it
    /// forms the textRewardTotal label, which is rewritten after every row, so the last write shows
    /// the full tally.
    /// </summary>
    private int rewardTotal;

    /// <summary>
    /// Any existing animation is destroyed first, so repeated calls leave only the newest one
    /// referenced. SetParent with false keeps the prefab's local position and scale under
    /// MainGameCanvas instead of its world position.
    /// </summary>
    public static void AnimateExlam() {
        if (AchievementsScript.exclamationAnimation != null) {
            Object.Destroy(exclamationAnimation);
        }
        // Resources.Load finds the prefab by name at runtime and returns an Object, which is cast
        // to GameObject so it can be parented below.
        AchievementsScript.exclamationAnimation = (GameObject)Instantiate(Resources.Load("AchievementAnimationPrefab"));
        AchievementsScript.exclamationAnimation.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
    }

    /// <summary>
    /// Adds every row in display order: the two non-quest rows first, then, for each quest name,
    /// its first-stage row directly followed by its second-stage row, because AddAchievement ends
    /// by calling AddSecondStageAchievement. Calling it twice on one instance would append a second
    /// set of rows and keep growing both counters.
    /// </summary>
    public void setItems() {

        AddNonQuestAchievement("Prestige");
        AddNonQuestAchievement("Skill Gems");

        // Each name must equal an entry of PlayerData.questsTaken for its row to be revealed. It
        // is also the key passed to QuestScript.highestLevel and
        // TavernQuestScript.enemyImageByQuest.
        AddAchievement("Paw Patrol");
        AddAchievement("Extermination");
        AddAchievement("Cleaning the Streets");
        AddAchievement("Zombie Nanny");
        AddAchievement("Easy Exorcism");

        AddAchievement("Pesky Squirrels");
        AddAchievement("Control the Litter");
        AddAchievement("Can't Bear to Watch");
        AddAchievement("Bandit Patrol");
        AddAchievement("The Cave Troll");

        AddAchievement("Driven Batty");
        AddAchievement("The Elusive Lake Monster");
        AddAchievement("Here, Fishy Fishy!");
        AddAchievement("A Barbaric Tradition");
        AddAchievement("Gonna' Hear Me Roar");

        AddAchievement("99 Problems, a Lich is One");
        AddAchievement("Fire in the Sky");
        AddAchievement("An Old Flame");
        AddAchievement("Sounds Fishy");
        AddAchievement("A Dire Situation");

        AddAchievement("Put Our Heads Together");
        AddAchievement("Let's Get Kraken");
        AddAchievement("A Barbaric Tradition, Pt. 2");
        AddAchievement("The Little Devil");
        AddAchievement("Gobs of Goblins");

        AddAchievement("Tweedle De, Tweedle Mon");
        AddAchievement("We've Been Trolled!");
        AddAchievement("Shivering Serpents");
        AddAchievement("Tainted Goats");
        AddAchievement("Cold Weather Feathers");

        AddAchievement("Hush Puppies");
        AddAchievement("Forward, March!");
        AddAchievement("Elephants Never Forget");
        AddAchievement("Birds of Prey");
        AddAchievement("Doom in the Dunes");

        AddAchievement("Welcome to the Machine");
        AddAchievement("Entomophobia");

    }

    /// <summary>
    /// Handles a reward claim for one row, identified only by the text of this object's textName
    /// child. Names are tested in order: exactly "Prestige", then any name containing "Skill Gems",
    /// then the taken quests. Each branch raises POPUP_OPEN, instantiates the chest popup, picks a
    /// reward, parents the popup to MainGameCanvas and clears the matching ready flag.
    /// </summary>
    public void ClaimAchievement() {
        // FindChild searches direct children by name, so textName and rewardButton must sit
        // directly under this object.
        string name = gameObject.transform.FindChild("textName").transform.GetComponent<Text>().text;
        if (name == "Prestige") {
            TreasureChestScript.POPUP_OPEN = true;
            GameObject popup = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
            // Thresholds are tested from the top down and the first match wins. A prestige of
            // 2,500,000 fails the 1e12, 1e9 and 1e7 tests and gets a Gold Trophy; anything below
            // 100,000 falls through to a Gold Charm.
            double prestige = PlayerData.Prestige.toDouble();
            if (prestige>=1000000000000.0) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Crown");
            } else if (prestige >= 1000000000.0) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Crown");
            } else if (prestige >= 10000000.0) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Golden Artifact");
            } else if (prestige >= 100000.0) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Gold Trophy");
            } else {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Gold Charm");
            }
            // Parenting with false keeps the popup's prefab-local layout under the canvas.
            popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            // Clearing the flag before the alert scan below lets that scan drop the exclamation if
            // nothing else is pending.
            PlayerData.prestigeRewardReady = false;
        }
        else if (name.Contains("Skill Gems")) {
            TreasureChestScript.POPUP_OPEN = true;
            GameObject popup = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
            // The lifetime gem count picks the tier the same top-down way. 45 gems fails the 1000,
            // 300 and 70 tests and gets a Gold Trophy; fewer than 30 gets a Boost Charm.
            double gems = PlayerData.gemsCollectedLifetime;
            if (gems >= 1000) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Crown");
            } else if (gems >= 300) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Crown");
            } else if (gems >= 70) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Golden Artifact");
            } else if (gems >= 30) {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Gold Trophy");
            } else {
                popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Boost Charm");
            }
            popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            // Only gemRewardReady is cleared here; the prestige and quest flags are left as they
            // were.
            PlayerData.gemRewardReady = false;
        }
        else {
            // Index i ties the two lists together: the flag for questsTaken[i] is rewardReady[i].
            // The loop stops at the first quest that equals either the row name or the row name
            // without its last three characters.
            for (var i = 0; i < PlayerData.questsTaken.Count; i++) {
                // An exact match means a first-stage row. Its tier comes from highestLevel
                // directly, without the minus one used when the row was built.
                if (PlayerData.questsTaken[i] == name) {
                    TreasureChestScript.POPUP_OPEN = true;
                    GameObject popup = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
                    // Integer division turns the highest level into a tier. For example, 100 / 20
                    // = 5, 85 / 20 = 4, and 39 / 20 = 1. Tier 5 and above take the top reward;
                    // anything below 40 falls into the final else branch.
                    int tier = (QuestScript.highestLevel(name) / 20);
                    // Another example: a highestLevel of 67 gives 67 / 20 = 3, so the loot call
                    // with 7 and 10 is used.
                    if (tier >= 5) {
                        // NextDouble returns a value in [0, 1), so about one claim in three at
                        // this tier yields a Golden Artifact and the rest roll loot through
                        // SetLoot.
                        if (PlayerData.Rand.NextDouble()<.33) {
                            popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Golden Artifact");
                        } else {
                            // The first two SetLoot arguments rise with the tier, from 4 and 6 at
                            // tier 2 to 14 and 17 here. The last three arguments are the same in
                            // every SetLoot call in this class.
                            popup.transform.GetComponent<TreasureChestScript>().SetLoot(14, 17, 1.0f, string.Empty, false);
                        }
                    } else if (tier == 4) {
                        popup.transform.GetComponent<TreasureChestScript>().SetLoot(11, 13, 1.0f, string.Empty, false);
                    } else if (tier == 3) {
                        popup.transform.GetComponent<TreasureChestScript>().SetLoot(7, 10, 1.0f, string.Empty, false);
                    } else if (tier == 2) {
                        if (PlayerData.Rand.NextDouble()<.33) {
                            popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Gold Trophy");
                        } else {
                            popup.transform.GetComponent<TreasureChestScript>().SetLoot(4, 6, 1.0f, string.Empty, false);
                        }
                    } else {
                        // One roll picks among five charms in bands 0.2 wide, each about one
                        // chance in five. A roll of 0.53 fails the 0.2 and 0.4 tests and lands on
                        // Brute Charm. The float literals are widened to double for the
                        // comparison.
                        double randRoll = PlayerData.Rand.NextDouble();
                        if (randRoll < .2f) {
                            popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Gold Charm");
                        } else if (randRoll < .4f) {
                            popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Quicksilver Charm");
                        } else if (randRoll < .6f) {
                            popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Brute Charm");
                        } else if (randRoll < .8f) {
                            popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Wisdom Charm");
                        } else {
                            popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Prestige Charm");
                        }
                    }
                    popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                    PlayerData.rewardReady[i] = false;
                    // Leaving the loop here means one claim clears at most one quest flag, and the
                    // suffix test below is skipped for this i.
                    break;
                }
                // This strips the " II" suffix added in AddSecondStageAchievement, so that "Paw
                // Patrol II" matches the taken quest "Paw Patrol".
                if (name.Substring(0, name.Length - 3) == PlayerData.questsTaken[i]) {
                    TreasureChestScript.POPUP_OPEN = true;
                    GameObject popup = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
                    // Second-stage tiers are 200 levels wide. For example, 1000 / 200 = 5 and 650
                    // / 200 = 3; tier 5 and above take the top reward. Both stages clear the same
                    // rewardReady[i] flag.
                    int tier = (QuestScript.highestLevel(name.Substring(0, name.Length - 3)) / 200);
                    // The second-stage table: tier 5 and above loot with 80 and 100, tier 4 loot
                    // with 50 and 60, tier 3 a Crown, tier 2 a Time Charm, and a highestLevel
                    // under 400 a Boost Charm. For example, 450 / 200 = 2 gives a Time Charm.
                    if (tier >= 5) {
                        popup.transform.GetComponent<TreasureChestScript>().SetLoot(80, 100, 1.0f, string.Empty, false);
                    } else if (tier == 4) {
                        popup.transform.GetComponent<TreasureChestScript>().SetLoot(50, 60, 1.0f, string.Empty, false);
                    } else if (tier == 3) {
                        popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Crown");
                    } else if (tier == 2) {
                        popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Time Charm");
                    } else {
                        popup.transform.GetComponent<TreasureChestScript>().SetStaticItem("Boost Charm");
                    }
                    popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                    PlayerData.rewardReady[i] = false;
                    break;
                }
            }
        }
        // Runs after every branch, including when no quest matched, so the pressed button is
        // disabled, made fully transparent and emptied of text.
        gameObject.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = false;
        gameObject.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        gameObject.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = string.Empty;

        // Scans every reward flag after the one just cleared. Any quest flag still set, or the
        // prestige or gem flag, keeps the exclamation; for example, claiming the last set quest
        // flag while gemRewardReady is true leaves the animation in place.
        bool hasAlert = false;
        foreach (bool n in PlayerData.rewardReady) {
            if (n) {
                hasAlert = true;
            }
        }
        if (PlayerData.prestigeRewardReady || PlayerData.gemRewardReady) {
            hasAlert = true;
        }

        // The null test skips Destroy when no animation was created or it has already been
        // removed.
        if (!hasAlert && AchievementsScript.exclamationAnimation != null) {
            Object.Destroy(exclamationAnimation);
        }
    }

    /// <summary>
    /// Builds the second-stage row for a quest. The row is revealed only when the quest is taken
    /// and its level, highestLevel minus one, is at least 100; otherwise it gets the same masked "?
    /// ? ?" form as an unrevealed first-stage row. Trophies light at 200, 400, 600, 800 and 1000,
    /// ten times the first-stage thresholds.
    /// </summary>
    private void AddSecondStageAchievement(string questName) {
        GameObject newItem = (GameObject)Instantiate(Resources.Load("AchievementItemPrefab"));
        // Subtracting one means a highestLevel of 101 gives level 100, the lowest value that
        // reveals this row.
        int level = QuestScript.highestLevel(questName) - 1;
        if (PlayerData.questsTaken.Contains(questName) && level >= 100) {
            newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().text = "200";
            newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().text = "400";
            newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().text = "600";
            newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().text = "800";
            newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().text = "1k";
            // The three-character " II" suffix is exactly what ClaimAchievement removes with
            // Substring(0, Length - 3) to find the quest again.
            newItem.transform.FindChild("textName").transform.GetComponent<Text>().text = questName + " II";
            // The threshold tests are separate ifs, not else-if. Each threshold met lights its
            // trophy, overwrites the description and count, and adds one to rewardTotal, so the
            // highest one met decides the text. For example, level 650 lights three trophies,
            // shows "Complete level 800 to unlock." and "3 / 5", and adds 3.
            if (level >= 200) {
                newItem.transform.FindChild("levelOne").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 400 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "1 / 5";
                rewardTotal++;
            } else {
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 200 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "0 / 5";
            }
            if (level >= 400) {
                newItem.transform.FindChild("levelTwo").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 600 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "2 / 5";
                rewardTotal++;
            }
            if (level >= 600) {
                newItem.transform.FindChild("levelThree").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 800 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "3 / 5";
                rewardTotal++;
            }
            if (level >= 800) {
                newItem.transform.FindChild("levelFour").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 1k to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "4 / 5";
                rewardTotal++;
            }
            if (level >= 1000) {
                newItem.transform.FindChild("levelFive").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "All achievements unlocked!";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "5 / 5";
                rewardTotal++;
            }
            // Revealed quest rows take their icon from TavernQuestScript.enemyImageByQuest; masked
            // rows load the questionMark sprite instead.
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().sprite = TavernQuestScript.enemyImageByQuest(questName);
            bool hasAlert = false;
            for (int i = 0; i < PlayerData.questsTaken.Count; i++) {
                // The Count check guards against rewardReady being shorter than questsTaken. In
                // that case the button simply stays hidden. The shared flag is shown here only at
                // 199 or more, where the first-stage row no longer shows it.
                if ((questName == PlayerData.questsTaken[i]) && (PlayerData.rewardReady.Count > i && PlayerData.rewardReady[i]) && (level>=199)) {
                    newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = true;
                    newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, .75f);
                    newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = "Claim Reward!";
                    hasAlert = true;
                }
            }
            // Whichever branch runs, the button's enabled state, color and text are set, so the
            // prefab's own button state is always overwritten.
            if (!hasAlert) {
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = false;
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = string.Empty;
            }
        } else {
            // Masked row for a quest not taken, or taken but below level 100. The name is hidden,
            // the trophy labels are made transparent, the icon is a 40 percent opaque question
            // mark, and the button is hidden. It still adds 5 to rewardMax below.
            newItem.transform.FindChild("textName").transform.GetComponent<Text>().text = "? ? ?";
            newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = string.Empty;
            newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "0 / 5";
            newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("questionMark");
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, .4f);
            newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = false;
            newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = string.Empty;
        }
        newItem.transform.SetParent(gameObject.transform.FindChild("GridPanel").transform.FindChild("Grid").transform, false);
        // Every row adds 5 to the possible total whether revealed or masked, so the denominator
        // does not depend on progress.
        rewardMax += 5;
        gameObject.transform.FindChild("textRewardTotal").transform.GetComponent<Text>().text = rewardTotal + " / " + rewardMax;
    }

    /// <summary>
    /// Builds the first-stage row for a quest, revealed only when the name is in
    /// PlayerData.questsTaken, with trophies at levels 20, 40, 60, 80 and 100. It places the row
    /// and updates the tally before adding the second-stage row.
    /// </summary>
    private void AddAchievement(string questName) {
        GameObject newItem = (GameObject)Instantiate(Resources.Load("AchievementItemPrefab"));
        if (PlayerData.questsTaken.Contains(questName)) {
            newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().text = "20";
            newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().text = "40";
            newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().text = "60";
            newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().text = "80";
            newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().text = "100";
            newItem.transform.FindChild("textName").transform.GetComponent<Text>().text = questName;
            // A highestLevel of 20 gives level 19 and lights nothing, while 21 gives 20 and lights
            // the first trophy.
            int level = QuestScript.highestLevel(questName) - 1;
            // Example: level 45 passes only the 20 and 40 tests. Two trophies light, the
            // description reads "Complete level 60 to unlock.", the count reads "2 / 5", and
            // rewardTotal grows by 2.
            if (level >= 20) {
                newItem.transform.FindChild("levelOne").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 40 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "1 / 5";
                rewardTotal++;
            } else {
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 20 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "0 / 5";
            }
            if (level >= 40) {
                newItem.transform.FindChild("levelTwo").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 60 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "2 / 5";
                rewardTotal++;
            }
            if (level >= 60) {
                newItem.transform.FindChild("levelThree").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 80 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "3 / 5";
                rewardTotal++;
            }
            if (level >= 80) {
                newItem.transform.FindChild("levelFour").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Complete level 100 to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "4 / 5";
                rewardTotal++;
            }
            if (level >= 100) {
                newItem.transform.FindChild("levelFive").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "All achievements unlocked!";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "5 / 5";
                rewardTotal++;
            }
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().sprite = TavernQuestScript.enemyImageByQuest(questName);
            bool hasAlert = false;
            for (int i = 0; i < PlayerData.questsTaken.Count; i++) {
                // The test for a level below 199 is the complement of the second-stage test for
                // 199 or more, so a set flag shows its button on exactly one of the quest's two
                // rows. At a highestLevel of 199 the level is 198 and the first-stage row shows
                // it; at 200 the level is 199 and the second-stage row does.
                if ((PlayerData.questsTaken[i] == questName) && (PlayerData.rewardReady.Count > i && PlayerData.rewardReady[i]) && (level<199)) {
                    newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = true;
                    newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, .75f);
                    newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = "Claim Reward!";
                    hasAlert = true;
                }
            }
            if (!hasAlert) {
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = false;
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = string.Empty;
            }
        } else {
            newItem.transform.FindChild("textName").transform.GetComponent<Text>().text = "? ? ?";
            newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = string.Empty;
            newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "0 / 5";
            newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("questionMark");
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, .4f);
            newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = false;
            newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = string.Empty;
        }
        // This row is placed in GridPanel/Grid before the second-stage row is created, which keeps
        // the two stages next to each other in child order.
        newItem.transform.SetParent(gameObject.transform.FindChild("GridPanel").transform.FindChild("Grid").transform, false);
        rewardMax += 5;
        gameObject.transform.FindChild("textRewardTotal").transform.GetComponent<Text>().text = rewardTotal+ " / " + rewardMax;

        // The same quest's second-stage row.
        AddSecondStageAchievement(questName);

    }

    /// <summary>
    /// Builds the Prestige or Skill Gems row. Neither has a masked form, and each claim button
    /// follows its own flag in PlayerData rather than rewardReady. Any other name still adds a row
    /// with the prefab's default contents and 5 to rewardMax.
    /// </summary>
    private void AddNonQuestAchievement(string name) {
        GameObject newItem = (GameObject)Instantiate(Resources.Load("AchievementItemPrefab"));
        if (name == "Prestige") {
            newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().text = "5k";
            newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().text = "100k";
            newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().text = "10m";
            newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().text = "1b";
            newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().text = "1t";
            newItem.transform.FindChild("textName").transform.GetComponent<Text>().text = name;
            double prestige = PlayerData.Prestige.toDouble();
            if (prestige >= 5000) {
                newItem.transform.FindChild("levelOne").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 100k Prestige to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "1 / 5";
                rewardTotal++;
            } else {
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 5k Prestige to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "0 / 5";
            }
            if (prestige >= 100000) {
                newItem.transform.FindChild("levelTwo").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 10m Prestige to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "2 / 5";
                rewardTotal++;
            }
            if (prestige >= 10000000) {
                newItem.transform.FindChild("levelThree").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 1b Prestige to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "3 / 5";
                rewardTotal++;
            }
            if (prestige >= 1000000000) {
                newItem.transform.FindChild("levelFour").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 1t Prestige to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "4 / 5";
                rewardTotal++;
            }
            if (prestige >= 1000000000000) {
                newItem.transform.FindChild("levelFive").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "All achievements unlocked!";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "5 / 5";
                rewardTotal++;
            }
            // Non-quest rows load their icon by a fixed resource name instead of through
            // TavernQuestScript.
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Prestige");
            bool hasAlert = false;
            // The button depends only on prestigeRewardReady, not on the current prestige value.
            if (PlayerData.prestigeRewardReady) {
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = true;
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, .75f);
                newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = "Claim Reward!";
                hasAlert = true;
            }
            if (!hasAlert) {
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = false;
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = string.Empty;
            }
        }
        else if (name.Contains("Skill Gems")) {
            newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().text = "10";
            newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().text = "30";
            newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().text = "70";
            newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().text = "300";
            newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().text = "1k";
            // The row name carries the lifetime count, as in "Skill Gems (42)", so
            // ClaimAchievement matches this row with Contains rather than equality.
            newItem.transform.FindChild("textName").transform.GetComponent<Text>().text = "Skill Gems (" + PlayerData.gemsCollectedLifetime + ")";
            double gems = PlayerData.gemsCollectedLifetime;
            // The thresholds 10, 30, 70, 300 and 1000 match the labels; for example, 42 gems
            // lights two trophies and asks for 70 next.
            if (gems >= 10) {
                newItem.transform.FindChild("levelOne").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelOne").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 30 Skill Game gems to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "1 / 5";
                rewardTotal++;
            } else {
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 10 Skill Game gems to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "0 / 5";
            }
            if (gems >= 30) {
                newItem.transform.FindChild("levelTwo").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelTwo").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 70 Skill Game gems to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "2 / 5";
                rewardTotal++;
            }
            if (gems >= 70) {
                newItem.transform.FindChild("levelThree").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelThree").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 300 Skill Game gems to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "3 / 5";
                rewardTotal++;
            }
            if (gems >= 300) {
                newItem.transform.FindChild("levelFour").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFour").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "Earn 1k Skill Game gems to unlock.";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "4 / 5";
                rewardTotal++;
            }
            if (gems >= 1000) {
                newItem.transform.FindChild("levelFive").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("levelFive").transform.FindChild("textCount").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                newItem.transform.FindChild("textDescription").transform.GetComponent<Text>().text = "All achievements unlocked!";
                newItem.transform.FindChild("textTrophyCount").transform.GetComponent<Text>().text = "5 / 5";
                rewardTotal++;
            }
            newItem.transform.FindChild("achivementImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Gems");
            bool hasAlert = false;
            if (PlayerData.gemRewardReady) {
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = true;
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, .75f);
                newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = "Claim Reward!";
                hasAlert = true;
            }
            if (!hasAlert) {
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Button>().enabled = false;
                newItem.transform.FindChild("rewardButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                newItem.transform.FindChild("rewardButton").FindChild("Text").transform.GetComponent<Text>().text = string.Empty;
            }
        }
        newItem.transform.SetParent(gameObject.transform.FindChild("GridPanel").transform.FindChild("Grid").transform, false);
        rewardMax += 5;
        gameObject.transform.FindChild("textRewardTotal").transform.GetComponent<Text>().text = rewardTotal + " / " + rewardMax;
    }

    /// <summary>
    /// Opens a new panel. The prefab's own AchievementsScript fills the grid through setItems
    /// before the panel is parented to MainGameCanvas. The ScrollRect's vertical position is set to
    /// 1, which is the top. isOpen is raised before the open sound plays. Each call builds a new
    /// instance, so rewardMax and rewardTotal start from zero every time.
    /// </summary>
    public void clickTrophyButton() {
        GameObject obj = (GameObject)Instantiate(Resources.Load("AchievementsPrefab"));
        obj.transform.GetComponent<AchievementsScript>().setItems();
        obj.transform.FindChild("GridPanel").transform.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
        obj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        AchievementsScript.isOpen = true;
        SoundEffects.PlayOpenThing();
    }

    /// <summary>
    /// Clears the shared flag and destroys only the object this script is on. For a panel built by
    /// clickTrophyButton, that also removes the rows parented beneath it.
    /// </summary>
    public void Close() {
        AchievementsScript.isOpen = false;
        Object.Destroy(gameObject);
    }
    
}
