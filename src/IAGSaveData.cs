/*
 * Gathers saved game state in one serializable object built from public fields of simple types,
 * strings, a DateTime, arrays and generic lists, some nested two or three deep. Large amounts are
 * kept as List<int> groups, the shape IdleNumber's List<int> constructor takes. Heroes and quests
 * are spread over many separate lists, one per attribute, instead of one object each. Nothing here
 * links the lengths of those lists, so code that reads them at a shared index must write every
 * list in the same order and count. The class only holds data, and its constructor only sets up
 * what the field initializers leave out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attribute marks the type for .NET serialization, and its stored form is just these fields
/// because the class defines no properties.
/// </summary>
[Serializable]
public class IAGSaveData
{

	public string userName;
	public int lastSaveIndex;
	public int gemsCollectedToday;
	public int gemsCollectedLifetime;
	/// <summary>
	/// These three lists get no field initializer and are created in the constructor below. A list
	/// handed to IdleNumber's List&lt;int&gt; constructor is kept by reference, so the number and
	/// this field would then share one list.
	/// </summary>
	public List<int> goldThreeDigs;
	public List<int> prestigeThreeDigs;
	public List<int> gemsThreeDigs;
	/// <summary>
	/// Lists with an initializer start empty on every instance made with new.
	/// </summary>
	public List<string> consumableItems = new List<string>();
	public List<string> equipment = new List<string>();
	public List<string> trophies = new List<string>();
	public bool MusicOn;
	public bool SoundEffectsOn;
	public bool rateOff;
	/// <summary>
	/// The constructor assigns new DateTime(), which equals DateTime.MinValue and so is the same as
	/// the field's default.
	/// </summary>
	public DateTime dateTimeOfLastSave;
	/// <summary>
	/// Starts at -1, while every other int field starts at 0.
	/// </summary>
	public int TutorialID = -1;
	public int bossLevelBeaten;
	public int bossLevelBeaten2;
	public bool bossRewardCollected;
	public int arenaRank;
	public float timeSinceArenaChallenge;
	public bool arenaPrizeClaimed;
	public int tavernLevel;
	public int tavern2Level;
	public int maxQuests;
	public int marketLevel;
	public int blacksmithLevel;
	public int apothecaryLevel;
	public int apothecaryLevel2;
	public int mineLevel;
	public int forestLevel;
	public int templeLevel;
	public int dojoLevel;
	public float timeDojoTrained;
	public string dojoTrainingType;

	/// <summary>
	/// The hero attributes are kept as separate flat lists here and as nested lists further down,
	/// instead of in one record per hero.
	/// </summary>
	public List<string> heroNames = new List<string>();
	public List<string> heroClasses = new List<string>();
	public List<string> heroRarities = new List<string>();
	public List<string> heroWeaponNames = new List<string>();
	public List<string> heroArmourNames = new List<string>();
	public List<string> heroSpriteNames = new List<string>();
	public List<string> heroLocations = new List<string>();
	public List<string> heroQuotes = new List<string>();

	public float secondsToHeroChange;
	public float secondsToQuestChange;
	public float secondsToHeroChange2;
	public float secondsToQuestChange2;
	public float secondsToMarketChange;

	public string marketItem1;
	public string marketItem2;
	public string marketItem3;
	public string blacksmithItemName;
	public string apothecaryItemName;
	public string apothecaryItemName2;

	public float secondsToBlacksmithFinish;
	public float secondsToApothecaryFinish;
	public float secondsToApothecaryFinish2;
	/// <summary>
	/// Arrays get no initializer and stay null on a new instance until they are assigned.
	/// </summary>
	public bool[] knownRecipes;
	public bool[] knownRecipes2;

	public int plant1;
	public int plant2;
	public int plant3;
	public int plant4;
	public int plant5;
	public int plant6;
	public int plant7;
	public int plant8;

	public List<int> heroIDs = new List<int>();
	public List<int> heroCurrentQuestIDs = new List<int>();
	public List<int> heroBedroomNumbers = new List<int>();
	public List<int> heroStrengthLevelRates = new List<int>();
	public List<int> heroWitLevelRates = new List<int>();
	public List<int> heroSpeedLevelRates = new List<int>();
	public List<int> heroHealthLevelRates = new List<int>();
	public List<int> heroHireGemCosts = new List<int>();
	/// <summary>
	/// Each outer entry holds a whole List&lt;int&gt;, one nesting level deeper than the flat
	/// per-hero lists above.
	/// </summary>
	public List<List<int>> heroLevels = new List<List<int>>();
	public List<List<int>> heroMaxBaseHealths = new List<List<int>>();
	public List<List<int>> heroBaseStrengths = new List<List<int>>();
	public List<List<int>> heroBaseSpeeds = new List<List<int>>();
	public List<List<int>> heroBaseWits = new List<List<int>>();
	public List<List<int>> heroCurrentBaseHealths = new List<List<int>>();
	public List<List<int>> heroHireGoldCosts = new List<List<int>>();
	public List<List<int>> heroHirePrestigeCosts = new List<List<int>>();
	public List<List<int>> heroExperiences = new List<List<int>>();
	public List<float> heroTimesTravelledHome = new List<float>();
	public List<float> heroTimeToTravel = new List<float>();
	public List<float> heroSkillCooldowns = new List<float>();

	/// <summary>
	/// Unlike the lists around them, questsTaken, highestQuestLevels and rewardReady have no
	/// initializer and are null on a new instance.
	/// </summary>
	public List<string> questsTaken;
	public List<int> questIDs = new List<int>();
	public List<int> bossLevels = new List<int>();
	public List<int> highestQuestLevels;
	public List<int> questLevels = new List<int>();
	public List<int> questsSegmentIndex = new List<int>();
	public List<bool> rewardReady;
	public List<int> tavernIndexes = new List<int>();
	public List<int> tiers = new List<int>();

	public List<string> questNames = new List<string>();
	public List<string> questDescriptions = new List<string>();
	public List<string> questLocations = new List<string>();
	public List<string> questGroupNames = new List<string>();
	public List<List<int>> questEndGoldRewards = new List<List<int>>();
	public List<List<int>> questEndPrestigeRewards = new List<List<int>>();
	public List<List<string>> questTreasures = new List<List<string>>();
	public List<float> questTreasureChances = new List<float>();
	public List<float> questTotalTimesToComplete = new List<float>();
	public List<float> questBaseTotalTimesToComplete = new List<float>();
	public List<float> questTimeSinceStart = new List<float>();
	public List<float> questTimeSinceSegmentChange = new List<float>();
	public List<float> questTimeToRevive = new List<float>();
	public List<float> dpsMinAdd = new List<float>();
	public List<float> dpsMaxAdd = new List<float>();
	public List<float> recStrAdd = new List<float>();
	public List<float> recSpdAdd = new List<float>();
	public List<float> recWitAdd = new List<float>();
	public List<float> goldAdd = new List<float>();
	public List<float> prestigeAdd = new List<float>();
	public List<float> xpAdd = new List<float>();
	public List<float> baseDpsMin = new List<float>();
	public List<float> baseDpsMax = new List<float>();
	public List<float> baseXpReward = new List<float>();
	public List<float> baseGoldReward = new List<float>();
	public List<float> basePrestigeReward = new List<float>();
	public List<float> baseRecommendedStrAmount = new List<float>();
	public List<float> baseRecommendedSpdAmount = new List<float>();
	public List<float> baseRecommendedWitAmount = new List<float>();
	public List<bool> questsRepeatable = new List<bool>();
	public List<bool> arenaQuest = new List<bool>();
	public List<bool> town2Quest = new List<bool>();
	public List<bool> questsKoed = new List<bool>();
	public List<bool> questsTravelRemoved = new List<bool>();
	/// <summary>
	/// Each outer entry of the qSegment lists is itself a list.
	/// </summary>
	public List<List<string>> qSegmentDescriptions = new List<List<string>>();
	public List<List<string>> qSegmentPrimaryStats = new List<List<string>>();
	public List<List<bool>> qSegmentStartingTravels = new List<List<bool>>();
	public List<List<float>> qSegmentBaseTimesToComplete = new List<List<float>>();
	public List<List<float>> qSegmentModifiedTimesToComplete = new List<List<float>>();
	public List<List<float>> qSegmentMinDamageChances = new List<List<float>>();
	public List<List<float>> qSegmentMaxDamageChances = new List<List<float>>();
	/// <summary>
	/// The List&lt;List&lt;List&lt;int&gt;&gt;&gt; fields nest one level further, so every inner
	/// entry is a List&lt;int&gt;.
	/// </summary>
	public List<List<List<int>>> qSegmentRecommendedStatAmounts = new List<List<List<int>>>();
	public List<List<List<int>>> qSegmentXPRewards = new List<List<List<int>>>();
	public List<List<List<int>>> qSegmentDPSMins = new List<List<List<int>>>();
	public List<List<List<int>>> qSegmentDPSMaxs = new List<List<List<int>>>();

	public bool TavernQuest3Unlocked;
	public bool TavernHero3Unlocked;

	/// <summary>
	/// Only builderTimes and builderLocations are created up front, while builderLevel starts at 0.
	/// </summary>
	public List<float> builderTimes = new List<float>();
	public List<string> builderLocations = new List<string>();
	public int builderLevel;

	public int statue1Level;
	public int statue2Level;
	public int statue1Type;
	public int statue2Type;

	public int roomsUnlocked;
	public bool town2Guildhall1Built;
	public bool town2Guildhall2Built;

	public int highHeroID;
	public int highQuestID;

	public bool prestigeAchievementRewardReady;
	public bool gemRewardReady;

	/// <summary>
	/// The resource lists from here on have no initializer and are null until assigned.
	/// </summary>
	public List<int> MineGold;
	public List<int> MineSilver;
	public List<int> MineIron;
	public List<int> MineCopper;
	public List<int> ForestFood;
	public List<int> TemplePiety;

	/// <summary>
	/// These float counters start at 0 on a new instance.
	/// </summary>
	public float MineConstructionLeft;
	public float MineStatsLeft;
	public float MineArmourLeft;
	public float ForestRegenLeft;
	public float ForestStatsLeft;
	public float TempleStatsLeft;
	public float TempleBoostLeft;
	public float TemplePietyLeft;

	/// <summary>
	/// Creates the three amount lists and a default DateTime. Every other field comes from its
	/// initializer or its type default.
	/// </summary>
	public IAGSaveData()
	{
		goldThreeDigs = new List<int>();
		prestigeThreeDigs = new List<int>();
		gemsThreeDigs = new List<int>();
		dateTimeOfLastSave = new DateTime();
	}

	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
}
