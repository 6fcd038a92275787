/*
 * Holds the game's shared player state in static fields and saves and restores it. SaveData
 * collects values from the building, hero and quest scripts into a fresh IAGSaveData and writes it
 * with BinaryFormatter to save.binary, plus one of twenty rotating backup files. LoadData reads a
 * file back and pushes each value into those scripts. It rebuilds hero and quest panels from
 * prefabs and credits what was earned during the time away. The Unity lifecycle drives the order:
 * Awake resets statics, Start caches UI references and the two statues, the first Update runs
 * LoadData, and later Updates tick construction, boosts, birds, dialogs and the autosave.
 * Construction jobs live in parallel builder lists shared by AddConstruction and
 * UpdateConstruction, while trophy names held by ChestScript feed the bonus helpers.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Nearly all state is static, so other scripts read and write it directly and it outlives a
/// SceneManager.LoadScene reload; Awake resets only part of it. The few instance fields (tutorial
/// and bird timers) belong to the component on the main canvas.
/// </summary>
[System.Serializable]
public class PlayerData : MonoBehaviour
{
	public static string userName = string.Empty; //user name in google store
	/// <summary>
	/// First countdown before the rate dialog appears. It only runs while TavernLevel is above 2,
	/// and after the dialog fires Update resets it to 1800 seconds. It is static and Awake does not
	/// reset it, so a reload within the same run keeps the remaining time.
	/// </summary>
	public static float secondsToRateDialog = 120.0f;
	/// <summary>
	/// Saved as rateOff and restored by LoadData; while true, Update never counts
	/// secondsToRateDialog down.
	/// </summary>
	public static bool rateTurnedOff = false;
	
	
	/// <summary>
	/// Backup slot written most recently, or -1 before any backup exists; SaveData advances it
	/// through 0..19 and then wraps to 0.
	/// </summary>
	public static int LastSaveIndex = -1;
	/// <summary>
	/// The year-2000 value marks "not set yet": SaveData takes this as the time base only when its
	/// year is above 2000, which SetStartTime or a server-time load makes true.
	/// </summary>
	private static DateTime loadedDateTime = new DateTime (2000, 1, 1);
	
	/// <summary>
	/// When set, Update never calls LoadData, OnApplicationFocus never reloads the scene, and the
	/// in-memory starting values from Awake stay in play.
	/// </summary>
	public static bool SKIP_LOAD = false; //cheat to skip load and have all values at 0
	/// <summary>
	/// When set, Start and LoadData both overwrite gold and prestige with very large values, and
	/// LoadData adds 99 Pep Potions to the consumables.
	/// </summary>
	public static bool TESTING = false;
	/// <summary>
	/// When set, an expired boost resets QuestBoostAmount to 100 instead of 1 in Update.
	/// </summary>
	public static bool TEST_BOOST_CHEAT = false;
	/// <summary>
	/// When set, PostLoad adds 400 gems after every successful load.
	/// </summary>
	public static bool TEST_ADD_GEMS = false;
	/// <summary>
	/// When set, PostLoad multiplies gold by 100 after every successful load.
	/// </summary>
	public static bool TEST_GOLD_CHEAT = false;
	public static bool TEST_INVUL_CHEAT = false;
	public static bool TESTING_APOTHECARY = false;
	
	/// <summary>
	/// Together these pick which of three views ToggleArena shows: both false is the first town,
	/// InTown2 is the second town, InArena is the arena; ToggleArena never leaves both true.
	/// </summary>
	public static bool InArena = false;
	public static bool InTown2 = false;
	
	/// <summary>
	/// Flipped by ExpandQuestPanel; Awake and SetAllPopupsFalse force it back to false.
	/// </summary>
	public static bool QuestPanelExpanded = false;
	
	/// <summary>
	/// UI references cached in Start from named children of this object. AddGold, AddPrestige and
	/// Update use them without null checks, so Start must have run first.
	/// </summary>
	private static Text goldText;
	private static Text prestigeText;
	private static Text gemsText;
	private static GameObject effectImage;
	private static Text effectText;
	private static Text effectSubtext;

	/// <summary>
	/// Starting balances for a new player; Awake assigns the same values again on every scene load,
	/// and LoadData then overwrites their threeDigitValues from the save.
	/// </summary>
	public static IdleNumber GoldPieces = new IdleNumber (200);
	public static IdleNumber Prestige = new IdleNumber (200);
	public static IdleNumber Gems = new IdleNumber (10);
	
	/// <summary>
	/// Recomputed on load and on tavern completion as 5 + TavernLevel/2 with integer division, so
	/// TavernLevel 7 gives 8.
	/// </summary>
	public static int MaxQuests = 5; //increases every other tavern upgrade
	/// <summary>
	/// Recomputed as 3 + tavern2Level/2, so tavern2Level 5 gives 5.
	/// </summary>
	public static int MaxQuests2 = 3; //increases every other tavern upgrade
	/// <summary>
	/// Count of quests in the first and second quest lists; AddQuest compares them with MaxQuests
	/// and MaxQuests2, and LoadData resets both to 0 before recounting each restored list quest.
	/// </summary>
	public static int NumberOfQuests = 0;
	public static int NumberOfQuests2 = 0;
	
	/// <summary>
	/// Seeded in Awake; shared by the defeat-word picker, the bird rolls and the number test.
	/// </summary>
	public static System.Random Rand;
	/// <summary>
	/// Set when LoadData opens the idle-earnings popup; cleared by Awake and SetAllPopupsFalse.
	/// </summary>
	public static bool IdlePopupOpen = false;
	
	/// <summary>
	/// Latest snapshot: SaveData replaces it with a new object on every save, LoadData replaces it
	/// with the deserialized file, and OnApplicationFocus reads its dateTimeOfLastSave to measure
	/// time away.
	/// </summary>
	public static IAGSaveData localSaveData; //local data
	/// <summary>
	/// Offline gold and prestige summed by LoadData from quests and statues; they decide whether
	/// the idle popup opens and what it shows.
	/// </summary>
	public static IdleNumber idleGold = new IdleNumber (0);
	public static IdleNumber idlePrestige = new IdleNumber (0);
	/// <summary>
	/// Report text that LoadData builds one paragraph at a time, each ending in a blank line, for
	/// the popup's report panel.
	/// </summary>
	public static string idleInfo = string.Empty;
	private bool tutorialShown = false;
	/// <summary>
	/// Saved and restored with the game; -1 is its starting value.
	/// </summary>
	public static int tutorialID = -1;
	
	/// <summary>
	/// Copy of the last gold value that passed isValid; SaveData restores GoldPieces from it when
	/// the live value fails the check.
	/// </summary>
	private static IdleNumber lastGoodGold = new IdleNumber (0);
	public static int TavernLevel = 1; //1-10 (also is the Max Quest Level for normal quests)
	/// <summary>
	/// Feeds MaxQuests2 as 3 + tavern2Level/2.
	/// </summary>
	public static int tavern2Level = 0; //0-20
	
	/// <summary>
	/// Base of MaxBoost(), before mage and charm bonuses are added.
	/// </summary>
	public static float _MaxBoost = 10.0f;
	/// <summary>
	/// Current quest boost factor; Update puts it back to 1 once QuestBoostTimeRemaining drops to
	/// zero.
	/// </summary>
	public static float QuestBoostAmount = 1.0f;
	public static float QuestBoostTimeRemaining = 0.0f;
	/// <summary>
	/// Seconds until the next autosave: the first save comes 8 seconds after launch, then every
	/// secondsPerSave seconds.
	/// </summary>
	private static float secondsToSave = 8.0f;
	private static float secondsPerSave = 60.0f;
	/// <summary>
	/// False until the first Update has finished loading; AddGold ignores gold while it is false.
	/// </summary>
	private static bool loaded = false;
	/// <summary>
	/// Set by FirstStart when no save file was found.
	/// </summary>
	public static bool firstLoad = false;
	/// <summary>
	/// Set once LoadData has rebuilt heroes, quests and idle gains from a file.
	/// </summary>
	public static bool LoadedData = false;
	

	/// <summary>
	/// Found in the first Update; UpdateConstruction writes "free / total" into it only when it is
	/// not null.
	/// </summary>
	private static Text builderCountText = null;
	/// <summary>
	/// Number of construction jobs that may run at once; AddConstruction refuses a job when
	/// builderTimes already holds this many.
	/// </summary>
	public static int builderLevel = 1;
	/// <summary>
	/// builderTimes, builderLocation, builderTimeTexts and constructionPrefabs are parallel: the
	/// same index describes one job. Only the first two are saved; the other two are recreated when
	/// jobs are replayed on load.
	/// </summary>
	public static List<float> builderTimes = new List<float>();
	public static List<string> builderLocation = new List<string>();
	private static List<UnityEngine.UI.Text> builderTimeTexts = new List<UnityEngine.UI.Text>();
	private static List<UnityEngine.GameObject> constructionPrefabs = new List<UnityEngine.GameObject>();

	/// <summary>
	/// Restored straight from the save, so a file without them leaves them null until PostLoad
	/// replaces null with an empty list.
	/// </summary>
	public static List<string> questsTaken = new List<string>();
	public static List<int> highestQuestLevels = new List<int> (); //quest index
	public static List<bool> rewardReady = new List<bool>();

	/// <summary>
	/// Set by AddPrestige when prestige crosses an achievement threshold; saved as
	/// prestigeAchievementRewardReady.
	/// </summary>
	public static bool prestigeRewardReady = false;
	public static bool gemRewardReady = false;
	
	/// <summary>
	/// Found in Start from statueImage1 and statueImage2; SaveData and LoadData use them without
	/// null checks, so both statues must be present in the scene.
	/// </summary>
	public static StatueScript statueScript1;
	public static StatueScript statueScript2;
	/// <summary>
	/// Floating message currently on screen. ShowBigText appends lines to it until Unity destroys
	/// it 3.5 seconds after creation, and then makes a new one.
	/// </summary>
	private static GameObject bigTextPrefab = null;

	public static bool gettingGems = false; //we're getting gems so we don't want to relaunch the game because we aren't playing it at the moment
	
	private Vector2 questPosition;

	
	/// <summary>
	/// Update rolls against this once per second, so on average one roll in 12.5 passes.
	/// </summary>
	float chanceForBirdPerSecond = 0.08f; //about one bird every ten seconds
	/// <summary>
	/// Seconds left before the next bird roll; reset to 1 after each roll.
	/// </summary>
	float timeToBirdCheck = 1.0f;

	/// <summary>
	/// Counted down in Update; while positive, SetEffectImages shows the armour icon at full
	/// opacity.
	/// </summary>
	public static float secondsOfShielding = 0.0f;
	/// <summary>
	/// Compared against 10 by FreeInGameGemsAvailable; LoadData resets it to 0 when the saved day
	/// differs from today's server date.
	/// </summary>
	public static int gemsCollectedToday = 0;
	public static int gemsCollectedLifetime = 0;
	
	/// <summary>
	/// Delay before PopupOkScript.ShowTutorial is called once from Update.
	/// </summary>
	float secondsUntilTutorial = 2.5f;
	
	/// <summary>
	/// Anchors the save timestamp: SaveData later stores this moment plus Time.timeSinceLevelLoad.
	/// It is called on the first Update and again after a device-time reload.
	/// </summary>
	public static void SetStartTime()
	{
		loadedDateTime = System.DateTime.Now;
	}

	/// <summary>
	/// Gives every list field of the fresh snapshot an empty list, so the Add calls in SaveData
	/// have a target. It also widens recipe arrays shorter than 64 by replacing them.
	/// </summary>
	private static void initIAGLists() //make sure everything has at least created an empty list so no USING NULL
	{
		// A missing or shorter array is replaced with a new all-false one of 64, so entries held
		// in a shorter array are not carried over.
		if (ApothecaryScript.knownRecipes == null || ApothecaryScript.knownRecipes.Length < 64)
		{
			ApothecaryScript.knownRecipes = new bool[64];
		}
		
		if (ApothecaryScript.knownRecipes2 == null || ApothecaryScript.knownRecipes2.Length < 64)
		{
			ApothecaryScript.knownRecipes2 = new bool[64];
		}
		
		// Several of these empty lists are replaced outright in SaveData by the live lists; the
		// rest are filled by the hero and quest loops.
		localSaveData.questsTaken = new List<string>();
		localSaveData.highestQuestLevels = new List<int>();
		localSaveData.heroNames = new List<string>();
		localSaveData.heroClasses = new List<string>();
		localSaveData.heroRarities = new List<string>();
		localSaveData.heroWeaponNames = new List<string>();
		localSaveData.heroArmourNames = new List<string>();
		localSaveData.heroSpriteNames = new List<string>();
		localSaveData.heroLocations = new List<string>();
		localSaveData.heroQuotes = new List<string>();
		localSaveData.heroCurrentQuestIDs = new List<int>();
		localSaveData.heroBedroomNumbers = new List<int>();
		
		localSaveData.heroStrengthLevelRates = new List<int>();
		localSaveData.heroWitLevelRates = new List<int>();
		localSaveData.heroSpeedLevelRates = new List<int>();
		localSaveData.heroHealthLevelRates = new List<int>();
		
		localSaveData.heroIDs = new List<int>();
		// One inner list per hero, each holding that IdleNumber's three-digit groups.
		localSaveData.heroLevels = new List<List<int>>();
		localSaveData.heroMaxBaseHealths = new List<List<int>>();
		localSaveData.heroBaseStrengths = new List<List<int>>();
		localSaveData.heroBaseSpeeds = new List<List<int>>();
		localSaveData.heroBaseWits = new List<List<int>>();
		localSaveData.heroCurrentBaseHealths = new List<List<int>>();
		localSaveData.heroHireGoldCosts = new List<List<int>>();
		localSaveData.heroHirePrestigeCosts = new List<List<int>>();
		localSaveData.heroExperiences = new List<List<int>>();
		localSaveData.heroSkillCooldowns = new List<float>();
		localSaveData.heroTimesTravelledHome = new List<float>();
		localSaveData.heroTimeToTravel = new List<float>();
		
		localSaveData.bossLevels = new List<int>();
		localSaveData.questIDs = new List<int>();
		localSaveData.questLevels = new List<int>();
		localSaveData.questsSegmentIndex = new List<int>();
		localSaveData.tavernIndexes = new List<int>();
		localSaveData.questNames = new List<string>();
		localSaveData.questDescriptions = new List<string>();
		localSaveData.questLocations = new List<string>();
		// One inner list per quest, holding the reward's three-digit groups.
		localSaveData.questEndGoldRewards = new List<List<int>>();
		localSaveData.questEndPrestigeRewards = new List<List<int>>();
		localSaveData.questTreasures = new List<List<string>>();
		localSaveData.questTreasureChances = new List<float>();	
		localSaveData.questGroupNames = new List<string>();	
		localSaveData.questTotalTimesToComplete = new List<float>();
		localSaveData.questBaseTotalTimesToComplete = new List<float>();
		localSaveData.questTimeSinceStart = new List<float>();
		localSaveData.questTimeSinceSegmentChange = new List<float>();
		localSaveData.questTimeToRevive = new List<float>();	
		localSaveData.questsRepeatable = new List<bool>();
		localSaveData.questsKoed = new List<bool>();
		localSaveData.questsTravelRemoved = new List<bool>();
		localSaveData.arenaQuest = new List<bool>();
		
		localSaveData.tiers = new List<int>();
		// Segment data nests one level per quest and one per segment; the int triples add a third
		// level for each IdleNumber's groups.
		localSaveData.qSegmentDescriptions = new List<List<string>>();
		localSaveData.qSegmentPrimaryStats = new List<List<string>>();
		localSaveData.qSegmentStartingTravels = new List<List<bool>>();
		localSaveData.qSegmentBaseTimesToComplete = new List<List<float>>();
		localSaveData.qSegmentModifiedTimesToComplete = new List<List<float>>();
		localSaveData.qSegmentMinDamageChances = new List<List<float>>();
		localSaveData.qSegmentMaxDamageChances = new List<List<float>>();
		localSaveData.qSegmentRecommendedStatAmounts = new List<List<List<int>>>();
		localSaveData.qSegmentXPRewards = new List<List<List<int>>>();
		localSaveData.qSegmentDPSMaxs = new List<List<List<int>>>();
		localSaveData.qSegmentDPSMins = new List<List<List<int>>>();
		
		// Replaced in SaveData by the live builder lists.
		localSaveData.builderLocations = new List<string>();
		localSaveData.builderTimes = new List<float>();

		localSaveData.consumableItems = new List<string>();
		localSaveData.equipment = new List<string>();
		localSaveData.trophies = new List<string>();
		
		localSaveData.MineGold = new List<int>();
		localSaveData.MineSilver = new List<int>();
		localSaveData.MineCopper = new List<int>();
		localSaveData.MineIron = new List<int>();
		
		localSaveData.ForestFood = new List<int>();
		
		localSaveData.TemplePiety = new List<int>();
	}

	/// <summary>
	/// Builds a complete snapshot from the live static state and the scene objects, then writes it
	/// twice: to save.binary and to the next backup slot. Called by the autosave timer, on Escape,
	/// and from other scripts.
	/// </summary>
	public static void SaveData() 
	{
		// A new snapshot on every call, so nothing from an earlier save carries over into this
		// one.
		localSaveData = new IAGSaveData ();
		// Unity's per-application writable folder; all save paths below are built from it.
		string filePath = Application.persistentDataPath;
		initIAGLists ();

		localSaveData.lastSaveIndex = LastSaveIndex;
		localSaveData.MusicOn = OptionsScript.MusicOn;
		localSaveData.SoundEffectsOn = OptionsScript.SoundEffectsOn;
		localSaveData.rateOff = rateTurnedOff;

		localSaveData.arenaRank = ArenaScript.rank;
		localSaveData.timeSinceArenaChallenge = ArenaScript.timeSinceChallenge;
		localSaveData.arenaPrizeClaimed = ArenaScript.prizeClaimed;
		
		localSaveData.bossLevelBeaten = TavernScript.BossLevelBeaten;
		localSaveData.bossLevelBeaten2 = TavernScript.BossLevelBeaten2;
		localSaveData.bossRewardCollected = TavernUpgradeScript.rewardReceived;
		localSaveData.gemsCollectedToday = gemsCollectedToday;
		localSaveData.gemsCollectedLifetime = gemsCollectedLifetime;
		
		localSaveData.userName = userName;
		
		// Only a gold value that passes isValid is saved and remembered as the last good value.
		if (GoldPieces.isValid ())
		{
			localSaveData.goldThreeDigs = GoldPieces.threeDigitValues;
			lastGoodGold = new IdleNumber (GoldPieces);
		}
		else
		{
			// Invalid gold is replaced in memory and in the snapshot by the last valid copy, and
			// the player is asked to restart.
			GoldPieces = new IdleNumber (lastGoodGold);
			localSaveData.goldThreeDigs = lastGoodGold.threeDigitValues;

			MessageScript.ShowOKMessage ("It looks like your data is out of synch!  Please close and re-open Idle Combat at your convenience.", -1);
		}
		
		// Prestige and gems are saved without a validity check.
		localSaveData.prestigeThreeDigs = Prestige.threeDigitValues;
		localSaveData.gemsThreeDigs = Gems.threeDigitValues;
		localSaveData.tavernLevel = TavernLevel;
		localSaveData.tavern2Level = tavern2Level;
		localSaveData.TavernQuest3Unlocked = TavernScript.Quest3Unlocked;
		localSaveData.TavernHero3Unlocked = TavernScript.Hero3Unlocked;
		localSaveData.maxQuests = MaxQuests;
		
		localSaveData.marketLevel = MarketScript.MarketLevel;

		// The arrays were padded to at least 64 entries by initIAGLists a few lines earlier.
		localSaveData.knownRecipes = ApothecaryScript.knownRecipes;
		localSaveData.knownRecipes2 = ApothecaryScript.knownRecipes2;

		localSaveData.TutorialID = tutorialID;
		localSaveData.roomsUnlocked = GuildHallScript.heroMax;
		localSaveData.secondsToHeroChange = TavernScript.secondsToHeroUpdate;
		localSaveData.secondsToHeroChange2 = TavernScript.secondsToHeroUpdate2;
		localSaveData.secondsToQuestChange = TavernScript.secondsToQuestUpdate;
		localSaveData.secondsToQuestChange2 = TavernScript.secondsToQuestUpdate2;
		localSaveData.secondsToMarketChange = MarketScript.secondsToNewItems;
		localSaveData.marketItem1 = MarketScript.item1Name;
		localSaveData.marketItem2 = MarketScript.item2Name;
		localSaveData.marketItem3 = MarketScript.item3Name;

		localSaveData.blacksmithLevel = BlacksmithScript.Level;
		localSaveData.blacksmithItemName = BlacksmithScript.itemName;
		localSaveData.secondsToBlacksmithFinish = BlacksmithScript.secondsToFinishUpgrade;


		localSaveData.apothecaryLevel = ApothecaryScript.Level;
		localSaveData.apothecaryItemName = ApothecaryScript.itemName;
		localSaveData.secondsToApothecaryFinish = ApothecaryScript.secondsToFinishItem;
		
		localSaveData.apothecaryLevel2 = ApothecaryScript.Level2;
		localSaveData.apothecaryItemName2 = ApothecaryScript.itemName2;
		localSaveData.secondsToApothecaryFinish2 = ApothecaryScript.secondsToFinishItem2;

		localSaveData.mineLevel = MineScript.Level;
		
		localSaveData.templeLevel = 0;
		// These lists are assigned by reference; they are serialized before this method returns,
		// so later changes to the live numbers do not reach this file.
		localSaveData.MineCopper = MineScript.Copper.threeDigitValues;
		localSaveData.MineIron = MineScript.Iron.threeDigitValues;
		localSaveData.MineSilver = MineScript.Silver.threeDigitValues;
		localSaveData.MineGold = MineScript.Gold.threeDigitValues;	
		localSaveData.MineStatsLeft = MineScript.abilityStatsTimeLeft;
		localSaveData.MineArmourLeft = MineScript.abilityArmourTimeLeft;
		localSaveData.MineConstructionLeft = MineScript.abilityConstructionTimeLeft;
		
		localSaveData.ForestFood = ForestScript.Food.threeDigitValues;
		localSaveData.ForestStatsLeft = ForestScript.abilityStatsTimeLeft;
		localSaveData.ForestRegenLeft = ForestScript.abilityRegenLeft;
		localSaveData.forestLevel = ForestScript.Level;

		localSaveData.templeLevel = TempleScript.Level;
		localSaveData.TemplePiety = TempleScript.Piety.threeDigitValues;
		localSaveData.TemplePietyLeft = TempleScript.abilityPietyTimeLeft;
		localSaveData.TempleBoostLeft = TempleScript.abilityBoostTimeLeft;
		localSaveData.TempleStatsLeft = TempleScript.abilityStatsTimeLeft;
		
		localSaveData.dojoLevel = DojoScript.level;
		localSaveData.timeDojoTrained = DojoScript.timeTrained;
		localSaveData.dojoTrainingType = DojoScript.trainingType;

		localSaveData.plant1 = ApothecaryScript.numPlant1;
		localSaveData.plant2 = ApothecaryScript.numPlant2;
		localSaveData.plant3 = ApothecaryScript.numPlant3;
		localSaveData.plant4 = ApothecaryScript.numPlant4;
		localSaveData.plant5 = ApothecaryScript.numPlant5;
		localSaveData.plant6 = ApothecaryScript.numPlant6;
		localSaveData.plant7 = ApothecaryScript.numPlant7;
		localSaveData.plant8 = ApothecaryScript.numPlant8;
		
		// Assigned by reference, so the snapshot shares these lists with the live fields until the
		// next save replaces localSaveData.
		localSaveData.questsTaken = questsTaken; //for tracking unique quests and rewards
		localSaveData.highestQuestLevels = highestQuestLevels; //for tracking unique quests and rewards
		localSaveData.rewardReady = rewardReady; //for tracking unique quests and rewards
		localSaveData.prestigeAchievementRewardReady = prestigeRewardReady;
		localSaveData.gemRewardReady = gemRewardReady;
		
		localSaveData.consumableItems = ChestScript.ConsumableItems;
		localSaveData.equipment = ChestScript.Equipment;
		localSaveData.trophies = ChestScript.Trophies;

		// Only location and remaining time are saved per job; LoadData rebuilds the texts and
		// icons by replaying AddConstruction.
		localSaveData.builderLocations = builderLocation;
		localSaveData.builderTimes = builderTimes;
		localSaveData.builderLevel = builderLevel;
		
		// Statue level and type are read from the instances found in Start.
		localSaveData.statue1Level = statueScript1.level;
		localSaveData.statue1Type = statueScript1.type;
		localSaveData.statue2Level = statueScript2.level;
		localSaveData.statue2Type = statueScript2.type;
		
		localSaveData.town2Guildhall1Built = GuildHallScript.T2GH1Built;
		localSaveData.town2Guildhall2Built = GuildHallScript.T2GH2Built;
		
		localSaveData.highHeroID = HeroObject.HighHeroID;
		
		// Heroes are saved in a fixed order: bedroom slots 1 to 10, then the tavern slots. Empty
		// bedrooms add null entries, which the loop below skips.
		List <HeroObject> heroList = new List <HeroObject>();
		heroList.Add (GuildHallScript.bedroom1Hero);
		heroList.Add (GuildHallScript.bedroom2Hero);
		heroList.Add (GuildHallScript.bedroom3Hero);
		heroList.Add (GuildHallScript.bedroom4Hero);
		heroList.Add (GuildHallScript.bedroom5Hero);
		heroList.Add (GuildHallScript.bedroom6Hero);
		heroList.Add (GuildHallScript.bedroom7Hero);
		heroList.Add (GuildHallScript.bedroom8Hero);
		heroList.Add (GuildHallScript.bedroom9Hero);
		heroList.Add (GuildHallScript.bedroom10Hero);

		// A tavern hero is saved only while its location still contains "Tavern"; otherwise only a
		// bedroom slot can save it.
		if (TavernScript.tavern1Hero != null && TavernScript.tavern1Hero.location.Contains("Tavern"))
		{
			heroList.Add (TavernScript.tavern1Hero);
		}
		if (TavernScript.tavern2Hero != null && TavernScript.tavern2Hero.location.Contains ("Tavern"))
		{
			heroList.Add (TavernScript.tavern2Hero);
		}
		if (TavernScript.tavern3Hero != null && TavernScript.tavern3Hero.location.Contains ("Tavern"))
		{
			heroList.Add (TavernScript.tavern3Hero);
		}
		if (TavernScript.tavern4Hero != null && TavernScript.tavern4Hero.location.Contains ("Tavern"))
		{
			heroList.Add (TavernScript.tavern4Hero);
		}
		
		if (TavernScript.tavern2_1Hero != null && TavernScript.tavern2_1Hero.location.Contains ("Tavern"))
		{
			heroList.Add (TavernScript.tavern2_1Hero);
		}
		if (TavernScript.tavern2_2Hero != null && TavernScript.tavern2_2Hero.location.Contains ("Tavern"))
		{
			heroList.Add (TavernScript.tavern2_2Hero);
		}

		// Each saved hero appends exactly one entry to every hero list, so index i means the same
		// hero in all of them; LoadData reads them back by that shared index.
		foreach (HeroObject hero in heroList)
		{
			if (hero != null)
			{
				localSaveData.heroNames.Add (hero.Name);
				localSaveData.heroClasses.Add (hero.Class);
				localSaveData.heroRarities.Add (hero.Rarity);
				localSaveData.heroWeaponNames.Add (hero.weaponName);
				localSaveData.heroArmourNames.Add (hero.armourName);
				localSaveData.heroSpriteNames.Add (hero.SpriteName);
				localSaveData.heroLocations.Add (hero.location);
				localSaveData.heroQuotes.Add (hero.quote);
				localSaveData.heroCurrentQuestIDs.Add (hero.currentQuestID);
				localSaveData.heroBedroomNumbers.Add (hero.bedroomNumber);
				
				localSaveData.heroStrengthLevelRates.Add (hero.strengthLevelRate);
				localSaveData.heroWitLevelRates.Add (hero.witsLevelRate);
				localSaveData.heroSpeedLevelRates.Add (hero.speedLevelRate);
				localSaveData.heroHealthLevelRates.Add (hero.healthLevelRate);
				
				localSaveData.heroIDs.Add (hero.heroID);
				// new List<int>(...) copies the groups, so the snapshot does not share the hero's
				// live IdleNumber list.
				localSaveData.heroLevels.Add (new List <int>(hero.heroLevel.threeDigitValues));
				localSaveData.heroMaxBaseHealths.Add (new List <int>(hero.maxBaseHealth.threeDigitValues));
				localSaveData.heroBaseStrengths.Add (new List <int>(hero.baseStrength.threeDigitValues));
				localSaveData.heroBaseSpeeds.Add (new List <int>(hero.baseSpeed.threeDigitValues));
				localSaveData.heroBaseWits.Add (new List <int>(hero.baseIntelligence.threeDigitValues));
				localSaveData.heroCurrentBaseHealths.Add (new List <int>(hero.currentBaseHealth.threeDigitValues));
				localSaveData.heroHireGoldCosts.Add (new List <int>(hero.HireGoldCost.threeDigitValues));
				localSaveData.heroHirePrestigeCosts.Add (new List <int>(hero.HireMinimumPrestige.threeDigitValues));
				localSaveData.heroHireGemCosts.Add (hero.HireGemCost);
				localSaveData.heroExperiences.Add (new List <int>(hero.Experience.threeDigitValues));
				localSaveData.heroTimesTravelledHome.Add (hero.timeTravelledHome);
				localSaveData.heroTimeToTravel.Add (hero.timeToTravel);
				
				// A hero without a skill still adds a 0 cooldown, which keeps this list aligned
				// with the other hero lists.
				if (hero.skill != null)
				{
					localSaveData.heroSkillCooldowns.Add (hero.skill.timeToCooldown);
				}
				else
				{
					localSaveData.heroSkillCooldowns.Add (0.0f);
				}
			}
		}

		localSaveData.highQuestID = QuestScript.HighQuestID;
		
		// Quests are saved in this order: the six tavern offer slots, then the first list's
		// children, then the second list's. The tavernIndex stored with each quest, not this
		// order, decides where LoadData puts it back.
		List <QuestScript> questList = new List <QuestScript> ();
		
		questList.Add (TavernScript.tavern1Quest);
		questList.Add (TavernScript.tavern2Quest);
		questList.Add (TavernScript.tavern3Quest);
		questList.Add (TavernScript.tavern4Quest);
		questList.Add (TavernScript.tavern2_1Quest);
		questList.Add (TavernScript.tavern2_2Quest);
		
		// Both quest lists must be findable in the scene: GameObject.Find returns null for missing
		// or inactive objects, so reading .transform would throw before anything is written to
		// disk.
		Transform tempTransform = GameObject.Find ("QuestList").transform;
		Transform gridTransform = tempTransform.transform.FindChild ("Grid").transform;
		foreach (Transform questChild in gridTransform)
		{
			// Only children whose name contains "QuestPrefab" count; other grid children are
			// skipped.
			if (questChild.name.Contains ("QuestPrefab"))
			{
				questList.Add (questChild.GetComponent <QuestScript>());
			}
		}
		
		tempTransform = GameObject.Find ("QuestList2").transform;
		gridTransform = tempTransform.transform.FindChild ("Grid").transform;
		foreach (Transform questChild in gridTransform)
		{
			if (questChild.name.Contains ("QuestPrefab"))
			{
				questList.Add (questChild.GetComponent <QuestScript>());
			}
		}

		// Like heroes, each non-null quest adds one entry to every quest list, so all quest lists
		// share one index.
		foreach (QuestScript q in questList)
		{
			if (q != null)
			{
				localSaveData.arenaQuest.Add (q.arenaQuest);
				localSaveData.town2Quest.Add (q.town2Quest);
				localSaveData.questIDs.Add (q.QuestID);
				localSaveData.bossLevels.Add (q.bossLevel);
				localSaveData.questLevels.Add (q.questLevel);
				localSaveData.questsSegmentIndex.Add (q.qSegmentIndex);
				localSaveData.tavernIndexes.Add (q.tavernIndex);
				localSaveData.tiers.Add (q.Tier);
				localSaveData.questNames.Add (q.QuestName);
				localSaveData.questDescriptions.Add (q.QuestDescription);
				localSaveData.questLocations.Add (q.location);
				localSaveData.questGroupNames.Add (q.GroupName);
				localSaveData.questEndGoldRewards.Add (new List <int>(q.EndGoldReward.threeDigitValues));
				localSaveData.questEndPrestigeRewards.Add (new List <int>(q.EndPrestigeReward.threeDigitValues));
				localSaveData.questTreasures.Add (q.possibleTreasures);
				localSaveData.questTreasureChances.Add (q.treasureChance);
				localSaveData.questTotalTimesToComplete.Add (q.totalTimeToComplete);
				localSaveData.questBaseTotalTimesToComplete.Add (q.baseTotalTimeToComplete);
				localSaveData.questTimeSinceStart.Add (q.timeSinceStart);
				localSaveData.questTimeSinceSegmentChange.Add (q.timeSinceSegmentChange);
				localSaveData.questTimeToRevive.Add (q.timeToRevive);
				localSaveData.questsRepeatable.Add (q.Repeatable);
				localSaveData.questsKoed.Add (q.koed);
				localSaveData.questsTravelRemoved.Add (q.travelRemoved);
				
				localSaveData.dpsMinAdd.Add (q.dpsMinAdd);
				localSaveData.dpsMaxAdd.Add (q.dpsMaxAdd);
				localSaveData.recStrAdd.Add (q.recStrAdd);
				localSaveData.recSpdAdd.Add (q.recSpdAdd);
				localSaveData.recWitAdd.Add (q.recWitAdd);
				localSaveData.goldAdd.Add (q.goldAdd);
				localSaveData.prestigeAdd.Add (q.prestigeAdd);
				localSaveData.xpAdd.Add (q.xpAdd);
				
				localSaveData.baseDpsMin.Add (q.baseDpsMin);
				localSaveData.baseDpsMax.Add (q.baseDpsMax);
				localSaveData.baseXpReward.Add (q.baseXpReward);
				localSaveData.baseGoldReward.Add (q.baseGoldReward);
				localSaveData.basePrestigeReward.Add (q.basePrestigeReward);
				
				localSaveData.baseRecommendedStrAmount.Add (q.baseRecommendedStrAmount);
				localSaveData.baseRecommendedSpdAmount.Add (q.baseRecommendedSpdAmount);
				localSaveData.baseRecommendedWitAmount.Add (q.baseRecommendedWitAmount);
				
				// Per-quest segment lists, one entry per segment in qSegments order; LoadData
				// reads them back with [quest][segment] indexes.
				List <bool> startingTravelList = new List <bool>();
				List <string> descList = new List <string>();
				List <string> statList = new List <string>();
				List <float> baseList = new List <float>();
				List <float> modList = new List <float>();
				List <float> minDmgList = new List <float>();
				List <float> maxDmgList = new List <float>();
				List <List <int>> recAmts = new List <List <int>>();
				List <List <int>> xpList = new List <List <int>>();
				List <List <int>> dpsMinList = new List <List <int>>();
				List <List <int>> dpsMaxList = new List <List <int>>();
				
				foreach (QuestScript.QuestSegment qSegment in q.qSegments)
				{
					descList.Add (qSegment.description);
					statList.Add (qSegment.PrimaryStat);
					startingTravelList.Add (qSegment.startingTravel);
					baseList.Add (qSegment.baseTimeToComplete);
					modList.Add (qSegment.modifiedTimeToComplete);
					minDmgList.Add (qSegment.minDamageChance);
					maxDmgList.Add (qSegment.maxDamageChance);
					recAmts.Add (new List <int>(qSegment.recommendedStatAmount.threeDigitValues));
					xpList.Add (new List <int>(qSegment.xpReward.threeDigitValues));
					dpsMinList.Add (new List <int>(qSegment.dpsMin.threeDigitValues));
					dpsMaxList.Add (new List <int>(qSegment.dpsMax.threeDigitValues));
				}
				
				localSaveData.qSegmentDescriptions.Add (descList);
				localSaveData.qSegmentPrimaryStats.Add (statList);
				localSaveData.qSegmentStartingTravels.Add (startingTravelList);
				localSaveData.qSegmentBaseTimesToComplete.Add (baseList);
				localSaveData.qSegmentModifiedTimesToComplete.Add (modList);
				localSaveData.qSegmentMinDamageChances.Add (minDmgList);
				localSaveData.qSegmentMaxDamageChances.Add (maxDmgList);
				localSaveData.qSegmentRecommendedStatAmounts.Add (recAmts);
				localSaveData.qSegmentXPRewards.Add (xpList);
				localSaveData.qSegmentDPSMaxs.Add (dpsMaxList);
				localSaveData.qSegmentDPSMins.Add (dpsMinList);
			}
		} //end quest foreach
		
		// Picks the timestamp used later to measure time away. The first case is the moment set by
		// SetStartTime or taken from server time on load, plus seconds since the scene loaded.
		// Otherwise server time is used, and device time when the server cannot be reached.
		if (loadedDateTime.Year > 2000)
		{
			// For example, a load at server time 10:00:00 followed by a save 90 seconds later
			// stores 10:01:30.
			localSaveData.dateTimeOfLastSave = loadedDateTime.AddSeconds(Time.timeSinceLevelLoad);
		}
		else if (IdleTime.SetTime())
		{
			localSaveData.dateTimeOfLastSave = IdleTime.GetTime ();
		}
		else //no internet connection!
		{
			Debug.Log ("Unable to get server time!");
			localSaveData.dateTimeOfLastSave = DateTime.Now;
		}
		// Directory.CreateDirectory is only reached when the Saves folder is missing.
		if (!Directory.Exists(filePath + "/Saves"))
		{
 			Directory.CreateDirectory(filePath + "/Saves");
 		}
		
		// save.binary is overwritten on every save; the using block closes the file before the
		// backup is written.
		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream file = File.Create(filePath + "/Saves/save.binary")) // you can call it anything you want
			bf.Serialize(file, localSaveData);
		
		// Rotates through twenty backup slots: -1 becomes 0, 18 becomes 19, and 19 wraps back to
		// 0, so the oldest backup is overwritten next.
		if (LastSaveIndex < 19)
		{
			++LastSaveIndex;
		}
		else
		{
			LastSaveIndex = 0;
		}
		bf = new BinaryFormatter();
		// The backup holds the same snapshot as save.binary, in the slot just chosen.
		using (FileStream file = File.Create(filePath + "/Saves/backup_save_" + LastSaveIndex + ".binary")) // you can call it anything you want
			bf.Serialize(file, localSaveData);
	}
	
	/// <summary>
	/// Rand.Next(10) gives 0 through 9, and each value maps to one verb, so every call returns one
	/// of those ten with equal chance.
	/// </summary>
	private static string randomPastTenseDefeatWord()
	{
		int rand = PlayerData.Rand.Next (10);
		if (rand == 0)
		{
			return "defeated";
		}
		else if (rand == 1)
		{
			return "destroyed";
		}
		else if (rand == 2)
		{
			return "wiped out";
		}
		else if (rand == 3)
		{
			return "killed";
		}
		else if (rand == 4)
		{
			return "crushed";
		}
		else if (rand == 5)
		{
			return "mutilated";
		}
		else if (rand == 6)
		{
			return "wrecked";
		}
		else if (rand == 7)
		{
			return "demolished";
		}
		else if (rand == 8)
		{
			return "ousted";
		}
		else if (rand == 9)
		{
			return "pulverized";
		}
		
		return "slew";
	}

	/// <summary>
	/// Cycles the main view. The first town goes to the second town. The second town goes to the
	/// arena once TavernScript.BossLevelBeaten is at least 8, and back to the first town before
	/// that. The arena goes back to the first town. Backgrounds and quest lists are then
	/// re-parented and moved to match.
	/// </summary>
	public void ToggleArena()
	{
		// Decides the next view from the current flags; for example, InTown2 with BossLevelBeaten
		// 5 makes both flags false, which selects the first town.
		if (InArena || (InTown2 && TavernScript.BossLevelBeaten < 8))
		{
			InArena = false;
			InTown2 = false;
		}
		else if (InTown2 && TavernScript.BossLevelBeaten >= 8)
		{
			InArena = true;
			InTown2 = false;
		}
		else if (!InTown2)
		{
			InTown2 = true;
			InArena = false;
		}

		
		// The visible background becomes the Town ScrollRect's content; the others are parked
		// under the temporary sky panels so they stay in the scene and GameObject.Find can still
		// reach them.
		if (InArena)
		{
			//attach the sky to the scroller
			GameObject.Find ("SkyBackground").transform.SetParent (GameObject.Find ("tempSkyPanel").transform, false);
			GameObject.Find ("ArenaBackground").transform.SetParent (GameObject.Find ("Town").transform, false);
			GameObject.Find ("Town").transform.GetComponent <ScrollRect>().content = GameObject.Find ("ArenaBackground").transform.GetComponent <RectTransform>();
			// The arena background takes the sky background's size so the scroll area keeps the
			// same extent.
			GameObject.Find ("ArenaBackground").transform.GetComponent <RectTransform>().sizeDelta = GameObject.Find ("SkyBackground").transform.GetComponent <RectTransform>().sizeDelta;
			
			GameObject.Find ("SkyBackground2").transform.SetParent (GameObject.Find ("tempSkyPanel2").transform, false);
			ArenaScript.SetPanel ();
			
			// The first quest list stays at x 0 in the arena, while the second is moved off view
			// to x -1000.
			GameObject.Find ("QuestList").transform.GetComponent <RectTransform>().anchoredPosition = new Vector2 (0.0f, 240.5f);
			GameObject.Find ("QuestList2").transform.GetComponent <RectTransform>().anchoredPosition = new Vector2 (-1000.0f, 240.5f);
			
			// The button icon shows where the next press leads: from the arena, back to a town.
			GameObject.Find ("arenaButton").transform.FindChild ("Image (1)").transform.GetComponent <Image>().sprite =  Resources.Load <Sprite>("TownImages/Tavern");
		}
		else if (InTown2)
		{
			GameObject.Find ("SkyBackground2").transform.SetParent (GameObject.Find ("Town").transform, false);
			GameObject.Find ("ArenaBackground").transform.SetParent (GameObject.Find ("tempSkyPanel").transform, false);
			GameObject.Find ("SkyBackground").transform.SetParent (GameObject.Find ("tempSkyPanel2").transform, false);
			GameObject.Find ("Town").transform.GetComponent <ScrollRect>().content = GameObject.Find ("SkyBackground2").transform.GetComponent <RectTransform>();
			
			GameObject.Find ("QuestList").transform.GetComponent <RectTransform>().anchoredPosition = new Vector2 (-1000.0f, 240.5f);
			GameObject.Find ("QuestList2").transform.GetComponent <RectTransform>().anchoredPosition = new Vector2 (0.0f, 240.5f);

			// In the second town the next press leads to the arena only from boss level 8, so the
			// icon follows that rule.
			if (TavernScript.BossLevelBeaten < 8)
			{
				GameObject.Find ("arenaButton").transform.FindChild ("Image (1)").transform.GetComponent <Image>().sprite =  Resources.Load <Sprite>("TownImages/Tavern");
			}
			else
			{
				GameObject.Find ("arenaButton").transform.FindChild ("Image (1)").transform.GetComponent <Image>().sprite =  Resources.Load <Sprite>("TownImages/Arena");
			}
		}
		else
		{
			// First-town layout: its sky becomes the scroll content and the second list is pushed
			// to x -10000.
			GameObject.Find ("SkyBackground").transform.SetParent (GameObject.Find ("Town").transform, false);
			GameObject.Find ("ArenaBackground").transform.SetParent (GameObject.Find ("tempSkyPanel").transform, false);
			GameObject.Find ("SkyBackground2").transform.SetParent (GameObject.Find ("tempSkyPanel2").transform, false);
			GameObject.Find ("Town").transform.GetComponent <ScrollRect>().content = GameObject.Find ("SkyBackground").transform.GetComponent <RectTransform>();
			
			GameObject.Find ("QuestList").transform.GetComponent <RectTransform>().anchoredPosition = new Vector2 (0.0f, 240.5f);
			GameObject.Find ("QuestList2").transform.GetComponent <RectTransform>().anchoredPosition = new Vector2 (-10000.0f, 240.5f);
			
			GameObject.Find ("arenaButton").transform.FindChild ("Image (1)").transform.GetComponent <Image>().sprite =  Resources.Load <Sprite>("TownImages/Tavern3");
		}
		
		// Recounts quests for display after the lists have been swapped.
		TavernScript.SetQuestCount ();
		
		
	}
	
	/// <summary>
	/// True while fewer than 10 gems were collected today: 9 gives true, 10 gives false.
	/// </summary>
	public static bool FreeInGameGemsAvailable()
	{
		return gemsCollectedToday < 10;
	}

	/// <summary>
	/// tryNumber 1 reads save.binary and each higher try reads one backup. Any exception retries
	/// with the next try, up to 21. It returns true after a full load, and false when no file
	/// exists or every attempt failed.
	/// </summary>
	public static bool LoadData(int tryNumber) 
	{
		try
		{
			string filePath = Application.persistentDataPath;
			string saveFile = "/Saves/save.binary";
			// Try 2 reads backup_save_0 and try 21 reads backup_save_19, which covers the twenty
			// slots SaveData rotates through.
			if (tryNumber > 1)
			{
				saveFile = "/Saves/backup_save_" + (tryNumber-2) + ".binary";
				UnityEngine.Debug.Log ("New Path" + saveFile);
			}

			// When the chosen file is missing, FirstStart runs and the method returns false; no
			// further backup is tried in that case.
			if (File.Exists(filePath + saveFile))
			{
				BinaryFormatter bf = new BinaryFormatter();
				using FileStream file = File.Open(filePath + saveFile, FileMode.Open);
				// Deserialization or the cast throws on a damaged file; the catch at the end then
				// moves on to the next backup.
				localSaveData = (IAGSaveData)bf.Deserialize(file);
				file.Close();

				float secondsAway = 0.0f;
				// Server time is preferred for the time away and also becomes loadedDateTime,
				// which SaveData then uses as its time base.
				if (IdleTime.SetTime ())
				{
					secondsAway = (float)(IdleTime.GetTime() - localSaveData.dateTimeOfLastSave).TotalSeconds;
					loadedDateTime = IdleTime.GetTime ();

					// The daily gem count is reset when the weekday differs or the dates are 24 or
					// more hours apart. A save on Monday at 23:00 loaded Tuesday at 01:00 resets
					// it, and so does a load on the same weekday one week later.
					if (localSaveData.dateTimeOfLastSave.Date.DayOfWeek != loadedDateTime.DayOfWeek || (loadedDateTime.Date - localSaveData.dateTimeOfLastSave.Date).TotalHours >= 24)
					{
						gemsCollectedToday = 0;
					}
					else
					{
						gemsCollectedToday = localSaveData.gemsCollectedToday;
					}
				}
				else //load from user time
				{
					MessageScript.ShowMessage ("There is some difficulty connecting to the server...", 1.5f);
					UnityEngine.Debug.Log ("There is some difficulty connecting to the server...");
					// Without server time, device time measures the time away; gemsCollectedToday
					// keeps its in-memory value and loadedDateTime is left as SetStartTime set it.
					secondsAway = (float)(DateTime.Now - localSaveData.dateTimeOfLastSave).TotalSeconds;
				}
				gemsCollectedLifetime = localSaveData.gemsCollectedLifetime;
				
				rateTurnedOff = localSaveData.rateOff;
				// A negative time away, such as after a clock moved backwards, counts as zero.
				if (secondsAway < 0.0f)
				{
					secondsAway = 0.0f;
				}
				
				LastSaveIndex = localSaveData.lastSaveIndex;
				// A saved slot of 0 is turned back into -1, so the next SaveData increments it to
				// 0 and writes slot 0 again rather than moving on to slot 1.
				if (LastSaveIndex == 0)
				{
					 LastSaveIndex = -1;
				}
				
				userName = localSaveData.userName;
				
				TavernScript.BossLevelBeaten = localSaveData.bossLevelBeaten;
				TavernScript.BossLevelBeaten2 = localSaveData.bossLevelBeaten2;
				TavernUpgradeScript.rewardReceived = localSaveData.bossRewardCollected;
				
				ArenaScript.rank = localSaveData.arenaRank;
				// The arena challenge timer keeps running while the player is away.
				ArenaScript.timeSinceChallenge = localSaveData.timeSinceArenaChallenge + secondsAway;
				ArenaScript.prizeClaimed = localSaveData.arenaPrizeClaimed;
				
				OptionsScript.MusicOn = localSaveData.MusicOn;
				OptionsScript.SoundEffectsOn = localSaveData.SoundEffectsOn;
				
				// Saved audio settings are applied right away, not just stored.
				if (!OptionsScript.MusicOn)
				{
					OptionsScript.TurnOffMusic ();
				}
				if (!OptionsScript.SoundEffectsOn)
				{
					OptionsScript.TurnOffSoundEffects ();
				}
				
				statueScript1.level = localSaveData.statue1Level;
				statueScript1.type = localSaveData.statue1Type;
				statueScript2.level = localSaveData.statue2Level;
				statueScript2.type = localSaveData.statue2Type;
				
				// The loaded gold also becomes the new last-good copy used by SaveData.
				GoldPieces.threeDigitValues = localSaveData.goldThreeDigs;
				lastGoodGold = new IdleNumber (GoldPieces);
				Prestige.threeDigitValues = localSaveData.prestigeThreeDigs;
				Gems.threeDigitValues = localSaveData.gemsThreeDigs;
				TavernLevel = localSaveData.tavernLevel;
				tavern2Level = localSaveData.tavern2Level;
				TavernScript.Quest3Unlocked = localSaveData.TavernQuest3Unlocked;
				TavernScript.Hero3Unlocked = localSaveData.TavernHero3Unlocked;
				// Quest limits are derived from the tavern levels rather than read from the save:
				// TavernLevel 4 gives 7 and tavern2Level 3 gives 4.
				MaxQuests = 5 + TavernLevel/2;
				MaxQuests2 = 3 + tavern2Level/2;
				// Both counters restart at 0; the quest loop below adds one for each list quest it
				// restores.
				NumberOfQuests = 0;
				NumberOfQuests2 = 0;
				tutorialID = localSaveData.TutorialID;
				
				MarketScript.MarketLevel = localSaveData.marketLevel;

				BlacksmithScript.Level = localSaveData.blacksmithLevel;
				
				ApothecaryScript.Level = localSaveData.apothecaryLevel;
				// A saved recipe array is used only when it exists and is non-empty; otherwise the
				// current array stays.
				if (localSaveData.knownRecipes != null && localSaveData.knownRecipes.Length > 0)
				{
					ApothecaryScript.knownRecipes = localSaveData.knownRecipes;
				}

				ApothecaryScript.Level2 = localSaveData.apothecaryLevel2;
				if (localSaveData.knownRecipes2 != null && localSaveData.knownRecipes2.Length > 0)
				{
					ApothecaryScript.knownRecipes2 = localSaveData.knownRecipes2;
				}
				
				
				
				MineScript.Level = localSaveData.mineLevel;
				// Ability timers lose the time away and can go negative, which every > 0 test in
				// this class treats as inactive.
				MineScript.abilityStatsTimeLeft = localSaveData.MineStatsLeft - secondsAway;
				MineScript.abilityArmourTimeLeft = localSaveData.MineArmourLeft - secondsAway;
				
				ForestScript.Level = localSaveData.forestLevel;
				ForestScript.abilityRegenLeft = localSaveData.ForestRegenLeft - secondsAway;
				ForestScript.abilityStatsTimeLeft = localSaveData.ForestStatsLeft - secondsAway;
				
				TempleScript.Level = localSaveData.templeLevel;
				TempleScript.abilityBoostTimeLeft = localSaveData.TempleBoostLeft - secondsAway;
				TempleScript.abilityPietyTimeLeft = localSaveData.TemplePietyLeft - secondsAway;
				TempleScript.abilityStatsTimeLeft = localSaveData.TempleStatsLeft - secondsAway;
				
				DojoScript.level = localSaveData.dojoLevel;
				// Dojo training time grows by the time away, unlike the ability timers, which
				// shrink.
				DojoScript.timeTrained = localSaveData.timeDojoTrained + secondsAway;
				DojoScript.trainingType = localSaveData.dojoTrainingType;
				DojoScript.SetBuilding ();
				
				// At least 2 rooms are unlocked, whatever value was saved.
				GuildHallScript.heroMax = Math.Max (2, localSaveData.roomsUnlocked);
				
				GuildHallScript.T2GH1Built = localSaveData.town2Guildhall1Built;
				GuildHallScript.T2GH2Built = localSaveData.town2Guildhall2Built;
				GuildHallScript.setHeroMax ();
				
				idleInfo = string.Empty;
				
				ApothecaryScript.numPlant1 = localSaveData.plant1;
				ApothecaryScript.numPlant2 = localSaveData.plant2;
				ApothecaryScript.numPlant3 = localSaveData.plant3;
				ApothecaryScript.numPlant4 = localSaveData.plant4;
				ApothecaryScript.numPlant5 = localSaveData.plant5;
				ApothecaryScript.numPlant6 = localSaveData.plant6;
				ApothecaryScript.numPlant7 = localSaveData.plant7;
				ApothecaryScript.numPlant8 = localSaveData.plant8;
				
				
				
				GuildHallScript.setBuilding ();
				
				
				// First-town offer timers stop at 0, while second-town ones stop at 2 seconds; for
				// example, a saved 30 with 100 seconds away gives 0 and 2.
				TavernScript.secondsToHeroUpdate = Math.Max (0.0f, localSaveData.secondsToHeroChange - secondsAway);
				TavernScript.secondsToQuestUpdate = Math.Max (0.0f, localSaveData.secondsToQuestChange - secondsAway);
				
				TavernScript.secondsToHeroUpdate2 = Math.Max (2.0f, localSaveData.secondsToHeroChange2 - secondsAway);
				TavernScript.secondsToQuestUpdate2 = Math.Max (2.0f, localSaveData.secondsToQuestChange2 - secondsAway);
				
				// Idle totals restart at zero before this load adds quest and statue earnings.
				idleGold = new IdleNumber(0);
				idlePrestige = new IdleNumber (0);

				// Taken directly from the save and possibly null; PostLoad replaces null with
				// empty lists.
				questsTaken = localSaveData.questsTaken;
				highestQuestLevels = localSaveData.highestQuestLevels;
				rewardReady = localSaveData.rewardReady;
				prestigeRewardReady = localSaveData.prestigeAchievementRewardReady;
				gemRewardReady = localSaveData.gemRewardReady;
				
				// The achievements exclamation is animated once for each reward waiting to be
				// claimed.
				if (rewardReady != null)
				{
					foreach (bool reward in rewardReady)
					{
						if (reward)
						{
							AchievementsScript.AnimateExlam ();
						}
					}
				}
				
				ChestScript.ConsumableItems = localSaveData.consumableItems;
				ChestScript.Equipment = localSaveData.equipment;
				ChestScript.Trophies = localSaveData.trophies;

				// Builder state is cleared and then rebuilt by replaying each saved job through
				// AddConstruction, which also recreates its icon and text.
				builderLevel = localSaveData.builderLevel;
				builderLocation = new List <string>();
				builderTimes = new List <float> ();
				constructionPrefabs = new List <UnityEngine.GameObject>();
				builderTimeTexts = new List <UnityEngine.UI.Text>();
				
				bool tavernAlreadyUnderConstruction = false;					
				if (localSaveData.builderTimes != null)
				{
					// builderLevel is restored above, so each replayed job passes
					// AddConstruction's capacity check unless more jobs were saved than that level
					// allows.
					for (int i = 0; i < localSaveData.builderTimes.Count; i++)
					{
						AddConstruction (localSaveData.builderLocations[i], localSaveData.builderTimes[i]);
						
						// A bedroom under construction loses its add-room button and its panel is
						// made fully transparent. Contains is case-sensitive, so
						// "town2GuildHallBedroom" names are not matched here.
						if (localSaveData.builderLocations [i].Contains ("guildHallBedroom"))
						{
							string building = localSaveData.builderLocations [i];
							GameObject roomRoot = GameObject.Find (building).gameObject;
							if (roomRoot.transform.Find ("buttonAddRoom") != null)
							{
								Destroy (roomRoot.transform.Find ("buttonAddRoom").gameObject);
								roomRoot.transform.Find ("bedroomPanel").transform.GetComponent <Image>().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
							}
						}
						else if (localSaveData.builderLocations [i].Contains ("town2GuildHallBedroom"))
						{
							string building = string.Empty;
							// Maps each second-town bedroom job name to its building object name;
							// its upgrade button is then removed.
							if (localSaveData.builderLocations [i] == "town2GuildHallBedroom1")
							{
								building = "town2Guildhall1";
							}
							else if (localSaveData.builderLocations [i] == "town2GuildHallBedroom2")
							{
								building = "town2Guildhall2";
							}
							GameObject roomRoot = GameObject.Find (building).gameObject;
							if (roomRoot.transform.Find ("buttonUpgrade") != null)
							{
								Destroy (roomRoot.transform.Find ("buttonUpgrade").gameObject);
							}
						}
						else if (localSaveData.builderLocations [i].Contains ("tavern"))
						{
							tavernAlreadyUnderConstruction = true;
						}
						else if (localSaveData.builderLocations [i] == "Statue 0")
						{
							statueScript1.UnderConstruction = true;
						}
						else if (localSaveData.builderLocations [i] == "Statue 1")
						{
							statueScript2.UnderConstruction = true;
						}
					} //end builder foreach
					
					// The mine construction bonus counts only for the share of the time away it
					// was active: Mine level 3 with 600 seconds left and 1200 seconds away gives 1
					// + 0.2 × 3 × 0.5 = 1.3. With zero time away the float division gives
					// infinity, and Math.Min caps it at 1.
					float constructionMultiplier = 1.0f;
					if (localSaveData.MineConstructionLeft > 0.0f)
					{
						constructionMultiplier = 1.0f + (0.2f * (MineScript.Level * Math.Min (1.0f, localSaveData.MineConstructionLeft/secondsAway)));
					}
					// Jobs that would have finished during the absence complete here and are
					// removed from the builder lists.
					UpdateConstruction (secondsAway * constructionMultiplier);
					
					// Only runs when builderTimes was saved, so without it the mine construction
					// timer keeps its previous value.
					MineScript.abilityConstructionTimeLeft = localSaveData.MineConstructionLeft - secondsAway;
				}
				
				TavernScript.SetSign ();
				
				MarketScript.setBuilding ();
				
				// Market stock and its restock timer are restored only once the market is built.
				if (MarketScript.MarketLevel > 0)
				{
					MarketScript.SetInventory (localSaveData.marketItem1, localSaveData.marketItem2, localSaveData.marketItem3);
					MarketScript.secondsToNewItems = Math.Max (0.0f, localSaveData.secondsToMarketChange - secondsAway);
				}
				
				BlacksmithScript.setBuilding ();
				// A non-empty item name means an upgrade was in progress; its remaining time loses
				// the time away.
				if (localSaveData.blacksmithItemName != null && localSaveData.blacksmithItemName != string.Empty)
				{
					BlacksmithScript.SetItem (localSaveData.blacksmithItemName, localSaveData.secondsToBlacksmithFinish - secondsAway);
				}
				else
				{
					BlacksmithScript.secondsToFinishUpgrade = 0.0f;
				}
				
				ApothecaryScript.SetBuilding();
				if (localSaveData.apothecaryItemName != null && localSaveData.apothecaryItemName != string.Empty)
				{
					// The final argument picks the first apothecary.
					ApothecaryScript.SetItem (localSaveData.apothecaryItemName, localSaveData.secondsToApothecaryFinish - secondsAway, 1);
				}
				else
				{
					ApothecaryScript.secondsToFinishItem = 0.0f;
				}
				
				if (ApothecaryScript.Level > 0)
				{
					// Plants grown offline are effective idle seconds divided by the time per
					// plant: 3600 seconds at a 0.25 rate is 900, and with a timePerPlant of 300
					// that gives 3.
					int numPlants = (int)(secondsAway * IdleMultiplier() / ApothecaryScript.timePerPlant);
					if (numPlants > 0)
					{
						// At most three plants are added, however long the player was away.
						for (int i = 0; i < 3 && i < numPlants; i++)
						{
							ApothecaryScript.AddPlant ();
						}
					}
				}
				
				if (localSaveData.apothecaryItemName2 != null && localSaveData.apothecaryItemName2 != string.Empty)
				{
					ApothecaryScript.SetItem (localSaveData.apothecaryItemName2, localSaveData.secondsToApothecaryFinish2 - secondsAway, 2);
				}
				else
				{
					ApothecaryScript.secondsToFinishItem2 = 0.0f;
				}
				
				if (ApothecaryScript.Level2 > 0)
				{
					int numPlants = (int)(secondsAway * IdleMultiplier() / ApothecaryScript.timePerPlant2);
					if (numPlants > 0)
					{
						// The second apothecary adds at most two plants.
						for (int i = 0; i < 2 && i < numPlants; i++)
						{
							ApothecaryScript.AddPlant2 ();
						}
					}
				}
				
				BuildersScript.SetSign ();
				
				statueScript1.SetBuilding ();
				statueScript2.SetBuilding ();
				
				// Each mine resource is restored only when present in the save, so older files
				// keep the in-memory values.
				if (localSaveData.MineCopper != null)
				{
					MineScript.Copper.threeDigitValues = localSaveData.MineCopper;
				}
				if (localSaveData.MineIron != null)
				{
					MineScript.Iron.threeDigitValues = localSaveData.MineIron;
				}
				if (localSaveData.MineSilver != null)
				{
					MineScript.Silver.threeDigitValues = localSaveData.MineSilver;
				}
				if (localSaveData.MineGold != null)
				{
					MineScript.Gold.threeDigitValues = localSaveData.MineGold;
				}
				
				MineScript.SetBuilding ();
				ForestScript.SetBuilding ();
				if (localSaveData.ForestFood != null)
				{
					ForestScript.Food.threeDigitValues = localSaveData.ForestFood;
				}
				
				TempleScript.SetBuilding ();
				if (localSaveData.TemplePiety != null)
				{
					TempleScript.Piety.threeDigitValues = localSaveData.TemplePiety;
				}

				// Collects the sprite names of heroes whose ProcesIdleTime call returned true.
				List <string> heroImageNamesToRecover = new List<string> ();
				HeroObject.HighHeroID = localSaveData.highHeroID;
				// One hero panel is created per saved index, reading the same index from each
				// parallel hero list.
				for (int i = 0; i < localSaveData.heroNames.Count; i++)
				{
					GameObject heroPanel = (GameObject)Instantiate (Resources.Load ("HeroPrefab"));
					HeroObject heroPanelScript = heroPanel.transform.GetComponent <HeroObject>();
					heroPanel.transform.position = new Vector2 (0.0f, 0.0f);
					
					heroPanelScript.Name = localSaveData.heroNames [i];
					heroPanelScript.Class = localSaveData.heroClasses [i];
					heroPanelScript.Rarity = localSaveData.heroRarities [i];
					heroPanelScript.weaponName = localSaveData.heroWeaponNames [i];
					heroPanelScript.armourName = localSaveData.heroArmourNames[i];
					// Equipment objects are rebuilt from the saved names; only the names are
					// saved.
					heroPanelScript.weapon = new EquipmentObject (heroPanelScript.weaponName);
					heroPanelScript.armour = new EquipmentObject (heroPanelScript.armourName);
					heroPanelScript.SpriteName = localSaveData.heroSpriteNames [i];
					heroPanelScript.location = localSaveData.heroLocations [i];
					heroPanelScript.quote = localSaveData.heroQuotes [i];
					heroPanelScript.currentQuestID = localSaveData.heroCurrentQuestIDs [i];
					heroPanelScript.bedroomNumber = localSaveData.heroBedroomNumbers [i];
					
					heroPanelScript.strengthLevelRate = localSaveData.heroStrengthLevelRates [i];
					heroPanelScript.witsLevelRate = localSaveData.heroWitLevelRates [i];
					heroPanelScript.speedLevelRate = localSaveData.heroSpeedLevelRates [i];
					heroPanelScript.healthLevelRate = localSaveData.heroHealthLevelRates [i];
					
					heroPanelScript.heroID = localSaveData.heroIDs [i];
					heroPanelScript.heroLevel = new IdleNumber (localSaveData.heroLevels [i]);
					heroPanelScript.maxBaseHealth = new IdleNumber (localSaveData.heroMaxBaseHealths [i]);
					heroPanelScript.baseStrength = new IdleNumber (localSaveData.heroBaseStrengths[i]);
					heroPanelScript.baseSpeed = new IdleNumber (localSaveData.heroBaseSpeeds [i]);
					heroPanelScript.baseIntelligence = new IdleNumber (localSaveData.heroBaseWits [i]);
					heroPanelScript.currentBaseHealth = new IdleNumber (localSaveData.heroCurrentBaseHealths [i]);
					heroPanelScript.HireGoldCost = new IdleNumber (localSaveData.heroHireGoldCosts [i]);
					heroPanelScript.HireMinimumPrestige = new IdleNumber (localSaveData.heroHirePrestigeCosts [i]);
					// Gem costs are read only when that list exists in the save.
					if (localSaveData.heroHireGemCosts != null)
					{
						heroPanelScript.HireGemCost = localSaveData.heroHireGemCosts [i];
					}
					heroPanelScript.Experience = new IdleNumber (localSaveData.heroExperiences [i]);
					// Travel progress grows by the time away and never goes below 0.
					heroPanelScript.timeTravelledHome = Math.Max (0.0f, localSaveData.heroTimesTravelledHome [i] + secondsAway);
					heroPanelScript.timeToTravel = localSaveData.heroTimeToTravel [i];
					
					heroPanelScript.heroImage = Resources.Load <Sprite>("HeroImages/" + heroPanelScript.SpriteName);
					heroPanel.gameObject.transform.GetComponent <Image>().sprite = heroPanelScript.heroImage;
					heroPanel.transform.Find ("textHeroLevel").transform.GetComponent <Text>().text = heroPanelScript.heroLevel.StringVersionA ();
					
					// Location strings decide placement. Tavern slots are tested first, and
					// "Tavern2 1" does not contain "Tavern 1", so the two towns' slots do not
					// collide. Anything else is treated as a bedroom hero.
					if (heroPanelScript.location.Contains ("Tavern 1"))
					{
						TavernScript.tavern1Hero = heroPanelScript;
						heroPanel.transform.SetParent (GameObject.Find ("heroPanel1").transform, false);
					}
					else if (heroPanelScript.location.Contains ("Tavern 2"))
					{
						TavernScript.tavern2Hero = heroPanelScript;
						heroPanel.transform.SetParent (GameObject.Find ("heroPanel2").transform, false);
					}
					else if (heroPanelScript.location.Contains ("Tavern 3"))
					{
						TavernScript.tavern3Hero = heroPanelScript;
						heroPanel.transform.SetParent (GameObject.Find ("heroPanel3").transform, false);
					}
					else if (heroPanelScript.location.Contains ("Tavern 4"))
					{
						TavernScript.tavern4Hero = heroPanelScript;
						heroPanel.transform.SetParent (GameObject.Find ("heroPanel4").transform, false);
					}
					else if (heroPanelScript.location.Contains ("Tavern2 1"))
					{
						TavernScript.tavern2_1Hero = heroPanelScript;
						heroPanel.transform.SetParent (GameObject.Find ("heroPanel21").transform, false);
					}
					else if (heroPanelScript.location.Contains ("Tavern2 2"))
					{
						TavernScript.tavern2_2Hero = heroPanelScript;
						heroPanel.transform.SetParent (GameObject.Find ("heroPanel22").transform, false);
					}
					else
					{
						// Bedroom heroes are registered with the guild hall first. Then their
						// skill cooldown is shortened by the time away, and their location string
						// sends them to travel, mines, forest, temple or dojo.
						if (heroPanelScript.bedroomNumber == 1)
						{
							GuildHallScript.AddHero (heroPanelScript, 1, heroPanelScript.location);
							// Cooldowns are restored only when the hero has a skill and the save
							// holds cooldowns.
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								// For example, a saved cooldown of 300 seconds with 120 seconds
								// away leaves 180, so the skill stays not ready; at 0 or below,
								// skillReady is left as it was.
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							heroPanelScript.bedroomPanel = GameObject.Find ("bedroomPanel1");
							// A travelling hero's panel is parked far off screen at 10000, 10000,
							// and the bedroom panel shows its portrait half-transparent.
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 2)
						{
							// Same steps as bedroom 1 for slot 2.
							GuildHallScript.AddHero (heroPanelScript, 2, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							heroPanelScript.bedroomPanel = GameObject.Find ("bedroomPanel2");
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 3)
						{
							// Same registration and cooldown steps for slot 3; this branch and
							// those for slots 4 to 10 do not look up bedroomPanel by name.
							GuildHallScript.AddHero (heroPanelScript, 3, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 4)
						{
							// Slot 4, handled like slot 3.
							GuildHallScript.AddHero (heroPanelScript, 4, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 5)
						{
							// Slot 5, handled like slot 3.
							GuildHallScript.AddHero (heroPanelScript, 5, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 6)
						{
							// Slot 6, handled like slot 3.
							GuildHallScript.AddHero (heroPanelScript, 6, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 7)
						{
							// Slot 7, handled like slot 3.
							GuildHallScript.AddHero (heroPanelScript, 7, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 8)
						{
							// Slot 8, handled like slot 3.
							GuildHallScript.AddHero (heroPanelScript, 8, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 9)
						{
							// Slot 9, handled like slot 3.
							GuildHallScript.AddHero (heroPanelScript, 9, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
						else if (heroPanelScript.bedroomNumber == 10)
						{
							// Slot 10, handled like slot 3.
							GuildHallScript.AddHero (heroPanelScript, 10, heroPanelScript.location);
							if (heroPanelScript.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0)
							{
								heroPanelScript.skill.timeToCooldown = localSaveData.heroSkillCooldowns [i] - secondsAway;
								if (heroPanelScript.skill.timeToCooldown > 0.0f)
								{
									heroPanelScript.skill.skillReady = false;
								}
							}
							if (heroPanelScript.location.Contains ("Travel"))
							{
								heroPanel.transform.SetParent (heroPanelScript.bedroomPanel.transform.parent.transform);
								heroPanel.gameObject.transform.position = new Vector2 (10000.0f, 10000.0f);
								heroPanelScript.bedroomPanel.GetComponent <Image>().sprite = heroPanelScript.heroImage;
								heroPanelScript.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
							}
							else if (heroPanelScript.location.Contains ("Mines"))
							{
								MineScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Forest"))
							{
								ForestScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Gods"))
							{
								TempleScript.SetHero (heroPanelScript);
							}
							else if (heroPanelScript.location.Contains ("Dojo"))
							{
								DojoScript.SetHero (heroPanelScript);
							}
						}
					}
					
					// A hero with a bedroom panel takes that panel's scale so it matches the room
					// it appears in.
					if (heroPanelScript.bedroomPanel != null)
					{
						heroPanel.transform.localScale = heroPanelScript.bedroomPanel.transform.localScale;
					}
				} //done with heroes
				
				
				// A hero assigned to the mines earns one mining tick per 10 effective seconds
				// away. For example, 3600 seconds at a 0.25 rate gives 90 ticks.
				if (MineScript.assignedHero != null)
				{
					IdleNumber copperGained = new IdleNumber ();
					IdleNumber ironGained = new IdleNumber ();
					IdleNumber silverGained = new IdleNumber ();
					IdleNumber goldGained = new IdleNumber ();
					
					// Ten effective seconds or fewer yield no ticks and no report line.
					if (secondsAway * IdleMultiplier() > 10)
					{
						int num = (int)(secondsAway * IdleMultiplier() / 10);
						if (num > 0)
						{
							// Each metal is the per-tick collect amount times the ticks times that
							// metal's chance, truncated to an int.
							goldGained.AddNumber ((int)(MineScript.CollectAmount (false) * num * MineScript.GoldChance ()));
							silverGained.AddNumber ((int)(MineScript.CollectAmount (false) * num * MineScript.SilverChance ()));
							ironGained.AddNumber ((int)(MineScript.CollectAmount (false) * num * MineScript.IronChance ()));
							// Copper uses a fixed 0.4 share and at least 1, so the report always
							// starts with a copper amount.
							copperGained.AddNumber ((int)Math.Max ((MineScript.CollectAmount (false) * num * 0.4f), 1.0f));
							
							// The later metals are appended with a leading comma, and only when at
							// least 1 was gained.
							string message = MineScript.assignedHero.Name + " labored in the mines and collected ";
							if (copperGained.IsGreaterThanOrEqualTo (1))
							{
								message += copperGained.StringVersionC() + " Copper";
							}
							if (ironGained.IsGreaterThanOrEqualTo (1))
							{
								message += ", " + ironGained.StringVersionC() + " Iron";
							}
							if (silverGained.IsGreaterThanOrEqualTo (1))
							{
								message += ", " + silverGained.StringVersionC() + " Silver";
							}
							if (goldGained.IsGreaterThanOrEqualTo (1))
							{
								message += ", " + goldGained.StringVersionC() + " Gold";
							}
							message += ".";
							
							
							MineScript.Gold.AddNumber (goldGained);
							MineScript.Silver.AddNumber (silverGained);
							MineScript.Iron.AddNumber (ironGained);
							MineScript.Copper.AddNumber (copperGained);
							
							idleInfo += message + "\n\n";
						}
					}
				}
				
				// The forest hero earns per-tick food on the same 10-second tick rule.
				if (ForestScript.assignedHero != null)
				{
					IdleNumber foodGained = new IdleNumber ();
					if (secondsAway * IdleMultiplier() > 10)
					{
						int num = (int)(secondsAway * IdleMultiplier() / 10);
						if (num > 0)
						{
							foodGained.AddNumber ((int)(ForestScript.CollectAmount (false) * num));
							
							string message = ForestScript.assignedHero.Name + " hunted in the forest, and gathered " + foodGained.StringVersionC() + " food.";
							
							ForestScript.Food.AddNumber (foodGained);
							
							idleInfo += message + "\n\n";
						}
					}
				}
				
				// The temple hero earns per-tick piety on the same 10-second tick rule.
				if (TempleScript.assignedHero != null)
				{
					IdleNumber pietyGained = new IdleNumber ();
					if (secondsAway * IdleMultiplier() > 10)
					{
						int num = (int)(secondsAway * IdleMultiplier() / 10);
						if (num > 0)
						{
							pietyGained.AddNumber ((int)(TempleScript.CollectAmount (false) * num));
							
							string message = TempleScript.assignedHero.Name + " prayed to the gods, and received " + pietyGained.StringVersionC() + " piety.";
							
							TempleScript.Piety.AddNumber (pietyGained);
							
							idleInfo += message + "\n\n";
						}
					}
				}
				
				// Quests are rebuilt in saved order from the shared quest index, restoring each
				// field and its segments before placing the panel.
				QuestScript.HighQuestID = localSaveData.highQuestID;
				for (int i = 0; i < localSaveData.questNames.Count; i++)
				{
					GameObject questPanel;
					QuestScript questScript;
					
					// tavernIndex above 0 marks a tavern offer, built from the tavern prefab that
					// wraps a QuestScript; 0 or below is a plain list quest.
					if (localSaveData.tavernIndexes[i] > 0)
					{
						questPanel = (GameObject)Instantiate (Resources.Load ("TavernQuestPrefab"));
						questPanel.transform.GetComponent <TavernQuestScript>().SetQuestBasic ();
						questScript = questPanel.transform.GetComponent <TavernQuestScript>().questPrefab.gameObject.transform.GetComponent <QuestScript>();
						questPanel.transform.Find ("textQuestLevel").transform.GetComponent <Text>().text = localSaveData.questLevels [i].ToString();
					}
					else
					{
						questPanel = (GameObject)Instantiate (Resources.Load ("QuestPrefab"));
						questScript = questPanel.transform.GetComponent <QuestScript>();
					}
					
					// Arena and town-two flags are read only when those lists exist in the save.
					if (localSaveData.arenaQuest != null)
					{
						questScript.arenaQuest = localSaveData.arenaQuest [i];
					}
					if (localSaveData.town2Quest != null)
					{
						questScript.town2Quest = localSaveData.town2Quest [i];
					}
					
					questScript.Tier = localSaveData.tiers [i];
					questScript.QuestID = localSaveData.questIDs [i];
					if (localSaveData.bossLevels != null)
					{
						questScript.bossLevel = localSaveData.bossLevels [i];
					}
					questScript.questLevel = localSaveData.questLevels [i];
					questScript.qSegmentIndex = localSaveData.questsSegmentIndex [i];
					questScript.tavernIndex = localSaveData.tavernIndexes [i];
					questScript.QuestName = localSaveData.questNames [i];
					questScript.QuestDescription = localSaveData.questDescriptions [i];
					questScript.location = localSaveData.questLocations [i];
					questScript.EndGoldReward.threeDigitValues = localSaveData.questEndGoldRewards [i];
					questScript.EndPrestigeReward.threeDigitValues = localSaveData.questEndPrestigeRewards [i];
					questScript.possibleTreasures = localSaveData.questTreasures [i];
					questScript.treasureChance = localSaveData.questTreasureChances [i];
					questScript.totalTimeToComplete = localSaveData.questTotalTimesToComplete [i];
					questScript.baseTotalTimeToComplete = localSaveData.questBaseTotalTimesToComplete [i];
					questScript.timeSinceStart = localSaveData.questTimeSinceStart [i];
					questScript.timeSinceSegmentChange = localSaveData.questTimeSinceSegmentChange [i];
					// The revive timer loses the time away and stops at 0.
					questScript.timeToRevive = Math.Max (0.0f, localSaveData.questTimeToRevive [i] - secondsAway);
					questScript.Repeatable = localSaveData.questsRepeatable [i];
					questScript.koed = localSaveData.questsKoed [i];
					questScript.travelRemoved = localSaveData.questsTravelRemoved [i];
					
					// Group names need both a list and an entry at this index; otherwise the quest
					// keeps its default.
					if (localSaveData.questGroupNames != null && localSaveData.questGroupNames.Count > i)
					{
						questScript.GroupName = localSaveData.questGroupNames [i];
					}
					
					questScript.dpsMinAdd = localSaveData.dpsMinAdd [i];
					questScript.dpsMaxAdd = localSaveData.dpsMaxAdd [i];
					questScript.recStrAdd = localSaveData.recStrAdd [i];
					questScript.recSpdAdd = localSaveData.recSpdAdd [i];
					questScript.recWitAdd = localSaveData.recWitAdd [i];
					questScript.goldAdd = localSaveData.goldAdd [i];
					questScript.prestigeAdd = localSaveData.prestigeAdd [i];
					questScript.xpAdd = localSaveData.xpAdd [i];
					
					questScript.baseDpsMin = localSaveData.baseDpsMin [i];
					questScript.baseDpsMax = localSaveData.baseDpsMax [i];
					questScript.baseXpReward = localSaveData.baseXpReward [i];
					questScript.baseGoldReward = localSaveData.baseGoldReward [i];
					questScript.basePrestigeReward = localSaveData.basePrestigeReward [i];
					
					questScript.baseRecommendedStrAmount = localSaveData.baseRecommendedStrAmount [i];
					questScript.baseRecommendedSpdAmount = localSaveData.baseRecommendedSpdAmount [i];
					questScript.baseRecommendedWitAmount = localSaveData.baseRecommendedWitAmount [i];
					
					// Segments are rebuilt from the per-quest segment lists; the description
					// list's length sets the segment count.
					questScript.qSegments = new List <QuestScript.QuestSegment>();
					for (int j = 0; j < localSaveData.qSegmentDescriptions[i].Count; j++)
					{
						QuestScript.QuestSegment qSegment = new QuestScript.QuestSegment ();
						qSegment.description = localSaveData.qSegmentDescriptions [i][j];
						qSegment.PrimaryStat = localSaveData.qSegmentPrimaryStats [i][j];
						qSegment.startingTravel = localSaveData.qSegmentStartingTravels [i][j];
						qSegment.baseTimeToComplete = localSaveData.qSegmentBaseTimesToComplete [i][j];
						qSegment.modifiedTimeToComplete = localSaveData.qSegmentModifiedTimesToComplete [i][j];
						qSegment.minDamageChance = localSaveData.qSegmentMinDamageChances [i][j];
						qSegment.maxDamageChance = localSaveData.qSegmentMaxDamageChances [i][j];
						qSegment.recommendedStatAmount.threeDigitValues = localSaveData.qSegmentRecommendedStatAmounts [i][j];
						qSegment.xpReward.threeDigitValues = localSaveData.qSegmentXPRewards [i][j];
						qSegment.dpsMin.threeDigitValues = localSaveData.qSegmentDPSMins [i][j];
						qSegment.dpsMax.threeDigitValues = localSaveData.qSegmentDPSMaxs [i][j];
						
						questScript.qSegments.Add (qSegment);
					}
					
					
					// SetLevel is called only for levels above 1, after the segments are in place.
					if (questScript.questLevel > 1)
					{
						questScript.SetLevel (questScript.questLevel);
					}
					
					// A saved segment index outside the list throws here, and the catch falls back
					// to the first segment. Only quests with a negative tavernIndex get the list
					// background image.
					try
					{
						questScript.currentSegment = questScript.qSegments [localSaveData.questsSegmentIndex [i]];
						if (localSaveData.tavernIndexes [i] < 0)
						{
							TavernQuestScript.SetQuestBackgroundImage (questPanel, questScript);
						}
					}
					catch (Exception e)
					{
						questScript.currentSegment = questScript.qSegments [0];
						Debug.Log (e.ToString());
					}
					
					// List quests go under the grid of the list their town2Quest flag picks, and
					// that list's counter goes up. Indexes 1 to 4 fill the first town's offer
					// panels, and 5 and 6 fill the second town's.
					if (questScript.tavernIndex <= 0)
					{
						if (questScript.town2Quest)
						{
							questPanel.transform.SetParent (GameObject.Find ("QuestList2").transform.FindChild ("Grid").transform, false);
							NumberOfQuests2++;
						}
						else
						{
							questPanel.transform.SetParent (GameObject.Find ("QuestList").transform.FindChild ("Grid").transform, false);
							NumberOfQuests++;
						}
					}
					else if (questScript.tavernIndex == 1)
					{
						questPanel.transform.GetComponent <TavernQuestScript>().SetSymbols ();
						questPanel.transform.SetParent (GameObject.Find ("questPanel1").transform, false);
						TavernScript.tavern1Quest = questScript;
					}
					else if (questScript.tavernIndex == 2)
					{
						questPanel.transform.GetComponent <TavernQuestScript>().SetSymbols ();
						questPanel.transform.SetParent (GameObject.Find ("questPanel2").transform, false);
						TavernScript.tavern2Quest = questScript;
					}
					else if (questScript.tavernIndex == 3)
					{
						questPanel.transform.GetComponent <TavernQuestScript>().SetSymbols ();
						questPanel.transform.SetParent (GameObject.Find ("questPanel3").transform, false);
						TavernScript.tavern3Quest = questScript;
					}
					else if (questScript.tavernIndex == 4)
					{
						questPanel.transform.GetComponent <TavernQuestScript>().SetSymbols ();
						questPanel.transform.SetParent (GameObject.Find ("questPanel4").transform, false);
						TavernScript.tavern4Quest = questScript;
					}
					if (questScript.tavernIndex == 5)
					{
						questPanel.transform.GetComponent <TavernQuestScript>().SetSymbols ();
						questPanel.transform.SetParent (GameObject.Find ("questPanel21").transform, false);
						TavernScript.tavern2_1Quest = questScript;
					}
					else if (questScript.tavernIndex == 6)
					{
						questPanel.transform.GetComponent <TavernQuestScript>().SetSymbols ();
						questPanel.transform.SetParent (GameObject.Find ("questPanel22").transform, false);
						TavernScript.tavern2_2Quest = questScript;
					}
					
					// A list quest is linked to the first bedroom hero, checked from slot 1
					// upward, whose current quest ID matches and whose location contains "Quest";
					// the else-if chain links at most one hero.
					if (GuildHallScript.bedroom1Hero != null && 
					    GuildHallScript.bedroom1Hero.currentQuestID == questScript.QuestID &&
					    GuildHallScript.bedroom1Hero.location.Contains ("Quest") &&
					    questScript.tavernIndex <= 0)
					{
						// The placeholder adventurer image is made fully transparent, so only the
						// re-parented hero shows.
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom1Hero.currentQuest = questPanel;
						GuildHallScript.bedroom1Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom1Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom1Hero.heroImage;
						GuildHallScript.bedroom1Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom1Hero;
						questScript.SetHero (true, false);
						
						// The hero is scaled by the quest's shared size factor relative to the
						// quest panel.
						GuildHallScript.bedroom1Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						// A quest saved as knocked out has its hero check run once with true.
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;

						// Offline progress is simulated over the time away; the quest's idle gold
						// and prestige then feed the popup totals.
						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						// An empty group name gets a generic wording so the report sentence reads
						// correctly.
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						
						// One clear reads "time", more read "times", and zero clears add no report
						// line.
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom2Hero != null && 
					         GuildHallScript.bedroom2Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom2Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom2Hero.currentQuest = questPanel;
						GuildHallScript.bedroom2Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom2Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom2Hero.heroImage;
						GuildHallScript.bedroom2Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom2Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom2Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;

						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom3Hero != null && 
					         GuildHallScript.bedroom3Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom3Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom3Hero.currentQuest = questPanel;
						GuildHallScript.bedroom3Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom3Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom3Hero.heroImage;
						GuildHallScript.bedroom3Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom3Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom3Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;

						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom4Hero != null && 
					         GuildHallScript.bedroom4Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom4Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom4Hero.currentQuest = questPanel;
						GuildHallScript.bedroom4Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom4Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom4Hero.heroImage;
						GuildHallScript.bedroom4Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom4Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom4Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;

						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom5Hero != null && 
					         GuildHallScript.bedroom5Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom5Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom5Hero.currentQuest = questPanel;
						GuildHallScript.bedroom5Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom5Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom5Hero.heroImage;
						GuildHallScript.bedroom5Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom5Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom5Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;

						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom6Hero != null && 
					         GuildHallScript.bedroom6Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom6Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom6Hero.currentQuest = questPanel;
						GuildHallScript.bedroom6Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom6Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom6Hero.heroImage;
						GuildHallScript.bedroom6Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom6Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom6Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;

						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom7Hero != null && 
					         GuildHallScript.bedroom7Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom7Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom7Hero.currentQuest = questPanel;
						GuildHallScript.bedroom7Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom7Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom7Hero.heroImage;
						GuildHallScript.bedroom7Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom7Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom7Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;
						
						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom8Hero != null && 
					         GuildHallScript.bedroom8Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom8Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom8Hero.currentQuest = questPanel;
						GuildHallScript.bedroom8Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom8Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom8Hero.heroImage;
						GuildHallScript.bedroom8Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom8Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom8Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;
						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom9Hero != null && 
					         GuildHallScript.bedroom9Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom9Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom9Hero.currentQuest = questPanel;
						GuildHallScript.bedroom9Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom9Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom9Hero.heroImage;
						GuildHallScript.bedroom9Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom9Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom9Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;
						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					else if (GuildHallScript.bedroom10Hero != null && 
					         GuildHallScript.bedroom10Hero.currentQuestID == questScript.QuestID &&
					         GuildHallScript.bedroom10Hero.location.Contains ("Quest") &&
					         questScript.tavernIndex <= 0)
					{
						Color adventurerColor = questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color;
						questPanel.transform.Find ("adventurerImage").GetComponent <Image>().color = new Color (adventurerColor.r, adventurerColor.g, adventurerColor.b, 0.0f);
						GuildHallScript.bedroom10Hero.currentQuest = questPanel;
						GuildHallScript.bedroom10Hero.gameObject.transform.SetParent (questPanel.transform, false);
						GuildHallScript.bedroom10Hero.bedroomPanel.GetComponent <Image>().sprite = GuildHallScript.bedroom10Hero.heroImage;
						GuildHallScript.bedroom10Hero.bedroomPanel.GetComponent <Image>().color = new Color (255, 255, 255, 0.45f);
						questScript.heroObject = GuildHallScript.bedroom10Hero;
						questScript.SetHero (true, false);
						
						GuildHallScript.bedroom10Hero.transform.localScale = questScript.transform.localScale * QuestScript.questHeroObjectSizeScalar;
						
						if (questScript.koed)
						{
							questScript.HeroCheck (true);
						}
						questScript.heroObject.gameObject.transform.position = questPanel.transform.FindChild ("adventurerImage").gameObject.transform.position;
						if (questScript.ProcesIdleTime (secondsAway))
						{
							heroImageNamesToRecover.Add (questScript.heroObject.SpriteName);
						}
						idleGold.AddNumber (questScript.idleGold);
						idlePrestige.AddNumber (questScript.idlePrestige);
						
						if (questScript.GroupName == string.Empty)
						{
							questScript.GroupName = "a group of nameless mobs";
						}
						if (questScript.idleTimesProcessed == 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " time, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
						else if (questScript.idleTimesProcessed > 1)
						{
							idleInfo += questScript.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + questScript.GroupName + " " + questScript.idleTimesProcessed + " times, and earned " + questScript.idleGold.StringVersionA() + " Gold and " + questScript.idlePrestige.StringVersionA() + " Prestige.\n\n";
						}
					}
					
					// Refreshes the quest's description, reward text and segment image from the
					// restored values.
					questScript.UpdateDescription ();
					questScript.UpdateRewardText ();
					questScript.UpdateSegmentImage ();
					
					// A quest with no linked hero cannot start a fight.
					if (questScript.heroObject == null)
					{
						questScript.DisableStartFightButton ();
					}
					
					
				} //done with quests
				
				IdleNumber statueGoldPiecesGained = new IdleNumber (0);
				IdleNumber statuePrestigeGained = new IdleNumber (0);
				// Statues earn one tick per 5 effective seconds: 3600 seconds at a 0.25 rate gives
				// 180 ticks, each worth the statue's boostPerTick.
				float statueCounter = secondsAway * IdleMultiplier() / 5.0f;
				if (statueCounter > 0.0f)
				{
					// Each built statue adds to gold or to prestige according to its type; two
					// gold statues both count.
					if (statueScript1.level > 0 && statueScript1.type == StatueScript.TYPE_GOLD)
					{
						statueGoldPiecesGained.AddNumber (statueScript1.boostPerTick.GetMultipliedBy (new IdleNumber (statueCounter)));
					}
					if (statueScript2.level > 0 && statueScript2.type == StatueScript.TYPE_GOLD)
					{
						statueGoldPiecesGained.AddNumber (statueScript2.boostPerTick.GetMultipliedBy (new IdleNumber (statueCounter)));
					}
					if (statueScript1.level > 0 && statueScript1.type == StatueScript.TYPE_PRESTIGE)
					{
						statuePrestigeGained.AddNumber (statueScript1.boostPerTick.GetMultipliedBy (new IdleNumber (statueCounter)));
					}
					if (statueScript2.level > 0 && statueScript2.type == StatueScript.TYPE_PRESTIGE)
					{
						statuePrestigeGained.AddNumber (statueScript2.boostPerTick.GetMultipliedBy (new IdleNumber (statueCounter)));
					}
					
					idleGold.AddNumber (statueGoldPiecesGained);
					idlePrestige.AddNumber (statuePrestigeGained);
					
					if (statueGoldPiecesGained.IsGreaterThanOrEqualTo (1))
					{
						idleInfo += "Statue Gold earned: " + statueGoldPiecesGained.StringVersionA() + "\n\n";
					}
					if (statuePrestigeGained.IsGreaterThanOrEqualTo (1))
					{
						idleInfo += "Statue Prestige earned: " + statuePrestigeGained.StringVersionA() + "\n\n";
					}
				}
				
				// Refreshes the quest count display after all list quests are placed.
				TavernScript.SetQuestCount ();
				
				LoadedData = true;
				
				// The popup opens only when at least 1 gold or 1 prestige was earned offline.
				// Mine, forest and temple gains alone still go into idleInfo but do not open it.
				if (idleGold.IsGreaterThanOrEqualTo (new IdleNumber (1)) || idlePrestige.IsGreaterThanOrEqualTo (new IdleNumber (1)))
				{
					GameObject idlePrefab = (GameObject)Instantiate (Resources.Load ("IdlePrefab"));
					idlePrefab.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
					idlePrefab.transform.localPosition = new Vector2 (0.0f, 0.0f);
					
					idlePrefab.transform.FindChild ("textGoldGained").transform.GetComponent <Text>().text = "Gained: " + idleGold.StringVersionA();
					idlePrefab.transform.FindChild ("textPrestigeGained").transform.GetComponent <Text>().text = "Gained: " + idlePrestige.StringVersionA();
					// The rate shows as a percentage: a multiplier of 0.27 prints as 27%.
					idlePrefab.transform.FindChild ("textIdleTime").transform.GetComponent <Text>().text = "Idle Time: " + QuestScript.FormatTime (secondsAway) + "\nIdle Rate: " + (IdleMultiplier () * 100.0f) + "%";
					
					idlePrefab.transform.FindChild ("ReportPanel").transform.FindChild ("Text").transform.GetComponent <Text>().text = idleInfo;
					
					IdlePopupOpen = true;
				}
				
				// The boss prompt is skipped while any listed quest has a boss level above 0.
				bool bossInCombat = false;
				foreach (GameObject questFromList in QuestScript.QuestList ())
				{
					if (questFromList.transform.GetComponent <QuestScript>().bossLevel > 0)
					{
						bossInCombat = true;
						break;
					}
				}
				if (!bossInCombat)
				{
					// The prompt needs all of these: enough prestige for the next boss level, the
					// previous reward collected, fewer bosses beaten than tavern levels, no tavern
					// job loaded, and a tavern below its maximum.
					if (Prestige.IsGreaterThanOrEqualTo (TavernUpgradeScript.prestigeCost(TavernScript.BossLevelBeaten, 1)) && TavernUpgradeScript.rewardReceived && TavernScript.BossLevelBeaten < TavernLevel && !tavernAlreadyUnderConstruction && TavernLevel < TavernUpgradeScript.maxLevel)
					{
						TavernScript.ShowAnimation ();
						ShowBigText ("Boss Quest Available!");
					}
				}
				// A beaten boss beyond the tavern level with its reward not yet taken shows the
				// reward prompt.
				if (!TavernUpgradeScript.rewardReceived && TavernScript.BossLevelBeaten > TavernLevel)
				{
					TavernScript.ShowAnimation ();
					ShowBigText ("Tavern Reward Available!");
				}
				
				// ** TESTING CHEATS ****************
				if (TESTING)
				{
					// Test values: gold starts at 999 and is multiplied by itself twice, while
					// prestige starts at 1400 and is multiplied by itself three times.
					GoldPieces = new IdleNumber (999);
					GoldPieces.MultiplyBy (GoldPieces);
					GoldPieces.MultiplyBy (GoldPieces);
					
					Prestige = new IdleNumber (500);
					Prestige.AddNumber (900);
					Prestige.MultiplyBy (Prestige);
					Prestige.MultiplyBy (Prestige);
					Prestige.MultiplyBy (Prestige);


					for (int i = 0; i < 99; i++)
					{
						ChestScript.ConsumableItems.Add ("Pep Potion");
					}
					
				}
				
				
				// PostLoad repairs null lists and applies cheats and the arena button state after
				// the main restore.
				PostLoad ();
				
				// A load that needed a backup tells the player something went wrong.
				if (tryNumber > 1)
				{
					MessageScript.ShowOKMessage ("There was a problem loading your data!  If it does not look correct, please exit and contact support.", -1);
				}
				
				return true;
			}
			else //first start
			{
				FirstStart ();
			}
		}
		catch (Exception e)
		{
			// Any failure retries with the next try number. Try 20 moves on to try 21 (the last
			// backup), while an exception during try 21 returns false.
			UnityEngine.Debug.Log (e.ToString());
			
			if (tryNumber < 21)
			{
				UnityEngine.Debug.Log ("Loaded backup save " + tryNumber);
				return LoadData (tryNumber + 1);
			}
			return false;
		}
		// Reached only after FirstStart, when no file existed for this try.
		return false;
	}
	
	/// <summary>
	/// Each effect icon is half visible while its timer is positive and invisible otherwise; armour
	/// alone can show at full opacity.
	/// </summary>
	public static void SetEffectImages()
	{
		Image strEffect = GameObject.Find ("StrengthEffectImage").transform.GetComponent <Image>();
		if (MineScript.abilityStatsTimeLeft > 0.0f)
		{
			strEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			strEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		Image witEffect = GameObject.Find ("WitsEffectImage").transform.GetComponent <Image>();
		if (TempleScript.abilityStatsTimeLeft > 0.0f)
		{
			witEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			witEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		Image spdEffect = GameObject.Find ("SpeedEffectImage").transform.GetComponent <Image>();
		if (ForestScript.abilityStatsTimeLeft > 0.0f)
		{
			spdEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			spdEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		Image questBoostEffect = GameObject.Find ("QuestBoostEffectImage").transform.GetComponent <Image>();
		if (TempleScript.abilityBoostTimeLeft > 0.0f)
		{
			questBoostEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			questBoostEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		Image armourEffect = GameObject.Find ("ArmourEffectImage").transform.GetComponent <Image>();
		// Shielding takes priority over the mine armour ability, drawing the icon fully opaque.
		if (secondsOfShielding > 0.0f)
		{
			armourEffect.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		}
		else if (MineScript.abilityArmourTimeLeft > 0.0f)
		{
			armourEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			armourEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		Image buildEffect = GameObject.Find ("ConstructionEffectImage").transform.GetComponent <Image>();
		if (MineScript.abilityConstructionTimeLeft > 0.0f)
		{
			buildEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			buildEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		Image pietyEffect = GameObject.Find ("PrestigeEffectImage").transform.GetComponent <Image>();
		if (TempleScript.abilityPietyTimeLeft > 0.0f)
		{
			pietyEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			pietyEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		Image regenEffect = GameObject.Find ("RegenEffectImage").transform.GetComponent <Image>();
		if (ForestScript.abilityRegenLeft > 0.0f)
		{
			regenEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			regenEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
	}
	
	/// <summary>
	/// Sets up a new game: short first timers for the first hero and quest offers, the arena button
	/// hidden, and the effect icons cleared.
	/// </summary>
	static void FirstStart()
	{
		firstLoad = true;

		TavernScript.secondsToHeroUpdate = 12.0f;
		TavernScript.secondsToQuestUpdate = 20.0f;
		
		GameObject.Find ("MainGameCanvas").transform.FindChild ("arenaButton").gameObject.SetActive (false);

		SetEffectImages ();
	}
	
	/// <summary>
	/// Runs after a successful load. It adds test gems and gold, replaces null lists and a builder
	/// level below 1, and sets the arena button's visibility and icon.
	/// </summary>
	static void PostLoad()
	{
		if (TEST_ADD_GEMS)
		{
			Gems.AddNumber (400);
		}
		
		if (builderTimes == null)
		{
			builderTimes = new List<float> ();
		}
		if (builderLocation == null)
		{
			builderLocation = new List<string> ();
		}
		if (builderLevel < 1)
		{
			builderLevel = 1;
		}
		if (questsTaken == null)
		{
			questsTaken = new List<string> ();
		}
		if (highestQuestLevels == null)
		{
			highestQuestLevels = new List<int> ();
		}
		if (rewardReady == null)
		{
			rewardReady = new List<bool> ();
		}
		
		if (TEST_GOLD_CHEAT)
		{
			GoldPieces.MultiplyBy (100.0f);
		}

		// The arena button stays hidden only while both fewer than 8 bosses are beaten and
		// TavernLevel is below 5; otherwise it shows the first-town icon.
		if (TavernScript.BossLevelBeaten < 8 && TavernLevel < 5)
		{
			if (GameObject.Find ("MainGameCanvas").transform.FindChild ("arenaButton") != null)
			{
				GameObject.Find ("MainGameCanvas").transform.FindChild ("arenaButton").gameObject.SetActive (false);
			}
		}
		else
		{
			GameObject.Find ("arenaButton").transform.FindChild ("Image (1)").transform.GetComponent <Image>().sprite =  Resources.Load <Sprite>("TownImages/Tavern3");
		}

		SetEffectImages ();
	}
	
	/// <summary>
	/// Reloads the game when the app regains focus after a long absence, so the time away is
	/// processed by a fresh LoadData.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus && !SKIP_LOAD)
		{
			if (localSaveData != null)
			{
				// The reload threshold is 120 seconds, or 1920 seconds while the gem flow that set
				// gettingGems is in progress.
				float secondsUntilReload = 120.0f;
				if (gettingGems)
				{
					secondsUntilReload += 1800.0f;
				}
				
				// Server time is used only when not getting gems and the server is reachable;
				// otherwise device time is compared with the last save.
				if (!gettingGems && IdleTime.SetTime ())
				{
					gettingGems = false;
					if ((IdleTime.GetTime () - localSaveData.dateTimeOfLastSave).TotalSeconds > secondsUntilReload && !GemScript.PopupOpen)
					{
						// Static state survives LoadScene, so popup flags are cleared by hand; the
						// open gem popup blocks the reload entirely.
						SceneManager.LoadScene (0);
						SetAllPopupsFalse ();
					}
				}
				else if ((DateTime.Now - localSaveData.dateTimeOfLastSave).TotalSeconds > secondsUntilReload && !GemScript.PopupOpen)
				{
					SceneManager.LoadScene (0);
					// In the device-time case, the time base for the next save is reset as well.
					SetStartTime ();
					SetAllPopupsFalse ();
				}
			}
			// The gem flag is cleared on every focus gain, whether or not a reload happened.
			gettingGems = false;
		}
	}
	
	/// <summary>
	/// The idle earning rate is 25% plus 1% per Time Charm trophy, so two charms give 0.27.
	/// </summary>
	public static float IdleMultiplier()
	{
		float multiplier = 0.25f;
		multiplier += IdleTimeBonus ();
		return multiplier;
	}
	
	/// <summary>
	/// Adds a quest panel to the list its town2Quest flag picks when that list is below its limit.
	/// It returns false and leaves the panel untouched when the list is full.
	/// </summary>
	public static bool AddQuest (GameObject questPrefab)
	{
		bool town2Quest = false;
		int maxQ = MaxQuests;
		int numQ = NumberOfQuests;
		if (questPrefab.transform.GetComponent <QuestScript>().town2Quest)
		{
			town2Quest = true;
			maxQ = MaxQuests2;
			numQ = NumberOfQuests2;
		}
		
		
		if (numQ < maxQ)
		{
			GameObject questList = GameObject.Find ("QuestList").transform.FindChild ("Grid").gameObject;
			if (town2Quest)
			{
				questList = GameObject.Find ("QuestList2").transform.FindChild ("Grid").gameObject;
			}
			
			questPrefab.transform.SetParent (questList.transform, false);
			// tavernIndex -1 marks a list quest, which LoadData's "0 or below" branch puts back in
			// a list.
			questPrefab.transform.GetComponent <QuestScript>().tavernIndex = -1;
			TavernQuestScript.SetQuestBackgroundImage (questPrefab, questPrefab.transform.GetComponent <QuestScript>());
			
			if (town2Quest)
			{
				NumberOfQuests2++;
			}
			else
			{
				NumberOfQuests++;
			}
			
			TavernScript.SetQuestCount ();
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Gold is added only after the first load and only when positive; the gold animation is
	/// skipped during the skill game.
	/// </summary>
	public static void AddGold (IdleNumber gold)
	{
		if (loaded && gold.toDouble () > 0)
		{
			GoldPieces.AddNumber (gold);
			if (!SkillScript.skillGameActive)
			{
				goldText.gameObject.transform.GetComponent <Animator>().Play ("AddGoldAnimation", -1, 0.0f);
			}
		}
	}
	
	/// <summary>
	/// Adds prestige, offers the boss quest when it becomes affordable, and flags an achievement
	/// when a threshold is crossed.
	/// </summary>
	public static void AddPrestige (IdleNumber prestige)
	{
		// A copy taken before the addition lets the threshold checks below detect a crossing
		// rather than just a high value.
		IdleNumber lastP = new IdleNumber (Prestige);
		Prestige.AddNumber (prestige);
		prestigeText.gameObject.transform.GetComponent <Animator>().Play ("PrestigeAnimation", -1, 0.0f);
		if (!TavernScript.animating)
		{
			bool bossInCombat = false;
			foreach (GameObject questFromList in QuestScript.QuestList ())
			{
				if (questFromList.transform.GetComponent <QuestScript>().bossLevel > 0)
				{
					bossInCombat = true;
					break;
				}
			}
			if (!bossInCombat)
			{
				// Same conditions as the load-time prompt, except that a construction flag stands
				// in for the loaded job list.
				if ((!TavernUpgradeScript.UnderConstruction && TavernLevel < TavernUpgradeScript.maxLevel) && TavernScript.BossLevelBeaten < TavernLevel && Prestige.IsGreaterThanOrEqualTo (TavernUpgradeScript.prestigeCost(TavernScript.BossLevelBeaten, 1)))
				{
					// List Contains is an exact match here, so only a queued "tavern" job
					// suppresses the animation.
					if (!builderLocation.Contains ("tavern"))
					{
						TavernScript.ShowAnimation ();
					}
					ShowBigText ("Boss Quest Available!");
				}
			}
		}
		
		// Thresholds are 5000, 100 thousand, 10 million, 1 billion and 1 trillion. The else-if
		// chain handles one crossing per call, so going from 4000 to 200000 fires the 5000 branch
		// only.
		if (!lastP.IsGreaterThanOrEqualTo (new IdleNumber (5000)) && Prestige.IsGreaterThanOrEqualTo (new IdleNumber (5000)))
		{
			ShowBigText ("Achievement Unlocked!!!");
			AchievementsScript.AnimateExlam ();
			prestigeRewardReady = true;
		}
		else if (!lastP.IsGreaterThanOrEqualTo (new IdleNumber (100000.0)) && Prestige.IsGreaterThanOrEqualTo (new IdleNumber (100000.0)))
		{
			ShowBigText ("Achievement Unlocked!!!");
			AchievementsScript.AnimateExlam ();
			prestigeRewardReady = true;
		}
		else if (!lastP.IsGreaterThanOrEqualTo (new IdleNumber (10000000.0)) && Prestige.IsGreaterThanOrEqualTo (new IdleNumber (10000000.0)))
		{
			ShowBigText ("Achievement Unlocked!!!");
			AchievementsScript.AnimateExlam ();
			prestigeRewardReady = true;
		}
		else if (!lastP.IsGreaterThanOrEqualTo (new IdleNumber (1000000000.0)) && Prestige.IsGreaterThanOrEqualTo (new IdleNumber (1000000000.0))) //1 bil
		{
			ShowBigText ("Achievement Unlocked!!!");
			AchievementsScript.AnimateExlam ();
			prestigeRewardReady = true;
		}
		else if (!lastP.IsGreaterThanOrEqualTo (new IdleNumber (1000000000000.0)) && Prestige.IsGreaterThanOrEqualTo (new IdleNumber (1000000000000.0))) //1 trill
		{
			ShowBigText ("Achievement Unlocked!!!");
			AchievementsScript.AnimateExlam ();
			prestigeRewardReady = true;
		}
	}
	
	/// <summary>
	/// Resets statics that would otherwise survive a scene reload, and seeds the random generator.
	/// </summary>
	void Awake()
	{
		loaded = false;
		// Seeding from a fresh Guid's hash gives each run a different sequence.
		Rand = new System.Random (Guid.NewGuid ().GetHashCode());
		QuestPanelExpanded = false;
		IdlePopupOpen = false;
		idleGold = new IdleNumber (0);
		idlePrestige = new IdleNumber (0);
		idleInfo = string.Empty;

		GoldPieces = new IdleNumber (200);
		Prestige = new IdleNumber (200);
		Gems = new IdleNumber (10);
		
		SkillScript.skillGamePrefab = null;
		SkillScript.activeSkills = null;
		
		ApothecaryScript.numPlants = 0;
		
		TavernScript.animating = false;
		
		SetAllPopupsFalse ();
	}
	
	/// <summary>
	/// Caches the UI references used every frame and finds the statues before the first Update
	/// calls LoadData.
	/// </summary>
	void Start()
	{
		localSaveData = new IAGSaveData ();
		
		goldText = gameObject.transform.Find ("GoldPanel").transform.FindChild ("textGold").gameObject.GetComponent <Text>();
		prestigeText = gameObject.transform.Find ("PrestigePanel").transform.FindChild ("textPrestige").gameObject.GetComponent <Text>();
		effectImage = gameObject.transform.Find ("effectImage").gameObject;
		gemsText = gameObject.transform.Find ("GemsPanel").transform.FindChild ("textGems").gameObject.GetComponent <Text>();
		
		effectText = effectImage.transform.FindChild ("effectText").gameObject.GetComponent <Text>();
		effectSubtext = effectImage.transform.Find ("effectSubtext").gameObject.GetComponent <Text>();
		
		
		// Defaults in effect until LoadData replaces them.
		TavernLevel = 1;
		MaxQuests = 5;
		
		if (TESTING)
		{
			GoldPieces = new IdleNumber (999);
			GoldPieces.MultiplyBy (GoldPieces);
			GoldPieces.MultiplyBy (GoldPieces);
			
			Prestige = new IdleNumber (500);
			Prestige.AddNumber (900);
			Prestige.MultiplyBy (Prestige);
			Prestige.MultiplyBy (Prestige);
			Prestige.MultiplyBy (Prestige);
		}
		
		
		statueScript1 = GameObject.Find ("statueImage1").transform.GetComponent <StatueScript>();
		statueScript2 = GameObject.Find ("statueImage2").transform.GetComponent <StatueScript>();
	}
	
	/// <summary>
	/// After a short delay, moves both quest grids to the same anchored height.
	/// </summary>
	private IEnumerator FixQuestList(float time, int yPos)
	{
		yield return new WaitForSeconds(time);
		GameObject.Find ("QuestList").transform.FindChild ("Grid").transform.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (400.0f, yPos);
		GameObject.Find ("QuestList2").transform.FindChild ("Grid").transform.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (400.0f, yPos);
	}
	
	/// <summary>
	/// Plays Expand or Contract on both quest lists, the button and the skill panel, then realigns
	/// the grids at y -502 or y -240 after a 0.01-second delay.
	/// </summary>
	public void ExpandQuestPanel()
	{
		if (!QuestPanelExpanded)
		{
			GameObject.Find ("QuestList").transform.GetComponent <Animator>().SetTrigger ("Expand");
			GameObject.Find ("QuestList2").transform.GetComponent <Animator>().SetTrigger ("Expand");
			GameObject.Find ("QuestExpandButton").transform.GetComponent <Animator>().SetTrigger ("Expand");
			GameObject.Find ("SkillPanel").transform.GetComponent <Animator>().SetTrigger ("Expand");
			
			StartCoroutine(FixQuestList(0.01f, -502));
		}
		else
		{
			GameObject.Find ("QuestList").transform.GetComponent <Animator>().SetTrigger ("Contract");
			GameObject.Find ("QuestList2").transform.GetComponent <Animator>().SetTrigger ("Contract");
			GameObject.Find ("QuestExpandButton").transform.GetComponent <Animator>().SetTrigger ("Contract");
			GameObject.Find ("SkillPanel").transform.GetComponent <Animator>().SetTrigger ("Contract");
			
			StartCoroutine(FixQuestList(0.01f, -240));
		}
		QuestPanelExpanded = !QuestPanelExpanded;
	}
	
	/// <summary>
	/// Starts a construction job on a named building. The building's root object gets the job icon,
	/// and its under-construction flag is set. It returns false when no builder is free or the name
	/// is not recognised.
	/// </summary>
	public static bool AddConstruction (string building, float time)
	{
		// With builderLevel 2 and two jobs running, a third request shows the message and returns
		// false.
		if (builderTimes.Count >= builderLevel)
		{
			MessageScript.ShowMessage ("No builders are available!", 1.0f);
			return false;
		}
		
		GameObject roomRoot = null;
		if (building == "guildHallBedroom3")
		{
			roomRoot = GameObject.Find ("guildHallBedroom3").gameObject;
		}
		else if (building == "guildHallBedroom4")
		{
			roomRoot = GameObject.Find ("guildHallBedroom4").gameObject;
		}
		else if (building == "guildHallBedroom5")
		{
			roomRoot = GameObject.Find ("guildHallBedroom5").gameObject;
		}
		else if (building == "guildHallBedroom6")
		{
			roomRoot = GameObject.Find ("guildHallBedroom6").gameObject;
		}
		else if (building == "guildHallBedroom7")
		{
			roomRoot = GameObject.Find ("guildHallBedroom7").gameObject;
		}
		else if (building == "guildHallBedroom8")
		{
			roomRoot = GameObject.Find ("guildHallBedroom8").gameObject;
		}
		else if (building == "town2GuildHallBedroom1")
		{
			roomRoot = GameObject.Find ("town2Guildhall1").gameObject;
		}
		else if (building == "town2GuildHallBedroom2")
		{
			roomRoot = GameObject.Find ("town2Guildhall2").gameObject;
		}
		else if (building == "tavern")
		{
			roomRoot = GameObject.Find ("tavernLevelPanel").gameObject;
			TavernUpgradeScript.UnderConstruction = true;
		}
		else if (building == "Tavern 2")
		{
			roomRoot = GameObject.Find ("tavernLevelPanel2").gameObject;
			TavernScript.Tavern2UnderConstruction = true;
		}
		else if (building == "marketplace")
		{
			// Buildings with an upgrade button lose every child named buttonUpgrade while the job
			// runs.
			roomRoot = GameObject.Find ("marketplaceImage").transform.FindChild ("levelPanel").gameObject;
			MarketScript.UnderConstruction = true;
			GameObject marketplaceImage = GameObject.Find ("marketplaceImage").gameObject;
			Transform[] children = marketplaceImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
		}
		else if (building == "blacksmith")
		{
			roomRoot = GameObject.Find ("blacksmithImage").transform.FindChild ("levelPanel").gameObject;
			BlacksmithScript.UnderConstruction = true;
			GameObject blacksmithImage = GameObject.Find ("blacksmithImage").gameObject;
			Transform[] children = blacksmithImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
		}
		else if (building == "apothecary")
		{
			roomRoot = GameObject.Find ("apothecaryImage").transform.FindChild ("levelPanel").gameObject;
			ApothecaryScript.UnderConstruction = true;
			GameObject apothecaryImage = GameObject.Find ("apothecaryImage").gameObject;
			Transform[] children = apothecaryImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
		}
		else if (building == "apothecary2")
		{
			roomRoot = GameObject.Find ("apothecaryImage2").transform.FindChild ("levelPanel").gameObject;
			ApothecaryScript.UnderConstruction2 = true;
			GameObject apothecaryImage = GameObject.Find ("apothecaryImage2").gameObject;
			Transform[] children = apothecaryImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
		}
		else if (building == "mines")
		{
			roomRoot = GameObject.Find ("mineImage").transform.FindChild ("levelPanel").gameObject;
			MineScript.UnderConstruction = true;
			GameObject mineImage = GameObject.Find ("mineImage").gameObject;
			Transform[] children = mineImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
		}
		else if (building == "forest")
		{
			roomRoot = GameObject.Find ("forestImage").transform.FindChild ("levelPanel").gameObject;
			ForestScript.UnderConstruction = true;
			GameObject forestImage = GameObject.Find ("forestImage").gameObject;
			Transform[] children = forestImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
		}
		else if (building == "temple")
		{
			roomRoot = GameObject.Find ("templeImage").transform.FindChild ("levelPanel").gameObject;
			TempleScript.UnderConstruction = true;
			GameObject templeImage = GameObject.Find ("templeImage").gameObject;
			Transform[] children = templeImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
		}
		else if (building == "Dojo")
		{
			roomRoot = GameObject.Find ("trainingGrounds").gameObject;
			DojoScript.UnderConstruction = true;
			GameObject trainingGroundImage = GameObject.Find ("trainingGrounds").gameObject;
			Transform[] children = trainingGroundImage.transform.GetComponentsInChildren<Transform>();
			foreach (Transform tempImage in children)
			{
				if (tempImage.name == "buttonUpgrade")
				{
					Destroy (tempImage.gameObject);
				}
			}
			DojoScript.SetBuilding ();
		}
		else if (building == "builders")
		{
			roomRoot = GameObject.Find ("buildersImage").transform.FindChild ("levelPanel").gameObject;
			BuildersScript.UnderConstruction = true;
		}
		else if (building.Contains ("Statue"))
		{
			// "Statue 0" is the first statue; any other name containing "Statue" uses the second
			// one.
			if (building == "Statue 0")
			{
				roomRoot = GameObject.Find ("statueImage1").gameObject;
			}
			else
			{
				roomRoot = GameObject.Find ("statueImage2").gameObject;
			}
			roomRoot.transform.GetComponent <StatueScript>().UnderConstruction = true;
		}
		
		
		// The icon and the job are added together, so all four builder lists grow by one at the
		// same index. That index is stored on the icon's GemScript.
		if (roomRoot != null)
		{
			GameObject constructionIcon = (GameObject)Instantiate (Resources.Load ("ConstructionPrefab"));
			constructionIcon.transform.SetParent (roomRoot.transform, false);
			
			builderLocation.Add (building);
			builderTimes.Add (time);
			builderTimeTexts.Add (constructionIcon.transform.FindChild ("textTimeLeft").transform.GetComponent <UnityEngine.UI.Text>());
			constructionPrefabs.Add (constructionIcon);
			constructionIcon.transform.GetComponent <GemScript>().constructionIndex = builderTimes.Count - 1;
			SoundEffects.PlaySaw ();
			return true;
		}
		// An unrecognised name adds no job and shows no message.
		return false;
	}
	
	/// <summary>
	/// Advances every job by the given seconds and completes those at zero or below. Completed jobs
	/// leave all four builder lists. The builder count text is then refreshed.
	/// </summary>
	public static void UpdateConstruction (float time)
	{
		
		for (int i = 0; i < builderTimes.Count; i++)
		{
			// Elapsed time is subtracted in place, so the same call serves per-frame ticks and the
			// lump time away on load.
			builderTimes [i] -= time;
			if (builderTimes [i] <= 0.0f)
			{
				ShowBigText ("Building Construction Completed!!");
				
				if (builderLocation [i] == "guildHallBedroom3")
				{
					GuildHallScript.finishAddRoom (3);
				}
				else if (builderLocation [i] == "guildHallBedroom4")
				{
					GuildHallScript.finishAddRoom (4);
				}
				else if (builderLocation [i] == "guildHallBedroom5")
				{
					GuildHallScript.finishAddRoom (5);
				}
				else if (builderLocation [i] == "guildHallBedroom6")
				{
					GuildHallScript.finishAddRoom (6);
				}
				else if (builderLocation [i] == "guildHallBedroom7")
				{
					GuildHallScript.finishAddRoom (7);
				}
				else if (builderLocation [i] == "guildHallBedroom8")
				{
					GuildHallScript.finishAddRoom (8);
				}
				else if (builderLocation [i] == "town2GuildHallBedroom1")
				{
					GuildHallScript.finishAddTown2Room (1);
				}
				else if (builderLocation [i] == "town2GuildHallBedroom2")
				{
					GuildHallScript.finishAddTown2Room (2);
				}
				else if (builderLocation [i] == "tavern")
				{
					// A finished tavern raises the quest limit and lists its new caps. The
					// visiting hero cap is L + L/2 + L/3 + L/4 + L/5 in integer division, so level
					// 6 gives 6 + 3 + 2 + 1 + 1 = 13.
					TavernUpgradeScript.UpgradeTavern (1);
					MaxQuests = 5 + TavernLevel/2;
					
					string message = "Tavern Upgraded! Now Available:\n";
					message += "Max. Quest Tier: " + TavernLevel + "\n";
					message += "Max. Visiting Hero Level: " + (TavernLevel + (TavernLevel/2) + (TavernLevel/3) + (TavernLevel/4) + (TavernLevel/5)) + "\n";
					message += "Quest Limit: " + MaxQuests + "\n";
					
					MessageScript.ShowOKMessage (message, -1);
				}
				else if (builderLocation [i] == "Tavern 2")
				{
					TavernUpgradeScript.UpgradeTavern (2);
					MaxQuests2 = 3 + tavern2Level/2;
				}
				else if (builderLocation [i] == "marketplace")
				{
					MarketScript.FinishBuilding ();
				}
				else if (builderLocation [i] == "blacksmith")
				{
					BlacksmithScript.FinishBuilding ();
				}
				else if (builderLocation [i] == "apothecary")
				{
					ApothecaryScript.FinishBuilding(1);
				}
				else if (builderLocation [i] == "apothecary2")
				{
					ApothecaryScript.FinishBuilding(2);
				}
				else if (builderLocation [i] == "mines")
				{
					MineScript.FinishBuilding ();
				}
				else if (builderLocation [i] == "forest")
				{
					ForestScript.FinishBuilding ();
				}
				else if (builderLocation [i] == "temple")
				{
					TempleScript.FinishBuilding ();
				}
				else if (builderLocation [i] == "Dojo")
				{
					// The dojo is finished inline here rather than by a FinishBuilding call.
					DojoScript.level++;
					DojoScript.UnderConstruction = false;
					DojoScript.SetBuilding ();
				}
				else if (builderLocation [i] == "builders")
				{
					BuildersScript.FinishBuilding ();
				}
				else if (builderLocation [i].Contains ("Statue"))
				{
					if (builderLocation [i] == "Statue 0")
					{
						GameObject.Find ("statueImage1").transform.GetComponent <StatueScript>().FinishConstruction ();
					}
					else if (builderLocation [i] == "Statue 1")
					{
						GameObject.Find ("statueImage2").transform.GetComponent <StatueScript>().FinishConstruction ();
					}
				}
				
				// Removes the finished job from every parallel list at the same index.
				builderTimes.RemoveAt (i);
				builderLocation.RemoveAt (i);
				builderTimeTexts.RemoveAt (i);
				
				// The icon is removed only when one exists at this index, and the icons after it
				// are renumbered to their new positions.
				if (constructionPrefabs.Count > i)
				{
					GameObject iconToDestroy = constructionPrefabs [i];
					constructionPrefabs.RemoveAt (i);
					Destroy (iconToDestroy);
				}
				for (int j = i; j < constructionPrefabs.Count; j++)
				{
					constructionPrefabs [j].transform.GetComponent <GemScript>().constructionIndex = j;
				}
				
				// Stepping back one index makes the loop visit the job that just moved into slot
				// i.
				i--;
			}
			else
			{
				// Unfinished jobs show their remaining time on the icon.
				builderTimeTexts [i].text = QuestScript.FormatTime (builderTimes [i]);
			}
		}
		if (builderCountText != null)
		{
			// Shows free builders over total, so builderLevel 3 with one job reads "2 / 3".
			builderCountText.text = (builderLevel - builderTimes.Count) + " / " + builderLevel;
		}
	}
	
	/// <summary>
	/// Clears every popup flag listed below, used on Awake and before focus reloads;
	/// AchievementsScript.isOpen is not among them.
	/// </summary>
	public static void SetAllPopupsFalse()
	{
		QuestPopupScript.PopupOpen = false;
		QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = false;
		HeroObject.popupOpen = false;
		ChestScript.IsOpen = false;
		TreasureChestScript.POPUP_OPEN = false;
		MarketScript.PopupOpen = false;
		TavernUpgradeScript.PopupOpen = false;
		IdlePopupOpen = false;
		BuildersScript.PopupOpen = false;
		QuestPanelExpanded = false;
		BlacksmithScript.PopupOpen = false;
		PopupOkScript.PopupOpen = false;
		GemScript.PopupOpen = false;
		ForestScript.PopupOpen = false;
		MineScript.PopupOpen = false;
		TempleScript.PopupOpen = false;
		ApothecaryScript.PopupOpen = false;
	}
	
	/// <summary>
	/// Adds 10000 random amounts below 10000 to a starting 200000 and logs each formatted result.
	/// </summary>
	public static void RunIdleNumberTest()
	{
		IdleNumber testIdle = new IdleNumber (200000);
		for (int i = 0; i < 10000; i++)
		{
			testIdle.AddNumber (Rand.Next (10000));
			UnityEngine.Debug.Log (testIdle.StringVersionC());
		}
	}
	
	/// <summary>
	/// Each trophy whose name contains "Boost Charm" adds 0.1 to the boost cap.
	/// </summary>
	public static float MaxBoostBonus()
	{
		float bonus = 0.0f;
		
		foreach (string trophy in ChestScript.Trophies)
		{
			if (trophy.Contains ("Boost Charm"))
			{
				bonus += 0.1f;
			}
		}
		
		return bonus;
	}
	
	/// <summary>
	/// Cap = 10 + 5 per Mage (7 from level 20) + charms. Two mages, one at level 20, plus three
	/// charms give 10 + 5 + 7 + 0.3 = 22.3.
	/// </summary>
	public static float MaxBoost ()
	{
		float mageBonus = 0.0f;
		
		foreach (HeroObject hero in GuildHallScript.HeroList ())
		{
			if (hero.Class.Contains ("Mage"))
			{
				mageBonus += 5.0f;
				if (hero.heroLevel.IsGreaterThanOrEqualTo (20))
				{
					mageBonus += 2.0f;
				}
			}
		}
		
		return _MaxBoost + mageBonus + MaxBoostBonus();
	}
	
	/// <summary>
	/// Trophy names add 1, 10, 100 or 1000 by substring; the else-if order means a name matching
	/// several counts only the first.
	/// </summary>
	public static IdleNumber GoldBonus()
	{
		IdleNumber goldBonus = new IdleNumber (0);
		foreach (string trophy in ChestScript.Trophies)
		{
			if (trophy.Contains ("Gold Charm"))
			{
				goldBonus.AddNumber (1);
			}
			else if (trophy.Contains ("Gold Trophy"))
			{
				goldBonus.AddNumber (10);
			}
			else if (trophy.Contains ("Golden Artifact"))
			{
				goldBonus.AddNumber (100);
			}
			else if (trophy.Contains ("Crown"))
			{
				goldBonus.AddNumber (1000);
			}
		}
		return goldBonus;
	}
	
	/// <summary>
	/// Charms add 1 and Crowns add 100. The total is scaled by 1 plus the piety boost while the
	/// piety ability runs.
	/// </summary>
	public static IdleNumber PrestigeBonus()
	{
		IdleNumber pBonus = new IdleNumber (0);
		foreach (string trophy in ChestScript.Trophies)
		{
			if (trophy.Contains ("Prestige Charm"))
			{
				pBonus.AddNumber (1);
			}
			else if (trophy.Contains ("Crown"))
			{
				pBonus.AddNumber (100);
			}
		}
		
		
		if (TempleScript.abilityPietyTimeLeft > 0.0f)
		{
			pBonus.MultiplyBy (1.0f + TempleScript.pietyBoost ());
		}
		
		return pBonus;
	}
	
	/// <summary>
	/// One point per trophy whose name contains "Quicksilver Charm".
	/// </summary>
	public static IdleNumber GlobalSpeedBonus()
	{
		IdleNumber speedBonus = new IdleNumber (0);
		foreach (string trophy in ChestScript.Trophies)
		{
			if (trophy.Contains ("Quicksilver Charm"))
			{
				speedBonus.AddNumber (1);
			}
		}
		return speedBonus;
	}
	
	/// <summary>
	/// One point per trophy whose name contains "Brute Charm".
	/// </summary>
	public static IdleNumber GlobalStrengthBonus()
	{
		IdleNumber strengthBonus = new IdleNumber (0);
		foreach (string trophy in ChestScript.Trophies)
		{
			if (trophy.Contains ("Brute Charm"))
			{
				strengthBonus.AddNumber (1);
			}
		}
		return strengthBonus;
	}
	
	/// <summary>
	/// One point per trophy whose name contains "Wisdom Charm".
	/// </summary>
	public static IdleNumber GlobalWitBonus()
	{
		IdleNumber witBonus = new IdleNumber (0);
		foreach (string trophy in ChestScript.Trophies)
		{
			if (trophy.Contains ("Wisdom Charm"))
			{
				witBonus.AddNumber (1);
			}
		}
		return witBonus;
	}
	
	/// <summary>
	/// Adds 0.01 per Time Charm trophy to the base idle rate.
	/// </summary>
	public static float IdleTimeBonus()
	{
		float bonus = 0.0f;
		foreach (string trophy in ChestScript.Trophies)
		{
			if (trophy.Contains ("Time Charm"))
			{
				bonus += 0.01f;
			}
		}
		return bonus;
	}
	
	/// <summary>
	/// Returns true at the first of eleven popup flags that is set, including the achievements
	/// flag.
	/// </summary>
	public static bool PopupIsOpen()
	{
		if (QuestPopupScript.PopupOpen)
		{
			return true;
		}
		if (QuestHeroSelectorScript.QuestHeroSelectorPopupOpen)
		{
			return true;
		}
		if (HeroObject.popupOpen)
		{
			return true;
		}
		if (ChestScript.IsOpen)
		{
			return true;
		}
		if (TreasureChestScript.POPUP_OPEN)
		{
			return true;
		}
		if (MarketScript.PopupOpen)
		{
			return true;
		}
		if (BuildersScript.PopupOpen)
		{
			return true;
		}
		if (BlacksmithScript.PopupOpen)
		{
			return true;
		}
		if (PopupOkScript.PopupOpen)
		{
			return true;
		}
		if (GemScript.PopupOpen)
		{
			return true;
		}
		if (AchievementsScript.isOpen)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Appends to the floating text while it still exists. Unity's overloaded null check becomes
	/// true once the timed Destroy runs, and then a new prefab is made. A notification sound plays
	/// either way.
	/// </summary>
	public static void ShowBigText (string text)
	{
		if (bigTextPrefab != null)
		{
			Text bigText = bigTextPrefab.transform.GetComponent <UnityEngine.UI.Text>();
			bigText.text = bigText.text + "\n" + text;
		}
		else
		{
			bigTextPrefab = (GameObject)Instantiate (Resources.Load ("BigTextPrefab"));
			bigTextPrefab.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			bigTextPrefab.transform.GetComponent <UnityEngine.UI.Text>().text = text;
			
			Destroy (bigTextPrefab, 3.5f);
		}
		
		SoundEffects.PlayNotification ();
	}
	
	/// <summary>
	/// On the first frame it loads the save. On every frame after that it advances construction,
	/// boosts, ads, birds and the autosave, and refreshes the currency texts.
	/// </summary>
	void Update()
	{
		// Loading here rather than in Start means Start's references and statue lookups exist when
		// LoadData runs.
		if (!loaded)
		{
			SetStartTime ();
			
			if (!SKIP_LOAD)
			{
				LoadData (1);
			}

			builderCountText = GameObject.Find ("builderCountPanel").transform.FindChild ("Text").transform.GetComponent <UnityEngine.UI.Text>();

			quickItemScript.setQuickItem ();
			
			loaded = true;
		}
		else
		{
			if (!SkillScript.skillGameActive)
			{
				float buildMult = 1.0f;
				// Construction runs faster by the mine's construction bonus while that ability is
				// active.
				if (MineScript.abilityConstructionTimeLeft > 0) //Add more instances if more bonuses are added
				{
				buildMult += MineScript.constructionBonus ();
				}
				UpdateConstruction (Time.deltaTime * buildMult);
				
				// The tutorial popup opens once, 2.5 unpaused seconds after loading.
				if (!tutorialShown)
				{
					secondsUntilTutorial -= Time.deltaTime;
					if (secondsUntilTutorial <= 0.0f)
					{
						PopupOkScript.ShowTutorial ();
						tutorialShown = true;
					}
				}
			}
		}
		
		
		// Currency texts refresh every frame, including the first.
		goldText.text = GoldPieces.StringVersionA ();
		prestigeText.text = Prestige.StringVersionA ();
		gemsText.text = Gems.StringVersionA ();
		
		// The save timer keeps counting during the skill game, but saving only happens outside it,
		// so a due save runs on the first frame after.
		secondsToSave -= Time.deltaTime;
		
		if (!SkillScript.skillGameActive)
		{
			if (secondsOfShielding > 0.0f)
			{
				secondsOfShielding -= Time.deltaTime;
				if (secondsOfShielding <= 0.0f)
				{
					SetEffectImages ();
				}
			}
			
			// Once the boost time runs out, the amount drops back to 1 on every frame until a new
			// boost sets it.
			QuestBoostTimeRemaining -= Time.deltaTime;
			if (QuestBoostTimeRemaining <= 0.0f)
			{
				QuestBoostAmount = 1.0f;
				if (TEST_BOOST_CHEAT)
				{
					QuestBoostAmount = 100.0f;
				}
			}

			// Advances the ad timer only while no ad is ready, and plays the ad animation on the
			// frame it becomes ready.
			if (!GemScript.AdReady ())
			{
				GemScript.UpdateAdTimer ();
				if (GemScript.AdReady ())
				{
					GemScript.ShowAdAnimation ();
				}
			}
			
			if (QuestBoostTimeRemaining > 0.0f)
			{
				if (!effectImage.activeSelf)
				{
					effectImage.SetActive (true);
				}
				// The boost is truncated to one decimal: 3.47 becomes 34 and then prints as 3.4.
				string boostText = "BOOST: " + ((int)(QuestBoostAmount*10))/10.0f + "X";
				if (QuestBoostAmount >= MaxBoost ())
				{
					boostText += " (Max)";
				}
				effectText.text = boostText;
				effectSubtext.text = QuestScript.FormatTime (QuestBoostTimeRemaining);
			}
			else
			{
				if (effectImage.activeSelf)
				{
					effectImage.SetActive (false);
				}
				effectText.text = string.Empty;
				effectSubtext.text = string.Empty;
			}
			
			// Saves when the timer hits zero, then waits the full interval again.
			if (secondsToSave <= 0.0f)
			{
				SaveData ();
				secondsToSave = secondsPerSave;
			}
		}

		if (!SkillScript.skillGameActive)
		{
			// One roll per second; a passing roll then picks a gem bird with BirdScript's chance,
			// or a normal bird otherwise, both levelled from TavernLevel with at least 1.
			timeToBirdCheck -= Time.deltaTime;
			if (timeToBirdCheck <= 0.0f)
			{
				timeToBirdCheck = 1.0f;
				if (Rand.NextDouble () < chanceForBirdPerSecond)
				{
					if (Rand.NextDouble () < BirdScript.gemBirdChance ())
					{
						GameObject birdPrefab = (GameObject)Instantiate (Resources.Load ("GemBirdPrefab"));
						birdPrefab.transform.SetParent (GameObject.Find ("BirdPanel").transform, false);
						birdPrefab.transform.GetComponent <BirdScript>().Init (Math.Max (1, TavernLevel), true);
					}
					else
					{
						GameObject birdPrefab = (GameObject)Instantiate (Resources.Load ("BirdPrefab"));
						birdPrefab.transform.SetParent (GameObject.Find ("BirdPanel").transform, false);
						birdPrefab.transform.GetComponent <BirdScript>().Init (Math.Max (1, TavernLevel), false);
					}
				}
			}
			
		}

		
		// The rate dialog appears only from tavern level 3, when not turned off and outside the
		// skill game.
		if (TavernLevel > 2 && !rateTurnedOff && !SkillScript.skillGameActive)
		{
			secondsToRateDialog -= Time.deltaTime;
			if (secondsToRateDialog <= 0.0f)
			{
				secondsToRateDialog = 1800.0f;
				GameObject rateDialog = (GameObject)Instantiate (Resources.Load ("StoreLinkDialog"));
				rateDialog.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			}
		}
		
		// Escape (the Android back button) saves and then reloads the first scene, which runs
		// Awake and a fresh load.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SaveData ();
			SceneManager.LoadScene (0);
		}
		
		
	}
}
