/*
 * Builds and runs the mine, forest, temple and dojo through clicks, checking production, taps,
 * ability costs, upgrades, training and what a reload keeps. Begin, Yes and Rush come from
 * BuildingTests through the using static directive. Hire and SendHero fill the guild hall and
 * assign its first hero through the hero selector, and Metals adds up the mine's four metals.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static BuildingTests;

/// <summary>Jobs 23-26: the mine, forest and temple put a hero to work, the dojo trains one.</summary>
public class ProductionTests : Game
{
    /// <summary>Hires the hero of the tavern's first panel (after a refresh) into the guild hall.</summary>
    internal static void Hire()
    {
        TavernScript.secondsToHeroUpdate = 0.1f;
        // The 0.3s wait outlasts the 0.1s refresh, so heroPanel1 holds a hero when it is tapped.
        Wait(0.3f);
        PlayerData.Prestige = new IdleNumber(1000);
        PlayerData.GoldPieces.AddNumber(1000);
        HireFrom("heroPanel1");
    }

    static void SendHero(string image, string script)
    {
        Click(image, script + ".AddHeroClick");
        Click("MainGameCanvas/QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone)", "HeroSelectorScript.Click");
        Wait(0.1f);
    }

    static double Metals() { return MineScript.Copper.toDouble() + MineScript.Iron.toDouble() + MineScript.Silver.toDouble() + MineScript.Gold.toDouble(); }

    [Theory]
    [InlineData("mineImage", "Mine", 1)]
    [InlineData("forestImage", "Forest", 3)]
    [InlineData("templeImage", "Temple", 1)]
    public void AWorkSiteIsBuiltWorkedTappedBoostedAndUpgraded(string image, string site, int statAbility)
    {
        Begin(0);
        Hire();
        HeroObject hero = GuildHallScript.HeroList()[0];
        // Each site is paired with what it produces and the stat its ability raises: Mine with
        // metals and Strength, Forest with Food and Speed, Temple with Piety and Intelligence.
        // statAbility is the number of the ability that raises that stat.
        Func<double> produce = site == "Mine" ? Metals : site == "Forest" ? () => ForestScript.Food.toDouble() : () => TempleScript.Piety.toDouble();
        Func<double> stat = site == "Mine" ? () => hero.Strength().toDouble() : site == "Forest" ? () => hero.Speed().toDouble() : () => hero.Intelligence().toDouble();
        PlayerData.GoldPieces = new IdleNumber(500000);
        Click(image, site + "Script.ClickBuild");
        Yes();
        Rush(image + "/levelPanel");
        Assert.Equal("1", Show(image + "/levelPanel/levelButton"));

        SendHero(image, site + "Script");
        Wait(10f);
        // Ten seconds at the 1/s rate give 10, and a tap adds one more to make 11.
        Assert.Equal(10, produce());
        Click(image, site + "Script.Tap");
        Assert.Equal(11, produce());
        if (site != "Mine") Assert.Equal(site == "Forest" ? "Food" : "Piety", Program.Find(image + "/ResourceAnimation(Clone)/IngotImage").GetComponent<UnityEngine.UI.Image>().sprite.name);

        string popup = "MainGameCanvas/" + site + "UpgradePrefab(Clone)";
        Click(image, site + "Script.ClickLevelPanel");
        Assert.Equal("Current Production: 1/s", Show(popup + "/textProductionRate"));
        // Fixed stocks are set before activation. produce() reads 0 afterwards, so the activation
        // takes all of that site's stock: 610 metals, 500 Food or 120 Piety.
        MineScript.Copper = new IdleNumber(500); MineScript.Iron = new IdleNumber(100); MineScript.Silver = new IdleNumber(10); MineScript.Gold = new IdleNumber(0);
        ForestScript.Food = new IdleNumber(500); TempleScript.Piety = new IdleNumber(120);
        double before = stat();
        Click(popup, site + "UpgradeScript.ClickActivate", statAbility);
        Wait(0.1f);
        // The ability raises the stat by exactly 10.
        Assert.Equal(before + 10, stat());
        Assert.Equal(0, produce());

        Click(popup, site + "UpgradeScript.ClickUpgrade");
        Assert.Equal("Start " + (site == "Mine" ? "Mines" : site == "Forest" ? "Hunting Grounds" : "Temple") + " construction for 400.0k Gold?", Show("MainGameCanvas/YesNoDialog(Clone)/messageText"));
        Yes();
        Assert.Null(Program.Find(popup));
        // Gold set to 500000 ends at exactly 0 after the build and the 400.0k upgrade.
        Assert.Equal(0, PlayerData.GoldPieces.toDouble());
        // Starting the upgrade sends the working hero home.
        Assert.Equal("Location: Travelling home...", hero.location);
        // One builder timer runs, and it rounds up to 21600 seconds, which is six hours.
        Assert.Equal(21600f, (float)Math.Ceiling(PlayerData.builderTimes.Single()));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheDojoTrainsAStatThatRisesAfterTheHour()
    {
        Begin(0);
        Hire();
        HeroObject hero = GuildHallScript.HeroList()[0];
        PlayerData.GoldPieces = new IdleNumber(600000);
        Click("trainingGrounds", "DojoScript.ClickBuild");
        Assert.Equal("Start Training Grounds construction for 500.0k Gold?", Show("MainGameCanvas/YesNoDialog(Clone)/messageText"));
        Yes();
        Rush("trainingGrounds");
        Assert.Equal("1", Show("trainingGrounds/levelPanel/levelButton"));
        Click("trainingGrounds", "DojoScript.ClickLevelButton");
        Click("MainGameCanvas/DojoUpgradePrefab(Clone)", "DojoUpgradeScript.tapStat", "Speed");
        Assert.Equal("Currently Training: Speed", Show("MainGameCanvas/DojoUpgradePrefab(Clone)/textCurrentlyTraining"));
        Click("MainGameCanvas/DojoUpgradePrefab(Clone)", "DojoUpgradeScript.ClickClose");
        double speed = hero.baseSpeed.toDouble();

        SendHero("trainingGrounds", "DojoScript");
        // Gold reaches 0 once the hero is sent, so training takes what the 500.0k build left.
        Assert.Equal(0, PlayerData.GoldPieces.toDouble());
        // "59m 59" means the one-hour training timer has just begun.
        Assert.StartsWith("59m 59", Show("trainingGrounds/timerText"));
        PlayerData.Gems = new IdleNumber(25);
        // 25 gems are spent to finish training, and 5.1 seconds later speed has risen by 12 and
        // the hero is released.
        Click("trainingGrounds/timerText/Button", "GemScript.ClickObjectButton", "Dojo");
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickUseGems");
        Wait(5.1f);

        Assert.Equal(speed + 12, hero.baseSpeed.toDouble());
        Assert.Null(DojoScript.assignedHero);
        Assert.Equal("", Show("trainingGrounds/timerText"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnUpgradePopupClosedForWantOfGoldClearsItsOwnBuildingsState()
    {
        Begin(0);
        // Levels are set directly while gold is 0, so every upgrade attempt lacks gold.
        MineScript.Level = ForestScript.Level = TempleScript.Level = 1;
        Click("mineImage", "MineScript.ClickLevelPanel");
        Click("forestImage", "ForestScript.ClickLevelPanel");
        Click("MainGameCanvas/ForestUpgradePrefab(Clone)", "ForestUpgradeScript.ClickUpgrade");
        Assert.Equal("You do not have enough gold.", LastMessage());
        Assert.False(ForestScript.PopupOpen);
        Assert.Null(ForestScript.popupObject);
        // The refusal closes only the forest's popup and clears its static state; the mine's popup
        // stays open.
        Assert.True(MineScript.PopupOpen);

        Click("MainGameCanvas/MineUpgradePrefab(Clone)", "MineUpgradeScript.ClickUpgrade");
        Click("templeImage", "TempleScript.ClickLevelPanel");
        Click("MainGameCanvas/TempleUpgradePrefab(Clone)", "TempleUpgradeScript.ClickUpgrade");
        Wait(0.1f);
        Assert.False(MineScript.PopupOpen || TempleScript.PopupOpen);
        Assert.Null(Program.Find("MainGameCanvas/MineUpgradePrefab(Clone)"));
        Assert.Null(Program.Find("MainGameCanvas/TempleUpgradePrefab(Clone)"));
        // The mine and temple popups close the same way, and no confirm dialog is left open.
        Assert.Null(Program.Find("MainGameCanvas/YesNoDialog(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AbilitiesNeedTheirResourceRunOnceAtATimeAndTheMineSpeedsBuilding()
    {
        Begin(500);
        MineScript.Level = ForestScript.Level = 1;
        Click("mineImage", "MineScript.ClickLevelPanel");
        Click("MainGameCanvas/MineUpgradePrefab(Clone)", "MineUpgradeScript.ClickActivate", 3);
        // With no metals, ability 3 is refused.
        Assert.Equal("You do not yet have enough metals!", LastMessage());
        MineScript.Gold = new IdleNumber(100);
        Click("MainGameCanvas/MineUpgradePrefab(Clone)", "MineUpgradeScript.ClickActivate", 3);
        Wait(0.1f);
        Click("MainGameCanvas/MineUpgradePrefab(Clone)", "MineUpgradeScript.ClickActivate", 3);
        Assert.Equal("This ability is already active.", LastMessage());
        // With 100 gold metal, the activation costs 50, and a second click while it runs is
        // refused.
        Assert.Equal(50, MineScript.Gold.toDouble());

        Click("marketplaceImage", "MarketScript.ClickBuildButton");
        Yes();
        float left = PlayerData.builderTimes.Single();
        Wait(1f);
        // While the mine's ability is active, one second of waiting takes 1.2 seconds off the
        // builder timer.
        Assert.Equal(1.2f, left - PlayerData.builderTimes.Single(), 3);

        Click("forestImage", "ForestScript.ClickLevelPanel");
        ForestScript.Food = new IdleNumber(1000);
        double prestige = PlayerData.Prestige.toDouble();
        Click("MainGameCanvas/ForestUpgradePrefab(Clone)", "ForestUpgradeScript.ClickActivate", 2);
        Assert.Equal(prestige + 100, PlayerData.Prestige.toDouble());
        // Ability 2 turns 850 Food, from 1000 down to 150, into 100 prestige.
        Assert.Equal(150, ForestScript.Food.toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheDojoAsksForGoldAndTheMineKeepsItsLevelHeroAndMetalsAcrossALoad()
    {
        Begin(0);
        Hire();
        PlayerData.GoldPieces = new IdleNumber(0);
        MineScript.Level = DojoScript.level = 1;
        MineScript.SetBuilding();
        DojoScript.SetBuilding();
        SendHero("trainingGrounds", "DojoScript");
        // With no gold, the dojo refuses training, assigns no hero and closes the selector.
        Assert.Equal("You do not have enough gold to train!", LastMessage());
        Assert.Null(DojoScript.assignedHero);
        Assert.Null(Program.Find("MainGameCanvas/QuestHeroSelectorPrefab(Clone)"));

        SendHero("mineImage", "MineScript");
        MineScript.Iron = new IdleNumber(1234);
        // Escape and StartGame reload the game, which must keep the mine's level, its iron and its
        // assigned hero.
        Engine.Frame(0.1f, KeyCode.Escape);
        StartGame();

        Assert.Equal(1, MineScript.Level);
        Assert.Equal(1234, MineScript.Iron.toDouble());
        Assert.Equal("Location: Laboring at the Mines", MineScript.assignedHero.location);
        Assert.Empty(Engine.Errors);
    }
}
