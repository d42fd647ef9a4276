/*
 * Follows the runner Lui along z, randomly sets up a day or night sky with timed colour fades and
 * rain, and advances the endless city. Start rolls night and prob; Update then uses prob to pick
 * one weather path: day with prob 1–3 darkens, night with prob 4–7 brightens, and prob 9 starts
 * rain at once. Each path zeroes prob when it finishes so it runs only once. Independently, every
 * 234 units of travel it asks InfiniteCity to place the next of three patches in turn.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {
	public GameObject camera;
	public GameObject dirLight;
	public GameObject Rain;
	private AudioSource audi;
	public Transform Lui;
	private	float FirstPosition;
	public Vector3 desiredPos;
	Quaternion rot;
	bool rotBack;
	int ChangePatch;
	private Vector3 wantedpos = Vector3.zero;
	bool leaveDogforOtherUSe = true;
	float IncrementTimer;

	float value;
	Color camColoronStart,dirLightClrOnStart,fogColoronStart,camColorStart;
	float dr,dg,db;
	float drTimer,dayTimer;
	float cr,cg,cb;
	bool isnightdone,isDAydone;
	bool night;

	int DayOrnightVAlue;
	int prob;
	// Use this for initialization

	void Start () {
		// Integer Random.Range excludes the maximum, so prob is 1–9 and x below is 1–99, making
		// night 30 of 99 values.
		prob=Random.Range(1,10);
		audi = GetComponent<AudioSource> ();
		int x = Random.Range (1,100);
		if(x<=30){
			night = true;
		}
		else if(x>30){
			night = false;
		}
		// Kept as the target colour the night path brightens back toward.
		camColorStart = camera.GetComponent<Camera> ().backgroundColor;
		if (night) {
			camera.GetComponent<Camera> ().backgroundColor = new Color (0f, 0f, 0f, 1f);
			RenderSettings.fogColor = new Color (0f, 0f, 0f, 1f);
			isnightdone = true;
		} else {
			camColoronStart = camera.GetComponent<Camera> ().backgroundColor;
			fogColoronStart = RenderSettings.fogColor;
			drTimer = 0f;
			dr = 0.44f;
			dg = 0.44f;
			db = 0.44f;
			cr = 0;
			cg = 0;
			cb = 0;
			isnightdone = false;
		}
		if (Utility.ins.PlayMusic) {
			GetComponent<AudioSource> ().Play ();
		}
		value=5f;
		if (prob>=2&&prob<=5&&night) {
			StartCoroutine ("StartRain");
		}
		FirstPosition = gameObject.transform.position.z + 234f; 

	}
	
	// Update is called once per frame
	void Update () {
		if (prob>=1&&prob<=3&&!night) {
			if (Time.timeSinceLevelLoad > 15f && !isnightdone) {
				drTimer+=Time.deltaTime;
				if (drTimer > 0.03f) {
					// Each 0.03 s tick lowers sky and fog channels by 0.003 until blue reaches 0;
					// a blue of 0.3 takes 100 ticks, about 3 s.
					if (camColoronStart.b > 0) {
						camColoronStart.r -= 0.003f;
						camColoronStart.g -= 0.003f;
						camColoronStart.b -= 0.003f;
						fogColoronStart.r -= 0.003f;
						fogColoronStart.g -= 0.003f;
						fogColoronStart.b -= 0.003f;
						camera.GetComponent<Camera> ().backgroundColor = new Color (camColoronStart.r, camColoronStart.g, camColoronStart.b, 1f);
						RenderSettings.fogColor = new Color (fogColoronStart.r, fogColoronStart.g, fogColoronStart.b, 1f);
					}
					drTimer = 0f;
				}
			}
			if (Time.timeSinceLevelLoad > 65f) {
				isnightdone = true;
				prob=0;
			}
		} else if (prob>=4&&prob<=7&&night) {
			// isnightdone was set in Start for night, so after 25 s each 0.03 s tick raises each
			// channel by 0.001 until it reaches camColorStart.
			if (isnightdone && Time.timeSinceLevelLoad > 25f && !isDAydone) {
				dayTimer+=Time.deltaTime;
				if (dayTimer  > 0.03f) {
					if (cr < camColorStart.r) {
						cr += 0.001f; 
					}
					if (cg < camColorStart.g) {
						cg += 0.001f;
					} 
					if (cb < camColorStart.b) {
						cb += 0.001f;
					}
					camera.GetComponent<Camera> ().backgroundColor = new Vector4 (cr, cg, cb, 1f);
					RenderSettings.fogColor = new Vector4 (cr, cg, cb, 1f);
					dayTimer=0;
					if (Time.timeSinceLevelLoad > 85f) {
						isDAydone = true;
						StartCoroutine ("StartRain");
						prob=0;
					}
				}
			}
		}
		else if(prob>8){
			   StartCoroutine ("StartRain");
			prob=0;
		}
		transform.position = new Vector3 (0f,0f,Lui.position.z) ;
		// With a start z of 0 the first patch moves once z passes 239 and the next past 473,
		// cycling ChangePatch 0, 1, 2.
		if (gameObject.transform.position.z > FirstPosition + 5f) {
			if (ChangePatch == 0) {
				InfiniteCity.ins.PlaceChildOneAhead ();
				ChangePatch = 1;
			} else if (ChangePatch == 1) {
				InfiniteCity.ins.PlaceChildTwoAhead ();
				ChangePatch = 2;
			} else if (ChangePatch == 2) {
				InfiniteCity.ins.PlaceChildThreeAhead ();
				ChangePatch = 0;
			}
			FirstPosition = FirstPosition + 234f;
		}
	}
	IEnumerator StartRain(){
		Rain.SetActive (true);
		// Integer arguments give 30–59 whole seconds of rain.
		float rand = Random.Range (30, 60);
		yield return new WaitForSeconds(rand);
		Rain.SetActive (false);
	}
}
