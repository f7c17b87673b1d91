/*
 * Flies the player craft through a level: each physics step reads arrow keys and screen-half
 * touches, turns them into two angled thrusts that burn fuel and tilt the body, and eases the tilt
 * back toward upright when neither side or both sides fire. Collisions and triggers decide the
 * outcome: walls or fast contact with a pad call explosion, a slow, centred touchdown on a blue
 * pad schedules levelComplete, and fuel zones refill the tank and record a checkpoint. Start must
 * run first, because it finds by name every UI object, light and particle module that the later
 * methods use. Level number, checkpoint, death counts and settings are shared with other scenes
 * through CrossSceneScript.crossSceneDataControl.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UfoScript : MonoBehaviour
{

    public Rigidbody2D rb2d;
    public Animator ufoAnimator;
    public bool keyLeft;
    public bool keyRight;
    /// <summary>
    /// Start sets this to 100 and refuelling caps it at 100. Each active thruster lowers it by
    /// fuelConsumption per physics step, and thrust stops once it is at or below zero.
    /// </summary>
    public float fuel;
    public float fuelConsumption;
    /// <summary>
    /// Speed magnitude, refreshed at the top of each FixedUpdate, so the collision handlers compare
    /// against the latest step's speed.
    /// </summary>
    float velocity;
    /// <summary>
    /// When false, neither thruster fires and the thrust sound is muted. This class only
    /// initialises it to true and reads it.
    /// </summary>
    public bool thrustersOperational = true;
    /// <summary>
    /// Star count the level had when the scene loaded. It is passed to syvezoStatsPlayPost on both
    /// death and completion. It stays 0 in explore mode.
    /// </summary>
    int levelStartStars;
    public bool exploreMode;

    public GameObject mainCamera,
                    levelCompletePanel,
                    levelCompleteScreen,
                    levelTimer,
                    levelCompleteTime,
                    levelNewRecord,
                    shareBar,
                    rateGameButton,
                    deathScreen,
                    deathPanel,
                    btnReplayCheckpoint,
                    btnReplay2,
                    btnReplay,
                    deathAdScreen,
                    deathAdPanel,
                    awesomeText;

    GameObject startScreen;

    int currentLevel;
    /// <summary>
    /// Guards thrust, explosion and levelComplete, so whichever ending comes first clears it and
    /// the other cannot run afterwards.
    /// </summary>
    bool gameActive;
    /// <summary>
    /// Stays true until the first left or right input, which is the moment the level timer starts.
    /// </summary>
    bool levelStarted;

    AudioSource ThrustSound;
    AudioSource ExplosionSound;
    AudioSource SuccessSound;

    private AudioSource[] soundComponents;

    GameObject leftThrusterLight,
               rightThrusterLight;

    ParticleSystem leftParticleThrust,
                   rightParticleThrust;
    ParticleSystem.EmissionModule leftParticleEmissionModule,
                                  rightParticleEmissionModule;


    void Start()
    {
        // Explore mode is recognised only by this scene name. In that mode currentLevel and
        // levelStartStars keep their default of 0.
        if (SceneManager.GetActiveScene().name == "ufoLevelExplore1")
        {
            exploreMode = true;
            CrossSceneScript.crossSceneDataControl.exploreMode = true;
        }
        else
        {
            exploreMode = false;
            CrossSceneScript.crossSceneDataControl.exploreMode = false;
            currentLevel = CrossSceneScript.crossSceneDataControl.currentLevel;
            levelStartStars = CrossSceneScript.crossSceneDataControl.getLevelCurrentStars(currentLevel);
        }

        GameObject.Find("ControlsPC").SetActive(false);

        // The on-screen control hints stay visible only for levels 1 to 3, and also in explore
        // mode, where currentLevel is 0.
        if (currentLevel > 3)
        {
            GameObject.Find("Controls").SetActive(false);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        mainCamera = GameObject.Find("MainCamera");
        soundComponents = GetComponents<AudioSource>();
        // The three AudioSource components are told apart only by their order on the object:
        // thrust, explosion, then success.
        ThrustSound = soundComponents[0];
        ExplosionSound = soundComponents[1];
        SuccessSound = soundComponents[2];
        // The thrust sound plays at zero volume until FixedUpdate raises it while a thruster
        // fires.
        ThrustSound.volume = 0;
        rb2d = GetComponent<Rigidbody2D>();
        ufoAnimator = GetComponent<Animator>();

        fuel = 100;

        startScreen = GameObject.Find("startScreen");

        // levelStarted being true makes the timer wait for the first input instead of starting
        // with the scene.
        gameActive = true;
        levelStarted = true;

        CrossSceneScript.crossSceneDataControl.loadUserLevelsData();

        if (!exploreMode)
        {
            GameObject.Find("startScreenLevel").GetComponent<Text>().text = "level " + currentLevel;
        }
        else
        {
            GameObject.Find("startScreenLevel").GetComponent<Text>().text = " ";
        }

        GameObject[] pc_keys = GameObject.FindGameObjectsWithTag("pc_keys");
        foreach(GameObject pc_key in pc_keys)
        { pc_key.SetActive(false); }

        btnReplayCheckpoint = GameObject.Find("deathBtnCheckpoint");
        btnReplay2 = GameObject.Find("deathBtnReplay2");
        btnReplay = GameObject.Find("deathBtnReplay");
        deathScreen = GameObject.Find("DeathScreen");
        deathPanel = GameObject.Find("deathPanel");
        // GameObject.Find only returns active objects, so every panel is looked up and wired first
        // and hidden afterwards. Hiding one earlier would make its Find return null.
        deathScreen.GetComponent<DeathCanvasScript>().setListeners();
        deathPanel.SetActive(false);

        deathAdScreen = GameObject.Find("DeathAdScreen");
        deathAdPanel = GameObject.Find("deathAdPanel");
        deathAdScreen.GetComponent<DeathAdCanvasScript>().setListeners();
        awesomeText = GameObject.Find("awesomeText");
        awesomeText.SetActive(false);
        deathAdPanel.SetActive(false);

        levelCompletePanel = GameObject.Find("levelCompletePanel");
        levelCompleteScreen = GameObject.Find("LevelCompleteScreen");
        levelTimer = GameObject.Find("levelTimer");
        levelCompleteTime = GameObject.Find("levelCompleteTime");
        levelNewRecord = GameObject.Find("LevelNewRecord");
        levelCompleteScreen.GetComponent<levelCompleteCanvasScript>().setListeners();;
        shareBar = GameObject.Find("shareBar");
        rateGameButton = GameObject.Find("btnRateThisGame");
        rateGameButton.GetComponent<Button>().onClick.AddListener(() => { rateThisGame(); }); ;
        levelCompletePanel.SetActive(false);

        leftThrusterLight         = GameObject.Find("thrusterLightLeft");
        rightThrusterLight        = GameObject.Find("thrusterLightRight");

        leftParticleThrust  = GameObject.Find("particleLeftThrust").GetComponent<ParticleSystem>();
        rightParticleThrust = GameObject.Find("particleRightThrust").GetComponent<ParticleSystem>();

        // Emission modules are structs, but setting enabled on these copies still switches the
        // particle systems, which is how FixedUpdate turns the exhaust on and off.
        leftParticleEmissionModule = leftParticleThrust.emission;
        rightParticleEmissionModule = rightParticleThrust.emission;

        // Resuming from a checkpoint puts the craft and camera at the stored spot and restores the
        // stored timer value. Time scale 0.01 nearly freezes play until Update sees a key or touch
        // and sets it back to 1.
        if (CrossSceneScript.crossSceneDataControl.checkpointReached && !(exploreMode))
        {
            transform.position = CrossSceneScript.crossSceneDataControl.checkpointPosition;
            levelTimer.GetComponent<LevelTimerScript>().levelTime = CrossSceneScript.crossSceneDataControl.checkpointTime;
            mainCamera.transform.position = transform.position;
            Time.timeScale = 0.01f;
        }

    }


    // GUI Button on death screen
    public void restartLevel()
    {
        // Clearing the checkpoint makes Start place the craft at its scene start rather than at
        // the checkpoint.
        CrossSceneScript.crossSceneDataControl.checkpointReached = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void restartLevelFromCheckpoint()
    {
        // Reloads only when a checkpoint exists. Start then moves the craft there because the flag
        // is still set.
        if (CrossSceneScript.crossSceneDataControl.checkpointReached)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }


    public void explosion()
    {
        // Also blocks a crash after a successful landing, since levelComplete clears gameActive.
        if (!gameActive) { return; }

        // Cancels a levelComplete that a landing may already have scheduled, so a crash inside
        // that 0.5 s delay is not counted as a win.
        CancelInvoke();

        //buttons visibility logic
        if (!CrossSceneScript.crossSceneDataControl.checkpointReached || exploreMode)
        {
            btnReplayCheckpoint.SetActive(false);
            btnReplay2.SetActive(false);
        }
        else
        {
            btnReplay.SetActive(false);
        }

         CrossSceneScript.crossSceneDataControl.deathCount++;
         CrossSceneScript.crossSceneDataControl.totalDeathCount++;
         if (ThrustSound.isPlaying) { ThrustSound.Stop(); };
         ExplosionSound.Play();
        
         // Disabling the colliders and making the body kinematic stops further wall or pad
         // contacts from calling explosion again.
         foreach (Collider2D component in GetComponents<Collider2D>())
         {
             component.enabled = false;
         }
        
         levelTimer.GetComponent<LevelTimerScript>().timerActive = false;
        
         rb2d.velocity = new Vector2(0f, 0f);
         rb2d.angularVelocity = 0f;
         rb2d.isKinematic = true;

         gameActive = false;
         ufoAnimator.SetBool("collision", true);
        
         // The ad check runs at 0.5 s and the death panel opens at 0.9 s, which leaves time for
         // the crash animation and sound.
         Invoke("deathShowAd", 0.5f);
         Invoke("showDeathScreen", 0.9f);
         // Play stats are posted only for numbered levels, with false marking a failed attempt.
         if (!exploreMode) { CrossSceneScript.crossSceneDataControl.syvezoStatsPlayPost(false, levelStartStars); }

    }

    public void showDeathScreen()
    {
        deathScreen.GetComponent<DeathCanvasScript>().crashed = true;
        deathPanel.SetActive(true);
        // The false argument marks the result as a crash when the stats are saved.
        CrossSceneScript.crossSceneDataControl.saveStats(false);
    }


    public void deathShowAd()
    {
        // An ad shows only on every nth death. For example, with adsDisplayDeathsCounter 3, deaths
        // 3, 6 and 9 qualify, and an ad must already be loaded.
        if (CrossSceneScript.crossSceneDataControl.adsEnabled && AdsManagerScript.adsControl.adReady() &&
            CrossSceneScript.crossSceneDataControl.deathCount % CrossSceneScript.crossSceneDataControl.adsDisplayDeathsCounter == 0)
        {
            deathAdPanel.SetActive(true);
            // The ad panel's buttons are hidden and return after 2 seconds, so the player cannot
            // dismiss it at once.
            deathAdScreen.GetComponent<DeathAdCanvasScript>().hideButtons();
            deathAdScreen.GetComponent<DeathAdCanvasScript>().showButtonsAfter(2f);
        }
    }


    void hideStartScreen()
    {
        startScreen.SetActive(false);
    }

    /// <summary>
    /// Runs through a 0.5 s Invoke after touchdown, and the gameActive guard makes it finish only
    /// once.
    /// </summary>
    void levelComplete()
    {

        if (!gameActive) { return; }

        SuccessSound.Play();

        levelTimer.GetComponent<LevelTimerScript>().timerActive = false;
        gameActive = false;

         if (!exploreMode)
          {
              // saveStats(true) returns true when this run is a new record, and that result
              // controls whether the record label is shown.
              if (CrossSceneScript.crossSceneDataControl.saveStats(true))
              {
                  //-----------------------------------------------------new level record

                  if (!exploreMode)
                  {
                      levelNewRecord.SetActive(true);
                  }

              }
              else
              {
                      levelNewRecord.SetActive(false);
              }
              CrossSceneScript.crossSceneDataControl.syvezoStatsPlayPost(true, levelStartStars);
          }

          levelCompletePanel.SetActive(true);
     
        // The finishing time is copied from the timer's displayed text, so it matches what the
        // player saw.
        levelCompleteScreen.GetComponent<levelCompleteCanvasScript>().setStars();
        levelCompleteScreen.GetComponent<levelCompleteCanvasScript>().landed = true;
        levelCompleteTime.GetComponent<Text>().text = levelTimer.GetComponent<Text>().text;

    }

    public void rateThisGame()
    {
        Application.OpenURL("market://details?id=com.bellanor.UFO");
    }

    public void loadNextLevel()
    {
        // Example: finishing level 4 loads scene "ufoLevel5" if level 5 exists and is playable.
        // Otherwise the level list scene "ufoLevels" opens.
        currentLevel++;

        Debug.Log(currentLevel);
        CrossSceneScript.crossSceneDataControl.currentLevel = currentLevel;

        if (currentLevel <= CrossSceneScript.crossSceneDataControl.totalLevels)
        {
            // lastPlayableLevel is recomputed before the comparison, so it reflects the level just
            // completed.
            CrossSceneScript.crossSceneDataControl.setLastPlayableLevel();

            if (currentLevel <= CrossSceneScript.crossSceneDataControl.lastPlayableLevel)
            {
                // The checkpoint is cleared only when a new level loads, so the next level does
                // not start at the old position.
                CrossSceneScript.crossSceneDataControl.checkpointReached = false;
                SceneManager.LoadScene("ufoLevel" + currentLevel);
            }
            else
            {
                SceneManager.LoadScene("ufoLevels");
            }
        }
        else
        {
            SceneManager.LoadScene("ufoLevels");
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {

        // Landing needs the pad's centre within 1.1 units horizontally and below the craft, with
        // speed under 0.5. Example: craft x 3.0 and pad x 2.2 give a 0.8 offset, and speed 0.3
        // schedules completion.
        if (coll.gameObject.tag == "landingPadBlue" && velocity <= 5.0f)
        {
            float coll_x = coll.transform.position.x;
            float coll_y = coll.transform.position.y;

            float ufo_x = transform.position.x;
            float ufo_y = transform.position.y;

            if (coll_x < ufo_x + 1.1f && coll_x > ufo_x - 1.1f && coll_y < ufo_y && velocity < 0.5f)
            {
                Invoke("levelComplete", 0.5f);
            }
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "wall")
        {
            // Hitting a wall ends the run immediately. OnTriggerStay2D repeats this check for
            // contacts that persist.
            explosion();
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "fuelUpZone")
        {
            other.GetComponent<FuelUpZoneScript>().rotate = true;
            // Adds 0.1 per physics step while inside the zone. For example, refilling from 40 to
            // the cap of 100 takes 600 steps.
            fuel += 0.1f;
            if (fuel > 100) { fuel = 100; }

            if (CrossSceneScript.crossSceneDataControl.checkpointReached)
            {
                other.GetComponent<FuelUpZoneScript>().activateCheckpoint();
            }

            // A zone more than 5 units from the stored checkpoint replaces it with that zone's
            // position and the current time, so re-entering the same zone keeps the original time.
            if (CrossSceneScript.crossSceneDataControl.checkpointReached &&
                Vector3.Distance(transform.position, CrossSceneScript.crossSceneDataControl.checkpointPosition) > 5f)
            {
                CrossSceneScript.crossSceneDataControl.checkpointTime = levelTimer.GetComponent<LevelTimerScript>().levelTime;
                CrossSceneScript.crossSceneDataControl.checkpointPosition = other.transform.position;
                other.GetComponent<FuelUpZoneScript>().activateCheckpoint();
            }

            // The first zone touched in a run creates the checkpoint. A restart from it then
            // resumes at that zone with this timer value.
            if (!CrossSceneScript.crossSceneDataControl.checkpointReached)
            {
                CrossSceneScript.crossSceneDataControl.checkpointReached = true;
                CrossSceneScript.crossSceneDataControl.checkpointTime = levelTimer.GetComponent<LevelTimerScript>().levelTime;
                CrossSceneScript.crossSceneDataControl.checkpointPosition = other.transform.position;
                other.GetComponent<FuelUpZoneScript>().activateCheckpoint();
            }

            // The zone's sound is made audible whenever it is not already playing.
            if (!other.GetComponent<AudioSource>().isPlaying)
            {
                other.GetComponent<AudioSource>().volume = 1.0f;
            }

        }

        if (other.gameObject.tag == "wall")
        {
            explosion();
            return;
        }

        if (other.gameObject.tag == "landingPadGreen" || other.gameObject.tag == "landingPadBlue")
        {
            // Touching a pad at a speed above 5 counts as a crash, while slower contact is left to
            // OnCollisionStay2D.
            if (velocity > 5.0f)
            {
                explosion();
                return;
            }
        }

        if (other.gameObject.tag == "emp")
        {
            // The EMP script sits on a parent of the trigger, so it is looked up upward from the
            // touched object.
            other.gameObject.GetComponentInParent<EmpScript>().empActivate();
        }

    }

    void leanRight()
    {

        // Tilts by 0.1 degrees per physics step. Unity keeps z in 0 to 360, so in leanLeft 0 minus
        // 0.1 comes back as 359.9.
        float angle = rb2d.transform.localEulerAngles.z;
        float tempAngle = 0.1f;
        rb2d.transform.localEulerAngles = new Vector3(0, 0, angle + tempAngle);

    }

    void leanLeft()
    {

        float angle = rb2d.transform.localEulerAngles.z;
        float tempAngle = 0.1f;
        rb2d.transform.localEulerAngles = new Vector3(0, 0, angle - tempAngle);

    }

    /// <summary>
    /// Angles in (0, 180] rotate down and angles in (180, 360) rotate up, both toward 0. Example:
    /// 10 becomes 9.7, and 350 becomes 350.3. With both keys held, the multiplier 0.5 gives a step
    /// of 0.15.
    /// </summary>
    void leanCorrection(float multiplier)
    {

        float angle = rb2d.transform.localEulerAngles.z;
        float tempAngle = 0.3f * multiplier;

        if (angle > 0 && angle <= 180)
        {
            rb2d.transform.localEulerAngles = new Vector3(0, 0, angle - tempAngle);
        }

        if (angle > 180 && angle < 360)
        {
            rb2d.transform.localEulerAngles = new Vector3(0, 0, angle + tempAngle);

        }

    }

    void FixedUpdate()
    {
        // Lights and exhaust are switched off every step and switched back on only for a thruster
        // that fires this step.
        leftThrusterLight.SetActive(false);
        rightThrusterLight.SetActive(false);
        leftParticleEmissionModule.enabled = false;
        rightParticleEmissionModule.enabled = false;

        this.velocity = rb2d.velocity.magnitude;

        Touch[] touches = Input.touches;

        keyLeft = false;
        keyRight = false;

        // Input during the first 0.1 s after a load is ignored, so a touch or key still held from
        // the previous screen does not fire a thruster.
        if (Time.timeSinceLevelLoad > 0.1f)
        {
            keyLeft = Input.GetKey(KeyCode.LeftArrow);
            keyRight = Input.GetKey(KeyCode.RightArrow);
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            keyLeft = false;
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            keyRight = false;
        }

        ufoAnimator.SetBool("leftThrust", false);
        ufoAnimator.SetBool("rightThrust", false);

        for (int i = 0; i < Input.touchCount; i++)
        {

            if (Time.timeSinceLevelLoad < 0.1f)
            {
                continue;
            }

            // A touch on the left half of the screen fires the left thruster and the right half
            // fires the right one. Several fingers can hold both.
            if (touches[i].position.x < Screen.width / 2)
                {
                        keyLeft = true;
                }

                if (touches[i].position.x >= Screen.width / 2)
                {
                        keyRight = true;
                }
        }

        // The invert setting swaps the sides after keys and touches are merged, so it applies to
        // both input types.
        if (CrossSceneScript.crossSceneDataControl.invertControls)
        {
            bool tempKey = keyLeft;
            keyLeft = keyRight;
            keyRight = tempKey;
        }

        if (keyLeft || keyRight)
        {
            if (levelStarted)
            {
                gameActive = true;
                levelStarted = false;
                levelTimer.GetComponent<LevelTimerScript>().timerActive = true;
            }
        }

        if (!keyLeft && !keyRight)
        {
            leanCorrection(1.0f);
        }

        if (keyLeft && keyRight)
        {
            leanCorrection(0.5f);
        }

        // The left thruster pushes (50, 65) in local space. With both sides firing, the sideways
        // parts cancel to a net (0, 130) upward, and twice the fuel is used.
        if (keyLeft && fuel > 0 && gameActive && thrustersOperational)
            {
                hideStartScreen();
                ufoAnimator.SetBool("leftThrust", true);
                leftParticleEmissionModule.enabled = true;
                leftThrusterLight.SetActive(true);
                rb2d.AddRelativeForce(new Vector2(50f, 65f));
                // Tilting happens only when a single side fires. With both sides firing,
                // leanCorrection(0.5) straightens the craft instead.
                if (!keyRight) { leanLeft(); }
                fuel -= fuelConsumption;
            }

            if (keyRight && fuel > 0 && gameActive && thrustersOperational)
            {
                hideStartScreen();
                ufoAnimator.SetBool("rightThrust", true);
                rightParticleEmissionModule.enabled = true;
                rightThrusterLight.SetActive(true);
                rb2d.AddRelativeForce(new Vector2(-50f, 65f));
                if (!keyLeft) { leanRight(); }
                fuel -= fuelConsumption;
            }

            if (fuel <= 0 || (!keyLeft && !keyRight) || (!gameActive || !thrustersOperational))
            {
                ThrustSound.volume = 0;
            }

            if (gameActive && fuel > 0)
            {
                    if (keyLeft || keyRight)
                    {
                        if (thrustersOperational)
                        {
                            // Both thrusters play at volume 0.5 and pitch 1, and a single thruster
                            // at 0.7 and pitch 0.5. Otherwise the volume stays at 0 from the step
                            // above.
                            if (keyLeft && keyRight)
                            {
                                ThrustSound.volume = 0.5f;
                                ThrustSound.pitch = 1f;
                            }
                            else
                            {
                                ThrustSound.volume = 0.7f;
                                ThrustSound.pitch = 0.5f;
                            }

                        }

                    }

        } //gameActive

    }

    /// <summary>
    /// Apart from key sampling, this mainly restores normal time on any key or touch, which ends
    /// the 0.01 time scale that Start sets when resuming from a checkpoint.
    /// </summary>
    void Update()
    {

        keyLeft = false;
        keyRight = false;
        keyLeft = Input.GetKey(KeyCode.LeftArrow);
        keyRight = Input.GetKey(KeyCode.RightArrow);

        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            keyLeft = false;
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            keyRight = false;
        }

        // Which half of the screen is touched makes no difference here: any touch restores the
        // time scale.
        Touch[] touches = Input.touches;

        for (int i = 0; i < Input.touchCount; i++)
        {

            if (touches[i].position.x < Screen.width / 2)
            {
                Time.timeScale = 1;
            }

            if (touches[i].position.x >= Screen.width / 2)
            {
                Time.timeScale = 1;
            }

        }

        if (keyLeft || keyRight)
        {
            Time.timeScale = 1;
        }

    }

}
