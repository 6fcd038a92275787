/*
 * Equips an item from the chest onto a hero. The hero's previously equipped item of the same kind
 * goes back to the chest, then one copy of the new item is removed from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroEquipScript : MonoBehaviour
{
    public HeroObject heroObject;
    public EquipmentObject equipObject;
    public GameObject equipmentPopup;

    public void Equip()
    {
        // Shop items are ignored. Anything whose type is not ItemScript.TYPE_WEAPON is treated as
        // armour.
        if (!equipObject.InShop)
        {
            if (equipObject.type == ItemScript.TYPE_WEAPON)
            {
                // An empty name means the slot was unused, so nothing is returned to the chest.
                if (heroObject.weaponName != string.Empty)
                {
                    ChestScript.AddItem(heroObject.weaponName);
                }
                heroObject.weaponName = equipObject.itemName;
                heroObject.weapon = equipObject;
            } else
            {
                if (heroObject.armourName != string.Empty)
                {
                    ChestScript.AddItem(heroObject.armourName);
                }
                heroObject.armourName = equipObject.itemName;
                heroObject.armour = equipObject;
            }
            // Only the first matching name is removed. The break keeps any duplicate copies in the
            // chest.
            for (int i = 0; i < ChestScript.Equipment.Count; i++)
            {
                if (ChestScript.Equipment[i] == equipObject.itemName)
                {
                    ChestScript.Equipment.RemoveAt(i);
                    break;
                }
            }
            Destroy(equipmentPopup);
            MessageScript.ShowMessage("Your item is equipped.", 0.5f);
            ChestScript.CloseAndReopen();
        }
    }
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
