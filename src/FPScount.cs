/*
 * Shows frames per second, one divided by the last frame's time and floored, in a Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPScount : MonoBehaviour {

	private Text UI;
	private float FPS; 

	void Start () {
		UI = GetComponent<Text> ();
	}
	
	void Update () {
		FPS = 1 / Time.deltaTime;
		int x = Mathf.FloorToInt (FPS);
		string y = string.Format ("{0000}", x);
		UI.text = y;
	}
}
