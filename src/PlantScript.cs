/*
 * A tappable plant is given a random type and sprite, and a tap hands that type to
 * ApothecaryScript.CollectPlant before the plant plays its pickup animation and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlantScript : MonoBehaviour {
    public static int TYPE_1 = 1;
    public static int TYPE_2 = 2;
    public static int TYPE_3 = 3;
    public static int TYPE_4 = 4;

    /// <summary>
    /// This stays TYPE_1 until a SetType method picks a random type.
    /// </summary>
    public int plantType = TYPE_1;
    bool collected;

	void Start () {
	
	}

	public void SetType1() {
        // Next(4) returns 0 to 3, so the type is 1 to 4, and SetType2's +5 gives 5 to 8.
        plantType = PlayerData.Rand.Next(4)+1;
		this.gameObject.transform.FindChild("Image").transform.GetComponent<Image>().sprite = image();
	}
	public void SetType2() {
		plantType = PlayerData.Rand.Next(4)+5;
		this.gameObject.transform.FindChild("Image").transform.GetComponent<Image>().sprite = image();
	}
	
	void Update () {
	
	}
	
	public Sprite image() {
		// The sprite path is built from the type, so type 6 loads "Sprites/plant6".
		return Resources.Load<Sprite>("Sprites/plant"+plantType);
	}
	
	public static Sprite plantimage(int type) {
		return Resources.Load<Sprite>("Sprites/plant"+type);
	}

	public void Click() {
		// The plant stays for its one second animation; a second tap in that time collects nothing.
		if (collected) return;
		collected = true;
        SoundEffects.PlayGetItem();
		ApothecaryScript.CollectPlant(plantType);
		this.gameObject.transform.GetComponent<Animator>().SetTrigger("GetPlant");
		Destroy(this.gameObject, 1);	
	}

}
