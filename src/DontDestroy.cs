/*
 * Keeps this GameObject alive across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class DontDestroy : MonoBehaviour {
	void Awake(){
		DontDestroyOnLoad (gameObject);
	}
}
