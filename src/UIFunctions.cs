/*
 * Scrolls the first town's horizontal view so a named building sits near the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFunctions : MonoBehaviour
{
	private static ScrollRect scroll;
	private static RectTransform scrollTransform;

	public static void MoveToBuilding(string buildingName)
	{
		// Does nothing in the second town or for an unknown name. The scroll references are cached
		// on the first call.
		if (PlayerData.InTown2 == false) {
			if (scroll == null) {
				scroll = GameObject.Find ("Town").transform.GetComponent<ScrollRect> ();
				scrollTransform = GameObject.Find ("Town").transform.FindChild ("SkyBackground").transform.GetComponent<RectTransform> ();
			}

			if (buildingName == "Tavern") {
				CenterToItem (GameObject.Find ("Town").transform.FindChild ("SkyBackground").transform.FindChild ("tavernImage").gameObject.GetComponent<RectTransform> ());
			} else if (buildingName == "Guildhall") {
				CenterToItem (GameObject.Find ("Town").transform.FindChild ("SkyBackground").transform.FindChild ("guildHallImage").gameObject.GetComponent<RectTransform> ());
			} else if (buildingName == "Workers") {
				CenterToItem (GameObject.Find ("Town").transform.FindChild ("SkyBackground").transform.FindChild ("buildersImage").gameObject.GetComponent<RectTransform> ());
			}
		}
	}

	public static void CenterToItem(RectTransform obj)
	{
		// Normalised position = (left edge + half width − 20) / content width. An item at 1000
		// with width 200, on content 4000 wide, gives 0.27. Needs MoveToBuilding to have set the
		// cached references first.
		scroll.horizontalNormalizedPosition = ((obj.offsetMin.x) + (obj.rect.width/2) - 20f) / scrollTransform.rect.width;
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
