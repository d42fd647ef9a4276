/*
 * Drives a second runner that keeps pace with Eltevel, switches between two lanes, jumps and
 * slides, collects pickups and dies on obstacles. Input arrives as flags, from LeanTouch swipes on
 * the right half of the screen or from the public swipe methods, and Update consumes them. An
 * obstacle hit sets ClarieDie; Update then starts ShowNow, which after delays shows an inset
 * camera with a dog and then a help reminder, until ReviveAndRun or the potion-costing
 * ResetValuesAndRun clears the death. Once Eltevel's LuiDie is set, this runner drives itself
 * forward and keeps speeding up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class ClarieController : MonoBehaviour {
	public Text HelpReminderText;
	/// <summary>
	/// Assigned in Start, so it points at the most recently started instance.
	/// </summary>
	public static ClarieController ins;
	public LayerMask ground;
	public Transform MidPoint;
	public Transform Eltevel;
	public float ClarieRunningSpeed;
	public float ClarieJumpHeight = 2.0f;
	public float gravity = 10.0f;
	public Vector3 groundDis;
	public Animator anim;
	public bool ClarieStartRunning;
	private Vector3 RunningDirection = Vector3.zero;
	private Vector3 InitialPoint;
	private CapsuleCollider collider;
	private Rigidbody rigidbody;
	private  Vector3 controller_center = Vector3.zero;
	private AudioSource[] sounds;
	private AudioSource coin_sound;
	private AudioSource slide_sound;
	private AudioSource jump_Sound;
	private AudioSource hit_Sound;
	/// <summary>
	/// true keeps the runner in the lane at InitialPoint.x, false in the lane 2.7 units to its
	/// right; Update eases toward whichever is set.
	/// </summary>
	private  bool ClarieState = true;
	private bool setCollHeightBack;
	public ParticleSystem CoinsParticlSys3;
	/// <summary>
	/// Pending input flags; SwipeUp is cleared only when a jump happens, so a swipe made in the air
	/// or during the 0.9 s jump cooldown fires on the next grounded frame that allows it.
	/// </summary>
	private  bool SwipeUp;
	private  bool SwipeDown;
	public bool startTimerForMagnet;
	float timerForMagnet;
	public Vector3 DesiredPos;
	public GameObject ExtraPatch;
	public GameObject SecondCamera;
	public GameObject Dog;
	public GameObject HelpReminder;
	private bool Isgrounded;
	private float coolJumpTimer;
	private bool jumpNow=true;
	/// <summary>
	/// Magnet duration in seconds: reset to 10 by a first magnet and raised by 5 for each one
	/// caught while it is active.
	/// </summary>
	private float timerMagnet=10f;
	float PlayerPosOnDeath;
	bool HealedBack;
	public GameObject coinsCollector;
	public GameObject coinsCollector2;
	private float controller_Height;
	public bool speedAdded;
	public float PlayerSpeedIncrement,AnimationsSpeedIncrement;
	public float speedBeforeDeath;
	public float AnimSpeedBeforeDeath;
	float increaseSpeed,increaseAnimSpeed;
	bool showingPatch;
	int goldReduce;
	/// <summary>
	/// Incremented only by pauseAndResume, so the not-enough-potions message and pause happen at
	/// most once for this object.
	/// </summary>
	int nopotionTimer;
	void Start () {
		ins = this;
		CoinsParticlSys3.Stop ();
		HelpReminder.SetActive (false);
		coinsCollector.SetActive (false);
		coinsCollector2.SetActive (false);
		InitialPoint = this.gameObject.transform.position;
		collider = GetComponent<CapsuleCollider> ();
		rigidbody = GetComponent<Rigidbody> ();
		anim = this.gameObject.GetComponent<Animator> ();
		controller_Height = collider.height;
		controller_center = collider.center;

			ClarieStartRunning=true;
		sounds=GetComponents<AudioSource> ();
		// Needs at least four AudioSource components on this object, in the order hit, slide,
		// jump, coin.
		coin_sound = sounds [3];
		slide_sound = sounds [1];
		hit_Sound = sounds [0];
		jump_Sound = sounds [2];
		if (ClarieStartRunning) {
			if (!anim.GetBool("ClarieDie"))
             {			anim.SetBool ("ClarieRun", true);
			RunningDirection = transform.TransformDirection (Vector3.forward);
			// Run is held true for only 0.05 s; makeJumpFalse and makeSlideFalse pulse Jump and
			// Slide the same way.
			StartCoroutine (makeRunFalse ());
			}
		}

	}

	protected virtual void OnEnable()
	{
		// Subscribed here and removed in OnDisable, so a disabled runner ignores swipes.
		Lean.LeanTouch.OnFingerSwipe += OnFingerSwipe;
	}
	
	protected virtual void OnDisable()
	{
		Lean.LeanTouch.OnFingerSwipe -= OnFingerSwipe;
	}
	
	public void OnFingerSwipe(Lean.LeanFinger finger)
	{
		var swipe = finger.SwipeDelta;
	
		if (!EventSystem.current.IsPointerOverGameObject () && finger.ScreenPosition.x > Screen.width / 2) {
			if (ClarieStartRunning) {
				if (!anim.GetBool("ClarieDie")){
					// The larger axis decides the direction: a delta of (-50, 20) counts as left,
					// and one of (20, -50) as down.
					if (swipe.x < -Mathf.Abs (swipe.y)) {
						if (!ClarieState) {
							ClarieState = true;
						}
					}

					if (swipe.x > Mathf.Abs (swipe.y)) {
						if (ClarieState) {
							ClarieState = false;
						}
					}

					if (swipe.y < -Mathf.Abs (swipe.x)) {
						SwipeDown = true;
					}

					if (swipe.y > Mathf.Abs (swipe.x)) {
						SwipeUp = true;
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		Isgrounded = IsGrounded ();
		// showingPatch makes ShowNow start only once per death, and only while Eltevel is alive.
		if (anim.GetBool("ClarieDie")&&!showingPatch) {
			if (!EltevelController.ins.anim.GetBool("LuiDie")) {
				HealedBack=false;
				StartCoroutine (ShowNow());
				// ShowNow later puts the runner back at this starting height.
				PlayerPosOnDeath=InitialPoint.y;
				showingPatch=true;
			}
		}
		if (!EltevelController.ins.anim.GetBool ("LuiDie")) {
			if (!anim.GetBool ("ClarieDie")) {
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x, this.gameObject.transform.position.y, Eltevel.position.z);
			}
		}
		if (!ClarieState) {
			// At 60 fps the factor 25 × 1/60 closes about 42% of the remaining lane gap per frame.
			this.gameObject.transform.position  = Vector3.Lerp (this.gameObject.transform.position, new Vector3 (InitialPoint.x + 2.7f, this.gameObject.transform.position.y, this.gameObject.transform.position.z), Time.deltaTime * 25);
		}


		if (ClarieState) {
			this.gameObject.transform.position  = Vector3.Lerp (this.gameObject.transform.position, new Vector3 (InitialPoint.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z), Time.deltaTime * 25);

		}
		if (!jumpNow) {
			coolJumpTimer+=Time.deltaTime;
			if(coolJumpTimer>=0.9f){
				jumpNow=true;
				coolJumpTimer=0;
			}
		}
		if (!anim.GetBool ("ClarieSlide")) {
			if (setCollHeightBack) {
				setCollHeightBack=false;
				collider.height = controller_Height;
				collider.center = controller_center;
			}
		}
		if (Isgrounded) {
			Vector3 velocity = rigidbody.velocity;
			if (SwipeUp&&jumpNow) {
				if (anim.GetBool ("ClarieSlide")) {
					anim.SetBool ("ClarieSlide", false);
				}
				if (Utility.ins.PlayMusic) {
					jump_Sound.Play ();
				}
				StartCoroutine (makeJumpFalse ());
				anim.SetBool ("ClarieJump", true);
				// Launch speed from v = √(2gh): the defaults of 2 and 10 give about 6.32.
				rigidbody.velocity = new Vector3 (velocity.x, Mathf.Sqrt (2 * ClarieJumpHeight * gravity), velocity.z);
				jumpNow=false;
				SwipeUp = false;
			}
			if (SwipeDown) {
				if (anim.GetBool ("ClarieJump")) {
					anim.SetBool ("ClarieJump", false);
				}
				if (Utility.ins.PlayMusic) {
					slide_sound.Play ();
				}
				StartCoroutine (makeSlideFalse ());
				anim.SetBool ("ClarieSlide", true);
				SwipeDown = false;
			}
		} else if (SwipeDown) {
			rigidbody.AddForce (new Vector3 (0, -gravity * 4 * rigidbody.mass, 0));
			if (anim.GetBool ("ClarieJump")) {
				anim.SetBool ("ClarieJump", false);
			}
			if (Utility.ins.PlayMusic) {
				slide_sound.Play ();
			}
			anim.SetBool ("ClarieSlide", true);
			StartCoroutine (makeSlideFalse ());
			SwipeDown = false;
		}
		if (startTimerForMagnet) {
			timerForMagnet+=Time.deltaTime;
			// Keeps the coin collector 10 units behind the runner on z while the magnet lasts; at
			// timeout both collectors are hidden and EltevelObsgenerator's nowSearch is cleared.
			coinsCollector.transform.position=new Vector3(coinsCollector.transform.position.x,coinsCollector.transform.position.y,this.gameObject.transform.position.z-10f);
			if(timerForMagnet>timerMagnet){
				coinsCollector.SetActive (false);
				EltevelObsgenerator.ins.nowSearch = false;
				coinsCollector2.SetActive (false);
				timerForMagnet=0;
				startTimerForMagnet=false;
			}
		}
		// This runs after the restore above, so the collider stays at half height and centre for
		// every frame the slide state plays, and returns the frame after both the state and the
		// Slide flag have ended.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("running_slide")) {
			collider.height = controller_Height / 2f;
			collider.center = controller_center / 2f;
			setCollHeightBack=true;
		}
		if (EltevelController.ins.anim.GetBool ("LuiDie")) {
			if (!anim.GetBool ("ClarieDie")) {
				// Once Eltevel dies this runner moves itself forward. A zero RunningDirection, set on
				// a hit, stops it.
				transform.Translate (RunningDirection * ClarieRunningSpeed * Time.deltaTime);
			}
		}
		if (EltevelController.ins.anim.GetBool ("LuiDie")) {
			if (!anim.GetBool ("ClarieDie")) {
				// Every 0.1 s adds PlayerSpeedIncrement to running speed, and every 2 s adds
				// AnimationsSpeedIncrement to anim speed.
				increaseSpeed += Time.deltaTime;
				increaseAnimSpeed += Time.deltaTime;
				if (increaseSpeed > 0.1f) {
					ClarieRunningSpeed = ClarieRunningSpeed + PlayerSpeedIncrement;
					increaseSpeed = 0;
				}
				if (increaseAnimSpeed > 2f) {
					anim.speed = anim.speed + AnimationsSpeedIncrement;
					increaseAnimSpeed = 0;
				}
				// This runs once, on the first frame after Eltevel dies. It saves the current speeds,
				// then adds 3.5 to running speed and raises anim speed to at least 1.
				if (!speedAdded) {
					speedBeforeDeath = ClarieRunningSpeed;
					AnimSpeedBeforeDeath = anim.speed;
					ClarieRunningSpeed = ClarieRunningSpeed + 3.5f;
					if (anim.speed < 1f) {
						anim.speed = 1;
					} else {
						anim.speed = anim.speed + 0.05f;
					}
					speedAdded = true;
				}
			}
		}
	}
	public void swipeUp(){
		SwipeUp = true;
	}

	public void swipeDown(){
		SwipeDown = true;
	}
	public void swipeLeft(){
		if (!ClarieState) {
			ClarieState = true;
		
		}
	}
	public void swipeRight(){
		
		if (ClarieState) {
			ClarieState = false;
		}
	}
	/// <summary>
	/// Holds the body kinematic for 0.1 s through applyGravity, places the runner 5 units past
	/// MidPoint on z at start height, and sets HealedBack so a pending ShowNow shows nothing more.
	/// </summary>
	public void ReviveAndRun(){
		rigidbody.isKinematic = true;
		StartCoroutine (applyGravity ());
		RunningDirection = transform.TransformDirection (Vector3.forward);
		anim.SetBool ("ClarieDie", false);
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x, InitialPoint.y, MidPoint.position.z + 5f);
				EltevelController.ins.anim.speed = EltevelController.ins.AnimSpeedBeforeDeath + (0.001f);
			// Eltevel resumes 1.5 below his speed before the boost.
			EltevelController.ins.LuiRunningSpeed = EltevelController.ins.speedBeforeDeath - 1.5f;
			EltevelController.ins.speedAdded = false;
			coinsCollector.SetActive (false);
			coinsCollector2.SetActive (false);
			HealedBack=true;
			SecondCamera.SetActive (false);
		Dog.SetActive (false);
		ExtraPatch.SetActive (false);
		showingPatch=false;
		HelpReminder.SetActive (false);
		}

	/// <summary>
	/// Costs 2 potions: with 3 it leaves 1 and revives the runner 3 units ahead of where it stands,
	/// with Eltevel 0.25 above his pre-boost speed; with fewer than 2 it only shows the message,
	/// once.
	/// </summary>
	public void ResetValuesAndRun(){
		if (Utility.ins.totalPotions >=2) {
		Utility.ins.totalPotions -= 2; 
		rigidbody.isKinematic = true;
		StartCoroutine (applyGravity ());
		RunningDirection = transform.TransformDirection (Vector3.forward);
		anim.SetBool ("ClarieDie", false);
		this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x, InitialPoint.y, this.gameObject.transform.position.z + 3f);
		EltevelController.ins.anim.speed = EltevelController.ins.AnimSpeedBeforeDeath + (0.001f);
		EltevelController.ins.LuiRunningSpeed = EltevelController.ins.speedBeforeDeath + 0.25f;
		EltevelController.ins.speedAdded = false;
		coinsCollector.SetActive (false);
		coinsCollector2.SetActive (false);
		showingPatch=false;
		HelpReminder.SetActive (false);
		}
		else if (nopotionTimer<1){
			HelpReminderText.text="Not enough Potions, Go to shop.";
			// WaitForSeconds counts scaled time, so at this scale the 0.000125 s wait in
			// pauseAndResume lasts about 1.25 real seconds before time resumes.
			Time.timeScale=0.0001f;
			StartCoroutine("pauseAndResume");
			}
	}
	IEnumerator pauseAndResume(){
		nopotionTimer++;
		yield return new WaitForSeconds (0.000125f);
		Time.timeScale=1;
	}
	IEnumerator applyGravity(){
		yield return new WaitForSeconds (0.1f);
		rigidbody.isKinematic = false;
	}
	void FixedUpdate(){
		// Extra downward force each physics step; with mass cancelled it is an acceleration of 1.3
		// × gravity, 13 with the default.
		rigidbody.AddForce (new Vector3 (0, -gravity * rigidbody.mass*1.3f, 0));
	}
	/// <summary>
	/// An obstacle stops self-driven motion, knocks the runner 2.5 units back on z and sets
	/// ClarieDie, which Update's death branch picks up.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "obstacle") {
			RunningDirection=Vector3.zero;
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z - 2.5f);
			if (Utility.ins.PlayMusic) {
				hit_Sound.Play ();
			}
			anim.speed = 1;
			anim.SetBool ("ClarieDie", true);
		}
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "coin") {
			// Tints the burst for each pickup type and restarts it, so every pickup replays it
			// from the start.
			CoinsParticlSys3.startColor=new Color(1f,0.749f,0f,1f);
			if(CoinsParticlSys3.isPlaying){
				CoinsParticlSys3.Stop();
			}
			CoinsParticlSys3.Play ();
			if (Utility.ins.PlayMusic) {
				coin_sound.Play ();
			}
			if (EltevelController.ins.anim.GetBool ("LuiDie")) 
			{
				// While Eltevel is dead only every second coin adds gold. Score still rises by 15 per
				// coin.
				goldReduce++;
				// Example while Eltevel is dead: four coins give 2 gold and 60 score.
				if(goldReduce==2){ 
					UIHandler.ins.goldcounter += 1;
					goldReduce=0;
				}
			}
			else{UIHandler.ins.goldcounter += 1;}
			UIHandler.ins.SCOcounter += 15;
		}

		if (other.gameObject.tag == "potion") {
			CoinsParticlSys3.startColor=new Color(0,0.098f,1f,1f);
			if(CoinsParticlSys3.isPlaying){
				CoinsParticlSys3.Stop();
			}
			CoinsParticlSys3.Play ();
			if (Utility.ins.PlayMusic) {
				coin_sound.Play ();
			}
			UIHandler.ins.SCOcounter += 50;
			Utility.ins.totalPotions++;
			}

		if (other.gameObject.tag == "magnet") {
			CoinsParticlSys3.startColor=new Color(1f,0f,0.015f,1f);
			if(CoinsParticlSys3.isPlaying){
				CoinsParticlSys3.Stop();
			}
			CoinsParticlSys3.Play ();
			// A first magnet starts a 10 s window; one caught 6 s into it raises the limit to 15,
			// leaving 9 s.
			if (!startTimerForMagnet) {
				if (Utility.ins.PlayMusic) {
					coin_sound.Play ();
				}
				startTimerForMagnet = true;
				coinsCollector.SetActive (true);
				coinsCollector2.SetActive (true);
				UIHandler.ins.SCOcounter += 50;
				timerMagnet=10f;
			} else {
				UIHandler.ins.SCOcounter += 50;
				if (Utility.ins.PlayMusic) {
					coin_sound.Play ();
				}
				timerMagnet += 5f;
			}
		}
	}
	/// <summary>
	/// Casts from 0.1 above the transform along its down axis for 0.1 units, so only ground-layer
	/// colliders reaching up to the runner's own position count.
	/// </summary>
	public bool IsGrounded()
	{
		float distanceToGround = 0.1f;
		Vector3 pos = transform.position - new Vector3(0, -0.1f, 0);

		return Physics.Raycast(pos, -transform.up * 10f, distanceToGround, ground);
	}
	IEnumerator makeRunFalse(){
		yield return new WaitForSeconds (0.05f);
		anim.SetBool ("ClarieRun", false);
	}
	IEnumerator makeJumpFalse(){
		yield return new WaitForSeconds (0.05f);
		anim.SetBool ("ClarieJump", false);
	}
	IEnumerator makeSlideFalse(){
		yield return new WaitForSeconds (0.05f);
		anim.SetBool ("ClarieSlide", false);
	}
	/// <summary>
	/// After 2 s, unless revived or Eltevel has died, shows the inset camera and barking dog for 2.5
	/// s, then the help reminder.
	/// </summary>
	IEnumerator ShowNow(){
		yield return new WaitForSeconds (2f);
		if (!EltevelController.ins.anim.GetBool("LuiDie")){
			if(!HealedBack){
			// Local offsets put the patch 50 units behind the runner, the inset camera up and to
			// its left looking at it, and the dog 3.85 units ahead facing it.
			ExtraPatch.transform.position=this.gameObject.transform.TransformPoint(new Vector3(0,0,-50f));
			SecondCamera.transform.position=this.gameObject.transform.TransformPoint(new Vector3(-5f,8f,5f));
			SecondCamera.transform.LookAt(this.gameObject.transform.position);
			Dog.transform.position=this.gameObject.transform.TransformPoint(new Vector3(0,2f,3.85f));
			Dog.transform.LookAt(this.gameObject.transform.position);
				this.transform.position=new Vector3(this.transform.position.x,PlayerPosOnDeath,this.transform.position.z);
			SecondCamera.SetActive (true);
				// Viewport rectangle in screen fractions: the inset starts 70% across and 43% up,
				// with 30% width.
				SecondCamera.GetComponent<Camera> ().rect =new Rect (0.70f, 0.43f, 0.30f, 0.64f);
			ExtraPatch.SetActive(true);
			Dog.SetActive (true);
			Dog.GetComponent<Animator> ().SetBool ("Bark", true);

			yield return new WaitForSeconds(2.5f);
			if (!EltevelController.ins.anim.GetBool("LuiDie")){
				if(!HealedBack){
					SecondCamera.SetActive (false);
					ExtraPatch.SetActive (false);
					Dog.SetActive (false);
					HelpReminder.SetActive (true);
					HelpReminderText.text="Help !!!";
				}
			}
			}
		}
	}
}
