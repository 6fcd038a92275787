/*
 * Shows a tavern popup with its level, boss progress and the next step, and handles that popup's
 * buttons. Start branches on tavernIndex (1 or 2), first hides every action widget and then
 * reveals one state: collect a reward, pay gold to upgrade, lacking prestige, accept a boss quest,
 * or waiting while a boss quest runs. UpgradeClick works in two stages on the static
 * rewardReceived flag: the first press opens a reward chest, and later presses pass gold cost and
 * build time to a yes/no construction prompt. UpgradeTavern is the static step that raises the
 * level afterwards. The static flags are shared with other scripts; CloseClick, a successful quest
 * accept and the upgrade path clear PopupOpen before destroying the popup object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TavernUpgradeScript : MonoBehaviour {

    /// <summary>
    /// Cleared by the closing paths in this class just before the popup object is destroyed.
    /// </summary>
    public static bool PopupOpen;
    /// <summary>
    /// Cleared by UpgradeTavern when tavern 1 gains a level.
    /// </summary>
    public static bool UnderConstruction;
    public static bool Tavern2UnderConstruction;
    /// <summary>
    /// Caps tavern 1 upgrades in UpgradeClick and feeds the fully-upgraded check in Start; tavern 2
    /// uses the literal 5 in those places instead.
    /// </summary>
    public static int maxLevel = 8;
    /// <summary>
    /// Static, so it is shared by every popup instance. While false, the upgrade button acts as
    /// "Collect Reward!". This class only ever sets it to true, after the chest opens.
    /// </summary>
    public static bool rewardReceived;
    /// <summary>
    /// 1 selects the first tavern. UpgradeClick and acceptQuestClick treat any other value as the
    /// second tavern, while Start fills the view only for 1 or 2.
    /// </summary>
    public int tavernIndex;

    /// <summary>
    /// Applies a finished upgrade by raising the chosen tavern's level by one and clearing its
    /// construction flag. Tavern 1 clears this class's flag; tavern 2 clears TavernScript's flag
    /// and refreshes through SetTavern2. Any other index changes no level, but the sign is still
    /// refreshed.
    /// </summary>
    public static void UpgradeTavern(int tavernindex) {
        if (tavernindex == 1) {
            PlayerData.TavernLevel += 1;
            UnderConstruction = false;
        }
        else if (tavernindex == 2) {
            PlayerData.tavern2Level += 1;
            TavernScript.Tavern2UnderConstruction = false;
            TavernScript.SetTavern2();
        }
        TavernScript.SetSign();
    }

    /// <summary>
    /// Only shows a fixed explanation; it leaves the popup open and touches no state.
    /// </summary>
    public void HelpClick() {
        MessageScript.ShowOKMessage("This is your tavern, where the most important action happens in Idle Combat.  Earn the prestige to undertake boss quests, defeat the bosses, then upgrade in order to advance the story, quest tiers and starting hero levels.", -1);
    }

    /// <summary>
    /// With rewardReceived false, the press opens the reward chest. With it true, the press starts
    /// an upgrade. Gold is only compared here and not subtracted; the yes/no prompt receives the
    /// cost.
    /// </summary>
    public void UpgradeClick() {
        if (rewardReceived) {
            // Cost is priced from the current level, and build time from the level being built.
            // For example, level 3 asks goldCost(3,1) = 3·3⁴·200 = 48,600 and buildTime(4) =
            // 14400.
            if (tavernIndex == 1 && PlayerData.TavernLevel < maxLevel) {
                if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(PlayerData.TavernLevel, 1))) {
                    YesNoScript.GetConstructionYesNo("tavern", "Tavern", goldCost(PlayerData.TavernLevel, 1),	buildTime(PlayerData.TavernLevel+1));
                    // The popup closes before the confirmation prompt appears, so cancelling that
                    // prompt does not bring the popup back.
                    PopupOpen = false;
                    Destroy(this.gameObject);
                }
                else {
                    MessageScript.ShowMessage("You need to earn some more gold, first!", 1.5f);
                }
            }
            else if (tavernIndex != 1 && PlayerData.tavern2Level < 5) {
                if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(PlayerData.tavern2Level, 2))) {
                    YesNoScript.GetConstructionYesNo("Tavern 2", "Tavern", goldCost(PlayerData.tavern2Level, 2), buildTime(PlayerData.tavern2Level + 6));
                    PopupOpen = false;
                    Destroy(this.gameObject);
                }
                else {
                    MessageScript.ShowMessage("You need to earn some more gold, first!", 1.5f);
                }
            }
        }
        else {
            // The chest item depends on the last boss beaten. Bosses 1 to 6 each map to a named
            // item, and every other value, 0 and 7 or more included, gives "Golden Artifact".
            TreasureChestScript.POPUP_OPEN = true;
            GameObject go = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
            if (TavernScript.BossLevelBeaten == 1) {
                go.transform.GetComponent<TreasureChestScript>().SetStaticItem("Gold Charm");
            }
            else if (TavernScript.BossLevelBeaten == 2) {
                go.transform.GetComponent<TreasureChestScript>().SetStaticItem("Time Charm");
            }
            else if (TavernScript.BossLevelBeaten == 3) {
                go.transform.GetComponent<TreasureChestScript>().SetStaticItem("Prestige Charm");
            }
            else if (TavernScript.BossLevelBeaten == 4) {
                go.transform.GetComponent<TreasureChestScript>().SetStaticItem("Gold Trophy");
            }
            else if (TavernScript.BossLevelBeaten == 5) {
                go.transform.GetComponent<TreasureChestScript>().SetStaticItem("Brute Charm");
            }
            else if (TavernScript.BossLevelBeaten == 6) {
                go.transform.GetComponent<TreasureChestScript>().SetStaticItem("Wisdom Charm");
            }
			else {
				go.transform.GetComponent<TreasureChestScript>().SetStaticItem("Golden Artifact");
			}
			TavernScript.StopAnimation();
            // Passing false for worldPositionStays keeps the prefab's local layout under the
            // canvas instead of preserving its world position.
            go.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            // Flipping the flag here makes the next popup offer the paid upgrade instead of
            // another reward. This path destroys the popup without touching PopupOpen.
            rewardReceived = true;
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Builds a boss quest for the next unbeaten boss of this tavern (bosses beaten + 1) and tries
    /// to add it to the player's quests. Any tavernIndex other than 1 reads the second tavern's
    /// counter.
    /// </summary>
    public void acceptQuestClick() {
        GameObject go = (GameObject)Instantiate(Resources.Load("QuestPrefab"));
        QuestScript questScript = go.GetComponent<QuestScript>();
        if (tavernIndex == 1) {
            questScript.BuildBossQuest(TavernScript.BossLevelBeaten+1, tavernIndex);
        }
        else {
            questScript.BuildBossQuest(TavernScript.BossLevelBeaten2 + 1, tavernIndex);
        }
        // A false result is handled as having no free quest slot. The freshly built quest object
        // is then destroyed so it does not linger, and the popup stays open.
        if (PlayerData.AddQuest(go)) {
            TavernScript.StopAnimation();
            PopupOpen = false;
            MessageScript.ShowOKMessage("You've undertaken a Boss Quest!\nWARNING: Boss Quests must be completed while active.  Only travel will process while away.  Wish your Hero good luck!", -1);
            Destroy(this.gameObject);
        }
        else {
            Destroy(go);
            MessageScript.ShowMessage("You have no available quests slots.  You must first abandon one prior to accepting this quest!", 1.5f);
        }
    }

    /// <summary>
    /// Plain dismiss that clears the shared open flag and removes the popup.
    /// </summary>
    public void CloseClick() {
        PopupOpen = false;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Computes fromlevel · b⁴ · 200, where b is fromlevel for tavern 1 and fromlevel+5 for tavern
    /// 2. It multiplies once more by b/2 (integer division) above level 5, and again above level 6.
    /// Tavern 1 level 2 gives 2·16·200 = 6,400. Level 6 gives 6·1296·200·3 = 4,665,600. Level 7
    /// gives 7·2401·200·3·3 = 30,252,600. Tavern 2 level 1 gives 1·6⁴·200 = 259,200. Level 0 gives
    /// 0.
    /// </summary>
    private IdleNumber goldCost(int fromlevel, int tavernNumber) {
        int bumpBy = fromlevel;
        IdleNumber cost = new IdleNumber(0);
        // The leading factor uses the unshifted level even for tavern 2. Only the four repeated
        // factors use bumpBy.
        cost.AddNumber(fromlevel);
        if (tavernNumber == 2) {
            bumpBy += 5;
        }
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(200));
        if (fromlevel > 5) {
            cost.MultiplyBy(bumpBy/2);
        }
        if (fromlevel > 6) {
            cost.MultiplyBy(bumpBy / 2);
        }
        return cost;
    }

    /// <summary>
    /// Computes fromlevel · b⁴ · 250 + 350 + b·100, with b shifted by 5 for tavern 2. Start calls
    /// it with bosses beaten, so it prices the next boss quest. Tavern 1 with 0 bosses gives 350,
    /// with 1 boss gives 250+350+100 = 700, and with 2 bosses gives 8,000+350+200 = 8,550. Tavern 2
    /// with 0 bosses gives 0+350+500 = 850.
    /// </summary>
    public static IdleNumber prestigeCost(int fromlevel, int tavernNumber) {
        int bumpBy = fromlevel;
        IdleNumber cost = new IdleNumber(0);
        cost.AddNumber(bumpBy);
        if (tavernNumber==2) {
            bumpBy += 5;
        }
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(bumpBy));
        cost.MultiplyBy(new IdleNumber(250));
        cost.AddNumber(350);
        cost.AddNumber(bumpBy*100);
        return cost;
    }

	/// <summary>
	/// Maps the level being built to a duration. The TESTING flag overrides everything with 60.
	/// Levels 2 to 8 come from the table, anything above 8 gets 129600, and 1 or below falls
	/// through to 45.
	/// </summary>
	private float buildTime(int level) {
		if (PlayerData.TESTING) {
			return 60f;
		}
        if (level == 2) {
            return 600f;
        }
        else if (level == 3) {
            return 3600f;
        }
        else if (level == 4) {
            return 14400f;
        }
        else if (level == 5) {
            return 43200f;
        }
        else if (level == 6) {
            return 64800f;
        }
        else if (level == 7) {
            return 86400f;
        }
        else if (level == 8) {
            return 86400f;
        }
        else if (level > 8) {
            return 129600f;
        }
		return 45f;
	}

    /// <summary>
    /// Fills the popup once when it appears. Each tavern branch sets the labels, colours the boss
    /// badges, hides all action widgets, and then re-shows only those for the current state.
    /// </summary>
    void Start() {
        if (tavernIndex == 1) {
            this.gameObject.transform.FindChild("textTavernLevel").transform.GetComponent<Text>().text = "Tavern, Level " + PlayerData.TavernLevel;
            // Hero cap is L + L/2 + L/3 + L/4 + L/5 with integer division. For example, L=5 gives
            // 5+2+1+1+1 = 10 and L=8 gives 8+4+2+2+1 = 17.
            this.gameObject.transform.FindChild("textHeroLevel").transform.GetComponent<Text>().text = "Max. Tavern Hero Level: " + (PlayerData.TavernLevel + (PlayerData.TavernLevel / 2) + (PlayerData.TavernLevel / 3) + (PlayerData.TavernLevel / 4) + (PlayerData.TavernLevel / 5));
            this.gameObject.transform.FindChild("textQuestLevel").transform.GetComponent<Text>().text = "Max. Quest Tier: " + PlayerData.TavernLevel;
            // Beaten bosses get a grey badge with a visible check and a hidden question mark. The
            // prefab must contain children boss1 to boss8.
            for (int i = 1; i <= TavernScript.BossLevelBeaten; i++) {
                GameObject badge = this.gameObject.transform.FindChild("boss" + (i)).gameObject;
                badge.transform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1.0f);
                badge.transform.FindChild("checkImage").transform.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 0.75f);
                badge.transform.FindChild("questionMarkImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);
            }
            // The next boss is drawn full white with no check. With all 8 beaten this step is
            // skipped, and the loop below starts at 10, so it draws nothing.
            if (TavernScript.BossLevelBeaten < 8) {
                GameObject badgeCurrent = this.gameObject.transform.FindChild("boss" + (TavernScript.BossLevelBeaten + 1)).gameObject;
                badgeCurrent.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                badgeCurrent.transform.FindChild("checkImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);
            }
            for (int i = TavernScript.BossLevelBeaten + 2; i <= 8; i++) {
                GameObject badge = this.gameObject.transform.FindChild("boss" + (i)).gameObject;
                badge.transform.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.75f);
                badge.transform.FindChild("checkImage").transform.GetComponent<Image>().color = new Color(0f, 0, 0, 0.0f);
                badge.transform.FindChild("questionMarkImage").transform.GetComponent<Image>().color = new Color(0.66f, 0.66f, 0.66f, 0.5f);
            }
            // Everything is hidden first by zero alpha and disabled buttons. The branches below
            // then re-show exactly the widgets for one state.
            gameObject.transform.FindChild("PrestigeImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Button>().enabled = false;
            gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("acceptQuestButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Button>().enabled = false;
            gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            // Scans every quest, not just this tavern's. Any quest with bossLevel above 0 puts
            // this popup into the waiting state.
            bool bossQuestActive = false;
            List<GameObject> questList = QuestScript.QuestList();
            foreach (GameObject q in questList) {
                QuestScript qs = q.transform.GetComponent<QuestScript>();
                if (qs.bossLevel > 0) {
                    bossQuestActive = true;
                    break;
                }
            }
            if (bossQuestActive==false && PlayerData.TavernLevel < 9) {
                // An upgrade is offered when a boss beyond the current level has been beaten. For
                // example, level 2 with 2 bosses beaten gives 2 < 3, so an upgrade is offered.
                // Level 3 with 2 beaten falls to the prestige or quest check.
                if (PlayerData.TavernLevel < TavernScript.BossLevelBeaten+1) {
                    // Both sub-branches show the same widgets; only the reward case relabels the
                    // button, and only on this instance.
                    if (rewardReceived == false) {
					    gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().text = "Collect Reward!";
					    gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Button>().enabled = true;
					    gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
					    gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
					    gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
					    gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else {
                        gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Button>().enabled = true;
                        gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                }
                else {
                    // Without enough prestige for the next boss quest, only the prestige cost is
                    // shown. With enough, the accept-quest button appears and the upgrade button
                    // is destroyed so only one action remains.
                    if (!PlayerData.Prestige.IsGreaterThanOrEqualTo(prestigeCost(TavernScript.BossLevelBeaten, 1))) {
                        gameObject.transform.FindChild("PrestigeImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else {
                        gameObject.transform.FindChild("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Button>().enabled = true;
                        gameObject.transform.FindChild("acceptQuestButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        Destroy(gameObject.transform.FindChild("upgradeButton").gameObject);
                    }
                }
            }
            else {
				// Shown while any boss quest is active, or when the level is 9 or more.
				gameObject.transform.FindChild("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
			}
            // These texts are filled whatever the state; their visibility was already decided by
            // the colours above.
            gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Gold Cost: " + goldCost(PlayerData.TavernLevel, 1).StringVersionC();
			gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().text = prestigeCost(TavernScript.BossLevelBeaten,1).StringVersionC();
			gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(PlayerData.TavernLevel+1));
			// Fully upgraded and all 8 bosses beaten: both buttons are hidden and the cost texts
			// are replaced. The null checks guard the upgrade button, which an earlier branch may
			// have destroyed.
			if (PlayerData.TavernLevel >= TavernUpgradeScript.maxLevel && TavernScript.BossLevelBeaten >= 8) {
				if (this.gameObject.transform.FindChild("upgradeButton") != null) this.gameObject.transform.FindChild("upgradeButton").gameObject.SetActive(false);
				if (this.gameObject.transform.FindChild("acceptQuestButton") != null) this.gameObject.transform.FindChild("acceptQuestButton").gameObject.SetActive(false);
				gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Maximum Level Attained\nFor This Tavern.";
				gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().text = string.Empty;
				gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
			}
		}
		else if (tavernIndex == 2) {
			this.gameObject.transform.FindChild("textTavernLevel").transform.GetComponent<Text>().text = "Tavern, Level " + PlayerData.tavern2Level;
            this.gameObject.transform.FindChild("textHeroLevel").transform.GetComponent<Text>().text = "Max. Tavern Hero Level: " + (PlayerData.tavern2Level + (PlayerData.tavern2Level / 2) + (PlayerData.tavern2Level / 3) + (PlayerData.tavern2Level / 4) + (PlayerData.tavern2Level / 5));
            this.gameObject.transform.FindChild("textQuestLevel").transform.GetComponent<Text>().text = "Max. Quest Tier: " + PlayerData.tavern2Level + " (II)";
            for (int i = 1; i <= TavernScript.BossLevelBeaten2; i++) {
                GameObject badge = this.gameObject.transform.FindChild("boss" + (i)).gameObject;
                badge.transform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1.0f);
                badge.transform.FindChild("checkImage").transform.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 0.75f);
                badge.transform.FindChild("questionMarkImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);
            }
            if (TavernScript.BossLevelBeaten2 < 5) {
                GameObject badgeCurrent = this.gameObject.transform.FindChild("boss" + (TavernScript.BossLevelBeaten2 + 1)).gameObject;
                badgeCurrent.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                badgeCurrent.transform.FindChild("checkImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);
            }
            for (int i2 = TavernScript.BossLevelBeaten2 + 2; i2 <= 5; i2++) {
                GameObject badge = this.gameObject.transform.FindChild("boss" + (i2)).gameObject;
                badge.transform.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.75f);
                badge.transform.FindChild("checkImage").transform.GetComponent<Image>().color = new Color(0f, 0, 0, 0.0f);
                badge.transform.FindChild("questionMarkImage").transform.GetComponent<Image>().color = new Color(0.66f, 0.66f, 0.66f, 0.5f);
            }
            gameObject.transform.FindChild("PrestigeImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Button>().enabled = false;
            gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("acceptQuestButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Button>().enabled = false;
            gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            bool bossQuestActive = false;
            List<GameObject> questList = QuestScript.QuestList();
            foreach (GameObject q in questList) {
                QuestScript qs = q.transform.GetComponent<QuestScript>();
                if (qs.bossLevel > 0) {
                    bossQuestActive = true;
                    break;
                }
            }
            if (bossQuestActive==false && PlayerData.tavern2Level < 6) {
                if (PlayerData.tavern2Level < TavernScript.BossLevelBeaten2 + 1) {
                    if (rewardReceived == false) {
					    gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().text = "Collect Reward!";
					    gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Button>().enabled = true;
					    gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
					    gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
					    gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
					    gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else {
                        gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Button>().enabled = true;
                        gameObject.transform.FindChild("upgradeButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("upgradeButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                }
                else {
                    if (!PlayerData.Prestige.IsGreaterThanOrEqualTo(prestigeCost(TavernScript.BossLevelBeaten2, 2))) {
                        gameObject.transform.FindChild("PrestigeImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else {
                        gameObject.transform.FindChild("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Button>().enabled = true;
                        gameObject.transform.FindChild("acceptQuestButton").transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.FindChild("acceptQuestButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        Destroy(gameObject.transform.FindChild("upgradeButton").gameObject);
                    }
                }
            }
            else {
				gameObject.transform.FindChild("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
			}
            gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Gold Cost: " + goldCost(PlayerData.tavern2Level, 2).StringVersionC();
			gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().text = prestigeCost(TavernScript.BossLevelBeaten2, 2).StringVersionC();
			// The level passed is shifted by 5, so tavern 2 level 2 shows buildTime(8) = 86400.
			// This matches the +6 used in UpgradeClick.
			gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(PlayerData.tavern2Level+1+5));
			// Tavern 2 counts as finished at level 5 with 5 bosses beaten, using literals instead
			// of maxLevel.
			if (PlayerData.tavern2Level >= 5 && TavernScript.BossLevelBeaten2 >= 5) {
				if (this.gameObject.transform.FindChild("upgradeButton") != null) this.gameObject.transform.FindChild("upgradeButton").gameObject.SetActive(false);
				if (this.gameObject.transform.FindChild("acceptQuestButton") != null) this.gameObject.transform.FindChild("acceptQuestButton").gameObject.SetActive(false);
				gameObject.transform.FindChild("textGoldCost").transform.GetComponent<Text>().text = "Maximum Level Attained\nFor This Tavern.";
				gameObject.transform.FindChild("textPrestigeCost").transform.GetComponent<Text>().text = string.Empty;
				gameObject.transform.FindChild("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
			}
		}
	}

    /// <summary>
    /// Empty: all view state is set once in Start, so an open popup does not refresh when levels,
    /// gold or prestige change.
    /// </summary>
    void Update() {

    }
}
