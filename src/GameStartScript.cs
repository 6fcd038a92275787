/*
 * Shows the application version in the textVersion child at startup and quits the application when
 * Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartScript : MonoBehaviour {

	void Start () {
        gameObject.transform.FindChild("textVersion").transform.GetComponent<Text>().text = Application.version;
    }
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
