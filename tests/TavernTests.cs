/*
 * Checks the tavern: hiring heroes into guild hall rooms, taking quests into the quest list, boss
 * quests that lead to tavern upgrades, gem slot unlocks and building and using the second tavern.
 * NewGame starts a game past the tutorial and waits until the heroes or quests a test needs are
 * posted. Rush and HireFrom come from BuildingTests and Game. The gold, prestige and gem amounts
 * the tests set sit on either side of each cost so both the refusal and the success are seen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BuildingTests;

public class TavernTests : Game
{
    private const string HeroPopup = "MainGameCanvas/HeroPopupPrefab(Clone)";
    private const string QuestPopup = "MainGameCanvas/QuestPopupPrefab(Clone)";
    private const string UpgradePopup = "MainGameCanvas/TavernUpgradePopupPrefab(Clone)";
    private const string UpgradePopup2 = "MainGameCanvas/TavernUpgradePopupPrefab2(Clone)";

    /// <summary>A new game past its tutorial, once the tavern's first heroes (12 s) or quests (20 s) are in.</summary>
    private static void NewGame(float seconds)
    {
        StartGame();
        PlayerData.tutorialID = 10;
        Wait(seconds);
    }

    [Fact]
    public void HiringAHeroPaysItsGoldAndMovesItIntoAGuildHallRoom()
    {
        NewGame(13f);
        Click("heroPanel1/HeroPrefab(Clone)", "HeroObject.Click");
        string name = Show(HeroPopup + "/textName");
        // The cost is read from the popup so the gold check works for whatever hero was posted;
        // gold starts at 200.
        double cost = double.Parse(Show(HeroPopup + "/hireButton/textGoldCost"));

        Click(HeroPopup, "HeroPopupScript.Hire");
        Wait(0.1f);

        Assert.Equal((200 - cost).ToString(), Show("GoldPanel/textGold"));
        Assert.Null(Program.Find("heroPanel1/HeroPrefab(Clone)"));
        Assert.Equal(name, GuildHallScript.bedroom1Hero.Name);
        Assert.NotNull(Program.Find("guildHallImage/bedroomPanel1/HeroPrefab(Clone)"));
        Assert.Contains(name + " has been hired", LastMessage());
        Assert.Null(Program.Find(HeroPopup));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HiringIsRefusedWithoutPrestigeGoldOrAFreeRoom()
    {
        // Set before the game starts so the third hero panel is filled too.
        TavernScript.Hero3Unlocked = true;
        NewGame(13f);
        HireFrom("heroPanel1");

        // Hiring is checked in order: prestige first, then gold, then a free bed; each refusal
        // leaves the hero in the tavern.
        PlayerData.Prestige = new IdleNumber(0);
        Click("heroPanel2/HeroPrefab(Clone)", "HeroObject.Click");
        Click(HeroPopup, "HeroPopupScript.Hire");
        Assert.Equal("Your Guild does not have enough Prestige to hire this hero.", LastMessage());

        PlayerData.Prestige = new IdleNumber(1000);
        PlayerData.GoldPieces = new IdleNumber(0);
        Click(HeroPopup, "HeroPopupScript.Hire");
        Assert.Equal("You cannot yet afford to hire this adventurer!", LastMessage());
        Assert.NotNull(Program.Find("heroPanel2/HeroPrefab(Clone)"));
        Assert.Equal(1, GuildHallScript.HeroCount());

        PlayerData.GoldPieces = new IdleNumber(1000);
        Click(HeroPopup, "HeroPopupScript.Hire");
        Wait(0.1f);
        double gold = PlayerData.GoldPieces.toDouble();
        // With two heroes hired and no third bed, hiring the third is refused and costs no gold.
        HireFrom("heroPanel3");

        Assert.Equal("Your Guild Hall has no available beds.  Expand the Guild Hall to recruit more adventurers.", LastMessage());
        Assert.Equal(gold, PlayerData.GoldPieces.toDouble());
        Assert.NotNull(Program.Find("heroPanel3/HeroPrefab(Clone)"));
        Assert.Equal(2, GuildHallScript.HeroCount());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TakingATavernQuestMovesItToTheQuestListAndCountsIt()
    {
        NewGame(21f);
        string name = Show("questPanel1/TavernQuestPrefab(Clone)/textQuestName");

        Click("questPanel1/TavernQuestPrefab(Clone)", "TavernQuestScript.QuestClick");
        Assert.Equal(name, Show(QuestPopup + "/textQuestName"));
        Click(QuestPopup, "QuestPopupScript.ClickButton");
        Wait(0.1f);

        Assert.Null(Program.Find("questPanel1/TavernQuestPrefab(Clone)"));
        Assert.Null(Program.Find(QuestPopup));
        Assert.Equal(name, Show("QuestList/Grid/QuestPrefab(Clone)/questName"));
        Assert.Equal("Quests: 1 / 5", Show("questCount"));
        Assert.Null(TavernScript.tavern1Quest);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AQuestIsNotTakenWhileTheQuestSlotsAreFullOrAnotherPopupIsOpen()
    {
        NewGame(21f);
        Click("questPanel1/TavernQuestPrefab(Clone)", "TavernQuestScript.QuestClick");
        // A second click on the same quest opens no second popup.
        Click("questPanel1/TavernQuestPrefab(Clone)", "TavernQuestScript.QuestClick");
        Assert.Single(GameObject.Find("MainGameCanvas").GetComponentsInChildren<QuestPopupScript>());

        // Filling the slots after the popup is open makes the take fail there, leaving both the
        // popup and the tavern card in place and the list empty.
        PlayerData.NumberOfQuests = PlayerData.MaxQuests;
        Click(QuestPopup, "QuestPopupScript.ClickButton");
        Wait(0.1f);

        Assert.Equal("No quest slots are available.", LastMessage());
        Assert.NotNull(Program.Find(QuestPopup));
        Assert.NotNull(Program.Find("questPanel1/TavernQuestPrefab(Clone)"));
        Assert.Equal(0, GameObject.Find("QuestList").transform.Find("Grid").childCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BeatingTheFirstBossGivesItsRewardChestAndTheUpgradeRaisesTheTavernLevel()
    {
        NewGame(13f);
        HireFrom("heroPanel1");
        HeroObject hero = GuildHallScript.bedroom1Hero;
        hero.baseStrength = new IdleNumber(1000);
        hero.baseSpeed = new IdleNumber(1000);
        hero.baseIntelligence = new IdleNumber(1000);
        // 350 prestige is the first boss quest's cost, and the 1000 gold covers the 200-gold
        // upgrade.
        PlayerData.Prestige = new IdleNumber(350);
        PlayerData.GoldPieces = new IdleNumber(1000);

        Click("tavernImage", "TavernScript.tavernLevelButtonClick", 1);
        Wait(0.1f);
        Assert.Equal("350", Show(UpgradePopup + "/textPrestigeCost"));
        Click(UpgradePopup, "TavernUpgradeScript.acceptQuestClick");
        Assert.StartsWith("You've undertaken a Boss Quest!", Show("MainGameCanvas/PopupOkMessage(Clone)"));
        Click("MainGameCanvas/PopupOkMessage(Clone)", "PopupOkScript.OkClick");
        Click("QuestList/Grid/QuestPrefab(Clone)", "QuestScript.emptyQuestButtonClick");
        Click("MainGameCanvas/QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone)", "HeroSelectorScript.Click");
        Assert.Equal("Boss: Ursa Major", Show("QuestList/Grid/QuestPrefab(Clone)/questName"));
        // The boss fight starts only after the hero has been sent and StartBossFight is clicked;
        // before that no boss counts as beaten.
        Wait(3f);
        Assert.Equal(0, TavernScript.BossLevelBeaten);
        Click("QuestList/Grid/QuestPrefab(Clone)", "QuestScript.StartBossFight");
        Wait(10f);

        Assert.Equal(1, TavernScript.BossLevelBeaten);
        Assert.Equal("Quests: 0 / 5", Show("questCount"));
        // After the boss, the upgrade popup first offers the reward chest; the next UpgradeClick
        // starts construction.
        Click("tavernImage", "TavernScript.tavernLevelButtonClick", 1);
        Wait(0.1f);
        Assert.Equal("Collect Reward!", Show(UpgradePopup + "/upgradeButton/Text"));
        Click(UpgradePopup, "TavernUpgradeScript.UpgradeClick");
        Assert.Equal("Gold Charm", Show("MainGameCanvas/TreasureChestPopupPrefab(Clone)/textItemName"));
        Click("MainGameCanvas/TreasureChestPopupPrefab(Clone)", "TreasureChestScript.ClickItem");
        Wait(0.1f);
        Assert.Contains("Gold Charm", ChestScript.Trophies);

        Click("tavernImage", "TavernScript.tavernLevelButtonClick", 1);
        Wait(0.1f);
        Click(UpgradePopup, "TavernUpgradeScript.UpgradeClick");
        Assert.Equal("Start Tavern construction for 200 Gold?", Show("MainGameCanvas/YesNoDialog(Clone)/messageText"));
        Click("MainGameCanvas/YesNoDialog(Clone)", "YesNoScript.ClickYes");
        Wait(0.1f);
        // The first tavern upgrade takes 600 s of building; Ceiling turns the stored float time
        // into whole seconds.
        Assert.Equal(600f, (float)System.Math.Ceiling(PlayerData.builderTimes.Single()));
        Rush("tavernLevelPanel");

        Assert.Equal(2, PlayerData.TavernLevel);
        Assert.Equal("2", Show("tavernLevelButton/Text"));
        Assert.Equal(6, PlayerData.MaxQuests);
        // Tavern level 2 raises MaxQuests to 6, and gold is 1000 − 200 = 800.
        Assert.Equal(800, PlayerData.GoldPieces.toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheBossQuestWaitsForPrestigeAndAFreeSlotAndTheUpgradeForGold()
    {
        NewGame(1f);
        // 349, one below the cost, leaves the accept button disabled.
        PlayerData.Prestige = new IdleNumber(349);
        Click("tavernImage", "TavernScript.tavernLevelButtonClick", 1);
        Wait(0.1f);
        Assert.False(Program.Find(UpgradePopup + "/acceptQuestButton").GetComponent<Button>().enabled);
        Click(UpgradePopup, "TavernUpgradeScript.CloseClick");

        PlayerData.Prestige = new IdleNumber(350);
        // With all slots full the button is still enabled, but taking the boss quest is refused
        // and no quest is added.
        PlayerData.NumberOfQuests = PlayerData.MaxQuests;
        Click("tavernImage", "TavernScript.tavernLevelButtonClick", 1);
        Wait(0.1f);
        Assert.True(Program.Find(UpgradePopup + "/acceptQuestButton").GetComponent<Button>().enabled);
        Click(UpgradePopup, "TavernUpgradeScript.acceptQuestClick");
        Wait(0.1f);
        Assert.StartsWith("You have no available quests slots.", LastMessage());
        Assert.Empty(QuestScript.QuestList());

        // A beaten boss with its reward received moves the popup on to the upgrade, which with 199
        // of the 200 gold is refused and leaves the level at 1.
        TavernScript.BossLevelBeaten = 1;
        TavernUpgradeScript.rewardReceived = true;
        PlayerData.GoldPieces = new IdleNumber(199);
        Click(UpgradePopup, "TavernUpgradeScript.CloseClick");
        Click("tavernImage", "TavernScript.tavernLevelButtonClick", 1);
        Wait(0.1f);
        Click(UpgradePopup, "TavernUpgradeScript.UpgradeClick");
        Assert.Equal("You need to earn some more gold, first!", LastMessage());
        Assert.Equal(1, PlayerData.TavernLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UnlockingTheThirdAndFourthSlotsWithGemsBringsTwoMoreQuestsAndHeroes()
    {
        NewGame(1f);
        PlayerData.Gems = new IdleNumber(100);

        // Each unlock costs 50 gems, so the 100 gems cover both slots and end at 0.
        Click("tavernImage", "TavernScript.ClickQuestSlotButton");
        Click("tavernImage", "TavernScript.ClickHeroSlotButton");
        Wait(20f);

        Assert.Equal("0", Show("GemsPanel/textGems"));
        // Quests were posted in all four slots; a card whose quest repeats an earlier slot's is taken down.
        Assert.Equal(3, TavernScript.tavern3Quest.tavernIndex);
        Assert.Equal(4, TavernScript.tavern4Quest.tavernIndex);
        // Every tavern quest card is read back to check no quest name is posted twice across the
        // slots.
        string[] cards = GameObject.Find("tavernImage").GetComponentsInChildren<TavernQuestScript>().Select(c => c.questScript.QuestName).ToArray();
        Assert.Equal(cards.Distinct().Count(), cards.Length);
        Assert.NotNull(Program.Find("heroPanel3/HeroPrefab(Clone)"));
        Assert.NotNull(Program.Find("heroPanel4/HeroPrefab(Clone)"));
        Assert.True(TavernScript.Quest3Unlocked && TavernScript.Hero3Unlocked);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuildingTavernTwoBringsItsHeroesAndQuests()
    {
        NewGame(1f);
        // 1.5m gold covers the 1.0m build and leaves 500000 after it.
        PlayerData.GoldPieces = new IdleNumber(1500000);

        Click("tavernImage2", "TavernScript.ClickBuild", 2);
        Assert.Equal("Start Tavern construction for 1.0m Gold?", Show("MainGameCanvas/YesNoDialog(Clone)/messageText"));
        Click("MainGameCanvas/YesNoDialog(Clone)", "YesNoScript.ClickYes");
        Wait(0.1f);
        // The build takes 86400 s, a full day.
        Assert.Equal(86400f, (float)System.Math.Ceiling(PlayerData.builderTimes.Single()));
        // A day's build: 5 gems and 4 an hour.
        Rush("tavernLevelPanel2", 101);

        Assert.Equal(500000, PlayerData.GoldPieces.toDouble());
        Assert.Equal(1, PlayerData.tavern2Level);
        Assert.Equal("1", Show("tavernLevelButton2/Text"));
        // After the build, 16 s passes before the second tavern's heroes and quests are checked.
        Wait(16f);
        Assert.NotNull(Program.Find("heroPanel21/HeroPrefab(Clone)"));
        Assert.NotNull(Program.Find("heroPanel22/HeroPrefab(Clone)"));
        string name = Show("questPanel21/TavernQuestPrefab(Clone)/textQuestName");
        Click("questPanel21/TavernQuestPrefab(Clone)", "TavernQuestScript.QuestClick");
        Click(QuestPopup, "QuestPopupScript.ClickButton");
        Wait(0.1f);
        // A quest from the second tavern goes to the second quest list and counts in
        // NumberOfQuests2, not in the first tavern's count.
        Assert.Equal(name, Show("QuestList2/Grid/QuestPrefab(Clone)/questName"));
        Assert.Equal(1, PlayerData.NumberOfQuests2);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TavernTwoNeedsGoldItsPopupStaysShutWhileBuildingAndItsBossOpensAtTheShownPrestige()
    {
        NewGame(1f);
        Click("tavernImage2", "TavernScript.ClickBuild", 2);
        Assert.Equal("You do not have enough gold!", LastMessage());
        Assert.Null(Program.Find("MainGameCanvas/YesNoDialog(Clone)"));

        PlayerData.GoldPieces = new IdleNumber(1000000);
        Click("tavernImage2", "TavernScript.ClickBuild", 2);
        Click("MainGameCanvas/YesNoDialog(Clone)", "YesNoScript.ClickYes");
        // While the second tavern is still being built, its level button opens no upgrade popup.
        Click("tavernImage2", "TavernScript.tavernLevelButtonClick", 2);
        Assert.Null(Program.Find(UpgradePopup2));
        Rush("tavernLevelPanel2", 101);

        // Prestige equal to prestigeCost(0, 2) is exactly the cost shown in the popup, and it
        // enables the accept button.
        PlayerData.Prestige = TavernUpgradeScript.prestigeCost(0, 2);
        Click("tavernImage2", "TavernScript.tavernLevelButtonClick", 2);
        Wait(0.1f);
        Assert.Equal(PlayerData.Prestige.StringVersionC(), Show(UpgradePopup2 + "/textPrestigeCost"));
        Assert.True(Program.Find(UpgradePopup2 + "/acceptQuestButton").GetComponent<Button>().enabled);
        Click(UpgradePopup2, "TavernUpgradeScript.acceptQuestClick");
        Wait(0.1f);
        Assert.Equal(1, QuestScript.QuestList().Count);
        // The boss quest lands in the second quest list, marked as a second-town quest.
        Assert.True(Program.Find("QuestList2/Grid/QuestPrefab(Clone)").GetComponent<QuestScript>().town2Quest);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SlotUnlocksNeedFiftyGems()
    {
        NewGame(21f);
        PlayerData.Gems = new IdleNumber(49);

        Click("tavernImage", "TavernScript.ClickQuestSlotButton");
        Assert.Equal("You do not have enough gems!", LastMessage());
        // The hero slot is clicked too, and 600 s later still nothing is unlocked and all 49 gems
        // are left.
        Click("tavernImage", "TavernScript.ClickHeroSlotButton");
        Wait(600f);

        Assert.Equal(49, PlayerData.Gems.toDouble());
        Assert.False(TavernScript.Quest3Unlocked || TavernScript.Hero3Unlocked);
        Assert.Null(Program.Find("questPanel3/TavernQuestPrefab(Clone)"));
        Assert.Empty(Engine.Errors);
    }
}
