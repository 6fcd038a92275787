/*
 * Builds an item from its name string. An optional leading "+N " token sets the level, and the
 * bonuses and allowed hero types are chosen by the first item name the string contains.
 * PossibleEquipment returns candidate names, with rare ones added at random, and goldValue prices
 * an item from its level and rarity.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentObject{

	public string itemName;
	public int equipmentLevel;
	public int strBonus;
	public int spdBonus;
	public int witBonus;
	public int healthBonus;
	public int damageReduction;
	/// <summary>
	/// Defaults to weapon; SetBonuses switches it to armour for armour names.
	/// </summary>
	public int type = ItemScript.TYPE_WEAPON;
	public List<string> EquippableRaces;

	public bool InShop;

	/// <summary>
	/// Leaves all bonuses at zero and EquippableRaces null.
	/// </summary>
	public EquipmentObject(){
		itemName = "";
	}

	/// <summary>
	/// itemName must be set before SetBonuses, because most branches there read the field rather
	/// than the parameter.
	/// </summary>
	public EquipmentObject(string iName){
		itemName = iName;
		equipmentLevel = BonusLevel(iName);
		SetBonuses (iName, equipmentLevel);
		SetEquippableRaces (iName);
	}

	/// <summary>
	/// "+3 Dagger" splits to "+3" and returns 3, while "Dagger" returns 0. The string must be
	/// longer than 2 characters, so "+3" alone returns 0. A non-numeric token such as "+x Dagger"
	/// makes int.Parse throw.
	/// </summary>
	public static int BonusLevel(string item){
		if (item.Length > 2 && item.ToCharArray () [0] == '+') {
			string sbonus = item.Split (' ') [0];
			return int.Parse (sbonus.Substring (1));
		}
		return 0;
	}

	/// <summary>
	/// The first substring match wins, and a name that matches nothing leaves the list empty.
	/// </summary>
	void SetEquippableRaces(string name){
		EquippableRaces = new List<string> ();
		if (name.Contains ("Copper Broadsword")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Hefty Hero");
			EquippableRaces.Add("Warlock");
		} else if (name.Contains ("Katana")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Hefty Hero");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Leather Armour")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Rogue");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Hefty Hero");
			EquippableRaces.Add("Feline Sneak");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Iron Sword and Shield")) {
			EquippableRaces.Add("Knight");
		} else if (name.Contains ("Simple Wand")) {
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Warlock");
		} else if (name.Contains ("Small Staff")) {
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Sage's Staff")) {
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Recharge Staff")) {
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Mage's Cloak")) {
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Quicksilver Cloak")) {
			EquippableRaces.Add("Rogue");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Feline Sneak");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Cloak of Regeneration")) {
			EquippableRaces.Add("Rogue");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Feline Sneak");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Iron Longsword")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Hefty Hero");
		} else if (name.Contains ("Hand Axe")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Hefty Hero");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Warhammer")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Hefty Hero");
		} else if (name.Contains ("Dagger")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Rogue");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Hefty Hero");
			EquippableRaces.Add("Feline Sneak");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Cloth Tunic")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
			EquippableRaces.Add("Rogue");
			EquippableRaces.Add("Elven Shaman");
			EquippableRaces.Add("Mage");
			EquippableRaces.Add("Hefty Hero");
			EquippableRaces.Add("Feline Sneak");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		} else if (name.Contains ("Chainmail Armour")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
		} else if (name.Contains ("Ancient Chainmail")) {
			EquippableRaces.Add("Knight");
			EquippableRaces.Add("Dwarven Fighter");
		} else if (name.Contains ("Dwarven Battle Axe")) {
			EquippableRaces.Add("Dwarven Fighter");
		} else if (name.Contains ("Stiletto")) {
			EquippableRaces.Add("Rogue");
			EquippableRaces.Add("Feline Sneak");
			EquippableRaces.Add("Ninja");
			EquippableRaces.Add("Warlock");
			EquippableRaces.Add("Monk");
		}
	}

	/// <summary>
	/// Integer math throughout. For example, Leather Armour at level 2 gets health 5+4 = 9 and
	/// reduction 1+4/3 = 2. Any bonus a branch does not set stays 0.
	/// </summary>
	void SetBonuses(string name, int level){
		if (name.Contains ("Copper Broadsword")) {
			strBonus = 4;
			strBonus += level*level;
		} else if (name.Contains ("Leather Armour")) {
			healthBonus = 5;
			healthBonus += level*level;
			damageReduction = 1;
			damageReduction += level*2/3;
			type = ItemScript.TYPE_ARMOUR;
		} else if (itemName.Contains ("Iron Sword and Shield")) {
			strBonus = 2;
			strBonus += level*level;
			damageReduction = 1+level*2/3;
		}
		// And Now Wands
		else if(itemName.Contains("Simple Wand")){
			witBonus = 4;
			witBonus += level*level;
		}
		else if(itemName.Contains("Small Staff")){
			witBonus = 2;
			witBonus += level*level;
			damageReduction = 1+level/2;
		}
		else if(itemName.Contains ("Sage's Staff")){
			witBonus = 4;
			witBonus += level*level;
			healthBonus = 3;
			healthBonus += level;
			spdBonus = level;
		}
		else if(itemName.Contains ("Recharge Staff")){
			witBonus = 3;
			witBonus += level*level;
			spdBonus = (level*level)/2;
		}
		//Armours Next
		else if(itemName.Contains ("Mage's Cloak")){
			witBonus = 3+level;
			healthBonus = 2+level*level;
			damageReduction = 1+(level*3/5);
			type = ItemScript.TYPE_ARMOUR;
		}
		else if(itemName.Contains ("Quicksilver Cloak")){
			witBonus = level;
			healthBonus = 1+level;
			spdBonus = level*level+5;
			damageReduction = 1+(level*2/5);
			type = ItemScript.TYPE_ARMOUR;
		}
		else if(itemName.Contains ("Cloak of Regeneration")){
			witBonus = 3+level*level;
			healthBonus = 3+level;
			type = ItemScript.TYPE_ARMOUR;
		}
		else if(itemName.Contains ("Iron Longsword")){
			strBonus = 5;
			strBonus += level*level*2;
		}
		else if(itemName.Contains ("Hand Axe")){
			strBonus = 3;
			strBonus += level*level*1;
			spdBonus = 1+level;
		}
		else if(itemName.Contains ("Warhammer")){
			strBonus = 7+level;
			// At level 3 this gives 10 + (int)22.5 = 32.
			strBonus += (int)(level*level*2.5);
		}
		else if(itemName.Contains ("Dagger")){
			strBonus = 2;
			strBonus += level*1;
			spdBonus = 3;
			spdBonus += level*level;
		}
		else if(itemName.Contains ("Cloth Tunic")){
			healthBonus = 3+level*level;
			type = ItemScript.TYPE_ARMOUR;
		}
		else if(itemName.Contains ("Chainmail Armour")){
			healthBonus = 5;
			healthBonus += level+level*level;
			damageReduction = 2;
			damageReduction += level;
			type = ItemScript.TYPE_ARMOUR;
		}
		else if(itemName.Contains ("Ancient Chainmail")){
			healthBonus = 8;
			healthBonus += level*level;
			damageReduction = 3;
			damageReduction += (level*3)/2;
			type = ItemScript.TYPE_ARMOUR;
		}
		else if(itemName.Contains ("Dwarven Battle Axe")){
			strBonus = 6;
			strBonus += level*level*2;
			healthBonus = (5+level);
		}
		else if(itemName.Contains ("Stiletto")){
			spdBonus = 7;
			spdBonus += level;
			// At level 2 the speed bonus is 7+2+8 = 17, and the wit bonus on the next line is 4/3
			// = 1.
			spdBonus += level*level*2;
			witBonus = (level*2)/3;
		}
		else if(itemName.Contains ("Katana")){
			spdBonus = 5;
			spdBonus += (level)/2;
			spdBonus += level*level*2;
			damageReduction = 1+level/3;
			strBonus = 1+level*level;
		}
	}

	/// <summary>
	/// Returns 16 base names on every call. Above total level 10, Recharge Staff is added with a
	/// 20% chance. Above 15, both rare cloaks are added together with a 10% chance. Katana is added
	/// only when includeTown2 is true. Each call draws fresh values from PlayerData.Rand.
	/// </summary>
	public static List<string> PossibleEquipment(int totalLevel, bool includeTown2){
		List<string> retList = new List<string> {"Copper Broadsword", "Leather Armour", "Iron Sword and Shield", "Simple Wand", "Small Staff", "Sage's Staff", "Mage's Cloak", "Iron Longsword", "Hand Axe", "Dagger", "Cloth Tunic", "Chainmail Armour", "Ancient Chainmail", "Dwarven Battle Axe", "Stiletto" , "Warhammer"};
		if (totalLevel > 10) {
			if (PlayerData.Rand.NextDouble () < .2) {
				retList.Add ("Recharge Staff");
			}
		}
		if (totalLevel > 15) {
			if (PlayerData.Rand.NextDouble () < .1) {
				retList.Add ("Quicksilver Cloak");
				retList.Add ("Cloak of Regeneration");
			}
		}
		if (includeTown2) {
			retList.Add("Katana");
		}
		return retList;
	}

	public float goldValue(){
		float mod = 1;
		if (itemName.Contains ("Quicksilver Cloak") || itemName.Contains ("Cloak of Regeneration")) {
			mod = 8;
		} else if (itemName.Contains ("Recharge Staff") || itemName.Contains ("Katana")) {
			mod = 5;
		}
		// The base price is 100 + 200·level³, times 8 for the two rare cloaks or 5 for Recharge
		// Staff and Katana. For example, a level 2 Katana costs (100+1600)·5 = 8500.
		return (100 + (equipmentLevel * equipmentLevel * equipmentLevel * 200)) * mod;
	}
}
