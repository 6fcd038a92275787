/*
 * Checks the chest inventory, the popup that equips a hero, the quick-item button and the market's
 * rare offers, all through clicks on the fresh game from Game. Most tests start with
 * HeroTests.StartWithHeroes, whose first hire is the fighter and whose second is the rogue. Cards
 * counts the cards under a panel's Grid in the open inventory.
 */
using UnityEngine;
using Xunit;

public class InventoryTests : Game
{
    const string Inventory = "MainGameCanvas/InventoryPrefab(Clone)";
    const string EquipPopup = "MainGameCanvas/HeroEquipPopupPrefab(Clone)";

    static int Cards(string panel) { return Program.Find(Inventory + "/" + panel + "/Grid").transform.childCount; }

    [Fact]
    public void AWeaponGoesFromTheChestToAHeroWhoCanWieldItAndThePotionButtonHeals()
    {
        HeroTests.StartWithHeroes(2);
        HeroObject fighter = GuildHallScript.bedroom1Hero, rogue = GuildHallScript.bedroom2Hero;
        // The chest already holds a Dagger, so the later check shows that equipping takes only the
        // Stiletto out.
        ChestScript.Equipment.Add("+2 Stiletto");

        Click("MainGameCanvas/Chest", "ChestScript.ChestClick");
        // A new game starts with two consumable cards.
        Assert.Equal(2, Cards("ConsumablesPanel"));
        Assert.Equal("+2", Show(Inventory + "/EquipmentPanel/Grid/ItemPrefab(Clone)/quantityImage/quantityText"));
        Click(Inventory + "/EquipmentPanel/Grid/ItemPrefab(Clone)", "ItemScript.Click");
        // Only the rogue can wield the Stiletto, so the equip popup lists one hero.
        Assert.Equal(1, Program.Find(EquipPopup + "/HeroList/HeroGrid").transform.childCount);
        Assert.Equal(rogue.Name + ", Rogue", Show(EquipPopup + "/HeroList/HeroGrid/HeroEquipPrefab(Clone)/nameText"));
        Click(EquipPopup + "/HeroList/HeroGrid/HeroEquipPrefab(Clone)", "HeroEquipScript.Equip");
        Wait(0.3f);

        Assert.Equal("+2 Stiletto", rogue.weaponName);
        Assert.Equal(new[] { "Dagger" }, ChestScript.Equipment);
        Assert.Null(Program.Find(EquipPopup));
        Assert.Equal(1, Cards("EquipmentPanel"));

        // With health at 1, the potion's gain is easy to see: for a maximum of 20, 1 + 20 / 4
        // gives 6.
        fighter.currentBaseHealth = new IdleNumber(1);
        Assert.Equal("x3", Show("quickItemButton/textQuantity"));
        // clickNextButton switches the quick button to the Health Potion before it is used.
        Click("quickItemButton", "quickItemScript.clickNextButton");
        Wait(0.1f);
        Assert.Equal("Health Potion", quickItemScript.quickItemName);
        Click("quickItemButton", "quickItemScript.clickButton");
        Wait(0.1f);
        Assert.Equal("x2", Show("quickItemButton/textQuantity"));
        Assert.Equal(1 + (int)(fighter.MaxHealth().toDouble() / 4), fighter.CurrentHealth().toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NoHeroOfTheRightClassOrAnOpenPopupKeepsGearWhereItIs()
    {
        HeroTests.StartWithHeroes(2);
        ChestScript.Equipment.Add("Iron Sword and Shield");
        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 1);
        Click("MainGameCanvas/Chest", "ChestScript.ChestClick");
        // An open hero popup stops the chest from opening.
        Assert.Null(Program.Find(Inventory));

        Click("MainGameCanvas/HeroPopupPrefab(Clone)", "DestroyMe.FinishPopupPanel");
        Wait(0.1f);
        Click("MainGameCanvas/Chest", "ChestScript.ChestClick");
        Click(Inventory + "/EquipmentPanel/Grid/ItemPrefab(Clone)", "ItemScript.Click");
        Assert.Equal("None of your heroes can use this item.", LastMessage());
        Assert.Null(Program.Find(EquipPopup));
        // When no hero can use the sword, it stays in the chest and no equip popup opens.
        Assert.Equal(new[] { "Iron Sword and Shield" }, ChestScript.Equipment);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheQuickButtonMovesOnWhenAnItemRunsOutAndGoesBlankWhenNoneAreLeft()
    {
        HeroTests.StartWithHeroes(1);
        for (int i = 0; i < 3; i++) Click("quickItemButton", "quickItemScript.clickButton");
        // After three uses the button shows a full Health Potion stack of three, so the first item
        // ran out and the button moved on.
        Assert.Equal("Health Potion", quickItemScript.quickItemName);
        Assert.Equal("x3", Show("quickItemButton/textQuantity"));

        for (int i = 0; i < 4; i++) Click("quickItemButton", "quickItemScript.clickButton");
        // Four more uses spend every consumable, and the quantity text goes blank.
        Assert.Empty(ChestScript.ConsumableItems);
        Assert.Equal("", Show("quickItemButton/textQuantity"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>A random source that always rolls its luckiest: fractions 0, whole numbers at their top.</summary>
    class LuckiestDraws : System.Random
    {
        /// <summary>
        /// 0 is the lowest fraction, and Next returns the top of its range.
        /// </summary>
        public override double NextDouble() { return 0; }
        public override int Next(int maxValue) { return maxValue - 1; }
    }

    [Fact]
    public void AHighLevelMarketCanOfferTheRareCloaks()
    {
        StartGame();
        // The market level is set, then saved and reloaded through the Escape frame and StartGame.
        // After that, the luckiest draws and a 0.1s restock timer fill the first market slot.
        MarketScript.MarketLevel = 6;
        Engine.Frame(0.1f, KeyCode.Escape);
        StartGame();
        PlayerData.Rand = new LuckiestDraws();
        MarketScript.secondsToNewItems = 0.1f;
        Wait(0.2f);

        Assert.Equal("+19 Cloak of Regeneration", MarketScript.item1Name);
        Assert.Empty(Engine.Errors);
    }
}
