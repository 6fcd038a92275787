/*
 * Button for a hero ready to level up. SetHeroObject must be called first to bind the hero. Click
 * levels the hero, opens a popup comparing old and new stats, then removes the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelUpButtonScript : MonoBehaviour {

    GameObject heroGameObject;
    HeroObject heroScript;
    
    public void SetHeroObject (GameObject h, HeroObject ho) {
        heroGameObject = h;
        heroScript = ho;
    }

    /// <summary>
    /// The popup texts are read after LevelUp, so the right-hand values are the stats after the
    /// level-up and the old* fields supply the left-hand values.
    /// </summary>
    public void Click() {
        heroScript.LevelUp();
        GameObject g = (GameObject)Instantiate(Resources.Load("levelUpPopupPrefab"));
        g.transform.FindChild("textName").transform.GetComponent<Text>().text = heroScript.Name;
        g.transform.FindChild("textLevel").transform.GetComponent<Text>().text = "Level " + heroScript.heroLevel.StringVersionA();
        g.transform.FindChild("textStrength").transform.GetComponent<Text>().text = heroScript.oldStrength.StringVersionA() + " -> " + heroScript.baseStrength.StringVersionA();
        g.transform.FindChild("textWits").transform.GetComponent<Text>().text = heroScript.oldWits.StringVersionA() + " -> " + heroScript.baseIntelligence.StringVersionA();
        g.transform.FindChild("textSpeed").transform.GetComponent<Text>().text = heroScript.oldSpeed.StringVersionA() + " -> " + heroScript.baseSpeed.StringVersionA();
        g.transform.FindChild("textHealth").transform.GetComponent<Text>().text = "Health: " + heroScript.oldHealth.StringVersionA() + " -> " + heroScript.maxBaseHealth.StringVersionA();
        // The popup keeps its local layout under MainGameCanvas. The button destroys itself, so
        // the same level-up is not offered again.
        g.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        Destroy(gameObject);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
