/*
 * Fills a loot popup with one item and lets the player keep or sell it. SetLoot rolls the item
 * from random tiers, while SetStaticItem takes a given name. Both classify the item through
 * ChestScript.ItemType, fill in its name, description and sprite, and hide the sell button unless
 * it is a weapon or armour. ClickItem files the item in the matching ChestScript list and
 * ClickSell turns it into gold. Both clear POPUP_OPEN and destroy the popup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TreasureChestScript : MonoBehaviour
{
    public static bool POPUP_OPEN = false;

	public string lootItem = "";
	private int itemType=ItemScript.TYPE_USABLE;
    /// <summary>
    /// Per-call chance of entering the charm and special-item branch.
    /// </summary>
    private float charmChance = 0.09f;

    // Use this for initialization
    void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void DisableSellButton()
	{
		gameObject.transform.FindChild ("sellButton").gameObject.SetActive (false);
	}

	/// <summary>
	/// The tiers are tried in order: charms, then equipment, then tonics, with three tonic tiers
	/// gated by maxLevel. If no branch fires, the passed item stays.
	/// </summary>
	public void SetLoot(int minLevel, int maxLevel, float equipmentChance, string item, bool includeTown2)
	{
		lootItem = item;

		// Drawn once up front and shared by the charm ladder, so its cumulative cut-offs split the
		// fallback charms as Gold 47%, Prestige 23%, Quicksilver 8%, Brute 8%, Time 6% and Wisdom
		// 8%.
		double rand = PlayerData.Rand.NextDouble ();


        // Skipped when equipmentChance is 1 or more, so guaranteed-equipment chests never give
        // charms.
        if (PlayerData.Rand.NextDouble() < charmChance && equipmentChance < 1f)
        {
            // Each special item draws its own fresh number, checked in order from the highest
            // level gate.
            if (maxLevel >= 30 && PlayerData.Rand.NextDouble() < 0.1)
            {
                lootItem = "Crown";
            }
            else if (maxLevel >= 20 && PlayerData.Rand.NextDouble() < 0.1)
            {
                lootItem = "Golden Artifact";
            }
            else if (maxLevel >= 20 && includeTown2 & PlayerData.Rand.NextDouble() < 0.08)
            {
                lootItem = "Boost Charm";
            }
            else if (maxLevel >= 10 && PlayerData.Rand.NextDouble() < 0.1)
            {
                lootItem = "Gold Trophy";
            }
            else if (rand < 0.47)
            {
                lootItem = "Gold Charm";
            }
            else if (rand < 0.7)
            {
                lootItem = "Prestige Charm";
            }
            else if (rand < 0.78)
            {
                lootItem = "Quicksilver Charm";
            }
            else if (rand < 0.86)
            {
                lootItem = "Brute Charm";
            }
            else if (rand < 0.92)
            {
                lootItem = "Time Charm";
            }
            else
            {
                lootItem = "Wisdom Charm";
            }
        }
        else if(PlayerData.Rand.NextDouble()<equipmentChance){
            var possible = EquipmentObject.PossibleEquipment(maxLevel, includeTown2);
            lootItem = possible[PlayerData.Rand.Next(possible.Count)];

            // Level is uniform over minLevel to maxLevel, which needs maxLevel >= minLevel. For
            // example, min 2 and max 5 make Next(4) give 0 to 3, so the level is 2 to 5, giving
            // names like "+3 Sword". Level 0 adds no prefix.
            int level = minLevel + PlayerData.Rand.Next(maxLevel - minLevel + 1);

            if (level > 0)
            {
                lootItem = "+" + level + " " + lootItem;
            }
        }
		else if(maxLevel>=75 && PlayerData.Rand.NextDouble()>0.8){
			double rand1 = PlayerData.Rand.NextDouble ();

			if (rand1 < 0.33) {
				lootItem = "Strength Tonic";
			} else if (rand1 < 0.66) {
				lootItem = "Wit Tonic";
			} else {
				lootItem = "Speed Tonic";
			}
		}
		else if(maxLevel>=100 && PlayerData.Rand.NextDouble()>0.65){
			double rand1 = PlayerData.Rand.NextDouble ();

			if (rand1 < 0.33) {
				lootItem = "Strength Tonic";
			} else if (rand1 < 0.66) {
				lootItem = "Wit Tonic";
			} else {
				lootItem = "Speed Tonic";
			}
		}
		else if(maxLevel>=130 && PlayerData.Rand.NextDouble()>0.5){
			double rand1 = PlayerData.Rand.NextDouble ();

			if (rand1 < 0.33) {
				lootItem = "Strength Tonic";
			} else if (rand1 < 0.66) {
				lootItem = "Wit Tonic";
			} else {
				lootItem = "Speed Tonic";
			}
		}


		// Any type other than weapon, armour or consumable is filed as a trophy.
		string type = ChestScript.ItemType (lootItem);

		if (type == "Weapon") {
			itemType = ItemScript.TYPE_WEAPON;
		} else if (type == "Armour") {
			itemType = ItemScript.TYPE_ARMOUR;
		} else if (type == "Consumable Item") {
			itemType = ItemScript.TYPE_USABLE;
		} else {
			itemType = ItemScript.TYPE_TROPHY;
		}

		this.gameObject.transform.Find ("textItemName").transform.GetComponent<Text> ().text = lootItem;
		this.gameObject.transform.Find ("textDescription").transform.GetComponent<Text> ().text = ItemScript.Description (lootItem);

		this.gameObject.transform.Find ("Panel").transform.FindChild ("itemImage").transform.GetComponent<Image> ().sprite = ItemScript.Sprite (lootItem);

		SetSellButton ();
	}

	public void SetStaticItem(string item)
	{
		lootItem = item;

		string type = ChestScript.ItemType (lootItem);

		if (type == "Weapon") {
			itemType = ItemScript.TYPE_WEAPON;
		} else if (type == "Armour") {
			itemType = ItemScript.TYPE_ARMOUR;
		} else if (type == "Consumable Item") {
			itemType = ItemScript.TYPE_USABLE;
		} else {
			itemType = ItemScript.TYPE_TROPHY;
		}

		this.gameObject.transform.Find ("textItemName").transform.GetComponent<Text> ().text = lootItem;
		this.gameObject.transform.Find ("textDescription").transform.GetComponent<Text> ().text = ItemScript.Description (lootItem);

		this.gameObject.transform.Find ("Panel").transform.FindChild ("itemImage").transform.GetComponent<Image> ().sprite = ItemScript.Sprite (lootItem);

		SetSellButton ();
	}

	/// <summary>
	/// Only hides the button and never re-shows it.
	/// </summary>
	public void SetSellButton()
	{
		if (itemType != ItemScript.TYPE_WEAPON && itemType != ItemScript.TYPE_ARMOUR) {
			gameObject.transform.FindChild ("sellButton").gameObject.SetActive (false);
		}
	}

	public void ClickSell()
	{
		EquipmentObject eq = new EquipmentObject (lootItem);
		// The gold value is truncated to a whole number before it is added.
		PlayerData.AddGold(new IdleNumber((int)eq.goldValue ()));
		MessageScript.ShowMessage ("You've sold the item.", 0.5f);
		POPUP_OPEN = false;
		Destroy (this.gameObject);
	}

	public void ClickItem()
	{
		if (itemType == ItemScript.TYPE_USABLE) {
			ChestScript.ConsumableItems.Add (lootItem);
		} else if (itemType == ItemScript.TYPE_ARMOUR || itemType == ItemScript.TYPE_WEAPON) {
			ChestScript.Equipment.Add (lootItem);
		} else if (itemType == ItemScript.TYPE_TROPHY) {
			// Trophy is the last branch, so every item type reaches one list.
			ChestScript.Trophies.Add (lootItem);
		}

		ChestScript.ShowCollectAnimation ();
		POPUP_OPEN = false;
		quickItemScript.setQuickItem ();
		Destroy (this.gameObject);
	}

}
