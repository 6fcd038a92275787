/*
 * Drives the guild hall, the hero popup, level-ups and the skill mini-game with simulated clicks
 * and frame waits on the fresh game that the Game base class builds, then checks statics, UI texts
 * and what survives a reload. Most tests begin with StartWithHeroes, and InventoryTests reuses it.
 * It sets the tutorial ID, grants gold and shortens the tavern timers so the hero panels are
 * filled before anything is hired. Every test ends by asserting that Engine.Errors is empty, so
 * anything collected there fails a test whose other checks pass. PlaySkillGame drives the board
 * until SkillScript.skillGameActive goes false.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroTests : Game
{
    /// <summary>
    /// Unity names an instantiated prefab with a "(Clone)" suffix, so these paths match only popups
    /// spawned at run time.
    /// </summary>
    const string Popup = "MainGameCanvas/HeroPopupPrefab(Clone)";
    const string YesNo = "MainGameCanvas/YesNoDialog(Clone)";

    /// <summary>A new game past the tutorial with gold to spend; the tavern's first heroes (a Dwarven Fighter, then a Rogue) hired.</summary>
    internal static void StartWithHeroes(int count)
    {
        StartGame();
        PlayerData.tutorialID = 10;
        PlayerData.GoldPieces = new IdleNumber(100000);
        // Both timers drop to 0.1s and the wait below is 0.2s, so the tavern refreshes its hero
        // and quest panels before the hires.
        TavernScript.secondsToHeroUpdate = 0.1f;
        TavernScript.secondsToQuestUpdate = 0.1f;
        Wait(0.2f);
        // Panels are hired in order, so with two heroes bedroom1 holds the first panel's hero (the
        // fighter) and bedroom2 the second (the rogue).
        for (int i = 1; i <= count; i++) HireFrom("heroPanel" + i);
    }

    [Fact]
    public void AGuildHallRoomIsBuiltAndKeptAcrossASave()
    {
        StartWithHeroes(1);
        // Gold is read after hiring, so the later 200-gold check measures only the room.
        double gold = PlayerData.GoldPieces.toDouble();

        // The count starts at "1 / 2", so room 3 is the next bed, and the argument is the room
        // number.
        Click("guildHallBedroom3/buttonAddRoom", "GuildHallRoomScript.AddRoom", 3);
        Assert.Equal("Start Guildhall construction for 200 Gold?", Show(YesNo + "/messageText"));
        Click(YesNo, "YesNoScript.ClickYes");
        Assert.Equal(gold - 200, PlayerData.GoldPieces.toDouble());
        // Waiting 59s and then 2s brackets the build: the count still reads 1 / 2 at 59s and 1 / 3
        // by 61s.
        Wait(59f);
        Assert.Equal("1 / 2", Show("textRoomCount"));
        Wait(2f);

        Assert.Equal("1 / 3", Show("textRoomCount"));
        // The Escape frame and the second StartGame form the reload, so heroMax, the count and
        // bedroom1's sprite must come back from the save folder.
        Engine.Frame(0.1f, KeyCode.Escape);
        StartGame();
        Assert.Equal(3, GuildHallScript.heroMax);
        Assert.Equal("1 / 3", Show("textRoomCount"));
        Assert.Equal(GuildHallScript.bedroom1Hero.SpriteName, Program.Find("guildHallImage/bedroomPanel1/HeroPrefab(Clone)").GetComponent<Image>().sprite.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARoomNeedsAHeroItsTurnAndGold()
    {
        // With no hero, AddRoom answers with a message instead of a dialog.
        StartWithHeroes(0);
        Click("guildHallBedroom3/buttonAddRoom", "GuildHallRoomScript.AddRoom", 3);
        Assert.Equal("First, you should hire a hero!\nCheck out the local tavern.", LastMessage());

        HireFrom("heroPanel1");
        // Room 4 is out of turn while room 3 is unbuilt, so no dialog opens.
        Click("guildHallBedroom4/buttonAddRoom", "GuildHallRoomScript.AddRoom", 4);
        Assert.Null(Program.Find(YesNo));
        // 199 is one gold short of the 200 price.
        PlayerData.GoldPieces = new IdleNumber(199);
        Click("guildHallBedroom3/buttonAddRoom", "GuildHallRoomScript.AddRoom", 3);
        Assert.Equal("You do not have enough gold!", LastMessage());
        Assert.Null(Program.Find(YesNo));

        // A balance in the billions spans several three-digit groups, and the price must still
        // come off exactly.
        PlayerData.GoldPieces = new IdleNumber(2000000000d);
        Click("guildHallBedroom3/buttonAddRoom", "GuildHallRoomScript.AddRoom", 3);
        Click(YesNo, "YesNoScript.ClickYes");
        Wait(0.1f);
        Assert.Equal(2000000000d - 200, PlayerData.GoldPieces.toDouble());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATownIIGuildHallAddsABedAfterADay()
    {
        StartWithHeroes(1);
        PlayerData.GoldPieces = new IdleNumber(1000000000d);

        // The argument picks Town II hall 1; gold goes from 1,000,000,000 to exactly 0, so that is
        // its whole price.
        Click("town2Guildhall1/buttonUpgrade", "GuildHallRoomScript.AddTown2Room", 1);
        Click(YesNo, "YesNoScript.ClickYes");
        Assert.Equal(0, PlayerData.GoldPieces.toDouble());
        // 86400 seconds is one day passed in a single frame.
        Engine.Frame(86400f);

        Assert.Equal("1 / 3", Show("textRoomCount"));
        Assert.True(GuildHallScript.T2GH1Built);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AHeroHiredWhenOnlyTheSecondTownIIHallIsBuiltMovesIntoThatHall()
    {
        StartWithHeroes(2);
        PlayerData.GoldPieces = new IdleNumber(100000000000d);
        Click("town2Guildhall2/buttonUpgrade", "GuildHallRoomScript.AddTown2Room", 2);
        Click(YesNo, "YesNoScript.ClickYes");
        // 259200 seconds, three days, in one frame.
        Engine.Frame(259200f);
        Assert.True(GuildHallScript.T2GH2Built);

        // Gold and the hero timer are reset so that heroPanel1 offers a fresh hero to hire as the
        // third.
        PlayerData.GoldPieces = new IdleNumber(100000);
        TavernScript.secondsToHeroUpdate = 0.1f;
        Wait(0.2f);
        HireFrom("heroPanel1");

        // The third hero goes to hall 2's bedroom, the only Town II hall built, and the count
        // reaches 3 / 3.
        Assert.NotNull(Program.Find("town2Guildhall2/bedroomPanel/HeroPrefab(Clone)"));
        Assert.Null(Program.Find("town2Guildhall1/bedroomPanel/HeroPrefab(Clone)"));
        Assert.Equal("3 / 3", Show("textRoomCount"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AHeroLevelsUpShedsGearExplainsASkillAndIsSentAway()
    {
        StartWithHeroes(2);
        // 40 XP is enough for bedroom1's hero to show the level-up button clicked next.
        GuildHallScript.bedroom1Hero.AddXP(new IdleNumber(40));

        Click("bedroomPanel1/HeroPrefab(Clone)/levelUpButtonPrefab(Clone)", "levelUpButtonScript.Click");
        Assert.Equal("Level 2", Show("MainGameCanvas/levelUpPopupPrefab(Clone)/textLevel"));
        Assert.Equal("2", Show("bedroomPanel1/HeroPrefab(Clone)/textHeroLevel"));

        // The argument is the bedroom number whose hero's popup opens.
        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 1);
        Assert.Equal("Level 2 Dwarven Fighter (Common)", Show(Popup + "/textClassAndLevel"));
        Assert.Equal("RageSkill", Program.Find(Popup + "/skillPanel1").GetComponent<Image>().sprite.name);
        Click(Popup, "HeroPopupScript.UnequipWeapon");
        Click(Popup, "HeroPopupScript.UnequipArmor");
        Assert.Equal("", Show(Popup + "/textWeapon"));
        Assert.Equal("", Show(Popup + "/textArmor"));
        // Unequipped items land in the chest in unequip order, weapon then armour.
        Assert.Equal(new[] { "Hand Axe", "Leather Armour" }, ChestScript.Equipment);
        Click(Popup, "HeroPopupScript.ClickSkillButton", 2);
        Assert.StartsWith("Dwarven Constitution", LastMessage());

        // On a hired hero the Hire button acts as fire and first asks for confirmation.
        Click(Popup, "HeroPopupScript.Hire");
        Assert.Equal("Really FIRE this Hero?", Show(YesNo + "/messageText"));
        Click(YesNo, "YesNoScript.ClickYes");
        Wait(0.1f);
        Assert.Null(GuildHallScript.bedroom1Hero);
        Assert.Null(Program.Find(Popup));
        // Two heroes were hired and one was fired, so the count drops back to 1 / 2.
        Assert.Equal("1 / 2", Show("textRoomCount"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheHeroPopupOpensOnceAndOnlyForAHeroInABuiltRoom()
    {
        StartWithHeroes(1);
        // With one hire, bedrooms 2 and 3 are empty, so no popup may open.
        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 2);
        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 3);
        Assert.Null(Program.Find(Popup));

        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 1);
        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 1);
        // Two clicks on bedroom 1 must still leave a single popup among the canvas children.
        Assert.Single(GameObject.Find("MainGameCanvas").transform.Cast<Transform>(), t => t.name == "HeroPopupPrefab(Clone)");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AHeroIsSentAwayOnlyWhenAnotherStaysAndTheAnswerIsYes()
    {
        StartWithHeroes(1);
        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 1);
        Click(Popup, "HeroPopupScript.Hire");
        // Firing the only hero is refused with a message, and no dialog appears.
        Assert.Equal("You really shouldn't fire your only hero!", LastMessage());
        Assert.Null(Program.Find(YesNo));
        Click(Popup, "DestroyMe.FinishPopupPanel");
        // The wait lets the closed popup's removal take effect before the next hire.
        Wait(0.1f);

        HireFrom("heroPanel2");
        Click("guildHallImage", "GuildHallScript.ClickAwayHero", 1);
        Click(Popup, "HeroPopupScript.Hire");
        // Answering No keeps both heroes and leaves the popup open.
        Click(YesNo, "YesNoScript.ClickNo");
        Wait(0.1f);
        Assert.Equal(2, GuildHallScript.HeroCount());
        Assert.NotNull(Program.Find(Popup));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Touches every node on the skill game's board, as a player sweeping the screen, until the game ends.</summary>
    static void PlaySkillGame()
    {
        while (SkillScript.skillGameActive)
        {
            // Nodes already done are skipped, so each node is touched once. New nodes that appear
            // during the wait are caught on the next pass.
            foreach (SkillGameObjectScript node in SkillScript.skillGamePrefab.GetComponentsInChildren<SkillGameObjectScript>())
                if (!node.done) Engine.Guard(node.mouseEntered);
            Wait(0.1f);
        }
    }

    /// <summary>
    /// The buttons come in hierarchy order; the tests take [0] as the fighter's Rage skill.
    /// </summary>
    static SkillScript[] SkillButtons() { return Program.Find("SkillPanel/Panel").GetComponentsInChildren<SkillScript>(); }

    [Fact]
    public void TheSkillGameBoostsTheFighterPaysTheRogueGoldAndCountsGems()
    {
        StartWithHeroes(2);
        double gold = PlayerData.GoldPieces.toDouble();

        foreach (SkillScript skill in SkillButtons()) Engine.Guard(skill.ClickSkillButton);
        PlaySkillGame();

        string summary = Show("MainGameCanvas/PopupOkMessage(Clone)");
        // paid is the gold gained during the game, and the summary must name exactly that amount.
        double paid = PlayerData.GoldPieces.toDouble() - gold;
        Assert.StartsWith("Skill Summary", summary);
        Assert.Contains("Rage: ", summary);
        Assert.Contains(" Collected, +" + paid + " Gold.", summary);
        Assert.True(paid > 0);
        Assert.True(GuildHallScript.bedroom1Hero.SelfBoostMultiplier() > 1f);
        Assert.StartsWith("x", Show("bedroomPanel1/HeroPrefab(Clone)/effectImage/Text"));
        // The check assumes a new game starts with 10 gems, so gems equal 10 plus today's
        // collected count.
        Assert.Equal(10 + PlayerData.gemsCollectedToday, PlayerData.Gems.toDouble());
        Assert.Equal("4m ", Show("SkillPanel/Panel/SkillButtonPrefab(Clone)/Text"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>A random source whose every draw is its lowest: each skill node turns out a gem while gems are left today.</summary>
    class LowestDraws : System.Random { protected override double Sample() { return 0; } }

    [Fact]
    public void ASkillWorksOnlyReadyAndAliveAndGemsStopAtTenADay()
    {
        StartWithHeroes(1);
        SkillScript rage = SkillButtons()[0];
        // A hero at zero health can't use its skill, so the game must not start.
        GuildHallScript.bedroom1Hero.currentBaseHealth = new IdleNumber(0);
        Engine.Guard(rage.ClickSkillButton);
        Assert.False(SkillScript.skillGameActive);

        GuildHallScript.bedroom1Hero.currentBaseHealth = new IdleNumber(20);
        // With 9 gems already collected and every draw at its lowest, only one more gem fits under
        // the daily cap of 10.
        PlayerData.gemsCollectedToday = 9;
        PlayerData.Rand = new LowestDraws();
        Engine.Guard(rage.ClickSkillButton);
        // A second click while the game runs must not add a second record.
        Engine.Guard(rage.ClickSkillButton);
        Assert.Single(SkillScript.skillRecords);
        PlaySkillGame();

        Assert.Equal(10, PlayerData.gemsCollectedToday);
        // The cap gives 10 collected today and 10 + 1 = 11 gems.
        Assert.Equal(11, PlayerData.Gems.toDouble());
        Assert.Contains("Rage: ", Show("MainGameCanvas/PopupOkMessage(Clone)"));
        Assert.DoesNotContain("Rage: 0 ", Show("MainGameCanvas/PopupOkMessage(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASmokeBombSkipsAQuestLevelForAQuarterOfItsGold()
    {
        StartGame();
        PlayerData.tutorialID = 10;
        TavernScript.secondsToHeroUpdate = TavernScript.secondsToQuestUpdate = 0.1f;
        Wait(0.2f);
        // The class is changed to Ninja before hiring, so the hired hero is the one with the smoke
        // skill.
        Program.Find("heroPanel1/HeroPrefab(Clone)").GetComponent<HeroObject>().Class = "Ninja";
        HireFrom("heroPanel1");
        Click("questPanel1/TavernQuestPrefab(Clone)", "TavernQuestScript.QuestClick");
        Click("MainGameCanvas/QuestPopupPrefab(Clone)", "QuestPopupScript.ClickButton");
        Wait(0.1f);
        Click("QuestList/Grid/QuestPrefab(Clone)", "QuestScript.emptyQuestButtonClick");
        Click("MainGameCanvas/QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone)", "HeroSelectorScript.Click");
        QuestScript quest = Program.Find("QuestList/Grid/QuestPrefab(Clone)").GetComponent<QuestScript>();
        // Waits up to 300 seconds, one second at a time, until the quest's travel part is removed
        // or its segment index moves on.
        for (int s = 0; s < 300 && !quest.travelRemoved && quest.qSegmentIndex == 0; s++) Wait(1f);
        // A 400-gold reward makes the quarter easy to check: 400 / 4 = 100.
        quest.EndGoldReward = new IdleNumber(400);
        double gold = PlayerData.GoldPieces.toDouble();

        Click("SkillPanel/Panel/SkillButtonPrefab(Clone)", "SkillScript.ClickSkillButton");
        SkillGameObjectScript smoke = null;
        // The smoke node is found once it exists, and the loop keeps waiting until its local x
        // reaches 135 before touching it.
        while (smoke == null || smoke.transform.localPosition.x < 135)
        {
            Wait(0.1f);
            smoke = smoke ?? SkillScript.skillGamePrefab.GetComponentsInChildren<SkillGameObjectScript>().FirstOrDefault(n => n.sID == SkillScript.SKILL_SMOKE);
        }
        Engine.Guard(smoke.mouseEntered);

        Assert.Equal(2, quest.questLevel);
        Assert.Equal(gold + 100, PlayerData.GoldPieces.toDouble());
        Assert.Empty(Engine.Errors);
    }
}
