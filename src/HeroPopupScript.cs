/*
 * Fills a hero detail popup from its HeroObject and runs the actions on it: equipment panels, stat
 * totals, health and XP bars, skill icons, and buttons that depend on where the hero is. SetData
 * reads heroObject and writes the visible fields, hiding parts by zero alpha, by deactivating them
 * or by destroying them, and Update calls it again about once a second so the popup tracks the
 * hero. The location string drives both SetData's button layout and Hire, which hires from the
 * Tavern, brings a hero back from a quest or one of four other sites, or otherwise asks to fire.
 * Firing takes two steps: Hire keeps the yes/no dialog in fireYesNo, Update polls it each frame,
 * and Fire runs once the answer is YES. Unequipping returns the item to the chest, trims health to
 * the new maximum and redraws.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class HeroPopupScript : MonoBehaviour {

	/// <summary>
	/// Handle of the yes/no dialog that Hire opens before firing; it stays null otherwise, and
	/// Update polls it each frame while it is set, so Fire runs only after a YES.
	/// </summary>
	GameObject fireYesNo;

	/// <summary>
	/// Hero shown by this popup; it must be assigned before SetData, ClickSkillButton or any button
	/// handler runs, since each of them dereferences it without a null check.
	/// </summary>
	public HeroObject heroObject;

	/// <summary>
	/// Seconds left until Update next calls SetData; it starts at 1 and is reset to 1 after each
	/// refresh.
	/// </summary>
	float timeToNextUpdate = 1f;

	/// <summary>
	/// Redraws the popup from heroObject and is called again by Update every second. Remove buttons
	/// destroyed here do not come back, and buttons deactivated here are not reactivated by this
	/// method, so those changes last for the life of the popup.
	/// </summary>
	public void SetData()
	{
		// The background tint comes from ClassColor, so unique classes get the green tint and the
		// six base classes the teal one.
		this.gameObject.transform.GetComponent<Image> ().color = ClassColor (heroObject.Class);
		this.gameObject.transform.Find ("textName").gameObject.transform.GetComponent<Text> ().text = heroObject.Name;
		// Builds "Level <level> <class> (<rarity>)"; the level goes through StringVersionB, while
		// the stat totals further down use StringVersionA.
		this.gameObject.transform.Find ("textClassAndLevel").gameObject.transform.GetComponent<Text> ().text = "Level " + heroObject.heroLevel.StringVersionB () + " " + heroObject.Class + " (" + heroObject.Rarity + ")";

		this.gameObject.transform.Find ("textWeapon").gameObject.transform.GetComponent<Text> ().text = heroObject.weaponName;
		// The weapon panel is shown with image alpha 1 and hidden with alpha 0, so the panel and
		// its stat children stay in the hierarchy either way and FindChild keeps finding them.
		GameObject weaponPanel = this.gameObject.transform.Find ("weaponPanel").gameObject;
		// An empty weaponName marks "no weapon"; UnequipWeapon sets it together with weapon =
		// null, so the weapon's bonus fields are read only in this branch.
		if (heroObject.weaponName != string.Empty) 
		{
			weaponPanel.transform.GetComponent<Image> ().sprite = ItemScript.Sprite (heroObject.weaponName);
			weaponPanel.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			// Each bonus icon and its "+n" label are made visible only when that bonus is
			// positive; a zero bonus leaves that icon and label as they already were.
			if (heroObject.weapon.healthBonus > 0) 
			{
				weaponPanel.transform.FindChild ("imageWeaponHealth").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				weaponPanel.transform.FindChild ("textWeaponHealth").transform.GetComponent<Text> ().text = "+" + heroObject.weapon.healthBonus;
			}
			if (heroObject.weapon.damageReduction > 0) 
			{
				weaponPanel.transform.FindChild ("imageWeaponDefense").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				weaponPanel.transform.FindChild ("textWeaponDefense").transform.GetComponent<Text> ().text = "+" + heroObject.weapon.damageReduction;
			}
			if (heroObject.weapon.strBonus > 0) 
			{
				weaponPanel.transform.FindChild ("imageWeaponStrength").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				weaponPanel.transform.FindChild ("textWeaponStrength").transform.GetComponent<Text> ().text = "+" + heroObject.weapon.strBonus;
			}
			if (heroObject.weapon.spdBonus > 0) 
			{
				weaponPanel.transform.FindChild ("imageWeaponSpeed").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				weaponPanel.transform.FindChild ("textWeaponSpeed").transform.GetComponent<Text> ().text = "+" + heroObject.weapon.spdBonus;
			}
			if (heroObject.weapon.witBonus > 0) 
			{
				weaponPanel.transform.FindChild ("imageWeaponWit").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				weaponPanel.transform.FindChild ("textWeaponWit").transform.GetComponent<Text> ().text = "+" + heroObject.weapon.witBonus;
			}
		} 
		else 
		{
			// With no weapon, the remove button is destroyed rather than hidden.
			// GetComponentsInChildren returns an array filled before the loop starts, so
			// destroying matches does not disturb the iteration, and by default it returns only
			// active descendants.
			foreach (Transform child in this.gameObject.transform.GetComponentsInChildren<Transform>()) 
			{
				if (child.name == "removeWeaponButton") 
				{
					Destroy (child.gameObject);
				}
			}
			// The panel and all five stat icons are faded to alpha 0 and the labels cleared, so
			// bonuses from an earlier weapon don't linger.
			weaponPanel.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			weaponPanel.transform.FindChild ("imageWeaponHealth").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			weaponPanel.transform.FindChild ("textWeaponHealth").transform.GetComponent<Text> ().text = string.Empty;
			weaponPanel.transform.FindChild ("imageWeaponDefense").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			weaponPanel.transform.FindChild ("textWeaponDefense").transform.GetComponent<Text> ().text = string.Empty;
			weaponPanel.transform.FindChild ("imageWeaponStrength").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			weaponPanel.transform.FindChild ("textWeaponStrength").transform.GetComponent<Text> ().text = string.Empty;
			weaponPanel.transform.FindChild ("imageWeaponSpeed").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			weaponPanel.transform.FindChild ("textWeaponSpeed").transform.GetComponent<Text> ().text = string.Empty;
			weaponPanel.transform.FindChild ("imageWeaponWit").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			weaponPanel.transform.FindChild ("textWeaponWit").transform.GetComponent<Text> ().text = string.Empty;
		}

		// Same scheme as the weapon panel: an empty armourName means no armour, and the panel uses
		// its own set of Armour-named children.
		this.gameObject.transform.Find ("textArmor").gameObject.transform.GetComponent<Text> ().text = heroObject.armourName;
		GameObject armourPanel = this.gameObject.transform.Find ("armourPanel").gameObject;
		if (heroObject.armourName != string.Empty) 
		{
			armourPanel.transform.GetComponent<Image> ().sprite = ItemScript.Sprite (heroObject.armourName);
			armourPanel.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			if (heroObject.armour.healthBonus > 0) 
			{
				armourPanel.transform.FindChild ("imageArmourHealth").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				armourPanel.transform.FindChild ("textArmourHealth").transform.GetComponent<Text> ().text = "+" + heroObject.armour.healthBonus;
			}
			if (heroObject.armour.damageReduction > 0) 
			{
				armourPanel.transform.FindChild ("imageArmourDefense").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				armourPanel.transform.FindChild ("textArmourDefense").transform.GetComponent<Text> ().text = "+" + heroObject.armour.damageReduction;
			}
			if (heroObject.armour.strBonus > 0) 
			{
				armourPanel.transform.FindChild ("imageArmourStrength").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				armourPanel.transform.FindChild ("textArmourStrength").transform.GetComponent<Text> ().text = "+" + heroObject.armour.strBonus;
			}
			if (heroObject.armour.spdBonus > 0) 
			{
				armourPanel.transform.FindChild ("imageArmourSpeed").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				armourPanel.transform.FindChild ("textArmourSpeed").transform.GetComponent<Text> ().text = "+" + heroObject.armour.spdBonus;
			}
			if (heroObject.armour.witBonus > 0) 
			{
				armourPanel.transform.FindChild ("imageArmourWit").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				armourPanel.transform.FindChild ("textArmourWit").transform.GetComponent<Text> ().text = "+" + heroObject.armour.witBonus;
			}
		}
		else 
		{
			// Matched by exact object name, so this string must equal the button's name in the
			// scene.
			foreach (Transform child in this.gameObject.transform.GetComponentsInChildren<Transform>()) 
			{
				if (child.name == "removeArmorButton") 
				{
					Destroy (child.gameObject);
				}
			}
			armourPanel.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);

			armourPanel.transform.FindChild ("imageArmourHealth").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			armourPanel.transform.FindChild ("textArmourHealth").transform.GetComponent<Text> ().text = string.Empty;
			armourPanel.transform.FindChild ("imageArmourDefense").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			armourPanel.transform.FindChild ("textArmourDefense").transform.GetComponent<Text> ().text = string.Empty;
			armourPanel.transform.FindChild ("imageArmourStrength").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			armourPanel.transform.FindChild ("textArmourStrength").transform.GetComponent<Text> ().text = string.Empty;
			armourPanel.transform.FindChild ("imageArmourSpeed").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			armourPanel.transform.FindChild ("textArmourSpeed").transform.GetComponent<Text> ().text = string.Empty;
			armourPanel.transform.FindChild ("imageArmourWit").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
			armourPanel.transform.FindChild ("textArmourWit").transform.GetComponent<Text> ().text = string.Empty;
		}

		// The totals come from the Strength, Speed and Intelligence methods rather than base
		// fields; Intelligence fills the Wits label.
		this.gameObject.transform.Find ("textStrength").gameObject.transform.GetComponent<Text> ().text = heroObject.Strength().StringVersionA();
		this.gameObject.transform.Find ("textSpeed").gameObject.transform.GetComponent<Text> ().text = heroObject.Speed().StringVersionA();
		this.gameObject.transform.Find ("textWits").gameObject.transform.GetComponent<Text> ().text = heroObject.Intelligence().StringVersionA();

		this.gameObject.transform.Find ("textQuote").gameObject.transform.GetComponent<Text> ().text = heroObject.quote;
		this.gameObject.transform.Find ("textLocation").gameObject.transform.GetComponent<Text> ().text = heroObject.location;
		this.gameObject.transform.Find ("heroImage").gameObject.transform.GetComponent<Image> ().sprite =
			heroObject.heroImage;

		// Location is matched by substring, so any location text containing "Tavern" counts. In
		// that case fire and return are deactivated and both remove buttons are destroyed, which
		// leaves hiring as the only action.
		if (heroObject.location.Contains ("Tavern")) 
		{
			GameObject hireButton = this.gameObject.transform.Find ("hireButton").gameObject;
			// A positive gem cost replaces the gold price: the gold and prestige labels are
			// blanked, the two plain images named "Image" and "Image (1)" are faded out, and the
			// gem icon and count are shown. Otherwise the gold cost and minimum prestige are
			// written and the gem elements are left untouched.
			if (heroObject.HireGemCost > 0)
			{
				hireButton.transform.Find ("textGoldCost").transform.GetComponent<Text> ().text = string.Empty;
				hireButton.transform.Find ("textMinimumPrestige").transform.GetComponent<Text> ().text = string.Empty;
				hireButton.transform.Find ("Image").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
				hireButton.transform.Find ("Image (1)").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
				hireButton.transform.Find ("gemImage").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				hireButton.transform.Find ("gemText").transform.GetComponent<Text> ().text = heroObject.HireGemCost.ToString();
			}
			else
			{
				// StringVersionC formats both the gold price and the prestige requirement.
				hireButton.transform.Find ("textGoldCost").transform.GetComponent<Text> ().text = heroObject.HireGoldCost.StringVersionC();
				hireButton.transform.Find ("textMinimumPrestige").transform.GetComponent<Text> ().text = heroObject.HireMinimumPrestige.StringVersionC();
			}
			this.gameObject.transform.Find ("fireButton").gameObject.SetActive (false);
			this.gameObject.transform.Find ("returnButton").gameObject.SetActive (false);

			foreach (Transform child in this.gameObject.transform.GetComponentsInChildren<Transform>()) 
			{
				if (child.name == "removeArmorButton" || child.name == "removeWeaponButton") 
				{
					Destroy (child.gameObject);
				}
			}
		}
		else if (heroObject.location.Contains ("Quest") || heroObject.location.Contains ("Mines") || heroObject.location.Contains ("Forest") || heroObject.location.Contains ("Gods") || heroObject.location.Contains ("Dojo")) 
		{
			// At one of the five work sites (Quest, Mines, Forest, Gods, Dojo), only the return
			// button can remain, and it is also hidden when IsAlive is false. These substrings
			// must stay in step with the ones Hire tests, because Hire picks its action from the
			// same location text.
			this.gameObject.transform.Find ("hireButton").gameObject.SetActive (false);
			this.gameObject.transform.Find ("fireButton").gameObject.SetActive (false);
			if (!heroObject.IsAlive ()) 
			{
				this.gameObject.transform.Find ("returnButton").gameObject.SetActive (false);
			}
		}
		else 
		{
			// Any other location, including "Travelling home...", which contains none of the
			// keywords, leaves only the fire button active.
			this.gameObject.transform.Find ("returnButton").gameObject.SetActive (false);
			this.gameObject.transform.Find ("hireButton").gameObject.SetActive (false);
		}

		// Health bar: the foreground width is the background width times the value PercentageOf
		// returns, and the height is unchanged. For example, a 200-wide background and a result of
		// 0.5 give a 100-wide bar.
		RectTransform fore = (this.gameObject.transform.FindChild ("healthBarForeground").transform as RectTransform);
		RectTransform back = (this.gameObject.transform.FindChild ("healthBarBackground").transform as RectTransform);
		RectTransform empty = (this.gameObject.transform.FindChild ("healthBarEmptyBackground").transform as RectTransform);
		fore.sizeDelta = new Vector2(back.sizeDelta.x * heroObject.CurrentHealth().PercentageOf(heroObject.MaxHealth()), back.sizeDelta.y);
		// The label sits in a Text child of the empty-bar object and reads "<current> / <max>",
		// both in StringVersionB format.
		empty.transform.GetComponentInChildren<Text>().text = heroObject.CurrentHealth().StringVersionB() + " / " + heroObject.MaxHealth().StringVersionB();

		// fore and back are reused for the XP bar; here the empty background alone supplies the
		// full width.
		fore = (this.gameObject.transform.FindChild ("xpForeground").transform as RectTransform);
		back = (this.gameObject.transform.FindChild ("xpEmptyBackground").transform as RectTransform);
		// Mathf.Min caps the width at the background's width, so XP past the level target cannot
		// overflow. With a 300-wide background and a ratio of 1.2, for example, 360 is cut to 300.
		fore.sizeDelta = new Vector2(Mathf.Min(back.sizeDelta.x * heroObject.Experience.PercentageOf(heroObject.TotalXPToNextLevel()), back.sizeDelta.x), back.sizeDelta.y);
		back.transform.GetComponentInChildren<Text>().text = "XP:  " + heroObject.Experience.StringVersionA() + " / " + heroObject.TotalXPToNextLevel().StringVersionA();

		// Skill icons are chosen by the first class keyword found, tested in this order. Each
		// branch sets all three panels, and a class that matches none keeps whatever sprites the
		// panels already had. Dwarven Fighter and Hefty share the rage icon.
		if (heroObject.Class.Contains ("Knight")) 
		{
			// The path is relative to a Resources folder and written with a forward slash separator.
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/ShieldSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/ShieldSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/ShieldSkill");
		} 
		else if (heroObject.Class.Contains ("Mage")) 
		{
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/LightningSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/LightningSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/LightningSkill");
		} 
		else if (heroObject.Class.Contains ("Dwarven Fighter")) 
		{
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RageSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RageSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RageSkill");
		} 
		else if (heroObject.Class.Contains ("Rogue")) 
		{
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/TreasureSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/TreasureSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/TreasureSkill");
		} 
		else if (heroObject.Class.Contains ("Elven Shaman")) 
		{
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RegenSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RegenSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RegenSkill");
		} 
		else if (heroObject.Class.Contains ("Monk")) 
		{
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/MonkSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/MonkSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/MonkSkill");
		} 
		else if (heroObject.Class.Contains ("Hefty")) 
		{
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RageSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RageSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/RageSkill");
		} 
		else if (heroObject.Class.Contains ("Feline")) 
		{
			// Feline mixes icons: its middle panel uses the treasure icon, matching the
			// treasure-finding passive it shares with Rogue in ClickSkillButton.
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/CatSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/TreasureSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/CatSkill");
		} 
		else if (heroObject.Class.Contains ("Ninja")) 
		{
			// Ninja uses the smoke icon for its first skill and the lightning icon for the other
			// two.
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/SmokeSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/LightningSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/LightningSkill");
		} 
		else if (heroObject.Class.Contains ("Warlock")) 
		{
			this.gameObject.transform.FindChild ("skillPanel1").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/DrainSkill");
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/DrainSkill");
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Skills/DrainSkill");
		}

		// Skills are gated by level: below level 10 the second panel is tinted grey at 75% alpha,
		// and below level 20 the third. For example, a level 12 hero has only the third panel
		// dimmed.
		if (!heroObject.heroLevel.IsGreaterThanOrEqualTo (new IdleNumber (10))) 
		{
			this.gameObject.transform.FindChild ("skillPanel2").transform.GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 0.75f);
		}

		if (!heroObject.heroLevel.IsGreaterThanOrEqualTo (new IdleNumber (20))) 
		{
			this.gameObject.transform.FindChild ("skillPanel3").transform.GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 0.75f);
		}
	}

	/// <summary>
	/// Shows the description of skill 1, 2 or 3 for 5 seconds. The class is matched with the same
	/// substring tests, in the same order, as the icons in SetData, so each text lines up with its
	/// icon; other skill numbers or unmatched classes show nothing.
	/// </summary>
	public void ClickSkillButton(int skillNum)
	{
		if (heroObject.Class.Contains ("Knight")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Knightly Defenses\n\nGrants a shield bonus to all heroes.  Scales with Strength.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Renowned Valor\n\nDoubles the Prestige this hero accumulates.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Fortification\n\nImproves the shield bonus from Knightly Defenses.\n\nUpgrades Knightly Defenses", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Mage")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Energy Jolt\n\nBoosts all heroes' efforts.  Max Boost increased by 5.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Unnatural Wisdom\n\nGrants a 15% bonus to this hero's Wit.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Mighty Jolt\n\nIncreases the Quest Boost from Energy Jolt.  Further improves Max Boost by 2.\n\nUpgrades Energy Jolt", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Dwarven Fighter")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Adrenaline Rush\n\nGrants a boost to this hero.  Scales with Strength.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Dwarven Constitution\n\nImproves this hero's Health and Strength by 10%.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Dwarven Frenzy\n\nDoubles the Quest Boost from Adrenaline Rush.\n\nUpgrades Adrenaline Rush", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Rogue")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Loose Pockets\n\nThe rogue 'acquires' additional funds, based on level.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Eyes for the Prize\n\nDoubles this hero's chance to find treasure.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Nimble Fingers\n\nGreatly increases the gold found by Loose Pockets.\n\nUpgrades Loose Pockets", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Elven Shaman")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Nature's Embrace\n\nHeals all heroes based on Wit.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Sagely Focus\n\nLowers all heroes' skill cooldowns by 10%\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Earthly Vigor\n\nNature's Embrace now revives heroes when activated.\n\nUpgrades Nature's Embrace", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Monk")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Focus of Body\n\nImproves all Heroes' primary stats.  Scales with level.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Focus of Will\n\nImproves the effectiveness of Focus of Body.\n\nUpgrades Focus of Body", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Focus of Skill\n\nIncreases the number of Skill Nodes for all Heroes' active skills by 50%.\n\nPassive Skill", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Hefty")) 
		{
			// Hefty reuses the Dwarven Fighter texts word for word, just as it reuses the rage
			// icons.
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Adrenaline Rush\n\nGrants a boost to this hero.  Scales with Strength.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Dwarven Constitution\n\nImproves this hero's Health and Strength by 10%.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Dwarven Frenzy\n\nDoubles the Quest Boost from Adrenaline Rush.\n\nUpgrades Adrenaline Rush", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Feline")) 
		{
			// Feline's third skill keeps the Nimble Fingers title from Rogue, but its text points
			// to Claw Swipe.
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Claw Swipe\n\nClaws tear through quest opposition, immediately cutting quest time with each success.  Scales with Speed.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Eyes for the Prize\n\nDoubles this hero's chance to find treasure.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Nimble Fingers\n\nGreatly increases the power of Claw Swipe.\n\nUpgrades Claw Swipe", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Ninja")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Smoke Bomb\n\nEach success has a chance to advance a random Hero passed a non-travel, non-boss quest level, with 25% gold rewarded.\n\nCooldown: 5m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Way of the Ninja\n\nGrants this Hero a permanent 10% Boost.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Way of the Ninja II\n\nGrants this Hero an additional permanent 10% Boost.\n\nPassive Skill", 5f);
			}
		} 
		else if (heroObject.Class.Contains ("Warlock")) 
		{
			if (skillNum == 1) 
			{
				MessageScript.ShowMessage ("Soul Drain\n\nImmediately defeats up to 15 seconds from the Warlock's active combat, and heals all Heroes based on Quest Level.  Instant effect.\n\nCooldown: 2m", 5f);
			} 
			else if (skillNum == 2) 
			{
				MessageScript.ShowMessage ("Soul Drain II\n\nUpgrades Soul Drain to defeat up to 30 seconds, and doubles its healing benefit.\n\nPassive Skill", 5f);
			} 
			else if (skillNum == 3) 
			{
				MessageScript.ShowMessage ("Soul Drain III\n\nUpgrades Soul Drain to target all Heroes' Quests.\n\nPassive Skill", 5f);
			}
		}
	}

	/// <summary>
	/// Returns the weapon to the chest, detaches it and redraws. AddItem must run first because it
	/// reads weaponName, which the next line clears.
	/// </summary>
	public void UnequipWeapon()
	{
		ChestScript.AddItem (heroObject.weaponName);
		heroObject.weaponName = string.Empty;
		heroObject.weapon = null;
		// Dropping the weapon can lower MaxHealth by its health bonus. If current health now meets
		// or exceeds the new maximum, base health is set to a new IdleNumber built from MaxHealth;
		// for example, if the maximum falls from 130 to 100 while current health is 120, base
		// health becomes 100.
		if (heroObject.CurrentHealth ().IsGreaterThanOrEqualTo (heroObject.MaxHealth ()))
		{
			heroObject.currentBaseHealth = new IdleNumber (heroObject.MaxHealth ());
		}
		// SetData then fades the weapon panel and destroys its remove button.
		SetData ();
	}

	/// <summary>
	/// Returns the tint for a class: RGB (165, 212, 0) out of 255 for unique classes and (81, 133,
	/// 133) for the rest, both with the three-argument constructor's default alpha of 1.
	/// </summary>
	public static Color ClassColor(string className)
	{
		if (ClassIsUnique (className)) {
			return new Color (165f / 255f, 212f / 255f, 0f / 255f);
		}
		return new Color (81f / 255f, 133f / 255f, 133f / 255f);
	}

	/// <summary>
	/// True for any name that is not exactly one of the six base classes. The comparison is exact
	/// and case-sensitive, so names such as "Feline" or "Hefty" count as unique.
	/// </summary>
	public static bool ClassIsUnique(string className)
	{
		return className != "Knight" && className != "Rogue" && className != "Mage" && className != "Elven Shaman"
		        && className != "Dwarven Fighter" && className != "Monk";
	}

	/// <summary>
	/// Armour counterpart of UnequipWeapon, with the same order of steps and the same health trim.
	/// </summary>
	public void UnequipArmor()
	{
		ChestScript.AddItem (heroObject.armourName);
		heroObject.armourName = string.Empty;
		heroObject.armour = null;
		if (heroObject.CurrentHealth ().IsGreaterThanOrEqualTo (heroObject.MaxHealth ()))
		{
			heroObject.currentBaseHealth = new IdleNumber (heroObject.MaxHealth ());
		}
		SetData ();
	}

	/// <summary>
	/// A single entry point for several actions, chosen by location substring: hire from the
	/// Tavern, return from a quest or work site, or otherwise ask to fire. PlayerData.SaveData runs
	/// at the end on every path, including refused hires and the opening of the fire dialog.
	/// </summary>
	public void Hire()
	{
		if (heroObject.location.Contains ("Tavern")) 
		{
			// The guild hall script is found through the scene object named guildHallImage.
			// RoomAvailable is checked before any cost, so no currency is spent without a free
			// bed.
			GuildHallScript guildHall = GameObject.Find ("guildHallImage").transform.GetComponentInChildren<GuildHallScript> ();
			if (guildHall.RoomAvailable ()) 
			{
				// Gem-priced heroes skip the prestige requirement entirely; the gem cost is
				// wrapped in a new IdleNumber for the subtraction.
				if (heroObject.HireGemCost > 0)
				{
					// A true result from SubtractNumber is treated as the payment having gone
					// through; only then is the hero added, the success message shown, the view
					// moved to the Guildhall and this popup closed.
					if (PlayerData.Gems.SubtractNumber (new IdleNumber (heroObject.HireGemCost))) 
					{
						GuildHallScript.AddHero (heroObject);
						// The message is built from the PopupMessage prefab in Resources and
						// parented to MainGameCanvas with worldPositionStays false so it keeps its
						// own layout values; DestroyMe removes it after 4 seconds.
						GameObject popupMessage = (GameObject)Instantiate (Resources.Load ("PopupMessage"));
						popupMessage.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
						popupMessage.transform.GetComponentInChildren<Text> ().text = heroObject.Name + " has been hired, and has moved into their new room in the Guild Hall.";
						popupMessage.GetComponent<DestroyMe> ().FinishAfterXSeconds (4f);
						UIFunctions.MoveToBuilding ("Guildhall");
						// The static popupOpen flag is cleared before this popup is destroyed.
						HeroObject.popupOpen = false;
						Destroy (this.gameObject);
					} 
					else 
					{
						MessageScript.ShowMessage ("You do not have enough gems!  Perhaps an ad is available, by clicking on your gems.", 4f);
					}
				}
				else if (PlayerData.Prestige.IsGreaterThanOrEqualTo (heroObject.HireMinimumPrestige)) 
				{
					// A gold hire first needs Prestige of at least HireMinimumPrestige, and only
					// then is the gold taken, so a failed prestige check never touches gold.
					if (PlayerData.GoldPieces.SubtractNumber (heroObject.HireGoldCost)) 
					{
						GuildHallScript.AddHero (heroObject);
						GameObject popupMessage = (GameObject)Instantiate (Resources.Load ("PopupMessage"));
						popupMessage.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
						popupMessage.transform.GetComponentInChildren<Text> ().text = heroObject.Name + " has been hired, and has moved into their new room in the Guild Hall.";
						popupMessage.GetComponent<DestroyMe> ().FinishAfterXSeconds (4f);
						UIFunctions.MoveToBuilding ("Guildhall");
						HeroObject.popupOpen = false;
						// The hire also moves the tutorial forward: if tutorialID is below 7 it is
						// incremented and the step-7 text is shown, so for example 6 becomes 7; at
						// 7 or above nothing happens.
						if (PlayerData.tutorialID < 7) {
							PlayerData.tutorialID++;
							MessageScript.ShowOKMessage(PopupOkScript.TutorialText(7), 7);
						}
						Destroy (this.gameObject);
					} 
					else 
					{
						// Failure messages use the same prefab but stay for 8 seconds, and this
						// popup stays open so the player can try again.
						GameObject popupMessage = (GameObject)Instantiate (Resources.Load ("PopupMessage"));
						popupMessage.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
						popupMessage.transform.GetComponentInChildren<Text> ().text = "You cannot yet afford to hire this adventurer!";
						popupMessage.GetComponent<DestroyMe> ().FinishAfterXSeconds (8f);
					}
				} 
				else 
				{
					GameObject popupMessage = (GameObject)Instantiate (Resources.Load ("PopupMessage"));
					popupMessage.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
					popupMessage.transform.GetComponentInChildren<Text> ().text = "Your Guild does not have enough Prestige to hire this hero.";
					popupMessage.GetComponent<DestroyMe> ().FinishAfterXSeconds (8f);
				}
			} 
			else 
			{
				// With no free bed, a 5-second message is shown and nothing is spent.
				GameObject popupMessage = (GameObject)Instantiate (Resources.Load ("PopupMessage"));
				popupMessage.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
				popupMessage.transform.GetComponentInChildren<Text> ().text = "Your Guild Hall has no available beds.  Expand the Guild Hall to recruit more adventurers.";
				popupMessage.GetComponent<DestroyMe> ().FinishAfterXSeconds (5f);
			}
		} 
		else if (heroObject.location.Contains ("Quest"))
		{
			// Sends a questing hero home: the travel time becomes the first quest segment's
			// modifiedTimeToComplete, and the distance travelled resets to 0. The quest's
			// boss-fight flag is cleared and its start-fight button disabled before the hero is
			// removed from it.
			heroObject.timeToTravel = heroObject.currentQuest.GetComponent<QuestScript> ().qSegments [0].modifiedTimeToComplete;
			heroObject.timeTravelledHome = 0f;
			heroObject.currentQuest.GetComponent<QuestScript> ().bossFightStarted = false;
			heroObject.currentQuest.GetComponent<QuestScript> ().DisableStartFightButton ();
			// The hero object is moved off screen to (10000, 10000) and then reparented to
			// MainGameCanvas with worldPositionStays false, so it no longer sits under the quest.
			// Its new location text matches none of the site keywords.
			heroObject.gameObject.transform.position = new Vector2 (10000f, 10000f);
			heroObject.currentQuest.GetComponent<QuestScript> ().RemoveHero();
			heroObject.gameObject.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			heroObject.setLocation ("Travelling home...");
			HeroObject.popupOpen = false;
			Destroy (this.gameObject);
		} 
		else if (heroObject.location.Contains ("Mines"))
		{
			// Mines, Forest, Gods and Dojo each hand the return to their own static ReturnHero,
			// which takes no hero argument, and then close the popup.
			MineScript.ReturnHero ();
			HeroObject.popupOpen = false;
			Destroy (this.gameObject);
		}
		else if (heroObject.location.Contains ("Forest"))
		{
			ForestScript.ReturnHero ();
			HeroObject.popupOpen = false;
			Destroy (this.gameObject);
		}
		else if (heroObject.location.Contains ("Gods"))
		{
			TempleScript.ReturnHero ();
			HeroObject.popupOpen = false;
			Destroy (this.gameObject);
		}
		else if (heroObject.location.Contains ("Dojo"))
		{
			DojoScript.ReturnHero ();
			HeroObject.popupOpen = false;
			Destroy (this.gameObject);
		}
		else if (GuildHallScript.HeroCount () > 1) {
			fireYesNo = YesNoScript.GetYesNo ("Really FIRE this Hero?");
		} else {
			MessageScript.ShowMessage ("You really shouldn't fire your only hero!", 2.5f);
		}
		PlayerData.SaveData ();
	}

	/// <summary>
	/// Fires the hero and frees its bedroom. The hero is compared by reference with the ten static
	/// bedroom slots; a match has its GameObject destroyed, its slot nulled and setRoomCount
	/// called, while a hero in no slot is only passed to heroObject.Fire.
	/// </summary>
	private void Fire()
	{
		heroObject.Fire ();
		if (heroObject == GuildHallScript.bedroom1Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom1Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom2Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom2Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom3Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom3Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom4Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom4Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom5Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom5Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom6Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom6Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom7Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom7Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom8Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom8Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom9Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom9Hero = null;
			GuildHallScript.setRoomCount ();
		}
		else if (heroObject == GuildHallScript.bedroom10Hero) 
		{
			GameObject.Destroy (heroObject.gameObject);
			GuildHallScript.bedroom10Hero = null;
			GuildHallScript.setRoomCount ();
		}
		// Closing clears popupOpen and destroys both the yes/no dialog and this popup, which ends
		// Update's polling.
		HeroObject.popupOpen = false;
		Destroy (fireYesNo);
		Destroy (this.gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// The dialog's answer is read from its choice field every frame; any value other than YES
		// leaves fireYesNo set, and nothing happens.
		if (fireYesNo != null) 
		{
			YesNoScript fireDialog = fireYesNo.transform.GetComponent<YesNoScript> ();
			if (fireDialog.choice == YesNoScript.YES) 
			{
				Fire ();
			}
		}

		// Counts frame time down and refreshes when it reaches zero, giving about one SetData per
		// second. A long frame still triggers only one refresh because the timer is reset to 1
		// rather than topped up, and the first refresh comes about a second after the popup
		// appears.
		timeToNextUpdate -= Time.deltaTime;
		if (timeToNextUpdate <= 0f) 
		{
			timeToNextUpdate = 1f;
			SetData ();
		}
	}
}
