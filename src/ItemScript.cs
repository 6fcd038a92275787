/*
 * Drives the item cards that ItemPrefab shows in the chest and in the market, and answers item
 * questions from the rest of the game by name alone: price, picture, description and the random
 * market stock. Weapons and armour are handled through an EquipmentObject built from the item's
 * name. Consumables are matched by substring or by exact name, and a size read from the name's
 * prefix picks the strength of potions. UseQuickItem removes one copy from the chest list, applies
 * its effect to the guild's heroes or to PlayerData's boost and shielding values, then saves. A
 * card's Click either buys a market item or opens a popup that offers a weapon or armour to the
 * heroes who can use it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The ItemPrefab card (inventory and market) and the item data the rest of the game asks for:
/// pictures, descriptions, prices, the market's consumables and the effect of using one.
/// </summary>
public class ItemScript : MonoBehaviour {
    /// <summary>
    /// Plain static ints compared against the card's type field in Click; only the weapon and
    /// armour values lead to any action there.
    /// </summary>
    public static int TYPE_WEAPON = 1;
    public static int TYPE_ARMOUR = 2;
    public static int TYPE_USABLE = 3;
    public static int TYPE_TROPHY = 4;

    public string itemName;
    public int type;
    public bool InShop;
    /// <summary>
    /// Market slot 1-3 of a shop card, set by MarketScript.
    /// </summary>
    public int shopIndex;

    /// <summary>
    /// Set only by BuildEquipment. goldValue prices from it when present, and Click's weapon and
    /// armour branch reads it, so such a card needs BuildEquipment to have run first.
    /// </summary>
    private EquipmentObject equipment;

    // Size index of "", "Medium ", "Large " and "Super " potions: bigger sizes do more.
    private static readonly float[] healFraction = { 0.25f, 0.5f, 1f };
    /// <summary>
    /// float.MaxValue for Large lets Wake clamp any revive timer to 0, which is why Description
    /// words size 2 as waking everyone at once.
    /// </summary>
    private static readonly float[] wakeSeconds = { 60f, 300f, float.MaxValue };
    /// <summary>
    /// The fourth entry is the Super size, so "Super Experience Potion" gives a full level's worth
    /// of experience.
    /// </summary>
    private static readonly float[] xpFraction = { 0.1f, 0.25f, 0.5f, 1f };

    /// <summary>
    /// Only the name's start is tested, so "Medium Pep Potion" gives 1, while any name without one
    /// of these prefixes, potion or not, gives 0.
    /// </summary>
    private static int Size(string itemName) {
        if(itemName.StartsWith("Medium ")) {
            return 1;
        }
        if(itemName.StartsWith("Large ")) {
            return 2;
        }
        if(itemName.StartsWith("Super ")) {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// Weapons and armour only: the "+N " prefix gives the bonus level, which the card's badge
    /// shows.
    /// </summary>
    public void BuildEquipment(string itemName, GameObject item) {
        // The badge is only switched on here, with "+N" from the parsed bonus; at level 0 the
        // badge is left as the prefab has it.
        equipment = new EquipmentObject(itemName);
        equipment.InShop = InShop;
        if(equipment.equipmentLevel > 0) {
            item.transform.FindChild("quantityImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            item.transform.FindChild("quantityImage").transform.FindChild("quantityText").transform.GetComponent<Text>().text = "+" + equipment.equipmentLevel;
        }
    }

    /// <summary>
    /// The price is also what a shop card costs in Click; names missing from the table fall through
    /// to 10 gold.
    /// </summary>
    public float goldValue() {
        if(equipment != null) {
            return equipment.goldValue();
        }
        switch(itemName) {
            case "Health Potion": return 50;
            case "Medium Health Potion": return 250;
            case "Large Health Potion": return 1000;
            case "Pep Potion": return 50;
            case "Medium Pep Potion": return 250;
            case "Large Pep Potion": return 1000;
            case "Experience Potion": return 100;
            case "Medium Experience Potion": return 500;
            case "Large Experience Potion": return 2500;
            case "Super Experience Potion": return 10000;
            case "Hermes' Wings": return 200;
            case "Fire Water": return 750;
            case "Skill Potion": return 500;
            case "Strength Tonic": return 25000;
            case "Speed Tonic": return 25000;
            case "Wit Tonic": return 25000;
            case "Potion of Shielding": return 2000;
            case "Minor Elixer": return 150;
            case "Major Elixer": return 5000;
            case "Gold Charm": return 1000;
            case "Prestige Charm": return 1000;
            case "Quicksilver Charm": return 2500;
            case "Brute Charm": return 2500;
            case "Wisdom Charm": return 2500;
            case "Time Charm": return 5000;
            case "Boost Charm": return 5000;
            case "Gold Trophy": return 10000;
            case "Golden Artifact": return 100000;
            case "Crown": return 1000000;
        }
        return 10;
    }

    /// <summary>
    /// "+3 Dagger" uses the picture of "Dagger".
    /// </summary>
    public static Sprite Sprite(string itemName) {
        // Only a bonus prefix is stripped; every other name, spaces included, is used whole as the
        // resource name.
        if(EquipmentObject.BonusLevel(itemName) > 0) {
            itemName = itemName.Substring(itemName.IndexOf(' ') + 1);
        }
        return Resources.Load<Sprite>(itemName);
    }

    public static string Description(string itemName) {
        string type = ChestScript.ItemType(itemName);
        // Each bonus above 0 adds its own line, so a weapon with only a strength bonus of 3 reads
        // "Weapon", "Strength +3", then the races that can use it.
        if(type == "Weapon" || type == "Armour") {
            EquipmentObject eq = new EquipmentObject(itemName);
            string text = type;
            if(eq.strBonus > 0) {
                text += "\nStrength +" + eq.strBonus;
            }
            if(eq.spdBonus > 0) {
                text += "\nSpeed +" + eq.spdBonus;
            }
            if(eq.witBonus > 0) {
                text += "\nWits +" + eq.witBonus;
            }
            if(eq.healthBonus > 0) {
                text += "\nHealth +" + eq.healthBonus;
            }
            if(eq.damageReduction > 0) {
                text += "\nDefense +" + eq.damageReduction;
            }
            return text + "\nUsable by: " + string.Join(", ", eq.EquippableRaces.ToArray());
        }

        // Size picks the array entry: "Medium Health Potion" gives size 1, healFraction 0.5, and
        // so "50%".
        int size = Size(itemName);
        if(itemName.Contains("Health Potion")) {
            return "Heals every hero who is awake by " + (int)(healFraction[size] * 100) + "% of their health.";
        }
        if(itemName.Contains("Pep Potion")) {
            // wakeSeconds[2] is float.MaxValue, which could not be shown as a number of seconds,
            // so the Large potion gets its own wording.
            if(size == 2) {
                return "Wakes every knocked-out hero at once.";
            }
            return "Knocked-out heroes wake " + (int)wakeSeconds[size] + " seconds sooner.";
        }
        if(itemName.Contains("Experience Potion")) {
            return "Gives every hero " + (int)(xpFraction[size] * 100) + "% of the experience they need for their next level.";
        }
        // The remaining names must match exactly; anything else gets the generic text.
        switch(itemName) {
            case "Hermes' Wings": return "Quest boost +1X for 60 more seconds, up to the maximum boost.";
            case "Fire Water": return "Quest boost +2X for 120 more seconds, up to the maximum boost.";
            case "Skill Potion": return "Every hero's skill is ready again.";
            case "Strength Tonic": return "Raises every hero's base strength by 5%.";
            case "Speed Tonic": return "Raises every hero's base speed by 5%.";
            case "Wit Tonic": return "Raises every hero's base wits by 5%.";
            case "Potion of Shielding": return "For 5 minutes your heroes take half damage.";
            case "Minor Elixer": return "Heals every hero who is awake by 50%, and knocked-out heroes wake 120 seconds sooner.";
            case "Major Elixer": return "Fully heals and wakes every hero, and every skill is ready again.";
            case "Gold Charm": return "Trophy: +1 gold on every quest reward.";
            case "Gold Trophy": return "Trophy: +10 gold on every quest reward.";
            case "Golden Artifact": return "Trophy: +100 gold on every quest reward.";
            case "Crown": return "Trophy: +1000 gold and +100 prestige on every quest reward.";
            case "Prestige Charm": return "Trophy: +1 prestige on every quest reward.";
            case "Quicksilver Charm": return "Trophy: +1 speed for every hero.";
            case "Brute Charm": return "Trophy: +1 strength for every hero.";
            case "Wisdom Charm": return "Trophy: +1 wits for every hero.";
            case "Time Charm": return "Trophy: +1% idle earnings while you are away.";
            case "Boost Charm": return "Trophy: +0.1X maximum quest boost.";
        }
        return "A curious item.";
    }

    /// <summary>
    /// Level 1 sells the small consumables; level 2 adds the Medium ones, level 3 the Large ones
    /// and level 4 the tonics and the Skill Potion.
    /// </summary>
    public static string RandomConsumable(int marketLevel) {
        // The list grows with the level: 4 choices at level 1 or below, 7 at level 2, 10 at level
        // 3 and 14 from level 4 up, each equally likely.
        List<string> items = new List<string> { "Health Potion", "Pep Potion", "Experience Potion", "Hermes' Wings" };
        if(marketLevel >= 2) {
            items.AddRange(new string[] { "Medium Health Potion", "Medium Pep Potion", "Medium Experience Potion" });
        }
        if(marketLevel >= 3) {
            items.AddRange(new string[] { "Large Health Potion", "Large Pep Potion", "Large Experience Potion" });
        }
        if(marketLevel >= 4) {
            items.AddRange(new string[] { "Strength Tonic", "Speed Tonic", "Wit Tonic", "Skill Potion" });
        }
        return items[PlayerData.Rand.Next(items.Count)];
    }

    /// <summary>
    /// Takes one copy out of ChestScript.ConsumableItems and applies it to the guild's heroes or
    /// the player's effects. Nothing happens when no copy is left.
    /// </summary>
    public static void UseQuickItem(string itemName) {
        // The copy is removed before any effect, and SaveData runs at the end, so a held name that
        // matches no branch below is still used up and saved with no effect.
        if(!ChestScript.ConsumableItems.Remove(itemName)) {
            return;
        }
        List<HeroObject> heroes = GuildHallScript.HeroList();
        int size = Size(itemName);

        // The substring tests come first, so every size of these three potions reaches its branch,
        // with Size choosing the amount.
        if(itemName.Contains("Health Potion")) {
            Heal(heroes, healFraction[size]);
        }
        else if(itemName.Contains("Pep Potion")) {
            Wake(heroes, wakeSeconds[size]);
        }
        else if(itemName.Contains("Experience Potion")) {
            foreach(HeroObject hero in heroes) {
                // Each hero gets a share of what they still need: 1000 XP to the next level and a
                // plain Experience Potion (0.1) give 100.
                hero.AddXP(Fraction(hero.TotalXPToNextLevel(), xpFraction[size]));
            }
        }
        else if(itemName == "Hermes' Wings") {
            Boost(1f, 60f);
        }
        else if(itemName == "Fire Water") {
            Boost(2f, 120f);
        }
        else if(itemName == "Skill Potion") {
            ReadySkills(heroes);
        }
        else if(itemName == "Strength Tonic") {
            foreach(HeroObject hero in heroes) {
                // Fraction floors and keeps at least 1, so a base strength of 200 gains 10 and one
                // of 30 gains 1 rather than 1.5.
                hero.baseStrength.AddNumber(Fraction(hero.baseStrength, 0.05f));
            }
        }
        else if(itemName == "Speed Tonic") {
            foreach(HeroObject hero in heroes) {
                hero.baseSpeed.AddNumber(Fraction(hero.baseSpeed, 0.05f));
            }
        }
        else if(itemName == "Wit Tonic") {
            foreach(HeroObject hero in heroes) {
                hero.baseIntelligence.AddNumber(Fraction(hero.baseIntelligence, 0.05f));
            }
        }
        else if(itemName == "Potion of Shielding") {
            // Each use adds five minutes to whatever shielding time is left, and the effect images
            // are refreshed to match.
            PlayerData.secondsOfShielding += 300f;
            PlayerData.SetEffectImages();
        }
        else if(itemName == "Minor Elixer") {
            Heal(heroes, 0.5f);
            Wake(heroes, 120f);
        }
        else if(itemName == "Major Elixer") {
            Heal(heroes, 1f);
            Wake(heroes, float.MaxValue);
            ReadySkills(heroes);
        }

        PlayerData.SaveData();
    }

    // Knocked-out heroes are left to their quest's revive timer.
    private static void Heal(List<HeroObject> heroes, float fraction) {
        foreach(HeroObject hero in heroes) {
            // Heal amounts are a fraction of max health, at least 1 point per awake hero.
            if(hero.IsAlive()) {
                hero.HealHero(Fraction(hero.MaxHealth(), fraction));
            }
        }
    }

    private static void Wake(List<HeroObject> heroes, float seconds) {
        foreach(HeroObject hero in heroes) {
            // Only knocked-out heroes still on a quest are affected; the timer is clamped at 0, so
            // float.MaxValue revives at once.
            if(!hero.IsAlive() && hero.currentQuest != null) {
                QuestScript quest = hero.currentQuest.transform.GetComponent<QuestScript>();
                quest.timeToRevive = Mathf.Max(0f, quest.timeToRevive - seconds);
            }
        }
    }

    private static void ReadySkills(List<HeroObject> heroes) {
        foreach(HeroObject hero in heroes) {
            // Heroes with no skill are skipped.
            if(hero.skill != null) {
                hero.skill.timeToCooldown = 0f;
            }
        }
    }

    /// <summary>
    /// An expired boost has a negative time left and a 1X amount, so the new time starts from 0.
    /// </summary>
    private static void Boost(float amount, float seconds) {
        // A boost with 30 seconds left gains 60 to reach 90; with -5 left it restarts at 60. The
        // amount rises by the potion's step but never past MaxBoost.
        PlayerData.QuestBoostTimeRemaining = Mathf.Max(0f, PlayerData.QuestBoostTimeRemaining) + seconds;
        PlayerData.QuestBoostAmount = Mathf.Min(PlayerData.MaxBoost(), PlayerData.QuestBoostAmount + amount);
    }

    /// <summary>
    /// The whole part of number * fraction, at least 1.
    /// </summary>
    private static IdleNumber Fraction(IdleNumber number, float fraction) {
        // The IdleNumber goes through a double: 0.4 floors to 0 and is raised to 1, while 12.9
        // gives 12.
        return new IdleNumber(System.Math.Max(1d, System.Math.Floor(number.toDouble() * fraction)));
    }

    /// <summary>
    /// The card's tap. A shop card is bought; an inventory weapon or armour card lists the guild's
    /// heroes who can wear it, each row a HeroEquipScript that does the swap.
    /// </summary>
    public void Click() {
        // Gold is checked before it is subtracted, so a purchase never takes more gold than the
        // player has.
        if(InShop) {
            IdleNumber cost = new IdleNumber(goldValue());
            if(!PlayerData.GoldPieces.IsGreaterThanOrEqualTo(cost)) {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
                return;
            }
            PlayerData.GoldPieces.SubtractNumber(cost);
            ChestScript.AddItem(itemName);
            // The slot number clears the matching MarketScript name so that slot is empty after
            // the purchase; a card with any other slot number clears none.
            if(shopIndex == 1) {
                MarketScript.item1Name = string.Empty;
            }
            else if(shopIndex == 2) {
                MarketScript.item2Name = string.Empty;
            }
            else if(shopIndex == 3) {
                MarketScript.item3Name = string.Empty;
            }
            // The market prices and the quick-item button are refreshed and the game saved only
            // after the card is removed and the item is in the chest.
            Destroy(gameObject);
            MarketScript.SetPrices();
            quickItemScript.setQuickItem();
            PlayerData.SaveData();
        }
        else if(type == TYPE_WEAPON || type == TYPE_ARMOUR) {
            List<HeroObject> heroes = new List<HeroObject>();
            foreach(HeroObject hero in GuildHallScript.HeroList()) {
                // A hero qualifies when its Class is in the item's list; usable and trophy cards
                // in the inventory fall past this branch and do nothing on a tap.
                if(equipment.EquippableRaces.Contains(hero.Class)) {
                    heroes.Add(hero);
                }
            }
            // With no qualifying hero only a message shows and no popup is made.
            if(heroes.Count == 0) {
                MessageScript.ShowMessage("None of your heroes can use this item.", 1f);
                return;
            }

            GameObject popup = (GameObject)Instantiate(Resources.Load("HeroEquipPopupPrefab"));
            popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            popup.transform.FindChild("textItemName").transform.GetComponent<Text>().text = itemName;
            Transform grid = popup.transform.FindChild("HeroList").transform.FindChild("HeroGrid").transform;
            foreach(HeroObject hero in heroes) {
                GameObject row = (GameObject)Instantiate(Resources.Load("HeroEquipPrefab"));
                row.transform.SetParent(grid, false);
                row.transform.FindChild("nameText").transform.GetComponent<Text>().text = hero.Name + ", " + hero.Class;
                row.transform.FindChild("heroImage").transform.GetComponent<Image>().sprite = hero.heroImage;
                // Every row shares this card's EquipmentObject and the popup, so the row that does
                // the swap can also close it.
                HeroEquipScript equipScript = row.transform.GetComponent<HeroEquipScript>();
                equipScript.heroObject = hero;
                equipScript.equipObject = equipment;
                equipScript.equipmentPopup = popup;
            }
            SoundEffects.PlayOpenThing();
        }
    }
}
