/*
 * Tests that drive the game through the Game base class. Each one starts a fresh game, clicks
 * named objects and handlers, lets game time pass with Wait, and then reads the shown text or the
 * static game state. Begin, Yes and Rush make up the shared construction path: ask to build,
 * confirm on the YesNoDialog, then give the player gems and rush the construction to its end.
 * Several tests set static timers, levels or inventories directly to skip waiting or setup. Two
 * tests reload with an Escape frame followed by StartGame to check what survives a load, and most
 * tests end by asserting that Engine.Errors is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 19-22 and 27 (builders, market, blacksmith, apothecary, statues) and the construction path they share.</summary>
public class BuildingTests : Game
{
    /// <summary>
    /// The dialog is a clone under the canvas, so tests check that Program.Find(Dialog) is null to
    /// confirm it closed or never opened.
    /// </summary>
    const string Dialog = "MainGameCanvas/YesNoDialog(Clone)";

    /// <summary>The main game with the tutorial done and the given gold.</summary>
    internal static void Begin(double gold)
    {
        StartGame();
        PlayerData.tutorialID = 10;
        PlayerData.GoldPieces = new IdleNumber(gold);
    }

    /// <summary>Yes on the construction dialog.</summary>
    internal static void Yes()
    {
        Click(Dialog, "YesNoScript.ClickYes");
        Wait(0.1f);
    }

    /// <summary>The gem rush on the construction icon under parent, by a player with those gems, then the 4.5 s it leaves.</summary>
    internal static void Rush(string parent, int gems = 100)
    {
        // Gems are set, not added, so any earlier balance is replaced with exactly this amount.
        PlayerData.Gems = new IdleNumber(gems);
        Click(parent + "/ConstructionPrefab(Clone)", "GemScript.ClickObjectButton", "Construction");
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickUseGems");
        Wait(5f);
    }

    static int Count(string item)
    {
        // An item held twice, or in two of the lists, counts twice, so tests compare counts before
        // and after an action rather than checking absolute values.
        return ChestScript.ConsumableItems.Concat(ChestScript.Equipment).Concat(ChestScript.Trophies).Count(i => i == item);
    }

    [Fact]
    public void BuildersLevelUpThenTwoConstructionsRunAtOnce()
    {
        // 15500 gold covers the three constructions paid for below: 10.0k for the builders
        // upgrade, 500 for the market and 5.0k for the blacksmith (the prices shown in the other
        // tests), so the balance ends at exactly 0.
        Begin(15500);
        Click("buildersImage", "BuildersScript.ClickLevelButton");
        Assert.Equal("Gold Cost: 10.0k", Show("MainGameCanvas/BuildersUpgradePrefab(Clone)/textGoldCost"));
        Click("MainGameCanvas/BuildersUpgradePrefab(Clone)", "BuildersScript.ClickUpgradeButton");
        Assert.Equal("Start Builders construction for 10.0k Gold?", Show(Dialog + "/messageText"));
        Yes();
        // The builders' own upgrade takes up the only builder a level-1 player has.
        Assert.Equal("0 / 1", Show("builderCountPanel"));

        Rush("buildersImage/levelPanel");

        Assert.Equal("2", Show("buildersImage/levelPanel/buildersLevelButton"));
        // Level 2 gives two builders, both free again, so the market and the blacksmith below can
        // build at the same time; each takes one, which leaves 0 / 2.
        Assert.Equal("2 / 2", Show("builderCountPanel"));
        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Yes();
        Click("blacksmithImage", "BlacksmithScript.ClickBuildButton");
        Yes();
        Assert.Equal("0 / 2", Show("builderCountPanel"));
        Assert.Equal(0, PlayerData.GoldPieces.toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MarketIsBuiltRestocksAndSellsAnItem()
    {
        Begin(500);
        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Assert.Equal("Start Marketplace construction for 500 Gold?", Show(Dialog + "/messageText"));
        Yes();
        Rush("marketplaceImage/levelPanel");
        Assert.Equal("1", Show("marketplaceImage/levelPanel/levelButton"));

        Wait(10f);

        // A prefix match, so the seconds digits after the 5 are not checked.
        Assert.StartsWith("New In: 9m 5", Show("marketplaceImage/timerText"));
        ItemScript card = Program.Find("marketplaceImage/itemPanel1/ItemPrefab(Clone)").GetComponent<ItemScript>();
        Assert.Equal(MarketScript.item1Name, card.itemName);
        Assert.Equal(new IdleNumber(card.goldValue()).StringVersionC(), Show("marketplaceImage/item1CostText"));
        int held = Count(card.itemName);
        // A large balance, so the purchase succeeds whatever goldValue returns; the expected
        // balance is then 1000000 minus that value.
        PlayerData.GoldPieces = new IdleNumber(1000000);
        Click("marketplaceImage/itemPanel1/ItemPrefab(Clone)", "ItemScript.Click");
        Wait(0.1f);
        Assert.Equal(1000000 - card.goldValue(), PlayerData.GoldPieces.toDouble());
        Assert.Equal(held + 1, Count(card.itemName));
        // A sold card is removed and its price text is cleared.
        Assert.Null(Program.Find("marketplaceImage/itemPanel1/ItemPrefab(Clone)"));
        Assert.Equal("", Show("marketplaceImage/item1CostText"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BlacksmithTakesAnItemAndGivesBackItsPlusOne()
    {
        // 5012 is 5000 for the blacksmith plus the 12 gold the Dagger's forge costs, so the
        // balance is 0 once the Dagger has been handed over.
        Begin(5012);
        Click("blacksmithImage", "BlacksmithScript.ClickBuildButton");
        Yes();
        Rush("blacksmithImage/levelPanel");
        ChestScript.Equipment.Add("Dagger");

        Click("blacksmithImage", "BlacksmithScript.AddItemClick");
        string row = "MainGameCanvas/BlacksmithSelectorPrefab(Clone)/ItemList/Grid/ItemSelectorPrefab(Clone)";
        Assert.Equal("Dagger", Show(row + "/itemName"));
        Assert.Equal("Cost: 12 Gold", Show(row + "/textGoldCost"));
        Click(row, "Button.onClick");
        Wait(0.1f);
        Assert.Equal(0, PlayerData.GoldPieces.toDouble());
        Assert.DoesNotContain("Dagger", ChestScript.Equipment);
        Assert.Null(Program.Find("MainGameCanvas/BlacksmithSelectorPrefab(Clone)"));

        // This gives the forge time to finish; TakeItem then opens a chest popup that holds the
        // item one level up, and clicking it adds that item to Equipment.
        Wait(8.5f);
        Assert.Equal("Ready!", Show("blacksmithImage/itemTimer/itemTimerText"));
        Click("blacksmithImage", "BlacksmithScript.TakeItem");
        Assert.Equal("+1 Dagger", Program.Find("MainGameCanvas/TreasureChestPopupPrefab(Clone)").GetComponent<TreasureChestScript>().lootItem);
        Click("MainGameCanvas/TreasureChestPopupPrefab(Clone)", "TreasureChestScript.ClickItem");
        Assert.Contains("+1 Dagger", ChestScript.Equipment);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ApothecaryGrowsHerbsBrewsAPotionAndKeepsItAllAcrossALoad()
    {
        Begin(25000);
        Click("apothecaryImage", "ApothecaryScript.ClickBuilding");
        Assert.Equal("Start Apothecary construction for 25.0k Gold?", Show(Dialog + "/messageText"));
        Yes();
        Rush("apothecaryImage/levelPanel");
        Assert.Equal("1", Show("apothecaryImage/levelPanel/levelButton"));
        // Plant growth is cut to 1 s per plant, so the 3.5 s wait and the 1.1 s wait after each
        // harvest leave a plant ready every time; three harvests give three herbs in all.
        ApothecaryScript.timePerPlant = 1f;
        Wait(3.5f);
        for (int i = 0; i < 3; i++)
        {
            Assert.StartsWith("plant", Program.Find("apothecaryImage/PlantPrefab(Clone)/Image").GetComponent<Image>().sprite.name);
            Click("apothecaryImage/PlantPrefab(Clone)", "PlantScript.Click");
            Wait(1.1f);
        }
        Assert.Equal(3, ApothecaryScript.numPlant1 + ApothecaryScript.numPlant2 + ApothecaryScript.numPlant3 + ApothecaryScript.numPlant4);

        // Three herbs of the first kind are set directly, so the three ClickPlant calls with
        // argument 1 below have stock to draw on.
        ApothecaryScript.numPlant1 = 3;
        Click("apothecaryImage", "ApothecaryScript.ClickBuilding");
        Assert.Equal("3", Show("MainGameCanvas/ApothecaryUpgradePrefab(Clone)/textPlant1"));
        for (int i = 0; i < 3; i++) Click("MainGameCanvas/ApothecaryUpgradePrefab(Clone)", "ApothecaryUpgradeScript.ClickPlant", 1);
        Click("MainGameCanvas/ApothecaryUpgradePrefab(Clone)", "ApothecaryUpgradeScript.ClickMix");
        Assert.Equal("Health Potion", ApothecaryScript.itemName);
        Assert.True(ApothecaryScript.knownRecipes[0]);
        int herbs = ApothecaryScript.numPlant2 + ApothecaryScript.numPlant3 + ApothecaryScript.numPlant4;
        int potions = Count("Health Potion");

        // An Escape frame followed by StartGame reloads the game, so the assertions after it check
        // what the load kept: the level, the known recipe, the herbs and the potion still being
        // brewed.
        Engine.Frame(0.1f, KeyCode.Escape);
        StartGame();

        Assert.Equal(1, ApothecaryScript.Level);
        Assert.True(ApothecaryScript.knownRecipes[0]);
        Assert.Equal(herbs, ApothecaryScript.numPlant2 + ApothecaryScript.numPlant3 + ApothecaryScript.numPlant4);
        Assert.Equal("Health Potion", ApothecaryScript.itemName);
        // The brew started before the load is shortened, so it finishes within the one-second
        // wait, adds one Health Potion and clears itemName.
        ApothecaryScript.secondsToFinishItem = 0.5f;
        Wait(1f);
        Assert.Equal(potions + 1, Count("Health Potion"));
        Assert.Equal("", ApothecaryScript.itemName);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(1, "+10 Gold every 5s")]
    [InlineData(2, "+10 Prestige every 5s")]
    [InlineData(3, "+10 to all Hero Stats")]
    public void AStatueOfEachKindPaysEveryFiveSecondsOrRaisesHeroStats(int type, string shown)
    {
        // Gold starts at 0 for the hire and is then set to 150000. Types 2 and 3 end at 0 gold, so
        // the statue costs exactly that amount.
        Begin(0);
        ProductionTests.Hire();
        HeroObject hero = GuildHallScript.HeroList()[0];
        double strength = hero.Strength().toDouble(), gold = 150000, prestige = PlayerData.Prestige.toDouble();
        PlayerData.GoldPieces = new IdleNumber(gold);
        Click("statueImage1", "StatueScript.ClickBuild", type);
        Yes();
        Rush("statueImage1");
        Assert.Equal("1", Show("statueImage1/levelPanel/levelButton"));
        Assert.Equal(shown, Show("statueImage1/textType"));

        Wait(5f);

        // Only the Gold statue adds gold: 150000 - 150000 + 10 = 10 for type 1, and 0 for the
        // others. Likewise only type 2 raises prestige and only type 3 raises strength, each by
        // 10.
        Assert.Equal(type == 1 ? 10 : 0, PlayerData.GoldPieces.toDouble());
        Assert.Equal(prestige + (type == 2 ? 10 : 0), PlayerData.Prestige.toDouble());
        Assert.Equal(strength + (type == 3 ? 10 : 0), hero.Strength().toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AConstructionNeedsTheGoldAndAFreeBuilderAndOutlivesALoad()
    {
        // 200 gold is short of the 10.0k builders upgrade, so Yes only produces the message, and
        // no dialog stays open and no builder time is recorded.
        Begin(200);
        Click("buildersImage", "BuildersScript.ClickLevelButton");
        Click("MainGameCanvas/BuildersUpgradePrefab(Clone)", "BuildersScript.ClickUpgradeButton");
        Yes();
        Assert.Equal("You need to earn some more gold, first!", LastMessage());
        Assert.Null(Program.Find(Dialog));
        Assert.Empty(PlayerData.builderTimes);

        PlayerData.GoldPieces = new IdleNumber(20000);
        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Click("blacksmithImage", "BlacksmithScript.ClickBuildButton");
        Wait(0.1f);
        // Two build clicks with no answer in between leave a single dialog, the blacksmith's, so
        // the second request does not stack a second dialog.
        Assert.Single(GameObject.Find("MainGameCanvas").transform.Cast<Transform>(), t => t.name == "YesNoDialog(Clone)");
        Assert.Equal("Start Blacksmith construction for 5.0k Gold?", Show(Dialog + "/messageText"));
        Click(Dialog, "YesNoScript.ClickNo");
        Wait(0.1f);
        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Yes();
        Click("blacksmithImage", "BlacksmithScript.ClickBuildButton");
        Yes();
        Assert.Equal("No builders are available!", LastMessage());
        // 20000 - 500 for the market = 19500, so the refused blacksmith took no gold and did not
        // start.
        Assert.Equal(19500, PlayerData.GoldPieces.toDouble());
        Assert.False(BlacksmithScript.UnderConstruction);

        Engine.Frame(0.1f, KeyCode.Escape);
        StartGame();

        Assert.True(MarketScript.UnderConstruction);
        // The market's build time survives the load as the only builder time, somewhere between
        // 200 and 300 s.
        Assert.InRange(PlayerData.builderTimes.Single(), 200f, 300f);
        Rush("marketplaceImage/levelPanel");
        Assert.Equal(1, MarketScript.MarketLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGemRushNeedsGemsAndRushesTheConstructionClickedAfterAnotherEnds()
    {
        Begin(5500);
        // Two builders, so both constructions run together and each one can be rushed.
        PlayerData.builderLevel = 2;
        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Yes();
        Click("blacksmithImage", "BlacksmithScript.ClickBuildButton");
        Yes();
        // Four gems against the 5-gem price shown below, so the rush is refused, and No leaves the
        // balance at 4.
        PlayerData.Gems = new IdleNumber(4);
        Click("marketplaceImage/levelPanel/ConstructionPrefab(Clone)", "GemScript.ClickObjectButton", "Construction");
        Assert.Equal("Rush building construction for 5 gems?", Show("MainGameCanvas/GemUsePrefab(Clone)/messageText"));
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickUseGems");
        Assert.Equal("You don't have enough gems!", LastMessage());
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickNo");
        Wait(0.1f);
        Assert.Equal(4, PlayerData.Gems.toDouble());

        Rush("marketplaceImage/levelPanel");
        Rush("blacksmithImage/levelPanel");

        Assert.Equal(1, MarketScript.MarketLevel);
        Assert.Equal(1, BlacksmithScript.Level);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MarketAndBlacksmithUpgradesTakeTheTimeTheirPopupShows()
    {
        Begin(35000);
        // Level-2 builders let both upgrades run at once; the 35000 gold is spent exactly by the
        // two upgrade costs, as the final balance of 0 shows.
        PlayerData.builderLevel = 2;
        MarketScript.MarketLevel = 1;
        BlacksmithScript.Level = 1;
        Click("marketplaceImage", "MarketScript.LevelButtonClick");
        Assert.Equal("Build Time: 30m 0.0s", Show("MainGameCanvas/MarketUpgradePrefab(Clone)/textBuildTime"));
        Click("MainGameCanvas/MarketUpgradePrefab(Clone)", "MarketScript.ClickUpgradeButton");
        Yes();
        Click("blacksmithImage", "BlacksmithScript.LevelButtonClick");
        Assert.Equal("Build Time: 4h 0.0s", Show("MainGameCanvas/BlacksmithUpgradePrefab(Clone)/textBuildTime"));
        Click("MainGameCanvas/BlacksmithUpgradePrefab(Clone)", "BlacksmithUpgradeScript.ClickUpgradeButton");
        Yes();

        // 30m and 4h are 1800 s and 14400 s; Ceiling rounds a time just under the full length up
        // to it.
        Assert.Equal(new[] { 1800f, 14400f }, PlayerData.builderTimes.Select(t => (float)System.Math.Ceiling(t)));
        Assert.Equal(0, PlayerData.GoldPieces.toDouble());
    }

    [Fact]
    public void TheMarketNeedsTheTavernAndGoldAndSellsOnlyWhatIsPaidFor()
    {
        Begin(499);
        // With no tavern the build click opens no dialog. With a tavern it fails only on gold,
        // since 499 is below the 500 cost.
        PlayerData.TavernLevel = 0;
        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Assert.Null(Program.Find(Dialog));
        PlayerData.TavernLevel = 1;
        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Assert.Null(Program.Find(Dialog));
        Assert.Equal("You do not have enough gold!", LastMessage());

        MarketScript.MarketLevel = 1;
        MarketScript.setBuilding();
        // The restock timer is cut to 0.5 s, so a restock happens within Wait(1f), after which the
        // timer shows close to 10 minutes again.
        MarketScript.secondsToNewItems = 0.5f;
        Wait(1f);
        Assert.StartsWith("New In: 9m 59", Show("marketplaceImage/timerText"));
        string price = Show("marketplaceImage/item2CostText");
        PlayerData.GoldPieces = new IdleNumber(0);
        Click("marketplaceImage/itemPanel2/ItemPrefab(Clone)", "ItemScript.Click");
        Wait(0.1f);
        Assert.Equal("You do not have enough gold!", LastMessage());
        Assert.NotNull(Program.Find("marketplaceImage/itemPanel2/ItemPrefab(Clone)"));
        Assert.Equal(price, Show("marketplaceImage/item2CostText"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheBlacksmithListsItemsBelowItsLimitAndForgesOnlyForGold()
    {
        Begin(0);
        BlacksmithScript.Level = 1;
        BlacksmithScript.setBuilding();
        // Only "+3 Dagger" is listed below, so the level-1 blacksmith leaves out "+4 Dagger".
        ChestScript.Equipment.AddRange(new[] { "+4 Dagger", "+3 Dagger" });
        Click("blacksmithImage", "BlacksmithScript.AddItemClick");
        string row = "MainGameCanvas/BlacksmithSelectorPrefab(Clone)/ItemList/Grid/ItemSelectorPrefab(Clone)";
        Assert.Single(Program.Find("MainGameCanvas/BlacksmithSelectorPrefab(Clone)/ItemList/Grid").transform.Cast<Transform>());
        Assert.Equal("+3 Dagger", Show(row + "/itemName"));
        Click(row, "Button.onClick");
        Assert.Equal("You do not have enough gold!", LastMessage());
        Assert.Contains("+3 Dagger", ChestScript.Equipment);

        // 270 gold is enough for the forge that failed at 0 gold.
        PlayerData.GoldPieces = new IdleNumber(270);
        Click(row, "Button.onClick");
        Wait(0.1f);
        // Taking the item before the forge has finished opens no popup.
        Click("blacksmithImage", "BlacksmithScript.TakeItem");
        Assert.Null(Program.Find("MainGameCanvas/TreasureChestPopupPrefab(Clone)"));
        // Exactly three gems, and the balance is 0 afterwards, so rushing the forge costs all
        // three.
        PlayerData.Gems = new IdleNumber(3);
        Click("blacksmithImage/itemTimer", "GemScript.ClickObjectButton", "blacksmithItem");
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickUseGems");
        Wait(3.1f);
        Click("blacksmithImage", "BlacksmithScript.TakeItem");
        Assert.Equal("+4 Dagger", Program.Find("MainGameCanvas/TreasureChestPopupPrefab(Clone)").GetComponent<TreasureChestScript>().lootItem);
        Assert.Equal(0, PlayerData.Gems.toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AStatueBuildsOnceAtATimeAndKeepsItsKindWhenUpgraded()
    {
        Begin(100000);
        // 100000 is below the 150000 that a first statue takes in the statue theory above, so the
        // build is refused; 750000 then covers both the build and the upgrade.
        Click("statueImage1", "StatueScript.ClickBuild", 1);
        Assert.Equal("You do not have enough gold!", LastMessage());
        PlayerData.GoldPieces = new IdleNumber(750000);
        Click("statueImage1", "StatueScript.ClickBuild", 1);
        Yes();
        Click("statueImage1", "StatueScript.ClickBuild", 1);
        Assert.Equal("This statue is already under construction.", LastMessage());
        Rush("statueImage1");

        // A second ClickBuild on the built statue starts an upgrade; after the rush the display
        // still says Gold, at 40 per 5 s, so the kind asked for here is not applied.
        Click("statueImage1", "StatueScript.ClickBuild", 2);
        Yes();
        double gold = PlayerData.GoldPieces.toDouble();
        // No gold arrives in these 5 s while the statue is being upgraded.
        Wait(5f);
        Assert.Equal(gold, PlayerData.GoldPieces.toDouble());
        Rush("statueImage1");
        Assert.Equal("+40 Gold every 5s", Show("statueImage1/textType"));
        Assert.Empty(Engine.Errors);
    }
}
