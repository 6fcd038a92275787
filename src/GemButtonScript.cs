/*
 * Moves a gem button down the screen at 600 units per second until its anchored y reaches 55. It
 * grants one gem either when clicked or automatically after 30 seconds, and destroys itself either
 * way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GemButtonScript : MonoBehaviour {

    RectTransform rect;

    float fallRate = 600f;
    float secondsUntilAutoAdd = 30f;

    void Start () {
        rect = gameObject.transform.GetComponent<RectTransform>();
    }
	
	void Update () {
        if (rect.anchoredPosition.y > 55) {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - Time.deltaTime * fallRate);
        }

        secondsUntilAutoAdd -= Time.deltaTime;
        if (secondsUntilAutoAdd <= 0f) {
            PlayerData.Gems.AddNumber(1);
            Destroy(gameObject);
        }
    }

    public void ClickGemButton()
    {
        PlayerData.Gems.AddNumber(1);
        Destroy(gameObject);
    }
}
