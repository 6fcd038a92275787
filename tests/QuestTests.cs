/*
 * Runs quests, treasure chests and arena challenges through the running game and checks their
 * results on screen and in the shared static game state. HeroOnQuest sets up most cases: it starts
 * a game, skips the tutorial, hires the first tavern hero and usually takes a quest and sends that
 * hero on it. The tests then drive the UI by clicking named objects and waiting. Each test ends by
 * checking that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests : Game
{
    /// <summary>
    /// Scene path of the one quest card in the quest list; the tests add "/child" suffixes to it to
    /// read its texts or reach the hero on it.
    /// </summary>
    private const string Quest = "QuestList/Grid/QuestPrefab(Clone)";
    private const string Chest = "MainGameCanvas/TreasureChestPopupPrefab(Clone)";

    /// <summary>A new game past its tutorial: the first tavern hero hired (stats raised for short quests when strong),
    /// and, unless skipped, the first tavern quest taken with that hero sent on it.</summary>
    private static HeroObject HeroOnQuest(bool strong = true, bool takeQuest = true)
    {
        // Setting tutorialID to 10 right after the start keeps the tutorial popups from opening
        // and blocking the clicks below.
        StartGame();
        PlayerData.tutorialID = 10;
        // The 21 s wait lets the tavern post both its first heroes and its first quests, so both
        // panels exist before anything is clicked.
        Wait(21f);
        HireFrom("heroPanel1");
        HeroObject hero = GuildHallScript.bedroom1Hero;
        // Stats of 100000 make each quest level quick to clear, so a few seconds of waiting are
        // enough to see rewards and level-ups.
        if (strong)
        {
            hero.baseStrength = new IdleNumber(100000);
            hero.baseSpeed = new IdleNumber(100000);
            hero.baseIntelligence = new IdleNumber(100000);
        }
        if (takeQuest)
        {
            // Opening the tavern quest's popup and pressing its button moves the quest into the
            // quest list; the short wait lets the card appear before SendHero clicks it.
            Click("questPanel1/TavernQuestPrefab(Clone)", "TavernQuestScript.QuestClick");
            Click("MainGameCanvas/QuestPopupPrefab(Clone)", "QuestPopupScript.ClickButton");
            Wait(0.1f);
            SendHero();
        }
        return hero;
    }

    /// <summary>
    /// Sends the first hero offered to the quest card that has no hero yet; it needs a quest in the
    /// list and a hired hero.
    /// </summary>
    private static void SendHero()
    {
        Click(Quest, "QuestScript.emptyQuestButtonClick");
        Click("MainGameCanvas/QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone)", "HeroSelectorScript.Click");
        Wait(0.1f);
    }

    /// <summary>Taps the hero on the quest until the popup shows; a hero with a level-up waiting takes it on the first tap.</summary>
    private static void TapHero(string popup)
    {
        // At most three taps, so a popup that never opens ends the loop instead of hanging the
        // test.
        for (int i = 0; i < 3 && Program.Find(popup) == null; i++)
        {
            Click(Quest + "/HeroPrefab(Clone)", "HeroObject.Click");
            Wait(0.1f);
        }
    }

    /// <summary>
    /// Assumes exactly one quest card is in the list; with none, Find returns null and GetComponent
    /// throws.
    /// </summary>
    private static QuestScript TheQuest() { return Program.Find(Quest).GetComponent<QuestScript>(); }

    [Fact]
    public void AHeroOnAQuestEarnsGoldPrestigeAndXpAndTheQuestLevelRises()
    {
        HeroObject hero = HeroOnQuest();
        // The hero's location names the quest it is on, so it is built from the card's own quest
        // name.
        Assert.Equal("Location: Quest, " + Show(Quest + "/questName"), hero.location);
        // "1 . 1" is the card's count text before any level is cleared; after 4 s with a strong
        // hero it starts with "2 . ".
        Assert.Equal("1 . 1", Show(Quest + "/textCount"));
        double gold = PlayerData.GoldPieces.toDouble(), prestige = PlayerData.Prestige.toDouble();

        Wait(4f);

        Assert.StartsWith("2 . ", Show(Quest + "/textCount"));
        Assert.True(PlayerData.GoldPieces.toDouble() > gold);
        Assert.True(PlayerData.Prestige.toDouble() > prestige);
        // Checks that the gold panel text follows the new gold total and not just the stored
        // value.
        Assert.Equal(PlayerData.GoldPieces.StringVersionA(), Show("GoldPanel/textGold"));
        Assert.True(hero.Experience.toDouble() > 0);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FleeingCostsALevelWithItsRewardsRecallingBringsTheHeroHomeAndAbandoningEndsTheQuest()
    {
        HeroObject hero = HeroOnQuest();
        Wait(4f);
        QuestScript quest = TheQuest();
        // Reading the reward at level 99 and then at 100 gives the reward the quest should fall
        // back to, and proves the two differ so the check after fleeing means something.
        quest.SetLevel(99);
        string reward99 = Show(Quest + "/textRewardGold");
        quest.SetLevel(100);
        Assert.NotEqual(reward99, Show(Quest + "/textRewardGold"));

        // Fleeing drops the quest one level with its rewards: from 100 the count reads "99 . 1"
        // and the reward matches the level-99 text.
        Click(Quest, "QuestScript.Flee");

        Assert.Equal("99 . 1", Show(Quest + "/textCount"));
        Assert.Equal(reward99, Show(Quest + "/textRewardGold"));

        // Tapping the hero on the quest opens the hero popup; its Hire button on a hero already
        // hired recalls it, which the location text confirms.
        TapHero("MainGameCanvas/HeroPopupPrefab(Clone)");
        Click("MainGameCanvas/HeroPopupPrefab(Clone)", "HeroPopupScript.Hire");
        Assert.Equal("Location: Travelling home...", hero.location);
        Assert.Null(Program.Find(Quest + "/HeroPrefab(Clone)"));
        // Left at once, the save holds the hero on its way home; the next start loads it, not a backup.
        PlayerData.GoldPieces = new IdleNumber(777);
        // Gold set to 777 just before leaving shows that Escape saves the current state; if the
        // next start loaded a backup, the gold would differ.
        Engine.Frame(0.1f, KeyCode.Escape);
        StartGame();
        Assert.Equal(777, PlayerData.GoldPieces.toDouble());
        hero = GuildHallScript.bedroom1Hero;
        // The hero was on its way home when the game was left; one second after the restart it is
        // back in its bedroom.
        Wait(1f);
        Assert.Equal("Location: Guildhall", hero.location);
        Assert.NotNull(Program.Find("guildHallImage/bedroomPanel1/HeroPrefab(Clone)"));

        // With no hero on it, the quest popup's button reads "Abandon Quest", and pressing it
        // removes the quest and frees its slot.
        Click(Quest, "QuestScript.QuestClick");
        Assert.Equal("Abandon Quest", Show("MainGameCanvas/QuestPopupPrefab(Clone)/Button/Text"));
        Click("MainGameCanvas/QuestPopupPrefab(Clone)", "QuestPopupScript.ClickButton");
        Wait(0.1f);
        Assert.Null(Program.Find(Quest));
        Assert.Equal("Quests: 0 / 5", Show("questCount"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AQuestWithAHeroCannotBeAbandonedAndAKnockedOutHeroNeitherFleesNorLeavesUntilItWakes()
    {
        // A hero without raised stats is used so it can be knocked out at level 200.
        HeroObject hero = HeroOnQuest(strong: false);
        Click(Quest, "QuestScript.QuestClick");
        // While a hero is on the quest, the popup's button is hidden, so the quest cannot be
        // abandoned.
        Assert.False(Program.Find("MainGameCanvas/QuestPopupPrefab(Clone)/Button").activeSelf);
        Click("MainGameCanvas/QuestPopupPrefab(Clone)", "QuestPopupScript.CloseButtonClick");
        QuestScript quest = TheQuest();
        quest.SetLevel(200);
        // Waits up to 300 s, one second at a time, for the knock-out; without the level-up taps
        // the heals would be missed.
        for (int i = 0; i < 300 && !quest.koed; i++)
        {
            Wait(1f);
            // A level-up heals, so the player takes each as it comes.
            if (Program.Find(Quest + "/HeroPrefab(Clone)/levelUpButtonPrefab(Clone)") != null) Click(Quest + "/HeroPrefab(Clone)", "HeroObject.Click");
        }
        Wait(0.1f);
        Assert.True(quest.koed);
        Assert.StartsWith("Defeated!", Show(Quest + "/progressText"));
        Assert.Equal("1 . 1", Show(Quest + "/textCount"));

        // Flee and a tap on the hero are both tried while knocked out: the quest stays knocked
        // out, no hero popup opens, and a gem offer appears in its place.
        Click(Quest, "QuestScript.Flee");
        Click(Quest + "/HeroPrefab(Clone)", "HeroObject.Click");

        Assert.True(quest.koed);
        Assert.Null(Program.Find("MainGameCanvas/HeroPopupPrefab(Clone)"));
        Assert.NotNull(Program.Find("MainGameCanvas/GemUsePrefab(Clone)"));
        // Waiting the quest's own revive time wakes the hero at full health.
        Wait(quest.maxTimeToRevive);
        Assert.False(quest.koed);
        Assert.Equal(hero.MaxHealth().toDouble(), hero.currentBaseHealth.toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATreasureChestIsKeptInTheInventoryOrSoldForGold()
    {
        HeroOnQuest();
        // A treasure chance of 1 makes a chest certain after a cleared level.
        TheQuest().treasureChance = 1f;
        Wait(4f);
        // Items are counted across all three chest lists because the item drawn can land in any of
        // them.
        int items = ChestScript.ConsumableItems.Count + ChestScript.Equipment.Count + ChestScript.Trophies.Count;

        Click(Quest, "QuestScript.ClickTreasure");
        string item = Show(Chest + "/textItemName");
        Click(Chest, "TreasureChestScript.ClickItem");
        Wait(0.1f);

        Assert.Null(Program.Find(Chest));
        // Keeping the item adds exactly one entry across the lists, under the name the popup
        // showed.
        Assert.Equal(items + 1, ChestScript.ConsumableItems.Count + ChestScript.Equipment.Count + ChestScript.Trophies.Count);
        Assert.Contains(item, ChestScript.ConsumableItems.Concat(ChestScript.Equipment).Concat(ChestScript.Trophies));

        // Each level cleared brings a chest; a third of them hold a weapon or armour, which can be sold.
        for (int i = 0; i < 40 && !(Program.Find(Chest + "/sellButton")?.activeSelf ?? false); i++)
        {
            if (Program.Find(Chest) != null) Click(Chest, "TreasureChestScript.ClickItem");
            Wait(2f);
            Click(Quest, "QuestScript.ClickTreasure");
        }
        double gold = PlayerData.GoldPieces.toDouble();
        // The price: 100 gold and 200 per cubed bonus level, five times that for a katana or recharge staff, eight for the two cloaks.
        string name = Show(Chest + "/textItemName");
        // Example: bonus level 2 on a katana gives (100 + 200 × 2 × 2 × 2) × 5 = 1700 × 5 = 8500
        // gold.
        int level = EquipmentObject.BonusLevel(name);
        int rarity = name.Contains("Quicksilver Cloak") || name.Contains("Cloak of Regeneration") ? 8 : name.Contains("Recharge Staff") || name.Contains("Katana") ? 5 : 1;
        items = ChestScript.Equipment.Count;
        Click(Chest, "TreasureChestScript.ClickSell");
        Wait(0.1f);

        // Selling adds the price and leaves the equipment count as it was, so the sold item is not
        // kept.
        Assert.Equal(gold + (100 + 200 * level * level * level) * rarity, PlayerData.GoldPieces.toDouble());
        Assert.Equal(items, ChestScript.Equipment.Count);
        Assert.Null(Program.Find(Chest));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WinningAnArenaChallengeRaisesTheRankAndGivesItsPrize()
    {
        HeroObject hero = HeroOnQuest(takeQuest: false);
        // Only health is raised, on a hero that was never sent on a quest, to make it survive the
        // arena fight.
        hero.maxBaseHealth = new IdleNumber(100000);
        hero.currentBaseHealth = new IdleNumber(100000);
        // Prestige is set to exactly the rank-1 requirement, the lowest amount that lets the
        // challenge start.
        PlayerData.Prestige = ArenaScript.prestigeRequirement(1);

        Click("ArenaBackground", "ArenaScript._clickPanel");
        Assert.Equal("Arena, Rank 1", Show("MainGameCanvas/ArenaPrefab(Clone)/textName"));
        // Taking the challenge closes the arena panel and adds the arena quest to the normal quest
        // list, where SendHero can reach it.
        Click("MainGameCanvas/ArenaPrefab(Clone)/QuestList/Grid/ArenaQuestPrefab(Clone)", "ArenaQuestScript.ClickChallenge");
        Wait(0.1f);
        Assert.Null(Program.Find("MainGameCanvas/ArenaPrefab(Clone)"));
        Assert.Equal("Arena: Big Chunk", Show(Quest + "/questName"));
        SendHero();
        Wait(10f);

        // After the win ArenaScript.rank is 1 while the panel title reads "Rank 2" and the level
        // button "2", so the shown rank runs one above the stored one.
        Assert.Equal(1, ArenaScript.rank);
        Assert.Equal("2", Show("ArenaBackground/levelPanel/arenaLevelButton/Text"));
        Assert.Null(Program.Find(Quest));
        Assert.Equal("Quests: 0 / 5", Show("questCount"));
        Click("ArenaBackground", "ArenaScript._clickPanel");
        Assert.Equal("Arena, Rank 2", Show("MainGameCanvas/ArenaPrefab(Clone)/textName"));
        // The rank prize waits in a chest popup that shows when the arena panel opens again.
        Assert.Equal("Golden Artifact", Show(Chest + "/textItemName"));
        Click(Chest, "TreasureChestScript.ClickItem");
        Assert.Contains("Golden Artifact", ChestScript.Trophies);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheArenaAsksForPrestigeTakesOneChallengeAtATimeAndWaitsAnHourAfterALoss()
    {
        HeroOnQuest(strong: false, takeQuest: false);
        // One prestige below the rank-1 requirement is refused with a message and adds no quest.
        PlayerData.Prestige = new IdleNumber(ArenaScript.prestigeRequirement(1).toDouble() - 1);
        Click("ArenaBackground", "ArenaScript._clickPanel");
        Click("MainGameCanvas/ArenaPrefab(Clone)/QuestList/Grid/ArenaQuestPrefab(Clone)", "ArenaQuestScript.ClickChallenge");
        Assert.Equal("Your Guild must acquire more Prestige!", LastMessage());
        Assert.Empty(QuestScript.QuestList());

        PlayerData.Prestige = ArenaScript.prestigeRequirement(1);
        Click("MainGameCanvas/ArenaPrefab(Clone)/QuestList/Grid/ArenaQuestPrefab(Clone)", "ArenaQuestScript.ClickChallenge");
        Wait(0.1f);
        Click("ArenaBackground", "ArenaScript._clickPanel");
        // A second challenge while the first is still in the list is refused, leaving a single
        // quest.
        Click("MainGameCanvas/ArenaPrefab(Clone)/QuestList/Grid/ArenaQuestPrefab(Clone)", "ArenaQuestScript.ClickChallenge");
        Assert.Equal("You've already undertaken an arena challenge!", LastMessage());
        Assert.Single(QuestScript.QuestList());

        SendHero();
        // A hero without raised stats loses within 120 s; the loss removes the quest and leaves
        // the rank at 0.
        Wait(120f);
        Assert.Empty(QuestScript.QuestList());
        Assert.Equal(0, ArenaScript.rank);

        // Right after a loss a new challenge opens the gem popup instead of adding a quest.
        Click("MainGameCanvas/ArenaPrefab(Clone)/QuestList/Grid/ArenaQuestPrefab(Clone)", "ArenaQuestScript.ClickChallenge");
        Wait(0.1f);
        Assert.NotNull(Program.Find("MainGameCanvas/GemUsePrefab(Clone)"));
        Assert.Empty(QuestScript.QuestList());
        Assert.Empty(Engine.Errors);
    }
}
