/*
 * A clickable bird that flies across the canvas and gives gold, or spawns a gem if it is a gem
 * bird. Init picks the side it starts from, its speed and its reward. Update moves it until it
 * leaves the range and destroys it. ClickBird switches it to falling, and from then on Update
 * drifts it down while fading it out.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdScript : MonoBehaviour {

	/// <summary>
	/// Local units per second; Init scales it by a random factor between 0.75 and 1.25.
	/// </summary>
	private float moveSpeed  =150f;
	private float moveDirection = 1f;

	private bool falling = false;
	private float fallSpeed = 250f;
	private IdleNumber goldValue;
	private int gemValue = 0;
	private Image fallingBirdImage;
	private float fallingAlpha = 1f;
	private float fallingAlphaRate = 1f;

	/// <summary>
	/// Spawn height is picked from 0 to 349 by Rand.Next(bottomY).
	/// </summary>
	private int bottomY = 350;

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// 0 below tavern level 2, otherwise a 2.5% chance.
	/// </summary>
	public static float gemBirdChance() {

		if(PlayerData.TavernLevel < 2) {
			return 0f;
		} else {
			return 0.025f;
		}
	}

	public void ClickBird() {
		// The falling flag makes the click pay out only once.
		if(!falling) {
			SoundEffects.PlayGetItem();
			gameObject.transform.GetComponent<Animator>().Stop();
			// The flapping frames are hidden and "Image (3)" becomes the falling sprite. Gem birds
			// show "Image" instead and hide every other frame.
			gameObject.transform.Find ("Image").transform.GetComponent<Image>().color = new Color(1,1,1,0);
			gameObject.transform.Find ("Image (1)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
			gameObject.transform.Find ("Image (2)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
			fallingBirdImage = gameObject.transform.Find ("Image (3)").transform.GetComponent<Image>();
			if(gemValue > 0) {
				gameObject.transform.Find ("Image").transform.GetComponent<Image>().color = new Color(1,1,1,1);
				gameObject.transform.Find ("Image (1)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find ("Image (2)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find ("Image (3)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find ("Image (4)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find ("Image (5)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				fallingBirdImage = gameObject.transform.Find ("Image").transform.GetComponent<Image>();
			}

			fallingBirdImage.color = new Color(1,1,1,1);

						// Instantiate Gold Animation
			if(gemValue>0){
				GameObject gemPrefab = (GameObject)Instantiate(Resources.Load("GemPrefab"));
				gemPrefab.transform.SetParent(gameObject.transform.parent.transform, false);
				RectTransform rt = gemPrefab.GetComponent <RectTransform>();
				rt.transform.position = gameObject.transform.position;
				rt.transform.localScale = gameObject.transform.localScale*0.75f;
			} else {
				GameObject goldPrefab = (GameObject)Instantiate(Resources.Load("goldCoinPrefab"));
				RectTransform rt = goldPrefab.GetComponent <RectTransform>();
				goldPrefab.transform.SetParent(gameObject.transform, false);
				rt.transform.localPosition = new Vector2 (0f,0f);
				rt.transform.localScale = gameObject.transform.localScale*0.75f;
				goldPrefab.GetComponent<Animator> ().SetTrigger ("AnimateCoins");
				Destroy(goldPrefab, 2f);
			}


			falling = true;
			// Only gold birds add anything to PlayerData here; a gem bird only spawns GemPrefab.
			if(gemValue==0)
			PlayerData.AddGold(goldValue);
		}
	}

	public void Init(int level, bool gemBird) {
		// The factor is 1 + (-0.25 + r*0.5) with r in [0, 1), giving 0.75 to 1.25; e.g. r = 0.5
		// keeps 150.
		moveSpeed *= (1f + (float)(-.25f+(PlayerData.Rand.NextDouble())*0.5));
		// A coin flip decides the start. Left start: x = -3500, flying right, anchored top-left.
		// Right start: x = 4000, flying left, with x-scale -1 to mirror the sprite.
		if (PlayerData.Rand.Next (2) == 0) {
			RectTransform rt = (RectTransform)gameObject.transform;
			rt.anchorMin =new Vector2(0f,1f);
			rt.anchorMax =new Vector2(0f,1f);

			gameObject.transform.localPosition = new Vector3(-3500, PlayerData.Rand.Next(bottomY), 0);
		} else {
			gameObject.transform.localPosition = new Vector3(4000, PlayerData.Rand.Next (bottomY), 0);
			moveDirection = -1f;
			RectTransform rt = (RectTransform)gameObject.transform;
			rt.localScale = new Vector2(-1,1);
		}


		if (gemBird) {
			gemValue = 1;
		} else {
			// Gold is level^3, with one more factor of level past each of 2, 4, 6 and 7. For
			// example, level 3 gives 3^4 = 81, level 5 gives 5^5 = 3125 and level 8 gives 8^7.
			goldValue =new IdleNumber(level);
			goldValue.MultiplyBy(level);
			goldValue.MultiplyBy (level);
			if(level > 2){
				goldValue.MultiplyBy(level);
			}
			if(level > 4){
				goldValue.MultiplyBy(level);
			}
			if(level > 6){
				goldValue.MultiplyBy(level);
			}
			if(level > 7){
				goldValue.MultiplyBy (level);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	     
		if (!falling) {
			Vector3 pos = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3(pos.x + moveSpeed*Time.deltaTime*moveDirection,pos.y, pos.z);

			// The ±5000 limit lies past both spawn points, so the bird is removed only after it
			// has crossed the screen.
			if(gameObject.transform.localPosition.x < -5000f || gameObject.transform.localPosition.x > 5000f) {
				Destroy(gameObject);
			}
		} else {
			// Alpha drops by 1 per second, so the bird is invisible after about a second.
			// Meanwhile it drifts sideways at 66% speed, falls at 250 units per second, and is
			// removed after a 2 second delay.
			fallingAlpha -= fallingAlphaRate*Time.deltaTime;
			fallingBirdImage.color = new Color(1,1,1,fallingAlpha);
			Vector3 pos = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3(pos.x + (moveSpeed*.66f)*Time.deltaTime*moveDirection,pos.y-fallSpeed*Time.deltaTime, pos.z);
			Destroy(gameObject, 2f);
		}
	
	}
}
