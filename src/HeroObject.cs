/*
 * Models one hero in a Unity idle game: its stats, level and experience, health, timed skill
 * effects, travel home and the UI built around its portrait. Awake fills default and random stats,
 * Start wires the portrait button to Click, and Update regenerates health, counts effects down and
 * moves the hero back to its bedroom once travel time runs out. Effects added through AddEffect
 * sit in one list that the stat getters, effect icon and effect text all read. Levelling is two
 * steps: AddXP or Click notices enough experience, and LevelUp then applies the gains.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class HeroObject : MonoBehaviour {
    public string Name;
    public string Class;
    public string SpriteName;

    /// <summary>
    /// Stored as IdleNumber, so arithmetic goes through its methods, and MultiplyBy and AddNumber
    /// change the number they are called on.
    /// </summary>
    public IdleNumber heroLevel;
    public IdleNumber maxBaseHealth;
    /// <summary>
    /// Kept at or below MaxHealth by HealHero and refilled by LevelUp; a value below 1 counts as
    /// dead for IsAlive and UpdateSkillIcon.
    /// </summary>
    public IdleNumber currentBaseHealth;
    public IdleNumber baseStrength;
    public IdleNumber baseIntelligence;
    public IdleNumber baseSpeed;
    public string Rarity; //Common, Uncommon, Rare, Legendary, Mythical

    public SkillScript skill;

    public string weaponName;
    public string armourName;

    /// <summary>
    /// Cached on first use by setEffectText or clearEffectText from the effectImage/Text child.
    /// </summary>
    private Text effectText;

    public EquipmentObject weapon;
    public EquipmentObject armour;

    public int currentQuestID;

    public int heroID;
    public IdleNumber HireGoldCost;
    public IdleNumber HireMinimumPrestige;
    public IdleNumber Experience;
    public int HireGemCost;
    /// <summary>
    /// Set by ShowLevelUp and cleared by LevelUp, so AddXP spawns at most one level-up button while
    /// one is pending.
    /// </summary>
    public bool waitingForLevelUp;
    public GameObject textAnimationPrefab;
    public GameObject levelUpButton;
    public Sprite heroImage;
    /// <summary>
    /// Always stored with a "Location: " prefix by setLocation, which is why Update tests it with
    /// Contains rather than equality.
    /// </summary>
    public string location;
    public int bedroomNumber;
    /// <summary>
    /// Static, so one flag is shared by every hero; while it is true, Click on any hero does
    /// nothing.
    /// </summary>
    public static bool popupOpen;
    public string quote;

    public GameObject currentQuest;

	public GameObject bedroomPanel;

    public float timeTravelledHome;
    public float timeToTravel;
    public Text buttonText;

    public static int HighHeroID = 1;

    /// <summary>
    /// Per-level growth rates: LevelUp adds the current level times each rate to the matching base
    /// stat.
    /// </summary>
    public int strengthLevelRate;
    public int speedLevelRate;
    public int witsLevelRate;
    public int healthLevelRate;

    /// <summary>
    /// Stat snapshots taken just before a level-up so the level-up popup or button can show old and
    /// new values side by side.
    /// </summary>
    public IdleNumber oldHealth;
    public IdleNumber oldLevel;
    public IdleNumber oldStrength;
    public IdleNumber oldSpeed;
    public IdleNumber oldWits;

    /// <summary>
    /// Active timed skill effects, created in Awake and added to by AddEffect; Update removes each
    /// one once its time is used up.
    /// </summary>
    public List<effect> effects;

    /// <summary>
    /// One timed buff from a skill. Each query method returns a non-zero value only for its own
    /// skill ID, so callers can sum a query over the whole list without filtering by type.
    /// </summary>
    public class effect {
        int skill;
        float timeLeft;
        HeroObject heroObject;
        float amountTowardTick;
        int skillLevel = 1; //Multiplier for effect

        public effect(int skillID, float duration, HeroObject ho, int level) {
            skill = skillID;
            timeLeft = duration;
            heroObject = ho;
            skillLevel = level;
        }

        /// <summary>
        /// Counts down with no floor, so timeLeft may end below zero; IsFinished treats anything at
        /// or below zero as over.
        /// </summary>
        public void Update(float seconds) {
            timeLeft -= seconds;
        }

        public int SkillType() {
            return skill;
        }

        public float TimeRemaining() {
            return timeLeft;
        }

        public bool IsFinished() {
            return timeLeft <= 0;
        }

        //Heal skill
        public float RegenAmount() {
            // Regen gives skillLevel HP, which Update sums over all effects and heals about once
            // per second.
            if (skill == SkillScript.SKILL_REGEN) {
                return skillLevel;
            }
            return 0;
        }

        public float BoostAmount() {
            // A level 25 rage effect gives 25 / 100 = 0.25, adding a quarter to the multiplier in
            // SelfBoostMultiplier and setEffectText.
            if (skill == SkillScript.SKILL_RAGE) {
                return skillLevel / 100f;
            }
            return 0;
        }

        public int ShieldAmount() {
            // Adds skillLevel flat points, summed by ExtraShields into DamageReduction.
            if (skill == SkillScript.SKILL_SHIELDS) {
                return skillLevel;
            }
            return 0;
        }

        public float GoldBonusModifier() {
            // Treasure adds 1 below skill level 20 and 2 from level 20, so GoldMod for one level 5
            // treasure effect is 1 + 1 = 2.
            if (skill == SkillScript.SKILL_TREASURE) {
                if (skillLevel < 20) {
                    return 1;
                } else {
                    return 2;
                }
            }
            return 0;
        }

        public void Apply() {
        }

        public void Finish() {
        }
    }

    /// <summary>
    /// Returns the XP needed for the next level. For level L below 4 this is (10·L³ + 10)·2, and
    /// from 4 up an extra factor of L gives (10·L⁴ + 10)·2. Level 1: 1·1 = 1, ·10 = 10, +10 = 20,
    /// ·2 = 40. Level 3: 9·30 = 270, +10 = 280, ·2 = 560. Level 4: 16·4 = 64, ·40 = 2560, +10 =
    /// 2570, ·2 = 5140.
    /// </summary>
    public IdleNumber TotalXPToNextLevel() {
        IdleNumber result = new IdleNumber(heroLevel);
        if(result.IsGreaterThanOrEqualTo(new IdleNumber(4))) {
            result.MultiplyBy(heroLevel);
        }
        result.MultiplyBy(heroLevel);
        result.MultiplyBy(new IdleNumber(heroLevel).GetMultipliedBy(new IdleNumber(10)));

        result.AddNumber(10);
        
        result.MultiplyBy(new IdleNumber(2));
        return result;
    }

    /// <summary>
    /// Spawns a floating text child on the hero that copies the prefab's local position and scale,
    /// plays its AddText animation and is destroyed after 10 seconds.
    /// </summary>
    public void InitTextAnimation(string text, Color color) {
        GameObject newTextAnimationHero = Instantiate(textAnimationPrefab);
        RectTransform rectTransform = newTextAnimationHero.GetComponent<RectTransform>();

        newTextAnimationHero.transform.SetParent(gameObject.transform);
        // The prefab's own local transform is reapplied after SetParent so the text lands at the
        // same spot relative to the hero.
        rectTransform.transform.localPosition = textAnimationPrefab.transform.localPosition;
        rectTransform.transform.localScale = textAnimationPrefab.transform.localScale;

        newTextAnimationHero.GetComponent<Text>().text = text;
        newTextAnimationHero.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        newTextAnimationHero.GetComponent<Text>().color = color;
        newTextAnimationHero.GetComponent<Text>().raycastTarget = false;

        newTextAnimationHero.GetComponent<Animator>().SetTrigger("AddText");

        Destroy(newTextAnimationHero, 10);
    }

    /// <summary>
    /// Writes the effect caption for the given skill: rage shows the summed multiplier, shields
    /// show the summed points, and both show the longest remaining time among all effects. For any
    /// other skill ID the text is left as it was.
    /// </summary>
    public void setEffectText(int skillNum) {
        if (effectText == null) {
            effectText = gameObject.transform.FindChild("effectImage").transform.FindChild("Text").transform.GetComponent<Text>();
        }

        if (skillNum == SkillScript.SKILL_RAGE) {
            float boostMultiplier = 1f;
            float maxTimeLeft = 0f;
            foreach (effect e in effects) {
                boostMultiplier += e.BoostAmount();
                if (e.TimeRemaining() > maxTimeLeft) {
                    maxTimeLeft = e.TimeRemaining();
                }
            }
            // Truncates to one decimal rather than rounding: 1.25 becomes (int)12.5 = 12, then
            // 1.2, shown as "x1.2".
            boostMultiplier = (int)(boostMultiplier * 10) / 10f;
            effectText.text = "x" + boostMultiplier + "\n" + QuestScript.FormatTime(maxTimeLeft);
        }
        else if (skillNum == SkillScript.SKILL_SHIELDS) {
            float shieldTotal = 0f;
            float maxTimeLeft = 0f;
            foreach (effect e in effects) {
                shieldTotal += e.ShieldAmount();
                if (e.TimeRemaining() > maxTimeLeft) {
                    maxTimeLeft = e.TimeRemaining();
                }
            }
            effectText.text = "+" + shieldTotal + "\n" + QuestScript.FormatTime(maxTimeLeft);
        }
        
    }

    public void clearEffectText() {
        if (effectText == null) {
            effectText = gameObject.transform.FindChild("effectImage").transform.FindChild("Text").transform.GetComponent<Text>();
        }
        effectText.text = string.Empty;
    }

    /// <summary>
    /// Adds a new effect to the list that Update counts down and that the stat getters and effect
    /// icon read from.
    /// </summary>
    public void AddEffect(int skillID, float duration, int skillLevel) {
        effects.Add(new effect(skillID, duration, this, skillLevel));
        effects[effects.Count - 1].Apply();
    }

    /// <summary>
    /// Creates this hero's skill button from SkillButtonPrefab, picks the skill and icon from Class
    /// and places the button under SkillPanel/Panel. The first class substring that matches wins,
    /// so branch order matters. If no branch matches, skill keeps its previous value and only the
    /// icon refresh runs.
    /// </summary>
    public void AddSkillButton() {
        if (Class.Contains("Knight")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_SHIELDS, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/ShieldSkill");
            // SetParent with worldPositionStays false keeps the prefab's local layout inside the
            // panel.
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        }
        else if (Class.Contains("Dwarven Fighter")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_RAGE, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/RageSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        }
        else if (Class.Contains("Elven Shaman")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_REGEN, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/RegenSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        }
        else if (Class.Contains("Rogue")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_TREASURE, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/TreasureSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        }
        else if (Class.Contains("Mage")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_BOOST, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/LightningSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        } else if (Class.Contains("Hefty")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_RAGE, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/RageSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        } else if (Class.Contains("Feline")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_CAT, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/CatSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        } else if (Class.Contains("Ninja")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_SMOKE, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/SmokeSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        } else if (Class.Contains("Warlock")) {
            GameObject skillButton = (GameObject)Instantiate(Resources.Load("SkillButtonPrefab"));
            SkillScript skill = skillButton.transform.GetComponent<SkillScript>();
            skill.skillButton = skillButton;
            skill.SetSkill(SkillScript.SKILL_DRAIN, this);
            skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/DrainSkill");
            skill.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.FindChild("Panel").transform, false);
            this.skill = skill;
        }
        // Runs after every branch so a hero that is already dead at creation gets the skull icon.
        UpdateSkillIcon();
    }

    public void RemoveSkillButton() {
        if (skill != null && skill.skillButton != null) {
            Destroy(skill.skillButton);
        }
    }

    /// <summary>
    /// The floating text shows the requested amount, not what was actually gained: at 18 of 20 HP,
    /// healing 5 shows "+5 HP" and then clamps health to 20.
    /// </summary>
    public void HealHero(IdleNumber amount) {
        currentBaseHealth.AddNumber(amount);
        InitTextAnimation("+" + amount.StringVersionA() + " HP", Color.green);
        if (currentBaseHealth.IsGreaterThanOrEqualTo(MaxHealth())) {
            // A fresh copy is stored so later in-place changes to currentBaseHealth do not alter
            // the value MaxHealth returned.
            currentBaseHealth = new IdleNumber(MaxHealth());
        }

        SetHealthBar();
    }

    /// <summary>
    /// Halves damage while the player's shielding timer runs, then subtracts it and clamps health
    /// to 0 when SubtractNumber reports failure. The floating text shows the damage after halving.
    /// Always returns true.
    /// </summary>
    public bool DamageHero(IdleNumber damage) {
        if (PlayerData.secondsOfShielding > 0) {
            damage = new IdleNumber(damage.GetDivideBy(2d));
        }
        if (!currentBaseHealth.SubtractNumber(damage)) {
            currentBaseHealth = new IdleNumber(0);
        }

        InitTextAnimation("-" + damage.StringVersionA() + " HP", Color.red);

        SetHealthBar();

        return true;
    }

    public void SetHealthBar() {
        RectTransform healthForeground = gameObject.transform.FindChild("healthForeground").transform as RectTransform;
        RectTransform healthBackground = (gameObject.transform.FindChild("healthBackground").transform as RectTransform);
        // The foreground keeps the background's height and takes its width scaled by the current
        // share of maximum health.
        healthForeground.sizeDelta = new Vector2(healthBackground.sizeDelta.x * CurrentHealth().PercentageOf(MaxHealth()), healthBackground.sizeDelta.y);

    }

    /// <summary>
    /// Adds XP and shows it as floating text. Returns true only when this call starts a level-up:
    /// experience has reached the threshold and no level-up is already pending.
    /// </summary>
    public bool AddXP(IdleNumber xp) {
        Experience.AddNumber(xp);
        InitTextAnimation("+" + xp.StringVersionC() + " XP", Color.cyan);
        if (Experience.IsGreaterThanOrEqualTo(TotalXPToNextLevel()) && !waitingForLevelUp) {
            ShowLevelUp();
            return true;
        } else {
            return false;
        }

    }

    /// <summary>
    /// Marks the hero as waiting, snapshots level and stats for the before/after display, and adds
    /// an animated level-up button under the hero that levelUpButtonScript drives from there.
    /// </summary>
    public void ShowLevelUp() {
        SoundEffects.PlayLevelUp();
        waitingForLevelUp = true;
        oldLevel = new IdleNumber(heroLevel);
        oldHealth = new IdleNumber(maxBaseHealth);
        oldWits = new IdleNumber(baseIntelligence);
        oldStrength = new IdleNumber(baseStrength);
        oldSpeed = new IdleNumber(baseSpeed);

        GameObject newButton = (GameObject)Instantiate(Resources.Load("levelUpButtonPrefab"));
        RectTransform rectTransform = newButton.GetComponent<RectTransform>();

        newButton.transform.SetParent(gameObject.transform);
        rectTransform.transform.localPosition = gameObject.transform.localPosition;
        rectTransform.transform.localScale = gameObject.transform.localScale;

        newButton.transform.GetComponent<levelUpButtonScript>().SetHeroObject(gameObject, this);

        newButton.GetComponent<Animator>().SetTrigger("AnimateLevelUp");

        return;
    }

    /// <summary>
    /// Gains use the level before it is incremented: at level 3 with healthLevelRate 5, maximum
    /// health rises by 15 and the level then becomes 4. Health is refilled to the new maximum, and
    /// experience is reset to 0 so any surplus is dropped.
    /// </summary>
    public void LevelUp() {
        maxBaseHealth.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(healthLevelRate)));
        currentBaseHealth = new IdleNumber(MaxHealth());
        baseStrength.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(strengthLevelRate)));
        baseSpeed.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(speedLevelRate)));
        baseIntelligence.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(witsLevelRate)));
        Experience = new IdleNumber(0);
        heroLevel.AddNumber(new IdleNumber(1));

        // Both the health bar and the level label are refreshed here because the level and maximum
        // health both changed.
        SetHealthBar();

        gameObject.transform.Find("textHeroLevel").transform.GetComponent<Text>().text = heroLevel.StringVersionA();

        waitingForLevelUp = false;
    }

    /// <summary>
    /// Handles a tap on the portrait, ignored while any hero popup or the quest hero selector is
    /// open. In order: forward to a pending level-up button, level up on the spot with a
    /// before/after popup, report a dead hero still on a quest, or open this hero's detail popup.
    /// </summary>
    public void Click() {
        if (!popupOpen && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen) {
            SoundEffects.PlayOpenThing();
            // Instantiate names clones with a "(Clone)" suffix, so this finds the button that
            // ShowLevelUp added.
            if (gameObject.transform.FindChild("levelUpButtonPrefab(Clone)") != null) {
                gameObject.transform.FindChild("levelUpButtonPrefab(Clone)").transform.GetComponent<levelUpButtonScript>().Click();
            }
            else if(Experience.IsGreaterThanOrEqualTo(TotalXPToNextLevel())) {
                // Snapshots must come before LevelUp, because the popup below shows old -> new
                // values.
                oldLevel = new IdleNumber(heroLevel);
                oldHealth = new IdleNumber(maxBaseHealth);
                oldWits = new IdleNumber(baseIntelligence);
                oldStrength = new IdleNumber(baseStrength);
                oldSpeed = new IdleNumber(baseSpeed);
                LevelUp();
                GameObject newLevelUpPopup = (GameObject)Instantiate(Resources.Load("levelUpPopupPrefab"));
                newLevelUpPopup.transform.FindChild("textName").transform.GetComponent<Text>().text = Name;
                newLevelUpPopup.transform.FindChild("textLevel").transform.GetComponent<Text>().text = "Level " + heroLevel.StringVersionA();
                newLevelUpPopup.transform.FindChild("textStrength").transform.GetComponent<Text>().text = oldStrength.StringVersionA() + " -> " + baseStrength.StringVersionA();
                newLevelUpPopup.transform.FindChild("textWits").transform.GetComponent<Text>().text = oldWits.StringVersionA() + " -> " + baseIntelligence.StringVersionA();
                newLevelUpPopup.transform.FindChild("textSpeed").transform.GetComponent<Text>().text = oldSpeed.StringVersionA() + " -> " + baseSpeed.StringVersionA();
                newLevelUpPopup.transform.FindChild("textHealth").transform.GetComponent<Text>().text = "Health: " + oldHealth.StringVersionA() + " -> " + maxBaseHealth.StringVersionA();
                newLevelUpPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                return;
            }
            else if (!IsAlive() && currentQuest != null) {
                transform.GetComponent<GemScript>().ClickObjectButton("deadHero");
            }
            else {
                popupOpen = true;
                // Any earlier hero popups carry the HeroPopup tag, so they are destroyed before
                // the new one is tagged and shown.
                removePopups();
                GameObject heroPopup = (GameObject)Instantiate(Resources.Load("HeroPopupPrefab"));
                heroPopup.tag = "HeroPopup";
                heroPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                heroPopup.transform.position = GameObject.Find("heroPopupPanel").transform.position;

                HeroPopupScript heroPopupScript = heroPopup.GetComponent<HeroPopupScript>();

                heroPopupScript.heroObject = this;
                heroPopupScript.SetData();
            }
        }
    }

    void removePopups() {
        GameObject[] popups = GameObject.FindGameObjectsWithTag("HeroPopup");
        for (int i = 0; i < popups.Length; i++) {
            Destroy(popups[i]);
        }
    }

    /// <summary>
    /// Fills defaults before any other setup runs: an empty effect list, basic equipment and names,
    /// level 1 with 20 HP, and random stats. Random.Next has an exclusive upper bound, so each stat
    /// falls in 5 to 14.
    /// </summary>
    void Awake() {
        effects = new List<effect>();

        weaponName = string.Empty;
        armourName = string.Empty;

        weapon = new EquipmentObject();
        armour = new EquipmentObject();

        Name = "Ima Hero";

        heroLevel = new IdleNumber(1);
        maxBaseHealth = new IdleNumber(20);
        currentBaseHealth = new IdleNumber(20);

        Experience = new IdleNumber(0);

        // The shared generator is created once for all heroes and seeded from a new Guid's hash.
        if (PlayerData.Rand == null) {
            PlayerData.Rand = new System.Random(System.Guid.NewGuid().GetHashCode());
        }

        baseIntelligence = new IdleNumber(PlayerData.Rand.Next(5, 15));
        baseSpeed = new IdleNumber(PlayerData.Rand.Next(5, 15));
        baseStrength = new IdleNumber(PlayerData.Rand.Next(5, 15));

        Rarity = "Common";

        weaponName = "Fists";
        armourName = "Shirt and Trousers";

        quote = "\"I have a lot to say...";

        HireGoldCost = new IdleNumber(100);
        HireMinimumPrestige = new IdleNumber(25);

        SpriteName = "KnightPortrait";
        heroImage = Resources.Load<Sprite>("HeroImages/KnightPortrait");
    }

    /// <summary>
    /// Shows the icon of the effect with the longest remaining time, or hides the icon by making it
    /// fully transparent and clears the text when no effects remain. Only rage, shields and regen
    /// have icons.
    /// </summary>
    public void SetEffectIcon() {
        if (effects.Count == 0) {
            clearEffectText();
            gameObject.transform.FindChild("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            return;
        }

        float maxTime = 0;
        // maxTime starts at 0, so if no effect has time left maxID stays 0 and no icon branch
        // matches.
        int maxID = 0;
        foreach (effect e in effects) {
            if (e.TimeRemaining() > maxTime) {
                maxTime = e.TimeRemaining();
                maxID = e.SkillType();
            }
        }

        if (maxID == SkillScript.SKILL_RAGE) {
            gameObject.transform.FindChild("effectImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/RageSkill");
            gameObject.transform.FindChild("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.7f);
        }
        else if (maxID == SkillScript.SKILL_SHIELDS) {
            gameObject.transform.FindChild("effectImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/ShieldSkill");
            gameObject.transform.FindChild("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.7f);
        }
        else if (maxID == SkillScript.SKILL_REGEN) {
            gameObject.transform.FindChild("effectImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skills/RegenSkill");
            gameObject.transform.FindChild("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.7f);
        }

        setEffectText(maxID);

    }

    void Start() {
        // The heroButton child's click goes through Click, which holds all the popup and level-up
        // rules.
        Button thisButton = gameObject.transform.FindChild("heroButton").GetComponent<Button>();
        thisButton.onClick.AddListener(() => { Click(); });
    }

    /// <summary>
    /// Per-hero countdowns in seconds for the three healing sources that Update ticks.
    /// </summary>
    float timeToForestRegen = 1;
    float timeToCloakRegen = 1;
    float timeToRegenEffect = 1;

    /// <summary>
    /// Does nothing while SkillScript.skillGameActive is set. Otherwise heals a living, wounded
    /// hero from forest regen, a regeneration cloak and regen effects; counts effects down; and
    /// finishes travel home when its time is up.
    /// </summary>
    void Update() {
        if (!SkillScript.skillGameActive) {
            if (!CurrentHealth().IsGreaterThanOrEqualTo(MaxHealth()) && IsAlive()) {
                // Forest regen heals once per second and only while the hero is not in the Tavern.
                if (!location.Contains("Tavern")) {
                    if (ForestScript.abilityRegenLeft > 0) {
                        timeToForestRegen -= Time.deltaTime;
                        if (timeToForestRegen <= 0) {
                            HealHero(new IdleNumber(ForestScript.regenBonus()));
                            timeToForestRegen = 1;
                        }
                    }
                }

                if (armourName.Contains("Cloak of Regeneration")) {
                    timeToCloakRegen -= Time.deltaTime;
                    if (timeToCloakRegen <= 0) {
                        HealHero(new IdleNumber(armour.equipmentLevel + 1));
                        // After the first heal the cloak waits 2 seconds between heals, each worth
                        // equipment level + 1, and it also works in the Tavern.
                        timeToCloakRegen = 2;
                    }
                }

                // This timer keeps running in the Tavern, but the heal only happens outside it, so
                // healing resumes at once after leaving.
                timeToRegenEffect -= Time.deltaTime;
                if (!location.Contains("Tavern") && timeToRegenEffect <= 0) {
                    float regenHealth = 0;
                    for (int i = 0; i < effects.Count; i++) {
                        if (effects[i].RegenAmount() > 0) {
                            regenHealth += effects[i].RegenAmount();
                        }
                    }
                    if (regenHealth > 0) {
                        HealHero(new IdleNumber(regenHealth));
                    }
                    timeToRegenEffect = 1;
                }
            }

            for (int i = 0; i < effects.Count; i++) {
                effects[i].Update(Time.deltaTime);
                if (effects[i].IsFinished()) {
                    effects[i].Finish();
                    effects.RemoveAt(i);
                    // Stepping the index back after RemoveAt keeps the next effect, which moved
                    // into this slot, from being skipped.
                    i--;
                    // Refreshing after each removal is what hides the icon once the last effect
                    // ends, since the check below only runs while effects remain.
                    SetEffectIcon();
                }
            }

            if (effects.Count > 0) {
                SetEffectIcon();
            }
            

            if (location.Contains("Travelling home")) {
                timeTravelledHome += Time.deltaTime;
                // Shows the remaining seconds with one decimal and thousands separators: 12.345
                // left shows "12.3s".
                buttonText.text = string.Format("{0:#,0.0}", timeToTravel - timeTravelledHome) + "s";
                if (timeTravelledHome >= timeToTravel) {
                    setLocation("Guildhall");

                    gameObject.transform.position = new Vector2(0, 0);
                    // Color takes 0 to 1 components, so this is white with zero alpha, making the
                    // bedroom panel's image invisible.
                    bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                    // worldPositionStays false places the hero by its local layout inside the
                    // bedroom panel.
                    gameObject.transform.SetParent(bedroomPanel.gameObject.transform, false);
                    buttonText.text = string.Empty;
                    PlayerData.ShowBigText(Name + " has returned!");
                }
            }

        }
    }

    /// <summary>
    /// Shows the skill's own sprite while the hero has at least 1 HP and a skull-and-bones sprite
    /// otherwise; it does nothing when the hero has no skill button.
    /// </summary>
    public void UpdateSkillIcon() {
        if (CurrentHealth().IsGreaterThanOrEqualTo(1)) {
            if (skill != null && skill.skillButton != null) {
                skill.skillButton.transform.GetComponent<Image>().sprite = SkillScript.SkillSprite(skill.skillID);
            }
        }
        else {
            if (skill != null && skill.skillButton != null) {
                skill.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("SkullAndBones");
            }
        }
    }

    /// <summary>
    /// Clears the hero's button text, hides the bedroom panel image and destroys the skill button.
    /// </summary>
    public void Fire() {
        buttonText.text = string.Empty;
		bedroomPanel.GetComponent<Image> ().color = new Color (255, 255, 255, 0);
        RemoveSkillButton();
    }


    public void setLocation(string _location) {
        location = "Location: " + _location;
    }

    public bool IsAlive() {
        return CurrentHealth().IsGreaterThanOrEqualTo(new IdleNumber(1));
    }

    /// <summary>
    /// The class bonus multiplies only base health, before equipment bonuses are added: base 100 at
    /// level 10 gives 110 plus the bonuses.
    /// </summary>
    public IdleNumber MaxHealth() {
        IdleNumber hp = new IdleNumber(maxBaseHealth);

        if (Class.Contains("Dwarven Fighter") || Class.Contains("Hefty")) {
            if (heroLevel.IsGreaterThanOrEqualTo(10)) {
                hp.MultiplyBy(1.1F);
            }
        }

        if (weapon != null) {
            hp.AddNumber(weapon.healthBonus);
        }
        if (armour != null) {
            hp.AddNumber(armour.healthBonus);
        }
        return hp;
    }

    /// <summary>
    /// Returns the stored object itself, so callers that change it change the hero's health.
    /// </summary>
    public IdleNumber CurrentHealth() {
        return currentBaseHealth;
    }

    /// <summary>
    /// Starts from base strength, applies the class bonus, then adds equipment, global, statue,
    /// mine and Monk bonuses.
    /// </summary>
    public IdleNumber Strength() {
        IdleNumber str = new IdleNumber(baseStrength);
        //Dwarven Fighter Class Ability
        if (Class.Contains("Dwarven Fighter") || Class.Contains("Hefty")) {
            if (heroLevel.IsGreaterThanOrEqualTo(10)) {
                str.MultiplyBy(1.1F);
            }
        }

        if (weapon != null) {
            str.AddNumber(weapon.strBonus);
        }

        if (armour != null) {
            str.AddNumber(armour.strBonus);
        }

        str.AddNumber(PlayerData.GlobalStrengthBonus());
        // Each of the two statues adds its boost only when it is a stats statue and is not under
        // construction.
        if (PlayerData.statueScript1.type == StatueScript.TYPE_STATS && !PlayerData.statueScript1.UnderConstruction) {
            str.AddNumber(PlayerData.statueScript1.boostPerTick);
        }
        if (PlayerData.statueScript2.type == StatueScript.TYPE_STATS && !PlayerData.statueScript2.UnderConstruction) {
            str.AddNumber(PlayerData.statueScript2.boostPerTick);
        }

        if (MineScript.abilityStatsTimeLeft > 0) {
            str.AddNumber(MineScript.statBonus());
        }

        foreach (HeroObject h in GuildHallScript.HeroList()) {
            // Exact comparison here, unlike the Contains checks elsewhere. Each Monk in the hall
            // list adds twice its level, plus (int)level^1.75 from level 10: a level 16 Monk adds
            // 32 + 128 = 160. A Monk in that list counts toward its own stats too.
            if (h.Class == "Monk") {
                str.AddNumber(h.heroLevel);
                str.AddNumber(h.heroLevel);

                if (h.heroLevel.IsGreaterThanOrEqualTo(10)) {
                    str.AddNumber((int)System.Math.Pow(h.heroLevel.toDouble(), 1.75));
                }
            }
        }
        return str;
    }

    /// <summary>
    /// Built like Strength but with a 15% Mage bonus, the temple timer and its own Monk rule.
    /// </summary>
    public IdleNumber Intelligence() {
        IdleNumber wit = new IdleNumber(baseIntelligence);
        //Mage Class Ability
        if (Class.Contains("Mage")) {
            if (heroLevel.IsGreaterThanOrEqualTo(10)) {
                wit.MultiplyBy(1.15F);
            }
        }

        if (weapon != null) {
            wit.AddNumber(weapon.witBonus);
        }

        if (armour != null) {
            wit.AddNumber(armour.witBonus);
        }

        wit.AddNumber(PlayerData.GlobalWitBonus());
        if (PlayerData.statueScript1.type == StatueScript.TYPE_STATS && !PlayerData.statueScript1.UnderConstruction) {
            wit.AddNumber(PlayerData.statueScript1.boostPerTick);
        }
        if (PlayerData.statueScript2.type == StatueScript.TYPE_STATS && !PlayerData.statueScript2.UnderConstruction) {
            wit.AddNumber(PlayerData.statueScript2.boostPerTick);
        }
        if (TempleScript.abilityStatsTimeLeft > 0) {
            wit.AddNumber(TempleScript.statBonus());
        }

        foreach (HeroObject h in GuildHallScript.HeroList()) {
            // Each Monk adds its level, and four times its level from level 10: a level 12 Monk
            // adds 48.
            if (h.Class == "Monk") {
                wit.AddNumber(h.heroLevel);
                if (h.heroLevel.IsGreaterThanOrEqualTo(10)) {
                    wit.AddNumber(h.heroLevel);
                    wit.AddNumber(h.heroLevel);
                    wit.AddNumber(h.heroLevel);
                }
            }
        }
        return wit;
    }

    /// <summary>
    /// Speed has no class multiplier; it adds equipment, global, statue, forest and Monk bonuses,
    /// with the same Monk rule as Intelligence.
    /// </summary>
    public IdleNumber Speed() {
        IdleNumber spd = new IdleNumber(baseSpeed);
        if (weapon != null) {
            spd.AddNumber(weapon.spdBonus);
        }

        if (armour != null) {
            spd.AddNumber(armour.spdBonus);
        }

        spd.AddNumber(PlayerData.GlobalSpeedBonus());
        if (PlayerData.statueScript1.type == StatueScript.TYPE_STATS && !PlayerData.statueScript1.UnderConstruction) {
            spd.AddNumber(PlayerData.statueScript1.boostPerTick);
        }
        if (PlayerData.statueScript2.type == StatueScript.TYPE_STATS && !PlayerData.statueScript2.UnderConstruction) {
            spd.AddNumber(PlayerData.statueScript2.boostPerTick);
        }
        if (ForestScript.abilityStatsTimeLeft > 0) {
            spd.AddNumber(ForestScript.statBonus());
        }

        foreach (HeroObject h in GuildHallScript.HeroList()) {
            if (h.Class == "Monk") {
                spd.AddNumber(h.heroLevel);
                if (h.heroLevel.IsGreaterThanOrEqualTo(10)) {
                    spd.AddNumber(h.heroLevel);
                    spd.AddNumber(h.heroLevel);
                    spd.AddNumber(h.heroLevel);
                }
            }
        }
        return spd;
    }

    /// <summary>
    /// Starts from the weapon's reduction, or 0 without a weapon, then adds armour, shield effects
    /// and the mine's armour bonus.
    /// </summary>
    public IdleNumber DamageReduction() {
        IdleNumber damageReduction = new IdleNumber(0);
        if (weapon != null) {
            damageReduction = new IdleNumber(weapon.damageReduction);
        }

        if (armour != null) {
            damageReduction.AddNumber(armour.damageReduction);
        }

        damageReduction.AddNumber(ExtraShields());

        if (MineScript.abilityArmourTimeLeft > 0) {
            damageReduction.AddNumber(MineScript.armourBonus());
        }

        return damageReduction;
    }

    /// <summary>
    /// Starts at 1 and adds rage boosts, a Quicksilver Cloak's (level + 1) / 5 and Ninja bonuses. A
    /// level 20 Ninja with a level 30 rage effect gets 1 + 0.3 + 0.1 + 0.1 = 1.5.
    /// </summary>
    public float SelfBoostMultiplier() {
        float boost = 1f;
        foreach(effect e in effects) {
            boost += e.BoostAmount();
        }

        if (armourName.Contains("Quicksilver Cloak")) {
            boost += (armour.equipmentLevel + 1) / 5f;
        }

        //Ninja Class Modifier
        if (Class.Contains("Ninja")) {
            if (heroLevel.IsGreaterThanOrEqualTo(10)) {
                boost += 0.1f;
            }
            if (heroLevel.IsGreaterThanOrEqualTo(20)) {
                boost += 0.1f;
            }
        }

        return boost;
    }

    /// <summary>
    /// Sums flat points from shield effects; every other effect type adds 0.
    /// </summary>
    public int ExtraShields() {
        int shieldTotal = 0;

        foreach(effect e in effects) {
            shieldTotal += e.ShieldAmount();
        }
        return shieldTotal;
    }

    /// <summary>
    /// Starts at 1 and adds each treasure effect's 1 or 2.
    /// </summary>
    public float GoldMod() {
        float goldMod = 1;
        foreach (effect e in effects) {
            goldMod += e.GoldBonusModifier();
        }
        return goldMod;
    }

    /// <summary>
    /// Elven Shamans from level 10 return 0.1; every other hero returns 0.
    /// </summary>
    public float GlobalSkillTimeReduction() {
        if (Class.Contains("Elven Shaman") && heroLevel.IsGreaterThanOrEqualTo(10)) {
            return 0.1f;
        }
        return 0;
    }

}
