/*
 * Runs the player named Lui along a fixed forward direction at a speed that keeps growing, across
 * three lanes, with jumps, slides, pickups, obstacle hits and revives. LeanTouch swipes only
 * change PlayerState and the SwipeUp/SwipeDown flags. Update reads those flags each frame and sets
 * Animator bools, and short coroutines clear those bools again a few hundredths of a second later.
 * Through their static ins fields it reads ClarieController, Utility and UIHandler, and writes
 * score, gold and potion counts into them. Update relies on the collider, rigidbody, Animator and
 * sounds cached in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using Lean;

public class EltevelController : MonoBehaviour
{
    /// <summary>
    /// Awake destroys one of the first two entries depending on the random material, so at least
    /// two are required.
    /// </summary>
    public GameObject[] Environments;
    public float LuiRunningSpeed = 25f;
    public float LuiJumpHeight = 2f;
    public float gravity = 10f;
    /// <summary>
    /// Stays zero until Start or a revive sets it to forward. An obstacle hit resets it to zero,
    /// which stops the Translate at the end of Update.
    /// </summary>
    Vector3 RunningDirection = Vector3.zero;
    public bool nowPush = false;
    public Material[] bodyMats;
    public SkinnedMeshRenderer bodyPlayer;
    public static EltevelController ins;
    public LayerMask ground;
    public Animator anim;
    public bool LuiStartRunning = false;
    public bool startTimerForMagnet = false;
    public Transform MidPoint;
    public GameObject coinsCollector;
    public GameObject coinsCollector2;
    public float PlayerSpeedIncrement;
    public float AnimationsSpeedIncrement;
    public ParticleSystem CoinsParticlSys3;
    AudioSource[] sounds;
    AudioSource coin_sound;
    AudioSource slide_sound;
    AudioSource jump_Sound;
    AudioSource hit_Sound;
    Vector3 InitialPoint;
    private CapsuleCollider collider;
    private Rigidbody rigidbody;
    bool showingPatch = false;
    bool setCollHeightBack = false;
    bool SwipeUp;
    bool SwipeDown;
    public bool Isgrounded;
    bool HealedBack = false;
    public bool speedAdded;
    float coolJumpTimer = 0f;
    float coolSlideTimer = 0f;
    float controller_Height = 0.0f;
    Vector3 controller_center = Vector3.zero;
    public float speedBeforeDeath;
    public float AnimSpeedBeforeDeath;
    float PlayerPosOnDeath;
    bool jumpNow = true;
    bool swipeLeRi = true;
    float timerForMagnet = 0f;
    /// <summary>
    /// Current magnet duration in seconds: 10 on a fresh pickup, plus 5 for each magnet taken while
    /// one is active.
    /// </summary>
    float timerMagnet = 10f;
    float increaseSpeed = 0f;
    float increaseAnimSpeed = 0f;
    int goldReduce = 0;
    int nopotionTimer = 0;
    float castDistance = 1.32f;
    float RayLength = -0.02f;
    /// <summary>
    /// Lane index, clamped to -1, 0 or 1. Update maps it to x offsets of -3, 0 and +3 from
    /// InitialPoint.x.
    /// </summary>
    int PlayerState = 0;
    public bool flying;
    float flightTime;
    public GameObject JetPet;

    protected virtual void OnEnable()
    {
        // Hook into the OnFingerSwipe event
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
    }

    protected virtual void OnDisable()
    {
        // Unhook into the OnFingerSwipe event
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
    }

    void Awake()
    {
        // Random.Range with ints excludes the upper bound, so value is 0, 1 or 2. Values 0 and 2
        // remove Environments[0], and 1 removes Environments[1].
        int value = Random.Range(0, 3);
        bodyPlayer.material = bodyMats[value];
        if (value == 0 || value == 2)
        {
            Destroy(Environments[0]);
        }
        else if (value == 1 || value == 3)
        {
            Destroy(Environments[1]);
        }
    }

    void Start()
    {
        // Other scripts reach this player through ins, which is only set here.
        ins = this;
        CoinsParticlSys3.Stop();
        coinsCollector.SetActive(false);
        coinsCollector2.SetActive(false);
        InitialPoint = gameObject.transform.position;
        collider = GetComponent<CapsuleCollider>();
        rigidbody = GetComponent<Rigidbody>();
        anim = gameObject.GetComponent<Animator>();
        // The full capsule size is kept so it can be restored after a slide halves it.
        controller_Height = collider.height;
        controller_center = collider.center;
        LuiStartRunning = true;
        // The order of the AudioSources on the object fixes their roles: 0 coin, 1 jump, 2 slide,
        // 3 hit. At least four are required.
        sounds = GetComponents<AudioSource>();
        coin_sound = sounds[0];
        slide_sound = sounds[2];
        hit_Sound = sounds[3];
        jump_Sound = sounds[1];
        if(LuiStartRunning && !anim.GetBool("LuiDie"))
        {
            anim.SetBool("LuiRun", true);
            RunningDirection = transform.TransformDirection(Vector3.forward);
            // LuiRun is only pulsed: it is cleared again after 0.053 s.
            StartCoroutine(makeRunFalse());
        }
    }
    public void OnFingerSwipe(LeanFinger finger)
    {
        // Swipes are ignored while the game is paused or slowed, including the 0.0001 time scale
        // set by ResetValuesAndRun.
        if (Time.timeScale < 1) return;
        Vector2 _vec = finger.SwipeDelta;
        if (!EventSystem.current.IsPointerOverGameObject() && finger.ScreenPosition.x < Screen.width)
            if (LuiStartRunning && !anim.GetBool("LuiDie"))
            {
                // A swipe counts as horizontal only when |x| exceeds |y|. For example, a delta of
                // (-50, 20) satisfies -50 < -20 and moves one lane left, unless the player is
                // already in lane -1.
                if (_vec.x < -Mathf.Abs(_vec.y) && PlayerState > -1)
                {
                    PlayerState -= 1;
                }
                if (_vec.x > Mathf.Abs(_vec.y) && PlayerState < 1)
                {
                    PlayerState += 1;
                }
                // A down swipe is accepted in the air as well, where Update handles it
                // differently. An up swipe needs the ground check and no flight.
                if (_vec.y < -Mathf.Abs(_vec.x) && !flying)
                {
                    SwipeUp = false;
                    SwipeDown = true;
                }
                if (_vec.y > Mathf.Abs(_vec.x) && Isgrounded && !flying)
                {
                    SwipeDown = false;
                    SwipeUp = true;
                }
            }
    }

    void NowFlw()
    {
        flying = true;
        rigidbody.isKinematic = true;
        anim.SetBool("LuiRun", false);
        anim.SetBool("Flying", true);
    }
    void LandNow()
    {
        flying = false;
        rigidbody.isKinematic = false;
        anim.SetBool("Flying", false);
    }

    void Update()
    {
        if(Time.timeScale<1) return;

        Isgrounded = IsGrounded();
        if (anim.GetBool("LuiDie"))
        {
            HealedBack = false;
            PlayerPosOnDeath = transform.position.y;
        }
        if (flying)
        {
            // While flying, the height eases toward 5.2, closing about 4·deltaTime of the
            // remaining gap each frame.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(gameObject.transform.position.x, 5.2f, gameObject.transform.position.z), Time.deltaTime * 4);
    
        }
        // The lane is approached by Lerp with factor 13·deltaTime. At 60 fps that is about 0.22,
        // so a 3-unit gap shrinks by about 0.65 on the first frame.
        if (PlayerState == 0)

            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(InitialPoint.x, gameObject.transform.position.y, gameObject.transform.position.z), Time.deltaTime * 13);

        if (PlayerState == 1)
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(InitialPoint.x + 3, gameObject.transform.position.y, gameObject.transform.position.z), Time.deltaTime * 13);

        if (PlayerState == -1)

            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(InitialPoint.x - 3, gameObject.transform.position.y, gameObject.transform.position.z), Time.deltaTime * 13);

        if (flying)
        {
            flightTime += Time.deltaTime;
            // A flight ends by itself after 15 s of accumulated time.
            if (flightTime > 15)
            {
                LandNow();
                flightTime = 0;
            }
        }

        if (LuiStartRunning && !anim.GetBool("LuiDie"))
        {

            increaseSpeed += Time.deltaTime;
            increaseAnimSpeed += Time.deltaTime;
            // When the accumulator passes 0.1 s, PlayerSpeedIncrement is added once and the
            // accumulator is reset to 0, which drops the overshoot. At 30 fps the threshold is
            // crossed on the fourth frame (about 0.133 s), giving about 7.5 increments per second
            // rather than 10.
            if (increaseSpeed > 0.1f)
            {

                LuiRunningSpeed = LuiRunningSpeed + PlayerSpeedIncrement;
                increaseSpeed = 0;
            }

            if (increaseAnimSpeed > 2f)
            {
                anim.speed = anim.speed + AnimationsSpeedIncrement;
                increaseAnimSpeed = 0;
            }
        }
        // Once Clarie dies, whether he runs or is down, his speeds are saved for her revives, then
        // he takes the same boost she takes when he dies.
        if (ClarieController.ins.anim.GetBool("ClarieDie") && !speedAdded)
        {
            speedBeforeDeath = LuiRunningSpeed;
            AnimSpeedBeforeDeath = anim.speed;
            LuiRunningSpeed = LuiRunningSpeed + 3.5f;
            // The animation speed is raised to at least 1. For example, 0.8 becomes 1 and 1.2
            // becomes 1.25. speedAdded keeps this boost to once until that flag is cleared.
            if (anim.speed < 1f)
            {
                anim.speed = 1;
            }
            else
            {
                anim.speed = anim.speed + 0.05f;
            }
            speedAdded = true;
        }


        // After a jump, jumpNow stays false for 0.97 s, blocking another jump.
        if (!jumpNow)
        {
            coolJumpTimer += Time.deltaTime;
            if (coolJumpTimer >= 0.97f)
            {
                jumpNow = true;
                coolJumpTimer = 0f;
            }
        }
        // The capsule is restored only after the slide bool is cleared and a halving was recorded.
        if (!anim.GetBool("LuiSlide") && setCollHeightBack)
        {
            setCollHeightBack = false;
            collider.height = controller_Height;
            collider.center = controller_center;
        }
        if (Isgrounded)
        {
            Vector3 velocity = rigidbody.velocity;
            // SwipeUp is cleared only when a jump actually happens, so an up swipe made during the
            // cooldown fires once the cooldown ends, provided the player is grounded.
            if (SwipeUp && jumpNow)
            {
                if (anim.GetBool("LuiSlide"))
                {
                    anim.SetBool("LuiSlide", false);
                }
                StartCoroutine(makeJumpFalse());
                anim.SetBool("LuiJump", true);
                if (Utility.ins.PlayMusic)
                {
                    jump_Sound.Play();
                }
                // Uses v = sqrt(2·h·g) for the launch speed while keeping horizontal velocity.
                // With the defaults h = 2 and g = 10 this gives sqrt(40) ≈ 6.32.
                rigidbody.velocity = new Vector3(velocity.x, Mathf.Sqrt(2 * LuiJumpHeight * gravity), velocity.z);
                jumpNow = false;
                SwipeUp = false;
                anim.SetBool("pushing", false);
                nowPush = false;
            }


            if (SwipeDown)
            {
                if (anim.GetBool("LuiJump"))
                {
                    anim.SetBool("LuiJump", false);
                }
                StartCoroutine(makeSlideFalse());
                anim.SetBool("LuiSlide", true);
                SwipeDown = false;
                if (Utility.ins.PlayMusic)
                {
                    slide_sound.Play();
                }
                anim.SetBool("pushing", false);
                nowPush = false;
               
            }
        }
        else
        {
            // A down swipe in the air gives a single extra downward push of 4·gravity·mass, then
            // starts the slide animation as on the ground.
            if (SwipeDown)
            {

                anim.SetBool("pushing", false);
                rigidbody.AddForce(new Vector3(0, -gravity * 4 * rigidbody.mass, 0));
                if (anim.GetBool("LuiJump"))
                {
                    anim.SetBool("LuiJump", false);
                }
                if (Utility.ins.PlayMusic)
                {
                    slide_sound.Play();
                }
                anim.SetBool("LuiSlide", true);
                StartCoroutine(makeSlideFalse());
                nowPush = false;
                SwipeDown = false;
            }
        }


        // While a magnet is active, the collector is kept at the player's z minus 24 on the z
        // axis.
        if (startTimerForMagnet)
        {
            timerForMagnet += Time.deltaTime;
            coinsCollector.transform.position = new Vector3(coinsCollector.transform.position.x, coinsCollector.transform.position.y, gameObject.transform.position.z - 24);
            // The timer counts from the first pickup. A second magnet at 3 s raises the limit from
            // 10 to 15, so the effect ends 12 s later.
            if (timerForMagnet > timerMagnet)
            {
                coinsCollector.SetActive(false);
                coinsCollector2.SetActive(false);
                EltevelObsgenerator.ins.nowSearch = false;
                timerForMagnet = 0;
                startTimerForMagnet = false;
            }
        }

        // In the running_slide state the capsule height and center are halved. setCollHeightBack
        // marks them for restoring.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("running_slide"))
        {
            collider.height = controller_Height / 2.0f;
            collider.center = controller_center / 2.0f;
            setCollHeightBack = true;
            nowPush = false;
        }

        // The push pulse needs both the fast_run state and a nowPush set by a hitarea trigger.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("fast_run") && nowPush)
        {
            StartCoroutine(makePushFalse());
        }
        // Moves speed·deltaTime each frame. For example, 25 units/s at 60 fps is about 0.42 units
        // per frame.
        transform.Translate(RunningDirection * LuiRunningSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Holds pushing for 0.05 s. Clearing nowPush at once limits each hitarea flag to one pulse.
    /// </summary>
    IEnumerator makePushFalse()
    {
        anim.SetBool("pushing", true);
        nowPush = false;
        yield return new WaitForSeconds(0.05f);
        anim.SetBool("pushing", false);
    }
    /// <summary>
    /// Sets the flag as a swipe would, but without the grounded or flight checks. Update still
    /// requires the ground before acting on it.
    /// </summary>
    public void swipeUp()
    {
        SwipeUp = true;
    }
    public void swipeDown()
    {
        SwipeDown = true;
    }

    void swipeLeft()
    {
        if (swipeLeRi)
        {
            swipeLeRi = false;
        }
    }
    void swipeRight()
    {
        if (!swipeLeRi)
        {
            swipeLeRi = true;
        }
    }
    /// <summary>
    /// The rigidbody is kinematic for 0.1 s so physics does not disturb the placement. The player
    /// is then set at the start height, 5 units past MidPoint on z, with the magnet colliders
    /// turned off.
    /// </summary>
    public void ReviveAndRun()
    {
        rigidbody.isKinematic = true;
        StartCoroutine(applyGravity());
        RunningDirection = transform.TransformDirection(Vector3.forward);
        anim.SetBool("LuiDie", false);
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, InitialPoint.y, MidPoint.position.z + 5);
        coinsCollector.SetActive(false);
        coinsCollector2.SetActive(false);
        HealedBack = true;
        showingPatch = false;
    }

    /// <summary>
    /// A revive costs two potions. With fewer, only the first failed attempt pauses the game,
    /// because nopotionTimer is incremented then and never decreases here.
    /// </summary>
    public void ResetValuesAndRun()
    {
        if (Utility.ins.totalPotions >= 2)
        {
            Utility.ins.totalPotions = Utility.ins.totalPotions - 2;
            rigidbody.isKinematic = true;
            StartCoroutine(applyGravity());
            RunningDirection = transform.TransformDirection(Vector3.forward);
            anim.SetBool("LuiDie", false);
            coinsCollector.SetActive(false);
            coinsCollector2.SetActive(false);
            showingPatch = false;
        }
        else
        {
            if (nopotionTimer < 1)
            {
                // WaitForSeconds uses scaled time, so 0.000125 s at a time scale of 0.0001 lasts
                // about 1.25 s of real time before pauseAndResume restores the scale to 1.
                Time.timeScale = 0.0001f;
                StartCoroutine("pauseAndResume");
            }
        }
    }

    IEnumerator pauseAndResume()
    {
        nopotionTimer++;
        yield return new WaitForSeconds(0.000125f);
        Time.timeScale = 1f;
    }

    IEnumerator applyGravity()
    {
        yield return new WaitForSeconds(0.1f);
        rigidbody.isKinematic = false;

    }
    /// <summary>
    /// Adds 1.3·gravity·mass of downward force every physics step, an acceleration of 13 with the
    /// default gravity of 10.
    /// </summary>
    void FixedUpdate()
    {
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass*1.3f, 0));
    }
    void OnCollisionEnter(Collision other)
    {
        // Hitting an obstacle stops forward motion, moves the player back 2.5 on z and sets
        // LuiDie. While LuiDie is set, Update records the height each frame and skips the speed
        // growth.
        if (other.gameObject.tag == "obstacle")
        {
            RunningDirection = Vector3.zero;
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 2.5f);

            anim.SetBool("LuiDie", true);
            if (Utility.ins.PlayMusic)
            {
                hit_Sound.Play();
            }
        }
    }

    public bool IsGrounded()
    {
        // Subtracting (0, -0.1, 0) starts the ray 0.1 above the pivot. The direction up·(-0.02)
        // points down, the ray reaches castDistance (1.32) and it tests only the ground layers.
        Vector3 _ray_start_point = transform.position - new Vector3(0, -0.1f, 0);

        Debug.DrawRay(_ray_start_point, transform.up * castDistance, Color.red);
        return Physics.Raycast(_ray_start_point, transform.up * RayLength, castDistance, ground);
    }

    IEnumerator makeRunFalse()
    {
        yield return new WaitForSeconds(0.053f);
        anim.SetBool("LuiRun", false);
    }
    void OnTriggerStay(Collider other)
    {
        // Every physics frame spent inside a hitarea trigger re-arms nowPush.
        if (other.gameObject.tag == "hitarea")
        {
            if (!nowPush)
            {
                nowPush = true;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Rewards: couple gives 35 score and 5 gold, coin 15 score and 1 gold, potion 50 score and
        // 1 potion, and magnet 50 score.
        if (other.gameObject.tag == "couple")
        {
            other.gameObject.GetComponent<coupleController>().HitByPlayer();
            if (Utility.ins.PlayMusic)
            {
                hit_Sound.Play();
            }
            UIHandler.ins.SCOcounter += 35;
            UIHandler.ins.goldcounter +=5;
        }
        if (other.gameObject.tag == "coin")
        {
            if (Utility.ins.PlayMusic)
            {
                coin_sound.Play();
            }
            // The colour is given as RGBA components divided by 255. Stopping a playing system
            // before Play restarts the burst.
            CoinsParticlSys3.startColor = new Color(255.0f / 255.0f, 191.0f / 255.0f, 0f / 255.0f, 255.0f / 255.0f);
            if (CoinsParticlSys3.isPlaying)
            {
                CoinsParticlSys3.Stop();
            }
            CoinsParticlSys3.Play();
            UIHandler.ins.SCOcounter += 15;
            UIHandler.ins.goldcounter++;
        }
        if (other.gameObject.tag == "potion")
        {
            CoinsParticlSys3.startColor = new Color(0f / 255.0f, 25f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            if (CoinsParticlSys3.isPlaying)
            {
                CoinsParticlSys3.Stop();
            }
            CoinsParticlSys3.Play();
            if (Utility.ins.PlayMusic)
            {
                coin_sound.Play();
            }
            UIHandler.ins.SCOcounter += 50;
            Utility.ins.totalPotions += 1;
        }

 
        if (other.gameObject.tag == "magnet")
        {
            CoinsParticlSys3.startColor = new Color(255.0f / 255.0f, 0f / 255.0f, 3.79f / 255.0f, 255.0f / 255.0f);
            if (CoinsParticlSys3.isPlaying)
            {
                CoinsParticlSys3.Stop();
            }
            CoinsParticlSys3.Play();
            // A fresh magnet enables both collectors and sets a 10 s duration. A magnet taken
            // while one is running only adds 5 s.
            if (startTimerForMagnet == false)
            {
                if (Utility.ins.PlayMusic)
                {

                    coin_sound.Play();
                }
                startTimerForMagnet = true;
                coinsCollector.SetActive(true);
                coinsCollector2.SetActive(true);
                UIHandler.ins.SCOcounter += 50;
                timerMagnet = 10f;
            }
            else
            {
                UIHandler.ins.SCOcounter += 50;
                if (Utility.ins.PlayMusic){ coin_sound.Play();}
                timerMagnet += 5;
            }
        }
    }
    /// <summary>
    /// LuiJump is only pulsed, cleared after 0.052 s, as LuiSlide is in makeSlideFalse.
    /// </summary>
    IEnumerator makeJumpFalse()
    {
        yield return new WaitForSeconds(0.052f);
        anim.SetBool("LuiJump", false);
    }
    IEnumerator makeDieFalse()
    {
        yield return new WaitForSeconds(0.052f);
        anim.SetBool("LuiDie", false);
    }
    IEnumerator makeSlideFalse()
    {
        yield return new WaitForSeconds(0.053f);
        anim.SetBool("LuiSlide", false);
    }
}
