/*
 * Runs a tavern screen in a Unity scene, with each instance driving tavern 1 or tavern 2 as
 * TavernNumber selects. Its Update counts down shared static timers that rebuild the hero cards
 * through SetHeroes, which creates each hero with BuildHero, and the quest cards through
 * SetQuests. After SetQuests spawns new cards, a later Update copies each card's quest into a
 * static slot, stamps its tavern index and empties any panel whose quest name repeats an earlier
 * slot. The hero and quest slots, unlock flags and timers are static, so every instance and the
 * static UI helpers share them. Those helpers (SetSign, SetBackground, SetTavern2, SetQuestCount)
 * locate scene objects by name, so those names must exist in the active hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TavernScript : MonoBehaviour
{
    /// <summary>
    /// Countdown in seconds to the next tavern 1 hero refresh. It is static and shared by every
    /// TavernScript, but Update only decrements it on the instance whose TavernNumber is 1. The
    /// starting 15 brings the first batch about 15 seconds after that instance starts updating;
    /// after each refresh Update resets it to maxSecondsToHeroUpdate.
    /// </summary>
    public static float secondsToHeroUpdate = 15;   //seconds
    /// <summary>
    /// Same countdown for tavern 1's quest cards; after each refresh it restarts from
    /// maxSecondsToQuestUpdate.
    /// </summary>
    public static float secondsToQuestUpdate = 15;   //seconds
    /// <summary>
    /// Tavern 2 hero countdown. Update decrements it only while PlayerData.tavern2Level is above 0,
    /// so before tavern 2 is built it holds its value, and the first tavern 2 refresh comes about
    /// 15 seconds after the tavern exists unless the value was changed meanwhile.
    /// </summary>
    public static float secondsToHeroUpdate2 = 15;   //seconds
    /// <summary>
    /// Tavern 2 quest countdown, gated on tavern2Level exactly like secondsToHeroUpdate2.
    /// </summary>
    public static float secondsToQuestUpdate2 = 15;   //seconds
    /// <summary>
    /// Reload value for both hero countdowns after a refresh: 900 seconds, or 15 minutes. The reset
    /// replaces the value rather than adding to it, so any overshoot below zero in the refresh
    /// frame is dropped.
    /// </summary>
    private static float maxSecondsToHeroUpdate = 900;    //seconds
    /// <summary>
    /// Reload value for both quest countdowns: 600 seconds, or 10 minutes.
    /// </summary>
    private static float maxSecondsToQuestUpdate = 600;    //seconds

    /// <summary>
    /// Per-instance delay before Update copies the quests of freshly spawned cards into the static
    /// quest slots. SetQuests sets it to 0 and clears tQuestsUpdated, so the copy runs on the next
    /// unpaused Update. The starting 0.1 gives a first pass about a tenth of a second after the
    /// instance begins updating.
    /// </summary>
    private float secondsToTQuestUpdate = .1f;

    /// <summary>
    /// When true, tavernLevelButtonClick opens no upgrade popup for tavern 2, and SetTavern2 hides
    /// the build button.
    /// </summary>
    public static bool Tavern2UnderConstruction = false;

    /// <summary>
    /// Chooses the tavern this instance drives, 1 or 2. Start caches the matching timer texts and
    /// Update runs the matching countdowns. Any other value leaves both undone, though the deferred
    /// quest copy at the top of Update still runs.
    /// </summary>
    public int TavernNumber = 0;

    /// <summary>
    /// Written by SetQuests just before it instantiates the TavernQuestPrefab cards: 1 with
    /// PlayerData.TavernLevel for tavern 1, or 2 with PlayerData.tavern2Level for tavern 2. Both
    /// fields are static, so they describe whichever batch any instance started last.
    /// </summary>
    public static int nextTavernIndex = 1;
    public static int nextTavernLevel = 1;

    /// <summary>
    /// True between ShowAnimation and StopAnimation. StopAnimation clears it even when there was no
    /// animation to remove.
    /// </summary>
    public static bool animating;

    /// <summary>
    /// Starts building a second tavern after a gold check; only tavernIndex 2 is handled, and any
    /// other value does nothing. The price is one million gold and the build time one day (60 * 60
    /// * 24 = 86,400 seconds), cut to 30 seconds when PlayerData.TESTING is set. Confirmation goes
    /// through YesNoScript.GetConstructionYesNo, and with too little gold only a message is shown.
    /// </summary>
    public void ClickBuild(int tavernIndex)
    {
        if (tavernIndex == 2)
        {
            IdleNumber tBuildCost = new IdleNumber(1e6);    //cost to build
            float tBuildTime = 60 * 60 * 24;            //time to get

            if (PlayerData.TESTING)
            {
                tBuildTime = 30;
            }

            // Only checks the cost here; YesNoScript.ClickYes spends the gold once the construction starts.
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(tBuildCost))
            {
                YesNoScript.GetConstructionYesNo("Tavern 2", "Tavern", tBuildCost, tBuildTime);
            }
            else
            {
                MessageScript.ShowMessage("You do not have enough gold!", 1);
            }
        }
    }
    /// <summary>
    /// Holds the single circle animation shown over tavern 1's level panel. It is static, so every
    /// instance shares it, and ShowAnimation replaces it rather than stacking a second one.
    /// </summary>
    private static GameObject upgradeAnimation;
    /// <summary>
    /// Calls StopAnimation first so that repeated calls leave one animation, then loads
    /// CircleAnimationPrefab from Resources and parents it under tavernImage/tavernLevelPanel.
    /// Passing false to SetParent keeps the prefab's local position, rotation and scale relative to
    /// the new parent instead of preserving its world placement. GameObject.Find only returns
    /// active objects, so tavernImage must be active when this runs.
    /// </summary>
    public static void ShowAnimation()
    {
        StopAnimation();

        upgradeAnimation = (GameObject)Instantiate(Resources.Load("CircleAnimationPrefab"));
        upgradeAnimation.transform.SetParent(GameObject.Find("tavernImage").transform.FindChild("tavernLevelPanel").transform, false);

        animating = true;
    }
    /// <summary>
    /// Removes the animation if one exists and always clears animating.
    /// </summary>
    public static void StopAnimation()
    {
        if (upgradeAnimation != null)
        {
            // Destroy only takes effect at the end of the frame. Nulling the reference right away
            // keeps a later call in the same frame from destroying the same object again.
            Destroy(upgradeAnimation);
            upgradeAnimation = null;
        }

        animating = false;
    }
    /// <summary>
    /// Opens the upgrade popup for the chosen tavern under MainGameCanvas unless that tavern's
    /// construction is running. Tavern 1 checks TavernUpgradeScript.UnderConstruction and tavern 2
    /// checks Tavern2UnderConstruction. Each tavern has its own popup prefab, and both carry a
    /// TavernUpgradeScript whose tavernIndex is set here. Indexes other than 1 and 2 do nothing,
    /// and a click during construction opens nothing and plays no sound.
    /// </summary>
    public void tavernLevelButtonClick(int tavernIndex)
    {
        if (tavernIndex == 1)
        {
            if (!TavernUpgradeScript.UnderConstruction)
            {
                GameObject popup;
                popup = (GameObject)Instantiate(Resources.Load("TavernUpgradePopupPrefab"));
                popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                TavernUpgradeScript.PopupOpen = true;

                // Unity runs the component's Awake during Instantiate, so tavernIndex is assigned
                // after Awake but before Start, which runs before the popup's first Update.
                popup.transform.GetComponent<TavernUpgradeScript>().tavernIndex = 1;

                SoundEffects.PlayOpenThing();
            }
        }
        else if (tavernIndex == 2)
        {
            if (!Tavern2UnderConstruction)
            {
                GameObject popup;
                popup = (GameObject)Instantiate(Resources.Load("TavernUpgradePopupPrefab2"));
                popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

                // Same timing as tavern 1: the index is set after Awake and before Start of the
                // new popup.
                popup.transform.GetComponent<TavernUpgradeScript>().tavernIndex = 2;

                TavernUpgradeScript.PopupOpen = true;

                SoundEffects.PlayOpenThing();
            }
        }
    }
    /// <summary>
    /// Refreshes the tavern signs. It writes both tavern levels into their level buttons, then
    /// SetBackground swaps the sky and tavern art. At TavernLevel 3 or higher, the unlock button
    /// for each extra slot that is still locked is shown; these activations only apply to locked
    /// slots, so they do not undo what SetBackground hid. Finally SetTavern2 shows or hides tavern
    /// 2.
    /// </summary>
    public static void SetSign()
    {
        // Concatenating with an empty string turns the integer level into text, so level 4 shows
        // "4".
        GameObject.Find("tavernLevelButton").transform.FindChild("Text").transform.GetComponent<Text>().text = PlayerData.TavernLevel + "";
        GameObject.Find("tavernLevelButton2").transform.FindChild("Text").transform.GetComponent<Text>().text = PlayerData.tavern2Level + "";

        SetBackground();

        // TavernLevel > 2 means from level 3 onward.
        if (!Quest3Unlocked && PlayerData.TavernLevel > 2)
        {
            GameObject.Find("tavernImage").transform.FindChild("buttonQuestUnlock").gameObject.SetActive(true);
        }

        if (!Hero3Unlocked && PlayerData.TavernLevel > 2)
        {
            GameObject.Find("tavernImage").transform.FindChild("buttonHeroUnlock").gameObject.SetActive(true);
        }

        SetTavern2();
    }
    /// <summary>
    /// Shows tavern 2's visuals once it has at least one level and hides them otherwise. The build
    /// button is deactivated as soon as construction has started or a level exists. GameObject.Find
    /// only finds active objects, so later calls get null for the deactivated button, and the null
    /// check keeps those calls from throwing.
    /// </summary>
    public static void SetTavern2()
    {
        if (Tavern2UnderConstruction || PlayerData.tavern2Level > 0)
        {
            if (GameObject.Find("buttonBuildTavern2") != null)
            {
                GameObject.Find("buttonBuildTavern2").gameObject.SetActive(false);
            }
        }

        // Below level 1, the tavern 2 sign, the level panel, the level button and its text, and
        // both refresh widgets are made fully transparent with alpha 0. The objects stay active,
        // so GameObject.Find can still reach them here and in later calls, which it could not
        // after SetActive(false).
        if (PlayerData.tavern2Level < 1)
        {
            GameObject.Find("tavernImage2").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);

            GameObject.Find("tavernLevelPanel2").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            GameObject.Find("tavernLevelButton2").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            GameObject.Find("tavernLevelButton2").transform.FindChild("Text").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);

            GameObject.Find("heroRefresh2").transform.FindChild("txtHeroRefresh2").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            GameObject.Find("heroRefresh2").transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            GameObject.Find("heroRefresh2").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);

           

            GameObject.Find("questRefresh2").transform.FindChild("txtQuestRefresh2").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            GameObject.Find("questRefresh2").transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            GameObject.Find("questRefresh2").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
        else
        {
            // Once tavern 2 is built, every element hidden above turns opaque white again, except
            // the two refresh widget backgrounds.
            GameObject.Find("tavernImage2").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);

            GameObject.Find("tavernLevelPanel2").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            GameObject.Find("tavernLevelButton2").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            GameObject.Find("tavernLevelButton2").transform.FindChild("Text").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);

            GameObject.Find("heroRefresh2").transform.FindChild("txtHeroRefresh2").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
            GameObject.Find("heroRefresh2").transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // The heroRefresh2 backing becomes a dark grey at 0.33 with 70% alpha; questRefresh2
            // gets the same colour.
            GameObject.Find("heroRefresh2").transform.GetComponent<Image>().color = new Color(.33f, .33f, .33f, .7f);

            GameObject.Find("questRefresh2").transform.FindChild("txtQuestRefresh2").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
            GameObject.Find("questRefresh2").transform.FindChild("Image").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            GameObject.Find("questRefresh2").transform.GetComponent<Image>().color = new Color(.33f, .33f, .33f, .7f);
        }
    }
    /// <summary>
    /// Creates one hero card from HeroPrefab and returns it unparented; callers attach it to a
    /// panel and set its location. The level is drawn uniformly from minLevel to maxLevel. The
    /// class comes from a random roll, from staticIndex when that is 0 or more, or from a rare
    /// unique roll, and the class branch sets name, stats, equipment names, quote and portrait.
    /// Level bonuses, equipment objects, full health, hire costs and a new heroID then follow the
    /// same way for every class, with all random draws taken from the shared PlayerData.Rand.
    /// </summary>
    static GameObject BuildHero(int minLevel, int maxLevel, int staticIndex)
    {
        // Both stay at 1 only when heroRoll matches none of the class branches below; every branch
        // overwrites them. They scale the gold cost and minimum prestige computed at the end.
        float goldCostModifier = 1;
        float prestigeModifier = 1;

        GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroPrefab"));

        HeroObject heroScript = heroObject.transform.GetComponent<HeroObject>();
        // Placeholder location. SetHeroes overwrites it with the slot's own label after parenting.
        heroScript.setLocation("Tavern 1");

        heroObject.transform.position = new Vector2(0, 0);

        if (PlayerData.Rand == null)
        {
            // When no generator exists yet, one is created, seeded from the hash of a fresh Guid.
            PlayerData.Rand = new System.Random(Guid.NewGuid().GetHashCode());
        }

        // Next(n) returns 0 to n - 1, so the argument 1 + max - min yields min through max
        // inclusive. Example: min 1 and max 5 give Next(5), a value from 0 to 4, and a level from
        // 1 to 5. If maxLevel is minLevel - 1 the call is Next(0), which returns 0; a smaller
        // maxLevel makes Next throw ArgumentOutOfRangeException.
        heroScript.heroLevel = new IdleNumber(minLevel + PlayerData.Rand.Next(1 + maxLevel - minLevel));
        heroObject.transform.Find("textHeroLevel").transform.GetComponent<Text>().text = heroScript.heroLevel.StringVersionA();

        // Next(5) returns 0 to 4, so this roll alone reaches only the five randomly rolled common
        // classes. Unique heroes come only from the rare roll below, and the Monk (100) only
        // through staticIndex.
        int heroRoll = PlayerData.Rand.Next(5);      //0 = Knight, 1 = Dwarven Fighter, 2 = Elven Shaman, 3 = Rogue, 4 = Mage, 5++ = unique

        // A forced index also turns off the rare roll, because that roll requires staticIndex
        // below 0.
        if (staticIndex >= 0)   //staticIndex is for when we want to define what it is
        {
            heroRoll = staticIndex;
        }

        //100+ is a special event-generated hero (like the Asian Festival)

        float rareChance = 0;

        // Below TavernLevel 2 the chance stays 0. NextDouble lies in [0, 1) and is never below 0,
        // so no unique can appear; from level 2, each randomly rolled hero has a 3% chance.
        if (PlayerData.TavernLevel >= 2)
        {
            rareChance = .03f;
        }

        if (PlayerData.Rand.NextDouble() < rareChance && staticIndex < 0)
        {
            // Next(3) gives 0 to 2, so the pool is uniques 5 to 7; from TavernLevel 5 randMax is 4
            // and unique 8 joins. Example: at level 5, a draw of 3 gives uniqueRoll 8.
            int randMax = 3;

            if (PlayerData.TavernLevel >= 5)
            {
                randMax += 1;
            }

            int uniqueRoll = 5 + PlayerData.Rand.Next(randMax);

            // A unique is offered only if no hero carrying its name is in the guild hall or in any
            // of the six static tavern slots. The match is a substring test on Name, so "Hanzo"
            // finds "Hattori Hanzo" and "Renewer" finds "Ikarius the Renewer".
            bool alreadyExists = false;

            //check to see if the hero is currently in the guild hall
            foreach (HeroObject ho in GuildHallScript.HeroList())
            {
                // Only the name fragment of the rolled unique is tested, once against every hero
                // GuildHallScript.HeroList returns.
                if (uniqueRoll == 5)
                {
                    if (ho.Name.Contains("Chunk"))
                    {
                        alreadyExists = true;
                    }
                }
                else if (uniqueRoll == 6)
                {
                    if (ho.Name.Contains("Kittiara"))
                    {
                        alreadyExists = true;
                    }
                }
                else if (uniqueRoll == 7)
                {
                    if (ho.Name.Contains("Hanzo"))
                    {
                        alreadyExists = true;
                    }
                }
                else if (uniqueRoll == 8)
                {
                    if (ho.Name.Contains("Renewer"))
                    {
                        alreadyExists = true;
                    }
                }
            }

            //check to see if it's already in an inn
            if (uniqueRoll == 5 && (tavern1Hero != null && tavern1Hero.Name.Contains("Chunk") || tavern2Hero != null && tavern2Hero.Name.Contains("Chunk") || tavern3Hero != null && tavern3Hero.Name.Contains("Chunk") || tavern4Hero != null && tavern4Hero.Name.Contains("Chunk") || tavern2_1Hero != null && tavern2_1Hero.Name.Contains("Chunk") || tavern2_2Hero != null && tavern2_2Hero.Name.Contains("Chunk")))
            {
                // The six static slots cover tavern 1's four slots and tavern 2's two. SetHeroes
                // replaces a slot only as it assigns each new hero, so slots not yet reassigned in
                // the current batch still refer to earlier heroes. Unity's overloaded != treats
                // heroes destroyed in an earlier frame as null, so those are skipped.
                alreadyExists = true;
            }

            if (uniqueRoll == 6 && (tavern1Hero != null && tavern1Hero.Name.Contains("Kittiara") || tavern2Hero != null && tavern2Hero.Name.Contains("Kittiara") || tavern3Hero != null && tavern3Hero.Name.Contains("Kittiara") || tavern4Hero != null && tavern4Hero.Name.Contains("Kittiara") || tavern2_1Hero != null && tavern2_1Hero.Name.Contains("Kittiara") || tavern2_2Hero != null && tavern2_2Hero.Name.Contains("Kittiara")))
            {
                alreadyExists = true;
            }

            if (uniqueRoll == 7 && (tavern1Hero != null && tavern1Hero.Name.Contains("Hanzo") || tavern2Hero != null && tavern2Hero.Name.Contains("Hanzo") || tavern3Hero != null && tavern3Hero.Name.Contains("Hanzo") || tavern4Hero != null && tavern4Hero.Name.Contains("Hanzo") || tavern2_1Hero != null && tavern2_1Hero.Name.Contains("Hanzo") || tavern2_2Hero != null && tavern2_2Hero.Name.Contains("Hanzo")))
            {
                alreadyExists = true;
            }

            if (uniqueRoll == 8 && (tavern1Hero != null && tavern1Hero.Name.Contains("Renewer") || tavern2Hero != null && tavern2Hero.Name.Contains("Renewer") || tavern3Hero != null && tavern3Hero.Name.Contains("Renewer") || tavern4Hero != null && tavern4Hero.Name.Contains("Renewer") || tavern2_1Hero != null && tavern2_1Hero.Name.Contains("Renewer") || tavern2_2Hero != null && tavern2_2Hero.Name.Contains("Renewer")))
            {
                alreadyExists = true;
            }

            // When the name is found, heroRoll keeps the common class rolled earlier, so a failed
            // duplicate check yields a common hero rather than a reroll.
            if (!alreadyExists)
            {
                heroRoll = uniqueRoll;
            }
        }

        // Knight: 11 first names and 11 epithets (Next(11) gives 0 to 10), so 121 name
        // combinations. It has the lowest gold modifier of all branches, 0.4, and the highest
        // prestige modifier, 2.5.
        if (heroRoll == 0)
        {
            // Name is cleared first because both switches below append with +=, a first name and
            // then a suffix with its own leading space, for example "Ulric" + " the Bold".
            heroScript.Name = string.Empty;

            //randomize name
            int nameRoll = PlayerData.Rand.Next(11);
            int nameRoll2 = PlayerData.Rand.Next(11);

            switch (nameRoll)
            {
                case 0:
                    heroScript.Name += "Francis";
                    break;

                case 1:
                    heroScript.Name += "Humphrey";
                    break;

                case 2:
                    heroScript.Name += "Ulric";
                    break;

                case 3:
                    heroScript.Name += "Rowland";
                    break;

                case 4:
                    heroScript.Name += "Jaques";
                    break;

                case 5:
                    heroScript.Name += "Gaylord";
                    break;

                case 6:
                    heroScript.Name += "Allan";
                    break;

                case 7:
                    heroScript.Name += "Thomas";
                    break;

                case 8:
                    heroScript.Name += "Nicolas";
                    break;

                case 9:
                    heroScript.Name += "Bertran";
                    break;

                case 10:
                    heroScript.Name += "Gerard";
                    break;
            }

            switch (nameRoll2)
            {
                case 0:
                    heroScript.Name += " the Hero";
                    break;

                case 1:
                    heroScript.Name += " the Bold";
                    break;

                case 2:
                    heroScript.Name += " the Valiant";
                    break;

                case 3:
                    heroScript.Name += " the Confident";
                    break;

                case 4:
                    heroScript.Name += " the Gracious";
                    break;

                case 5:
                    heroScript.Name += " the Noble";
                    break;

                case 6:
                    heroScript.Name += " the Loyal";
                    break;

                case 7:
                    heroScript.Name += " the Trusted";
                    break;

                case 8:
                    heroScript.Name += " the Honorable";
                    break;

                case 9:
                    heroScript.Name += " the Blue";
                    break;

                case 10:
                    heroScript.Name += " the Vigilant";
                    break;
            }

            heroScript.Class = "Knight";
            heroScript.Rarity = "Common";
            // These per-level rates feed the level bonus added after all class branches, where
            // each stat grows by its rate times IdleNumber.TriNum of the level minus one.
            heroScript.healthLevelRate = 5;
            heroScript.strengthLevelRate = 5;
            heroScript.speedLevelRate = 4;
            heroScript.witsLevelRate = 3;
            heroScript.weaponName = "Copper Broadsword";
            heroScript.armourName = "Leather Armour";
            heroScript.maxBaseHealth = new IdleNumber(18);
            heroScript.baseStrength = new IdleNumber(12);
            heroScript.baseSpeed = new IdleNumber(9);
            heroScript.baseIntelligence = new IdleNumber(7);

            goldCostModifier = 0.4f;
            prestigeModifier = 2.5f;

            //get flavour quote
            int quoteRoll = PlayerData.Rand.Next(3);

            // Next(3) returns 0 to 2, so exactly one of the three quotes is always assigned.
            if (quoteRoll == 0)
            {
                heroScript.quote = "\"My former liege was corrupt and without honour.  Now, I preserve justice in isolation.\"";
            }
            else if (quoteRoll == 1)
            {
                heroScript.quote = "\"A knight has no honour without a master.  Perhaps you should be that master...\"";
            }
            else if (quoteRoll == 2)
            {
                heroScript.quote = "\"I have little need for gold.  I need only to slay the enemies of the realm.\"";
            }

            // The sprite is loaded by path from a Resources folder, and SpriteName stores the same
            // name as a string beside it.
            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/KnightPortrait");
            heroScript.SpriteName = "KnightPortrait";
        }
        else if (heroRoll == 1)
        {
            // Dwarven Fighter: 10 first names and 10 surnames, and the highest health and strength
            // rates among the common classes (6 each), with gold modifier 1.2 and prestige
            // modifier 1.0. SetHeroes forces this class into tavern 1's first slot on first load.
            heroScript.Name = string.Empty;

            //randomize name
            int nameRoll = PlayerData.Rand.Next(10);
            int nameRoll2 = PlayerData.Rand.Next(10);

            switch (nameRoll)
            {
                case 0:
                    heroScript.Name += "Snakgrag";
                    break;

                case 1:
                    heroScript.Name += "Dhustulim";
                    break;

                case 2:
                    heroScript.Name += "Krognock";
                    break;

                case 3:
                    heroScript.Name += "Firgel";
                    break;

                case 4:
                    heroScript.Name += "Safrak";
                    break;

                case 5:
                    heroScript.Name += "Forruil";
                    break;

                case 6:
                    heroScript.Name += "Gordig";
                    break;

                case 7:
                    heroScript.Name += "Thonan";
                    break;

                case 8:
                    heroScript.Name += "Bromouc";
                    break;

                case 9:
                    heroScript.Name += "Thordream";
                    break;
            }

            switch (nameRoll2)
            {
                case 0:
                    heroScript.Name += " Broadhelm";
                    break;

                case 1:
                    heroScript.Name += " Earthguard";
                    break;

                case 2:
                    heroScript.Name += " Nightshield";
                    break;

                case 3:
                    heroScript.Name += " Cragmaker";
                    break;

                case 4:
                    heroScript.Name += " Goldsunder";
                    break;

                case 5:
                    heroScript.Name += " Flintspine";
                    break;

                case 6:
                    heroScript.Name += " Greatshoulder";
                    break;

                case 7:
                    heroScript.Name += " Barrelsword";
                    break;

                case 8:
                    heroScript.Name += " Flatbraid";
                    break;

                case 9:
                    heroScript.Name += " Frostbender";
                    break;
            }

            heroScript.Class = "Dwarven Fighter";
            heroScript.Rarity = "Common";
            heroScript.healthLevelRate = 6;
            heroScript.strengthLevelRate = 6;
            heroScript.speedLevelRate = 3;
            heroScript.witsLevelRate = 2;
            heroScript.weaponName = "Hand Axe";
            heroScript.armourName = "Leather Armour";

            heroScript.maxBaseHealth = new IdleNumber(20);
            heroScript.baseStrength = new IdleNumber(14);
            heroScript.baseSpeed = new IdleNumber(8);
            heroScript.baseIntelligence = new IdleNumber(6);

            goldCostModifier = 1.2f;
            prestigeModifier = 1.0f;

            //get flavour quote
            int quoteRoll = PlayerData.Rand.Next(3);

            if (quoteRoll == 0)
            {
                heroScript.quote = "\"The mines are dry.  Now, I battle for gold.\"";
            }
            else if (quoteRoll == 1)
            {
                heroScript.quote = "\"Orcs and elves can all suckle on the dragon's burp!\"";
            }
            else if (quoteRoll == 2)
            {
                heroScript.quote = "\"Coin for an axe - that is my family's way.\"";
            }

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/DwarfPortrait");
            heroScript.SpriteName = "DwarfPortrait";
        }
        else if (heroRoll == 2)
        {
            // Elven Shaman: 10 by 10 name rolls, with rates that favour wits (6) and speed (5),
            // gold modifier 1.2 and prestige modifier 1.2.
            heroScript.Name = string.Empty;

            //randomize name
            int nameRoll = PlayerData.Rand.Next(10);
            int nameRoll2 = PlayerData.Rand.Next(10);

            switch (nameRoll)
            {
                case 0:
                    heroScript.Name += "Kali";
                    break;

                case 1:
                    heroScript.Name += "Seldanna";
                    break;

                case 2:
                    heroScript.Name += "Shalana";
                    break;

                case 3:
                    heroScript.Name += "Pyria";
                    break;

                case 4:
                    heroScript.Name += "Eletha";
                    break;

                case 5:
                    heroScript.Name += "Alenia";
                    break;

                case 6:
                    heroScript.Name += "Shalana";
                    break;

                case 7:
                    heroScript.Name += "Talila";
                    break;

                case 8:
                    heroScript.Name += "Lieren";
                    break;

                case 9:
                    heroScript.Name += "Wynnter";
                    break;
            }

            switch (nameRoll2)
            {
                case 0:
                    heroScript.Name += " Valtoris";
                    break;

                case 1:
                    heroScript.Name += " Miravaris";
                    break;

                case 2:
                    heroScript.Name += " Bryrel";
                    break;

                case 3:
                    heroScript.Name += " Genrieth";
                    break;

                case 4:
                    heroScript.Name += " Jonala";
                    break;

                case 5:
                    heroScript.Name += " Iligwyn";
                    break;

                case 6:
                    heroScript.Name += " Ralosys";
                    break;

                case 7:
                    heroScript.Name += " Brygella";
                    break;

                case 8:
                    heroScript.Name += " Leoxina";
                    break;

                case 9:
                    heroScript.Name += " Raloqen";
                    break;
            }

            heroScript.Class = "Elven Shaman";
            heroScript.Rarity = "Common";
            heroScript.healthLevelRate = 4;
            heroScript.strengthLevelRate = 2;
            heroScript.speedLevelRate = 5;
            heroScript.witsLevelRate = 6;
            heroScript.weaponName = "Small Staff";
            heroScript.armourName = "Cloth Tunic";

            heroScript.maxBaseHealth = new IdleNumber(14);
            heroScript.baseStrength = new IdleNumber(6);
            heroScript.baseSpeed = new IdleNumber(12);
            heroScript.baseIntelligence = new IdleNumber(14);

            goldCostModifier = 1.2f;
            prestigeModifier = 1.2f;

            //get flavour quote
            int quoteRoll = PlayerData.Rand.Next(3);

            if (quoteRoll == 0)
            {
                heroScript.quote = "\"A blight grows upon the land.  I must cure it!\"";
            }
            else if (quoteRoll == 1)
            {
                heroScript.quote = "\"A sickness has taken my forest.  I shall do all I must to help.\"";
            }
            else if (quoteRoll == 2)
            {
                heroScript.quote = "\"How foul a stench the dwarves here create...\"";
            }

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/FemaleElfPortrat");
            heroScript.SpriteName = "FemaleElfPortrat";
        }
        else if (heroRoll == 3)
        {
            // Rogue: the highest common speed rate (6) and base speed (14). Its gold modifier of
            // 1.5 is second only to the Mage among common classes, and its prestige modifier of
            // 0.5 is the lowest of any branch, so it needs the least prestige. SetHeroes forces
            // this class into tavern 1's second slot on first load.
            heroScript.Name = string.Empty;

            //randomize name
            int nameRoll = PlayerData.Rand.Next(10);
            int nameRoll2 = PlayerData.Rand.Next(10);

            switch (nameRoll)
            {
                case 0:
                    heroScript.Name += "Lilliana";
                    break;

                case 1:
                    heroScript.Name += "Allison";
                    break;

                case 2:
                    heroScript.Name += "Helena";
                    break;

                case 3:
                    heroScript.Name += "Amara";
                    break;

                case 4:
                    heroScript.Name += "Ida";
                    break;

                case 5:
                    heroScript.Name += "Tilly";
                    break;

                case 6:
                    heroScript.Name += "Breanna";
                    break;

                case 7:
                    heroScript.Name += "Jenny";
                    break;

                case 8:
                    heroScript.Name += "Linette";
                    break;

                case 9:
                    heroScript.Name += "Simona";
                    break;
            }

            switch (nameRoll2)
            {
                case 0:
                    heroScript.Name += " Scarface";
                    break;

                case 1:
                    heroScript.Name += " the Pickpocket";
                    break;

                case 2:
                    heroScript.Name += " the Nightmare";
                    break;

                case 3:
                    heroScript.Name += " the Thief";
                    break;

                case 4:
                    heroScript.Name += " the Snake";
                    break;

                case 5:
                    heroScript.Name += " Eyepatch";
                    break;

                case 6:
                    heroScript.Name += " Smokes";
                    break;

                case 7:
                    heroScript.Name += " Coins";
                    break;

                case 8:
                    heroScript.Name += " Danger";
                    break;

                case 9:
                    heroScript.Name += " the Swindler";
                    break;
            }

            heroScript.Class = "Rogue";
            heroScript.Rarity = "Common";
            heroScript.healthLevelRate = 4;
            heroScript.strengthLevelRate = 3;
            heroScript.speedLevelRate = 6;
            heroScript.witsLevelRate = 4;
            heroScript.weaponName = "Dagger";
            heroScript.armourName = "Cloth Tunic";
            heroScript.maxBaseHealth = new IdleNumber(15);
            heroScript.baseStrength = new IdleNumber(7);
            heroScript.baseSpeed = new IdleNumber(14);
            heroScript.baseIntelligence = new IdleNumber(11);

            goldCostModifier = 1.5f;
            prestigeModifier = 0.5f;

            //get flavour quote
            int quoteRoll = PlayerData.Rand.Next(3);

            if (quoteRoll == 0)
            {
                heroScript.quote = "\"...\"";
            }
            else if (quoteRoll == 1)
            {
                heroScript.quote = "\"A coin stolen is a coin earned.\"";
            }
            else if (quoteRoll == 2)
            {
                heroScript.quote = "\"Must we venture out during the day?  The night does loosen the coinpurse so...\"";
            }

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/FemaleRoguePortrait");
            heroScript.SpriteName = "FemaleRoguePortrait";
        }
        else if (heroRoll == 4)
        {
            // Mage: there is only one name roll, so the name is a single word with no suffix. Its
            // wits rate of 9 and base intelligence of 17 are the highest common values, paired
            // with gold modifier 1.65 and prestige modifier 2.0, the same modifiers every unique
            // hero uses.
            heroScript.Name = string.Empty;

            //randomize name
            int nameRoll = PlayerData.Rand.Next(10);

            switch (nameRoll)
            {
                case 0:
                    heroScript.Name += "Justrum";
                    break;

                case 1:
                    heroScript.Name += "Zathar";
                    break;

                case 2:
                    heroScript.Name += "Veharis";
                    break;

                case 3:
                    heroScript.Name += "Zuruharis";
                    break;

                case 4:
                    heroScript.Name += "Fizban";
                    break;

                case 5:
                    heroScript.Name += "Plubin";
                    break;

                case 6:
                    heroScript.Name += "Idras";
                    break;

                case 7:
                    heroScript.Name += "Dexius";
                    break;

                case 8:
                    heroScript.Name += "Jeviar";
                    break;

                case 9:
                    heroScript.Name += "Omazz";
                    break;
            }

            heroScript.Class = "Mage";
            heroScript.Rarity = "Common";
            heroScript.healthLevelRate = 3;
            heroScript.strengthLevelRate = 3;
            heroScript.speedLevelRate = 4;
            heroScript.witsLevelRate = 9;
            heroScript.weaponName = "Simple Wand";
            heroScript.armourName = "Cloth Tunic";

            heroScript.maxBaseHealth = new IdleNumber(13);
            heroScript.baseStrength = new IdleNumber(4);
            heroScript.baseSpeed = new IdleNumber(6);
            heroScript.baseIntelligence = new IdleNumber(17);

            goldCostModifier = 1.65f;
            prestigeModifier = 2.0f;

            //get flavour quote
            int quoteRoll = PlayerData.Rand.Next(3);

            if (quoteRoll == 0)
            {
                heroScript.quote = "\"Vas Flam Hur!\"";
            }
            else if (quoteRoll == 1)
            {
                heroScript.quote = "\"The knowledge of the ancients awaits us.  Let us seek it!\"";
            }
            else if (quoteRoll == 2)
            {
                heroScript.quote = "\"I am old, but there is great power in these bones.\"";
            }

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/MagePortrait");
            heroScript.SpriteName = "MagePortrait";
        }
        else if (heroRoll == 100)
        {
            // Monk: the random rolls give 0 to 4 or 5 to 8, so only a staticIndex of 100 reaches
            // this branch, which SetHeroes(2) passes for tavern 2's first slot a quarter of the
            // time. Its stats are flat (rates 4/3/3/3, bases 15/9/9/9), and its gold modifier of
            // 0.5 is the second cheapest.
            heroScript.Name = string.Empty;

            //randomize name
            int nameRoll = PlayerData.Rand.Next(10);
            int nameRoll2 = PlayerData.Rand.Next(10);

            switch (nameRoll)
            {
                case 0:
                    heroScript.Name += "Toshio";
                    break;

                case 1:
                    heroScript.Name += "Toshi";
                    break;

                case 2:
                    heroScript.Name += "Yoshiro";
                    break;

                case 3:
                    heroScript.Name += "Isamu";
                    break;

                case 4:
                    heroScript.Name += "Ryo";
                    break;

                case 5:
                    heroScript.Name += "Eiju";
                    break;

                case 6:
                    heroScript.Name += "Junichi";
                    break;

                case 7:
                    heroScript.Name += "Kenshin";
                    break;

                case 8:
                    heroScript.Name += "Masahiko";
                    break;

                case 9:
                    heroScript.Name += "Takumi";
                    break;
            }

            switch (nameRoll2)
            {
                case 0:
                    heroScript.Name += " Kunichika";
                    break;

                case 1:
                    heroScript.Name += " Mitsuharu";
                    break;

                case 2:
                    heroScript.Name += " Fujitaka";
                    break;

                case 3:
                    heroScript.Name += " Yoshimichi";
                    break;

                case 4:
                    heroScript.Name += " Tadaoki";
                    break;

                case 5:
                    heroScript.Name += " Gensai";
                    break;

                case 6:
                    heroScript.Name += " Teru";
                    break;

                case 7:
                    heroScript.Name += " Toshiie";
                    break;

                case 8:
                    heroScript.Name += " Hiroie";
                    break;

                case 9:
                    heroScript.Name += " Keiji";
                    break;
            }

            heroScript.Class = "Monk";
            heroScript.Rarity = "Common";
            heroScript.healthLevelRate = 4;
            heroScript.strengthLevelRate = 3;
            heroScript.speedLevelRate = 3;
            heroScript.witsLevelRate = 3;
            heroScript.weaponName = "Small Staff";
            heroScript.armourName = "Cloth Tunic";

            heroScript.maxBaseHealth = new IdleNumber(15);
            heroScript.baseStrength = new IdleNumber(9);
            heroScript.baseSpeed = new IdleNumber(9);
            heroScript.baseIntelligence = new IdleNumber(9);

            goldCostModifier = 0.5f;
            prestigeModifier = 1.0f;

            //get flavour quote
            int quoteRoll = PlayerData.Rand.Next(3);

            if (quoteRoll == 0)
            {
                heroScript.quote = "\"I hear and I forget.  I see and I remember.  I do and I understand.\"";
            }
            else if (quoteRoll == 1)
            {
                heroScript.quote = "\"Train equally the mind and body.\"";
            }
            else if (quoteRoll == 2)
            {
                heroScript.quote = "\"That which is benevolent is invincible.\"";
            }
            
            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/MonkHero");
            heroScript.SpriteName = "MonkHero";
        }
        else if (heroRoll == 5)
        {
            // Unique heroes use fixed names that contain the fragments the duplicate check looks
            // for ("Chunk", "Kittiara", "Hanzo", "Renewer"), Rarity "Unique", a single quote and a
            // HireGemCost; the common branches set no HireGemCost here.
            heroScript.Name = "Chunk";
            heroScript.Class = "Hefty Hero";
            heroScript.Rarity = "Unique";
            heroScript.healthLevelRate = 9;
            heroScript.strengthLevelRate = 8;
            heroScript.speedLevelRate = 1;
            heroScript.witsLevelRate = 2;
            heroScript.weaponName = "Hand Axe";
            heroScript.armourName = "Cloth Tunic";

            heroScript.maxBaseHealth = new IdleNumber(22);
            heroScript.baseStrength = new IdleNumber(20);
            heroScript.baseSpeed = new IdleNumber(2);
            heroScript.baseIntelligence = new IdleNumber(3);

            goldCostModifier = 1.65f;
            prestigeModifier = 2.0f;

            // 50 gems for this unique; the others cost 50 (Kittiara), 75 (Hanzo) and 100
            // (Ikarius).
            heroScript.HireGemCost = 50;

            //get flavour quote
            heroScript.quote = "\"I slay mine enemies...  and then I eat them.\"";

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/ChunkPortrait");
            heroScript.SpriteName = "ChunkPortrait";
        }
        else if (heroRoll == 6)
        {
            heroScript.Name = "Kittiara";
            heroScript.Class = "Feline Sneak";
            heroScript.Rarity = "Unique";
            heroScript.healthLevelRate = 5;
            heroScript.strengthLevelRate = 4;
            heroScript.speedLevelRate = 10;
            heroScript.witsLevelRate = 3;
            heroScript.weaponName = "Stiletto";
            heroScript.armourName = "Cloth Tunic";

            heroScript.maxBaseHealth = new IdleNumber(17);
            heroScript.baseStrength = new IdleNumber(8);
            heroScript.baseSpeed = new IdleNumber(19);
            heroScript.baseIntelligence = new IdleNumber(9);

            goldCostModifier = 1.65f;
            prestigeModifier = 2.0f;

            heroScript.HireGemCost = 50;

            //get flavour quote
            heroScript.quote = "\"*prrrrr*  I'm sleepy...\"";

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/KittiaraPortrait");
            heroScript.SpriteName = "KittiaraPortrait";
        }
        else if (heroRoll == 7)
        {
            heroScript.Name = "Hattori Hanzo";
            heroScript.Class = "Ninja";
            heroScript.Rarity = "Unique";
            heroScript.healthLevelRate = 6;
            heroScript.strengthLevelRate = 6;
            heroScript.speedLevelRate = 8;
            heroScript.witsLevelRate = 5;
            heroScript.weaponName = "Stiletto";
            heroScript.armourName = "Quicksilver Cloak";

            heroScript.maxBaseHealth = new IdleNumber(19);
            heroScript.baseStrength = new IdleNumber(12);
            heroScript.baseSpeed = new IdleNumber(16);
            heroScript.baseIntelligence = new IdleNumber(11);

            goldCostModifier = 1.65f;
            prestigeModifier = 2.0f;

            heroScript.HireGemCost = 75;

            //get flavour quote
            heroScript.quote = "\"I come to slay evil, so that I may return to a peaceful Iga.\"";

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/Hanzo");
            heroScript.SpriteName = "Hanzo";
        }
        else if (heroRoll == 8)
        {
            // The duplicate check for uniqueRoll 8 looks for "Renewer" in this name, so changing
            // the name without changing that fragment would let the unique appear twice.
            heroScript.Name = "Ikarius the Renewer";
            heroScript.Class = "Warlock";
            heroScript.Rarity = "Unique";
            heroScript.healthLevelRate = 5;
            heroScript.strengthLevelRate = 4;
            heroScript.speedLevelRate = 4;
            heroScript.witsLevelRate = 11;
            heroScript.weaponName = "+10 Small Staff";
            heroScript.armourName = "Cloak of Regeneration";

            heroScript.maxBaseHealth = new IdleNumber(17);
            heroScript.baseStrength = new IdleNumber(5);
            heroScript.baseSpeed = new IdleNumber(6);
            heroScript.baseIntelligence = new IdleNumber(19);

            goldCostModifier = 1.65f;
            prestigeModifier = 2.0f;

            heroScript.HireGemCost = 100;

            //get flavour quote
            heroScript.quote = "\"Fools are those who do not use the powers of their enemies against them!\"";

            heroScript.heroImage = Resources.Load<Sprite>("HeroImages/NecroPortrait");
            heroScript.SpriteName = "NecroPortrait";
        }

        //edit the stats with level bonuses
        heroScript.maxBaseHealth.AddNumber(new IdleNumber(new IdleNumber(heroScript.healthLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(heroScript.heroLevel.GetThreeDigitInt() - 1)))));
        // Like maxBaseHealth above, strength, speed and intelligence each gain their per-level
        // rate times IdleNumber.TriNum of the level's GetThreeDigitInt minus one. At level 1 that
        // argument is 0.
        heroScript.baseStrength.AddNumber(new IdleNumber(new IdleNumber(heroScript.strengthLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(heroScript.heroLevel.GetThreeDigitInt() - 1)))));
        heroScript.baseSpeed.AddNumber(new IdleNumber(new IdleNumber(heroScript.speedLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(heroScript.heroLevel.GetThreeDigitInt() - 1)))));
        heroScript.baseIntelligence.AddNumber(new IdleNumber(new IdleNumber(heroScript.witsLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(heroScript.heroLevel.GetThreeDigitInt() - 1)))));

        //equipment
        heroScript.weapon = new EquipmentObject(heroScript.weaponName);
        // Equipment objects are built from the names the class branch set, after the level bonuses
        // and before MaxHealth is read to fill health.
        heroScript.armour = new EquipmentObject(heroScript.armourName);

        //set to full health
        heroScript.currentBaseHealth = heroScript.MaxHealth();

        // Each (int) cast truncates the level, then /4, /7 and /10 divide as integers before the
        // sum is stored as a float. Example: level 10 gives 1 + 2 + 1 + 1 = 5, levels 1 to 3 give
        // 1, and level 4 gives 2.
        float levelMulti = 1 + (int)heroScript.heroLevel.toDouble() / 4 + (int)heroScript.heroLevel.toDouble() / 7 + (int)heroScript.heroLevel.toDouble() / 10;

        // Gold cost is level cubed times (int)(50 * goldCostModifier * levelMulti), e.g. a level 2
        // Knight gives 50 * 0.4 * 1 = 20, so 2 * 2 * 2 * 20 = 160 gold.
        heroScript.HireGoldCost = new IdleNumber(heroScript.heroLevel.GetMultipliedBy(heroScript.heroLevel.GetMultipliedBy(heroScript.heroLevel.GetMultipliedBy(new IdleNumber((int)(50 * goldCostModifier * levelMulti))))));
        // Minimum prestige is level cubed times (int)(50 * prestigeModifier), e.g. a level 2 Knight
        // gives 8 * 125 = 1000, then doubled below to 2000.
        heroScript.HireMinimumPrestige = new IdleNumber(heroScript.heroLevel.GetMultipliedBy(heroScript.heroLevel.GetMultipliedBy(heroScript.heroLevel.GetMultipliedBy(new IdleNumber((int)(50 * prestigeModifier))))));

        //cost boosts at higher levels
        if (heroScript.heroLevel.IsGreaterThanOrEqualTo(new IdleNumber(6)))
        {
            // From level 6 the gold cost triples. Example: a level 6 Dwarven Fighter has
            // levelMulti 1 + 1 = 2, so (int)(50 * 1.2 * 2) = 120, and 6 * 6 * 6 * 120 = 25,920,
            // tripled to 77,760 gold. Its prestige is 216 * 50 = 10,800, doubled below to 21,600.
            heroScript.HireGoldCost.MultiplyBy(new IdleNumber(3));
        }

        // This doubling applies at every level.
        heroScript.HireMinimumPrestige.MultiplyBy(new IdleNumber(2));

        //cost boosts at higher levels
        if (heroScript.heroLevel.IsGreaterThanOrEqualTo(new IdleNumber(9)))
        {
            // From level 9 the multipliers stack: gold is multiplied by 3 and then 7, 21 in all,
            // and prestige by 2 and then 5, 10 in all. Example: a level 9 Knight has levelMulti 1
            // + 2 + 1 = 4, so (int)(50 * 0.4 * 4) = 80, and 729 * 80 = 58,320 gold times 21 gives
            // 1,224,720; prestige is 729 * 125 = 91,125 times 10, or 911,250.
            heroScript.HireGoldCost.MultiplyBy(new IdleNumber(7));
            heroScript.HireMinimumPrestige.MultiplyBy(new IdleNumber(5));
        }

        // HighHeroID is a static counter on HeroObject. Each built hero takes the next value and
        // raises the counter by one, so IDs from this method rise by one per hero.
        heroScript.heroID = HeroObject.HighHeroID + 1;
        HeroObject.HighHeroID += 1;

        // The prefab's root Image displays the portrait chosen by the class branch.
        heroObject.gameObject.transform.GetComponent<Image>().sprite = heroScript.heroImage;

        return heroObject;
    }
    /// <summary>
    /// Unlocks tavern 1's quest slots 3 and 4 for 50 gems. SetBackground then shows the matching
    /// tavern art and hides the unlock button, and SaveData runs only on this successful path. The
    /// new slots receive cards at the next SetQuests(1), which checks Quest3Unlocked.
    /// </summary>
    public void ClickQuestSlotButton()
    {
        if (PlayerData.Gems.IsGreaterThanOrEqualTo(50))
        {
            Quest3Unlocked = true;
            PlayerData.Gems.SubtractNumber(new IdleNumber(50));

            SetBackground();
            PlayerData.SaveData();
        }
        else
        {
            MessageScript.ShowMessage("You do not have enough gems!", 1.5f);
        }
    }
    /// <summary>
    /// Same as the quest unlock, for hero slots 3 and 4. They are filled at the next SetHeroes(1),
    /// which checks Hero3Unlocked.
    /// </summary>
    public void ClickHeroSlotButton()
    {
        if (PlayerData.Gems.IsGreaterThanOrEqualTo(50))
        {
            Hero3Unlocked = true;
            PlayerData.Gems.SubtractNumber(new IdleNumber(50));

            SetBackground();
            PlayerData.SaveData();
        }
        else
        {
            MessageScript.ShowMessage("You do not have enough gems!", 1.5f);
        }
    }
    /// <summary>
    /// Static unlock flags for tavern 1's third and fourth quest and hero slots, shared by all
    /// instances and read by SetSign, SetBackground, SetQuests and SetHeroes.
    /// </summary>
    public static bool Quest3Unlocked;
    public static bool Hero3Unlocked;
    /// <summary>
    /// Chooses the sky and tavern art. The sky only changes at TavernLevel 2, 3, 5, 6 and 8; at any
    /// other level the current sprite is kept. The tavern art follows the unlock flags: quests only
    /// gives Tavern2, heroes only gives Tavern3, both give Tavern4, and neither leaves the art
    /// unchanged, with each case hiding the unlock buttons already used.
    /// </summary>
    public static void SetBackground()
    {
        // Here tavernImage is reached as a child of SkyBackground, while SetSign and ShowAnimation
        // find it by name across the scene.
        Image bg = GameObject.Find("SkyBackground").transform.GetComponent<Image>();

        if (PlayerData.TavernLevel == 3 || PlayerData.TavernLevel == 6)
        {
            bg.sprite = Resources.Load<Sprite>("nightskybackground");
        }
        else if (PlayerData.TavernLevel == 2 || PlayerData.TavernLevel == 5 || PlayerData.TavernLevel == 8)
        {
            // Example: at TavernLevel 8 with BossLevelBeaten 7 the boss sky appears; once
            // BossLevelBeaten is 8 or more, skybackground2 is used, as at levels 2 and 5.
            if (PlayerData.TavernLevel == 8 && BossLevelBeaten < 8)
            {
                bg.sprite = Resources.Load<Sprite>("bossSkyBackground");
            }
            else
            {
                bg.sprite = Resources.Load<Sprite>("skybackground2");
            }
        }

        // With both flags false, no branch runs and the tavern sprite and unlock buttons stay as
        // they are.
        if (Quest3Unlocked && !Hero3Unlocked)
        {
            bg.transform.FindChild("tavernImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Tavern2");
            bg.transform.FindChild("tavernImage").transform.FindChild("buttonQuestUnlock").gameObject.SetActive(false);
        }
        else if (Quest3Unlocked && Hero3Unlocked)
        {
            bg.transform.FindChild("tavernImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Tavern4");
            bg.transform.FindChild("tavernImage").transform.FindChild("buttonHeroUnlock").gameObject.SetActive(false);
            bg.transform.FindChild("tavernImage").transform.FindChild("buttonQuestUnlock").gameObject.SetActive(false);
        }
        else if (!Quest3Unlocked && Hero3Unlocked)
        {
            bg.transform.FindChild("tavernImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Tavern3");
            bg.transform.FindChild("tavernImage").transform.FindChild("buttonHeroUnlock").gameObject.SetActive(false);
        }
    }
    public void SetHero(HeroObject ho, int panelNumber)
    {
    }
    /// <summary>
    /// Shows the quest count for the town the player is in: NumberOfQuests2 and MaxQuests2 while
    /// PlayerData.InTown2 is set, otherwise the town 1 values, for example "Quests: 2 / 5".
    /// </summary>
    public static void SetQuestCount()
    {
        if (PlayerData.InTown2)
        {
            GameObject.Find("questCount").transform.FindChild("textQuestCount").transform.GetComponent<Text>().text = "Quests: " + PlayerData.NumberOfQuests2 + " / " + PlayerData.MaxQuests2;
        }
        else
        {
            GameObject.Find("questCount").transform.FindChild("textQuestCount").transform.GetComponent<Text>().text = "Quests: " + PlayerData.NumberOfQuests + " / " + PlayerData.MaxQuests;
        }
    }
    /// <summary>
    /// Static slots for the quests currently offered. Update fills them from the cards and stamps
    /// tavernIndex 1 to 4 for tavern 1, and 5 or 6 for tavern 2's 2_1 and 2_2. These are the same
    /// ranges SetQuests uses when it clears stray quest clones.
    /// </summary>
    public static QuestScript tavern1Quest;
    public static QuestScript tavern2Quest;
    public static QuestScript tavern3Quest;
    public static QuestScript tavern4Quest;

    public static QuestScript tavern2_1Quest;
    public static QuestScript tavern2_2Quest;
    
    /// <summary>
    /// Replaces one tavern's quest cards. It first reopens the deferred pass in Update by clearing
    /// tQuestsUpdated and zeroing the delay. It then empties that tavern's quest panels, destroys
    /// root-level quest clones tagged with that tavern's index range, records the tavern and its
    /// level in nextTavernIndex and nextTavernLevel, and instantiates new TavernQuestPrefab cards,
    /// keeping their TavernQuestScript components. The cards' quests reach the static slots and the
    /// duplicate check only when Update next runs.
    /// </summary>
    public void SetQuests(int tNumber)
    {
        tQuestsUpdated = false;
        secondsToTQuestUpdate = 0;

        if (tNumber == 1)
        {
            //tavern 1

            //save quest names
            List<string> oldQuests = new List<string>();

            // Destroying children while iterating the panel's Transform works because Destroy is
            // deferred to the end of the frame, so the child list does not change during the loop.
            foreach (Transform child in gameObject.transform.FindChild("questPanel1"))
            {
                if (child.GetComponent<QuestScript>() != null)
                {
                    oldQuests.Add(child.GetComponent<QuestScript>().QuestName);
                }
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("questPanel2"))
            {
                if (child.GetComponent<QuestScript>() != null)
                {
                    oldQuests.Add(child.GetComponent<QuestScript>().QuestName);
                }
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("questPanel3"))
            {
                if (child.GetComponent<QuestScript>() != null)
                {
                    oldQuests.Add(child.GetComponent<QuestScript>().QuestName);
                }
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("questPanel4"))
            {
                if (child.GetComponent<QuestScript>() != null)
                {
                    oldQuests.Add(child.GetComponent<QuestScript>().QuestName);
                }
                Destroy(child.gameObject);
            }

            // FindObjectsOfTypeAll also returns inactive objects, so quest clones outside any
            // panel are found even when inactive. Only clones with no parent and a tavernIndex
            // from 1 to 4 (above 0, below 5) are destroyed; clones under a parent, or tagged 5 or
            // 6, stay.
            IEnumerable<GameObject> questClones = Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.name == "QuestPrefab(Clone)");

            for (int i = 0; i < questClones.Count(); i++)
            {
                if (questClones.ElementAt(i).transform.parent == null)
                {
                    if (questClones.ElementAt(i).transform.GetComponent<QuestScript>().tavernIndex > 0 && questClones.ElementAt(i).transform.GetComponent<QuestScript>().tavernIndex < 5)
                    {
                        Destroy(questClones.ElementAt(i));
                    }
                }
            }

            //spawn quests
            nextTavernIndex = 1;
            // Set before the cards are instantiated, so these fields hold tavern 1 and its level
            // while the new cards are created.
            nextTavernLevel = PlayerData.TavernLevel;

            GameObject questObject1 = (GameObject)Instantiate(Resources.Load("TavernQuestPrefab"));
            questObject1.transform.SetParent(gameObject.transform.FindChild("questPanel1"), false);
            // Kept so that the next deferred pass in Update can read this card's quest and store
            // it in tavern1Quest.
            questCard1 = questObject1.transform.GetComponent<TavernQuestScript>();

            GameObject questObject2 = (GameObject)Instantiate(Resources.Load("TavernQuestPrefab"));
            questObject2.transform.SetParent(gameObject.transform.FindChild("questPanel2"), false);
            questCard2 = questObject2.transform.GetComponent<TavernQuestScript>();

            // Slots 3 and 4 are filled only after the gem unlock; otherwise questCard3 and questCard4 keep
            // their earlier values.
            if (Quest3Unlocked)
            {
                GameObject questObject3 = (GameObject)Instantiate(Resources.Load("TavernQuestPrefab"));
                questObject3.transform.SetParent(gameObject.transform.FindChild("questPanel3"), false);
                questCard3 = questObject3.transform.GetComponent<TavernQuestScript>();

                GameObject questObject4 = (GameObject)Instantiate(Resources.Load("TavernQuestPrefab"));
                questObject4.transform.SetParent(gameObject.transform.FindChild("questPanel4"), false);
                questCard4 = questObject4.transform.GetComponent<TavernQuestScript>();
            }
        }
        else if (tNumber == 2)
        {
            //tavern 2

            //save quest names
            List<string> oldQuests = new List<string>();

            // Tavern 2 has only two quest panels. Its stray-clone range is tavernIndex 5 and 6
            // (above 4, below 7), matching the indices Update gives town 2 quests.
            foreach (Transform child in gameObject.transform.FindChild("questPanel21"))
            {
                if (child.GetComponent<QuestScript>() != null)
                {
                    oldQuests.Add(child.transform.GetComponent<QuestScript>().QuestName);
                }
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("questPanel22"))
            {
                if (child.GetComponent<QuestScript>() != null)
                {
                    oldQuests.Add(child.transform.GetComponent<QuestScript>().QuestName);
                }
                Destroy(child.gameObject);
            }

            IEnumerable<GameObject> questClones = Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.name == "QuestPrefab(Clone)");

            for (int i = 0; i < questClones.Count(); i++)
            {
                if (questClones.ElementAt(i).transform.parent == null)
                {
                    if (questClones.ElementAt(i).transform.GetComponent<QuestScript>().tavernIndex > 4 && questClones.ElementAt(i).transform.GetComponent<QuestScript>().tavernIndex < 7)
                    {
                        Destroy(questClones.ElementAt(i));
                    }
                }
            }

            //spawn quests
            nextTavernIndex = 2;
            // Tavern 2's cards are created with nextTavernIndex 2 and tavern 2's own level.
            nextTavernLevel = PlayerData.tavern2Level;

            GameObject questObject21 = (GameObject)Instantiate(Resources.Load("TavernQuestPrefab"));
            questObject21.transform.SetParent(gameObject.transform.FindChild("questPanel21"), false);
            questCard21 = questObject21.transform.GetComponent<TavernQuestScript>();

            GameObject questObject22 = (GameObject)Instantiate(Resources.Load("TavernQuestPrefab"));
            questObject22.transform.SetParent(gameObject.transform.FindChild("questPanel22"), false);
            questCard22 = questObject22.transform.GetComponent<TavernQuestScript>();
        }

        // The banner shows for any tNumber, including values other than 1 and 2, for which nothing
        // else happens apart from reopening the deferred pass.
        PlayerData.ShowBigText("New Quests Posted!");
    }
    /// <summary>
    /// Replaces one tavern's hero cards. It empties the hero panels, builds new heroes with
    /// BuildHero, parents each into its panel with this object's scale, labels its location and
    /// stores it in the matching static slot. Tavern 1 fills two slots, or four once Hero3Unlocked
    /// is set, and tavern 2 fills two. The highest level offered is L + L/2 + L/3 + L/4 + L/5 using
    /// integer division, where L is the tavern's level, and the lowest is always 1.
    /// </summary>
    public void SetHeroes(int tNumber)
    {
        if (tNumber == 1)
        {
            //tavern 1

            //get rid of the hero(es) that are already in there
            foreach (Transform child in gameObject.transform.FindChild("heroPanel1"))
            {
                // As with the quest panels, Destroy runs at the end of the frame, so iterating the
                // children while destroying them keeps the loop intact.
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("heroPanel2"))
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("heroPanel3"))
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("heroPanel4"))
            {
                Destroy(child.gameObject);
            }

            //spawn a hero in each hero panel
            int staticIndex = -1;

            //guarantee a dwarven fighter in first run
            if (PlayerData.firstLoad)
            {
                staticIndex = 1;
            }

            // Example: TavernLevel 3 gives 3 + 1 + 1 + 0 + 0 = 5, so heroes of level 1 to 5;
            // TavernLevel 6 gives 6 + 3 + 2 + 1 + 1 = 13.
            GameObject heroObject1 = BuildHero(1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, staticIndex);
            // Parenting looks the panel up by name across the scene, while the clearing above used
            // this object's children. localScale is then copied from this tavern object.
            heroObject1.transform.SetParent(GameObject.Find("heroPanel1").transform, false);
            heroObject1.transform.localScale = this.gameObject.transform.localScale;

            HeroObject ho1 = heroObject1.transform.GetComponent<HeroObject>();
            // Replaces the placeholder location set by BuildHero with this slot's label.
            ho1.setLocation("Tavern 1");
            // The slot is updated before the next BuildHero call, so a unique placed here is seen
            // by the duplicate check for the following slots in this batch.
            tavern1Hero = ho1;

            //guarantee a rogue in the first run
            if (PlayerData.firstLoad)
            {
                // staticIndex is not reset after this, but slots 3 and 4 pass -1 directly, so only
                // the first two slots are forced.
                staticIndex = 3;
            }

            GameObject heroObject2 = BuildHero(1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, staticIndex);
            heroObject2.transform.SetParent(GameObject.Find("heroPanel2").transform, false);
            heroObject2.transform.localScale = this.gameObject.transform.localScale;

            HeroObject ho2 = heroObject2.transform.GetComponent<HeroObject>();
            ho2.setLocation("Tavern 2");
            tavern2Hero = ho2;

            // Slots 3 and 4 are built only after the gem unlock. Without it, tavern3Hero and
            // tavern4Hero keep their earlier references.
            if (Hero3Unlocked)
            {
                //build hero 3
                GameObject heroObject3 = BuildHero(1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, -1);
                heroObject3.transform.SetParent(GameObject.Find("heroPanel3").transform, false);
                heroObject3.transform.localScale = this.gameObject.transform.localScale;

                HeroObject ho3 = heroObject3.transform.GetComponent<HeroObject>();
                ho3.setLocation("Tavern 3");
                tavern3Hero = ho3;

                GameObject heroObject4 = BuildHero(1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, -1);
                heroObject4.transform.SetParent(GameObject.Find("heroPanel4").transform, false);
                heroObject4.transform.localScale = this.gameObject.transform.localScale;

                HeroObject ho4 = heroObject4.transform.GetComponent<HeroObject>();
                ho4.setLocation("Tavern 4");
                tavern4Hero = ho4;
            }
        }
        else if (tNumber == 2)
        {
            //tavern 2

            //get rid of the hero(es) that are already in there
            foreach (Transform child in gameObject.transform.FindChild("heroPanel21"))
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform.FindChild("heroPanel22"))
            {
                Destroy(child.gameObject);
            }

            //spawn a hero in each hero panel
            int staticIndex = -1;

            // A quarter of the time, tavern 2's first slot is forced to the Monk (index 100),
            // which also skips the rare unique roll for that slot.
            if (PlayerData.Rand.NextDouble() < 0.25)
            {
                staticIndex = 100;
            }

            GameObject heroObject21 = BuildHero(1, PlayerData.tavern2Level + PlayerData.tavern2Level / 2 + PlayerData.tavern2Level / 3 + PlayerData.tavern2Level / 4 + PlayerData.tavern2Level / 5, staticIndex);
            heroObject21.transform.SetParent(GameObject.Find("heroPanel21").transform, false);
            heroObject21.transform.localScale = this.gameObject.transform.localScale;

            HeroObject ho21 = heroObject21.transform.GetComponent<HeroObject>();
            // Tavern 2's slot labels are "Tavern2 1" and "Tavern2 2".
            ho21.setLocation("Tavern2 1");
            tavern2_1Hero = ho21;

            // Reset so that the second slot always rolls normally, including the rare unique roll.
            staticIndex = -1;
            
            GameObject heroObject22 = BuildHero(1, PlayerData.tavern2Level + PlayerData.tavern2Level / 2 + PlayerData.tavern2Level / 3 + PlayerData.tavern2Level / 4 + PlayerData.tavern2Level / 5, staticIndex);
            heroObject22.transform.SetParent(GameObject.Find("heroPanel22").transform, false);
            heroObject22.transform.localScale = this.gameObject.transform.localScale;

            HeroObject ho22 = heroObject22.transform.GetComponent<HeroObject>();
            ho22.setLocation("Tavern2 2");
            tavern2_2Hero = ho22;
        }

        // The banner shows for any tNumber.
        PlayerData.ShowBigText("New Heroes Arrived!");
    }
    /// <summary>
    /// Static references to the hero each tavern slot currently offers, set by SetHeroes and read
    /// by BuildHero's unique duplicate check.
    /// </summary>
    public static HeroObject tavern1Hero;
    public static HeroObject tavern2Hero;
    public static HeroObject tavern3Hero;
    public static HeroObject tavern4Hero;

    public static HeroObject tavern2_1Hero;
    public static HeroObject tavern2_2Hero;

    /// <summary>
    /// Per-instance references to the cards SetQuests last created. Update reads their questScript
    /// once the deferred delay expires, and Unity's == treats a destroyed card as null, so Update
    /// skips it.
    /// </summary>
    private TavernQuestScript questCard1;
    private TavernQuestScript questCard2;
    private TavernQuestScript questCard3;
    private TavernQuestScript questCard4;

    private TavernQuestScript questCard21;
    private TavernQuestScript questCard22;

    /// <summary>
    /// Cached in Start by an instance with TavernNumber 1 and rewritten each unpaused frame by that
    /// instance's countdown. Being static, they hold the texts of whichever tavern 1 instance
    /// started last.
    /// </summary>
    static Text heroTimerText;
    static Text questTimerText;

    /// <summary>
    /// Tavern 2 counterparts, cached by an instance whose TavernNumber is 2.
    /// </summary>
    static Text heroTimerText2;
    static Text questTimerText2;

    /// <summary>
    /// SetBackground compares BossLevelBeaten with 8 to decide whether TavernLevel 8 shows the boss
    /// sky.
    /// </summary>
    public static int BossLevelBeaten = 0;
    public static int BossLevelBeaten2 = 0;

    /// <summary>
    /// False means Update still has to copy the card quests into the static slots. SetQuests clears
    /// it, and Update sets it back to true as soon as the delay expires, so each SetQuests call
    /// triggers one pass.
    /// </summary>
    bool tQuestsUpdated = false;

    /// <summary>
    /// Caches the refresh countdown texts for this instance's tavern. Start runs before this
    /// object's first Update, so Update can write to them without a null check; an instance with
    /// another TavernNumber caches nothing.
    /// </summary>
    void Start ()
    {
        if (TavernNumber == 1)
        {
            heroTimerText = gameObject.transform.FindChild("heroRefresh").transform.FindChild("txtHeroRefresh").transform.GetComponent<Text>();
            questTimerText = gameObject.transform.FindChild("questRefresh").transform.FindChild("txtQuestRefresh").transform.GetComponent<Text>();
        }
        else if (TavernNumber == 2)
        {
            heroTimerText2 = gameObject.transform.FindChild("heroRefresh2").transform.FindChild("txtHeroRefresh2").transform.GetComponent<Text>();
            questTimerText2 = gameObject.transform.FindChild("questRefresh2").transform.FindChild("txtQuestRefresh2").transform.GetComponent<Text>();
        }
    }
    /// <summary>
    /// Does nothing while SkillScript.skillGameActive is true, which also freezes the refresh
    /// countdowns. Otherwise it first finishes any pending quest copy and duplicate cleanup, then
    /// advances this instance's hero and quest countdowns and refreshes whichever reaches zero.
    /// </summary>
    void Update()
    {
        if (!SkillScript.skillGameActive)
        {
            if (!tQuestsUpdated)
            {
                // When SetQuests is called from the countdown below, the delay is already 0, so
                // the copy happens on the next frame rather than in the frame that created the
                // cards.
                secondsToTQuestUpdate -= Time.deltaTime;

                if (secondsToTQuestUpdate <= 0)
                {
                    // Set before the work, so the pass runs once per SetQuests call.
                    tQuestsUpdated = true;

                    // A null card, or one Unity has destroyed, is skipped, and its static slot
                    // keeps the quest it held before.
                    if (questCard1 != null)
                    {
                        tavern1Quest = questCard1.questScript;
                        tavern1Quest.tavernIndex = 1;
                    }

                    if (questCard2 != null)
                    {
                        tavern2Quest = questCard2.questScript;
                        tavern2Quest.tavernIndex = 2;
                    }

                    if (questCard3 != null)
                    {
                        tavern3Quest = questCard3.questScript;
                        tavern3Quest.tavernIndex = 3;
                    }

                    if (questCard4 != null)
                    {
                        tavern4Quest = questCard4.questScript;
                        tavern4Quest.tavernIndex = 4;
                    }

                    if (questCard21 != null)
                    {
                        // Town 2 quests get indices 5 and 6 and are flagged town2Quest.
                        tavern2_1Quest = questCard21.questScript;
                        tavern2_1Quest.tavernIndex = 5;
                        tavern2_1Quest.town2Quest = true;
                    }

                    if (questCard22 != null)
                    {
                        tavern2_2Quest = questCard22.questScript;
                        tavern2_2Quest.tavernIndex = 6;
                        tavern2_2Quest.town2Quest = true;
                    }

                    // The indices are stamped again on every non-null slot, including slots whose
                    // card was not refreshed in this pass.
                    if (tavern1Quest != null || tavern2Quest != null || tavern3Quest != null || tavern4Quest != null || tavern2_1Quest != null || tavern2_2Quest != null)
                    {
                        if (tavern1Quest != null)
                        {
                            tavern1Quest.tavernIndex = 1;
                        }

                        if (tavern2Quest != null)
                        {
                            tavern2Quest.tavernIndex = 2;
                        }

                        if (tavern3Quest != null)
                        {
                            tavern3Quest.tavernIndex = 3;
                        }

                        if (tavern4Quest != null)
                        {
                            tavern4Quest.tavernIndex = 4;
                        }

                        if (tavern2_1Quest != null)
                        {
                            tavern2_1Quest.tavernIndex = 5;
                            tavern2_1Quest.town2Quest = true;
                        }

                        if (tavern2_2Quest != null)
                        {
                            tavern2_2Quest.tavernIndex = 6;
                            tavern2_2Quest.town2Quest = true;
                        }

                        //1 vs. 2, 3 and 4
                        if (tavern1Quest != null)
                        {
                            // Duplicates are found by exact QuestName comparison, and lower slots
                            // win: a later slot whose quest repeats an earlier one has its panel
                            // emptied. For example, if slots 1 and 3 share a name, questPanel3 is
                            // cleared and slot 1 keeps its card. Only tavern 1's slots are
                            // compared with each other here.
                            if (tavern2Quest != null)
                            {
                                if (tavern2Quest.QuestName == tavern1Quest.QuestName)
                                {
                                    // The panel is found by name across the scene, not among this
                                    // object's children.
                                    foreach (Transform child in GameObject.Find("questPanel2").transform)
                                    {
                                        Destroy(child.gameObject);
                                    }
                                }
                            }

                            if (tavern3Quest != null)
                            {
                                if (tavern3Quest.QuestName == tavern1Quest.QuestName)
                                {
                                    foreach (Transform child in GameObject.Find("questPanel3").transform)
                                    {
                                        Destroy(child.gameObject);
                                    }
                                }
                            }

                            if (tavern4Quest != null)
                            {
                                if (tavern4Quest.QuestName == tavern1Quest.QuestName)
                                {
                                    foreach (Transform child in GameObject.Find("questPanel4").transform)
                                    {
                                        Destroy(child.gameObject);
                                    }
                                }
                            }
                        }

                        //2 vs. 3 and 4
                        if (tavern2Quest != null)
                        {
                            if (tavern3Quest != null)
                            {
                                if (tavern3Quest.QuestName == tavern2Quest.QuestName)
                                {
                                    foreach (Transform child in GameObject.Find("questPanel3").transform)
                                    {
                                        Destroy(child.gameObject);
                                    }
                                }
                            }

                            if (tavern4Quest != null)
                            {
                                if (tavern4Quest.QuestName == tavern2Quest.QuestName)
                                {
                                    foreach (Transform child in GameObject.Find("questPanel4").transform)
                                    {
                                        Destroy(child.gameObject);
                                    }
                                }
                            }
                        }

                        //3 vs 4
                        if (tavern3Quest != null)
                        {
                            if (tavern4Quest != null)
                            {
                                if (tavern4Quest.QuestName == tavern3Quest.QuestName)
                                {
                                    foreach (Transform child in GameObject.Find("questPanel4").transform)
                                    {
                                        Destroy(child.gameObject);
                                    }
                                }
                            }
                        }

                        //town II
                        if (tavern2_1Quest != null)
                        {
                            // Town 2 has only one pair to compare, and its quests are never
                            // checked against tavern 1's.
                            if (tavern2_2Quest != null)
                            {
                                if (tavern2_2Quest.QuestName == tavern2_1Quest.QuestName)
                                {
                                    foreach (Transform child in GameObject.Find("questPanel22").transform)
                                    {
                                        Destroy(child.gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //refresh heroes and quests        
            if (TavernNumber == 1)
            {
                // Each frame subtracts the frame time and shows the remaining time. At zero or
                // below, the heroes are rebuilt and the countdown restarts at 900 seconds; any
                // overshoot is dropped, so -0.02 becomes 900, not 899.98.
                secondsToHeroUpdate -= Time.deltaTime;
                heroTimerText.text = "New: " + QuestScript.FormatTime(secondsToHeroUpdate);

                if (secondsToHeroUpdate <= 0)
                {
                    SetHeroes(1);
                    secondsToHeroUpdate = maxSecondsToHeroUpdate;
                }


                secondsToQuestUpdate -= Time.deltaTime;
                questTimerText.text = "New: " + QuestScript.FormatTime(secondsToQuestUpdate);

                if (secondsToQuestUpdate <= 0)
                {
                    // SetQuests(1) reopens the deferred pass at the top of Update, which picks up
                    // the new cards on the next frame.
                    SetQuests(1);
                    secondsToQuestUpdate = maxSecondsToQuestUpdate;
                }
            }
            else if (TavernNumber == 2 && PlayerData.tavern2Level > 0)
            {
                // Tavern 2 counts down only once built; until then its timers and texts stay as
                // they are.
                secondsToHeroUpdate2 -= Time.deltaTime;
                heroTimerText2.text = "New: " + QuestScript.FormatTime(secondsToHeroUpdate2);

                if (secondsToHeroUpdate2 <= 0)
                {
                    SetHeroes(2);
                    secondsToHeroUpdate2 = maxSecondsToHeroUpdate;
                }


                secondsToQuestUpdate2 -= Time.deltaTime;
                questTimerText2.text = "New: " + QuestScript.FormatTime(secondsToQuestUpdate2);

                if (secondsToQuestUpdate2 <= 0)
                {
                    SetQuests(2);
                    secondsToQuestUpdate2 = maxSecondsToQuestUpdate;
                }
            }
        }
    }
}
