/*
 * Covers a session's side features: idle gold from the time away, the tutorial chain, town
 * switching, gem spending and buying, birds, achievements and sound options. LeaveAndSetSaveTime
 * leaves the game and rewrites the saved time so the next StartGame sees a chosen time away.
 * Several tests change shared statics such as the purchase flag, the random source or environment
 * variables before starting. A new game has 10 gems, which the gem counts in these tests build on.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class SessionJobsTests : Game
{
    private const string Ok = "MainGameCanvas/PopupOkMessage(Clone)";

    /// <summary>Plays, leaves with Escape, and moves the save's time of saving back to the given time.</summary>
    private void LeaveAndSetSaveTime(DateTime lastSave)
    {
        Engine.Frame(0.1f, KeyCode.Escape);
        var bf = new BinaryFormatter();
        IAGSaveData data;
        using (FileStream f = File.OpenRead(SavePath("save.binary"))) data = (IAGSaveData)bf.Deserialize(f);
        data.dateTimeOfLastSave = lastSave;
        using (FileStream f = File.Create(SavePath("save.binary"))) bf.Serialize(f, data);
    }

    [Fact]
    public void ResumingAfterAnHourShowsTheIdleGoldAndTimeFromTheServedDateAndCollectsIt()
    {
        var served = new DateTime(2024, 1, 2, 12, 0, 0, DateTimeKind.Utc);
        using HttpListener server = ServeDate(() => served);
        StartGame();
        PlayerData.statueScript1.level = 1;
        PlayerData.statueScript1.type = StatueScript.TYPE_GOLD;
        // The saved time is given in local time, hence ToLocalTime on the served UTC date, so the
        // time away comes out at exactly one hour.
        LeaveAndSetSaveTime(served.ToLocalTime().AddHours(-1));

        StartGame();
        double gold = PlayerData.GoldPieces.toDouble();

        // One hour away shows as "60m 0.0s" at a 25% idle rate and gains 1800 gold, shown as
        // "1.800k".
        Assert.Equal("Idle Time: 60m 0.0s\nIdle Rate: 25%", Show("MainGameCanvas/IdlePrefab(Clone)/textIdleTime"));
        Assert.Equal("Gained: 1.800k", Show("MainGameCanvas/IdlePrefab(Clone)/textGoldGained"));
        // Closing the idle popup is what adds the gold and clears IdlePopupOpen.
        Click("MainGameCanvas/IdlePrefab(Clone)", "DestroyMe.FinishIdlePopup");
        Assert.Equal(gold + 1800, PlayerData.GoldPieces.toDouble());
        Assert.False(PlayerData.IdlePopupOpen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WithTheDateServerUnreachableOrSilentTheTimeAwayComesFromTheClock()
    {
        // A port from FreePort with nothing bound makes the date server unreachable for the first
        // session.
        Environment.SetEnvironmentVariable("IDLETIME_URL", "http://127.0.0.1:" + FreePort() + "/");
        StartGame();
        PlayerData.statueScript1.level = 1;
        PlayerData.statueScript1.type = StatueScript.TYPE_GOLD;
        LeaveAndSetSaveTime(DateTime.Now.AddHours(-1));

        // A server that takes the connection and never answers holds the load only a few seconds.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        Environment.SetEnvironmentVariable("IDLETIME_URL", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
        // StartGame runs on a task with a 30 s limit, so a load that hangs on the silent listener
        // fails the test instead of blocking it.
        Assert.True(Task.Run(StartGame).Wait(TimeSpan.FromSeconds(30)));
        silent.Stop();

        // Without an answer the game shows a connection message and takes the time away from the
        // clock, which still comes to about one hour.
        Assert.Equal("There is some difficulty connecting to the server...", Show("MainGameCanvas/PopupMessage(Clone)"));
        Assert.StartsWith("Idle Time: 1h ", Show("MainGameCanvas/IdlePrefab(Clone)/textIdleTime"));
    }

    [Fact]
    public void TheTutorialPopupsChainFromStepZeroToFiveAndMoveTheTownsScroll()
    {
        StartGame();
        Wait(2.5f);
        ScrollRect town = GameObject.Find("Town").GetComponent<ScrollRect>();
        Assert.Equal(PopupOkScript.TutorialText(0), Show(Ok));
        // Each value is (position + 200 − 20) / 3000: tavern 480 / 3000 = 0.16, guild hall 1080 /
        // 3000 = 0.36, builders 1680 / 3000 = 0.56.
        float tavern = (300 + 200 - 20) / 3000f, guildHall = (900 + 200 - 20) / 3000f, builders = (1500 + 200 - 20) / 3000f;
        Assert.Equal(tavern, town.horizontalNormalizedPosition);

        // Entry step − 1 is the scroll expected after pressing OK to reach text step, so steps 1
        // and 2 scroll to the guild hall and the builders, and steps 5 and 6 go back to the
        // tavern.
        float[] scrollAtStep = { tavern, guildHall, builders, builders, tavern, tavern };
        for (int step = 1; step <= 6; step++)
        {
            Click(Ok, "PopupOkScript.OkClick");
            Wait(0.1f);
            Assert.Equal(PopupOkScript.TutorialText(step), Show(Ok));
            Assert.Equal(scrollAtStep[step - 1], town.horizontalNormalizedPosition);
            Assert.True(PopupOkScript.PopupOpen);
        }
        // The OK after the last text closes the popup and leaves tutorialID at 6.
        Click(Ok, "PopupOkScript.OkClick");
        Wait(0.1f);

        Assert.Null(Program.Find(Ok));
        Assert.False(PopupOkScript.PopupOpen);
        Assert.Equal(6, PlayerData.tutorialID);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheTownButtonSwitchesTownOneTownTwoAndTheArenaAndTheQuestPanelExpands()
    {
        StartGame();
        // The arena button is absent in a new game; TavernLevel 5 is saved and reloaded so the
        // town starts with that level.
        Assert.Null(GameObject.Find("arenaButton"));
        PlayerData.TavernLevel = 5;
        Engine.Frame(0.1f, KeyCode.Escape);
        StartGame();
        ScrollRect town = GameObject.Find("Town").GetComponent<ScrollRect>();

        // Each toggle switches the town scroll's content and the quest count text: SkyBackground2
        // shows 0 / 3, SkyBackground 0 / 7.
        Click("MainGameCanvas", "PlayerData.ToggleArena");
        Assert.Equal("SkyBackground2", town.content.name);
        Assert.Equal("Quests: 0 / 3", Show("questCount/textQuestCount"));
        Click("MainGameCanvas", "PlayerData.ToggleArena");
        Assert.Equal("SkyBackground", town.content.name);
        Assert.Equal("Quests: 0 / 7", Show("questCount/textQuestCount"));

        // With BossLevelBeaten at 8 the arena joins the cycle, which now runs through
        // ArenaBackground before coming back to SkyBackground.
        TavernScript.BossLevelBeaten = 8;
        Click("MainGameCanvas", "PlayerData.ToggleArena");
        Assert.Equal("Arena", GameObject.Find("arenaButton").transform.Find("Image (1)").GetComponent<Image>().sprite.name);
        Click("MainGameCanvas", "PlayerData.ToggleArena");
        Assert.Equal("ArenaBackground", town.content.name);
        Click("MainGameCanvas", "PlayerData.ToggleArena");
        Assert.Equal("SkyBackground", town.content.name);

        Click("MainGameCanvas", "PlayerData.ExpandQuestPanel");
        Wait(0.1f);
        // Expanding the quest panel moves the quest grid to a y of −502.
        Assert.Equal(-502f, GameObject.Find("QuestList").transform.Find("Grid").GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GemsRefreshTheTavernHeroes()
    {
        StartGame();
        // The extra argument names which gem offer the button opens; "HeroRefresh" is the first
        // tavern's refresh.
        Click("tavernImage/heroRefresh", "GemScript.ClickObjectButton", "HeroRefresh");
        Assert.Equal("Refresh the Tavern Heroes now for 10 gems?", Show("MainGameCanvas/GemUsePrefab(Clone)/messageText"));
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickUseGems");
        Wait(3f);

        // The refresh costs all 10 starting gems, brings new tavern heroes and restarts the
        // refresh timer, which then reads about 14 minutes.
        Assert.Equal("0", Show("GemsPanel/textGems"));
        Assert.NotNull(Program.Find("tavernImage/heroPanel1/HeroPrefab(Clone)"));
        Assert.StartsWith("New: 14m", Show("tavernImage/heroRefresh"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnUnbuiltTavernOrAnOpenPopupGetsNoGemOffer()
    {
        StartGame();
        // The second tavern is not built, so its refresh button opens no gem popup.
        Click("tavernImage2/heroRefresh", "GemScript.ClickObjectButton", "HeroRefresh2");
        Assert.Null(Program.Find("MainGameCanvas/GemUsePrefab(Clone)"));
        // After 2.5 s the first tutorial popup is open, and while it is, the first tavern's
        // refresh gets no gem offer either.
        Wait(2.5f);
        Assert.True(PopupOkScript.PopupOpen);
        Click("tavernImage/heroRefresh", "GemScript.ClickObjectButton", "HeroRefresh");
        Assert.Null(Program.Find("MainGameCanvas/GemUsePrefab(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheFreeGemsAdGivesFiveGemsThroughTheOkPopup()
    {
        StartGame();
        // Zeroing timeToNextAd makes the ad due, so the gem popup's OK button offers free gems.
        GemScript.timeToNextAd = 0;
        Click("GemsPanel", "GemScript.ClickObjectButton", "GemsPanel");
        Assert.Equal("Free Gems", Show("MainGameCanvas/GemUsePrefab(Clone)/okButton"));
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickUseGems");
        Wait(0.1f);
        Assert.Equal("Thank you!  Reward: +5 Gems.", Show(Ok));
        Click(Ok, "PopupOkScript.OkClick");
        Wait(0.1f);

        // The 5 gems reach the total only after the thank-you popup's OK: 10 + 5 = 15.
        Assert.Equal("15", Show("GemsPanel/textGems"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The gem panel's popup, then its store.</summary>
    private static void OpenGemStore()
    {
        Click("GemsPanel", "GemScript.ClickObjectButton", "GemsPanel");
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickGetGems");
        Wait(0.1f);
    }

    [Fact]
    public void TheGemStoreReachesTheBillingWhichDeclinesAndNoAdIsOfferedBeforeItsTime()
    {
        StartGame();
        Click("GemsPanel", "GemScript.ClickObjectButton", "GemsPanel");
        // With the ad not yet due, the gem popup's OK button is hidden.
        Assert.False(Program.Find("MainGameCanvas/GemUsePrefab(Clone)/okButton").activeSelf);
        Click("MainGameCanvas/GemUsePrefab(Clone)", "GemScript.ClickNo");
        Wait(0.1f);
        OpenGemStore();
        Click("MainGameCanvas/GemStorePrefab(Clone)", "IAPScript.Gem75Click");
        Click("MainGameCanvas/GemStorePrefab(Clone)", "IAPScript.Gem450Click");
        Click("MainGameCanvas/GemStorePrefab(Clone)", "IAPScript.Gem1000Click");
        Wait(0.1f);

        // ProcessPurchase, which adds the gems, would also have saved at once.
        Assert.Equal("10", Show("GemsPanel/textGems"));
        // Gems stay at 10 after all three purchases, and no save file exists yet.
        Assert.False(File.Exists(SavePath("save.binary")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APaidPurchaseAddsSeventyFiveGemsAndSaves()
    {
        StartGame();
        OpenGemStore();
        // Pays is a shared static, so it is set back in finally even when the click throws,
        // keeping later tests on declined purchases.
        UnityPurchasing.Pays = true;
        try { Click("MainGameCanvas/GemStorePrefab(Clone)", "IAPScript.Gem75Click"); }
        finally { UnityPurchasing.Pays = false; }
        Assert.Equal("75 Gems obtained.  Thank you!", Show(Ok));

        // The start screen is loaded directly instead of leaving with Escape, so the 85 gems after
        // the restart (10 + 75) can only come from the save made by the purchase.
        Engine.LoadScene(Scenes.StartScreen);
        StartGame();
        Assert.Equal("85", Show("GemsPanel/textGems"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Every roll lowest: a bird each second, a gem bird whenever one may come.</summary>
    private class LowestRolls : System.Random
    {
        public override double NextDouble() { return 0; }
        public override int Next(int maxValue) { return 0; }
    }

    [Fact]
    public void AGoldBirdPaysGoldAndAGemBirdDropsAGem()
    {
        StartGame();
        PlayerData.Rand = new LowestRolls();
        Wait(1f);
        Click("BirdPanel/BirdPrefab(Clone)", "BirdScript.ClickBird");
        Click("BirdPanel/BirdPrefab(Clone)", "BirdScript.ClickBird");
        Wait(0.1f);
        // Two taps on the first bird bring gold from 200 to 201.
        Assert.Equal("201", Show("GoldPanel/textGold"));

        // Tavern level 2 lets gem birds come; with the lowest rolls two appear within 2 s, reached
        // by index with "#1" and "#2".
        PlayerData.TavernLevel = 2;
        Wait(2f);
        Click("BirdPanel/GemBirdPrefab(Clone)#1", "BirdScript.ClickBird");
        Click("BirdPanel/GemBirdPrefab(Clone)#2", "BirdScript.ClickBird");
        Click("BirdPanel/GemPrefab(Clone)", "GemButtonScript.ClickGemButton");
        Wait(0.1f);
        Assert.Equal("11", Show("GemsPanel/textGems"));
        // The other gem, untapped, is added after its 30 s.
        Wait(30f);
        // Both gems count in the end: 10 + 1 tapped = 11, then the untapped one after 30 s makes
        // 12.
        Assert.Equal("12", Show("GemsPanel/textGems"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheAchievementsListOpensAndAReadyPrestigeRewardIsClaimed()
    {
        StartGame();
        PlayerData.Prestige = new IdleNumber(6000);
        // Prestige of 6000 with the ready flag set makes the first achievement row offer its
        // reward.
        PlayerData.prestigeRewardReady = true;

        Click("trophyButton", "AchievementsScript.clickTrophyButton");
        const string row = "MainGameCanvas/AchievementsPrefab(Clone)/GridPanel/Grid/AchievementItemPrefab(Clone)";
        Assert.Equal("Prestige", Show(row + "/textName"));
        Assert.Equal("Claim Reward!", Show(row + "/rewardButton"));
        Click(row, "AchievementsScript.ClaimAchievement");
        Assert.Equal("Gold Charm", Show("MainGameCanvas/TreasureChestPopupPrefab(Clone)/textItemName"));
        Click("MainGameCanvas/TreasureChestPopupPrefab(Clone)", "TreasureChestScript.ClickItem");
        Click("MainGameCanvas/AchievementsPrefab(Clone)", "AchievementsScript.Close");
        Wait(0.1f);

        // The claimed charm is added to the trophies and the ready flag is cleared.
        Assert.Contains("Gold Charm", ChestScript.Trophies);
        Assert.False(PlayerData.prestigeRewardReady);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AQuestsRewardIsOfferedOnTheFirstStageRowBelowLevel199AndOnTheSecondFromThere()
    {
        StartGame();
        // The three lists are filled in parallel, so index 0 of each describes the same quest.
        PlayerData.questsTaken.Add("Paw Patrol");
        PlayerData.highestQuestLevels.Add(101);
        PlayerData.rewardReady.Add(true);
        const string rows = "MainGameCanvas/AchievementsPrefab(Clone)/GridPanel/Grid/AchievementItemPrefab(Clone)";

        // Below 199 the reward sits on row 3 and from 200 on row 4, whose name is the quest's
        // second stage in both cases.
        foreach (int highest in new[] { 101, 200 })
        {
            PlayerData.highestQuestLevels[0] = highest;
            Click("trophyButton", "AchievementsScript.clickTrophyButton");
            Assert.Equal("Paw Patrol II", Show(rows + "#4/textName"));
            Assert.Equal(highest < 200 ? "Claim Reward!" : "", Show(rows + "#3/rewardButton"));
            Assert.Equal(highest < 200 ? "" : "Claim Reward!", Show(rows + "#4/rewardButton"));
            Click("MainGameCanvas/AchievementsPrefab(Clone)", "AchievementsScript.Close");
            Wait(0.1f);
        }
        // Past the last trophy of either stage the claim gives that stage's top reward, not a charm.
        string[] charms = { "Gold Charm", "Quicksilver Charm", "Brute Charm", "Wisdom Charm", "Prestige Charm", "Boost Charm" };
        // 150 and 1300 are read as past the last trophy of each stage, so the item claimed must
        // not be one of the six charms.
        foreach (int highest in new[] { 150, 1300 })
        {
            PlayerData.highestQuestLevels[0] = highest;
            // The ready flag is set again before each claim because claiming clears it.
            PlayerData.rewardReady[0] = true;
            Click("trophyButton", "AchievementsScript.clickTrophyButton");
            Click(rows + (highest < 200 ? "#3" : "#4"), "AchievementsScript.ClaimAchievement");
            Assert.DoesNotContain(Show("MainGameCanvas/TreasureChestPopupPrefab(Clone)/textItemName"), charms);
            Click("MainGameCanvas/TreasureChestPopupPrefab(Clone)", "TreasureChestScript.ClickItem");
            Click("MainGameCanvas/AchievementsPrefab(Clone)", "AchievementsScript.Close");
            Wait(0.1f);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheMusicAndSoundTogglesChangeTheirTextsAndAreKeptInTheSave()
    {
        StartGame();
        Click("optionsButton", "OptionsScript.ClickOptions");
        const string options = "MainGameCanvas/OptionsPrefab(Clone)";
        Click(options, "OptionsScript.ToggleMusic");
        Click(options, "OptionsScript.ToggleSoundEffects");
        var screen = new StringWriter();
        // Program.Run with "show" writes the object's text to the given writer; it is used here
        // directly, the rest of the file through Show.
        Program.Run("show " + options + "/Text (4)", screen);
        Assert.Equal("Music: Off", screen.ToString().Trim());
        Assert.Equal("Sound Effects: Off", Show(options + "/Text (5)"));
        Click(options, "OptionsScript.ClickClose");
        // Leaving with Escape saves the options, and after the restart both texts and the muted
        // music come back from the save.
        Engine.Frame(0.1f, KeyCode.Escape);

        StartGame();
        Click("optionsButton", "OptionsScript.ClickOptions");
        Assert.Equal("Music: Off", Show(options + "/Text (4)"));
        Assert.Equal("Sound Effects: Off", Show(options + "/Text (5)"));
        Assert.True(GameObject.Find("backgroundMusic").GetComponent<AudioSource>().mute);
        Assert.Empty(Engine.Errors);
    }
}
