/*
 * Runs a single driving level. Awake reads the saved mode, level index and car choice from
 * PlayerPrefs, then switches on the matching track, level, end marker, car and steering scheme.
 * Start places the car at its spawn point, fills the HUD labels and reports achievements, and
 * Update handles Escape and refreshes the distance and gear readout each frame. UI buttons call
 * the public methods to pause, resume, retry, advance or leave; most of the leaving paths add the
 * run's distance and time to saved totals, reset Time.timeScale and load a scene. Static flags
 * carry an ad request across a scene load so the next instance's Start acts on it once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Only the first instance to run Awake assigns it; later instances leave it unchanged.
	/// </summary>
	public static LevelManager StaticInstance;
	/// <summary>
	/// Spawn points indexed by level index; Start moves the car onto the entry for the current
	/// level.
	/// </summary>
	public Transform[] PlayerPos;

	/// <summary>
	/// Finish markers indexed by level index; Awake's disabling loop is bounded by
	/// AllLevels.Length, so this needs at least that many entries.
	/// </summary>
	public Transform[] EndPos;
	public GameObject[] AllLevels;
	/// <summary>
	/// Indexed by the saved CarID; Awake enables only that entry.
	/// </summary>
	public GameObject[] AllCars;
	[HideInInspector]
	public Transform playerCar;
	public GameObject levcomptObj;
	public GameObject pauseMenuObj;
	public GameObject levFailedObj;
	[HideInInspector]
	public bool isPauseMenu;
	[HideInInspector]
	public bool isLevelComplete;
	[HideInInspector]
	public bool isLevelFailed;
	[HideInInspector]
	public RCCCarControllerV2 PlayerSrObj;

	public GameObject soundMenuObj;
	public DOTweenAnimation pauseAnim, soundAnim;
 
	public Text LevelNoText;

	public GameObject track1,track2, obstacles;
	public GameObject Controller;
	public Text DistanceTxt;
	public Text GearTxt;

    /// <summary>
    /// Set by startEngineButton; together with isSeatBeltON it decides which tutorial hint
    /// ResumeMenu restores.
    /// </summary>
    public bool isReadytoGo;
	public bool isSeatBeltON;

	public DOTweenAnimation SeatBeltAnim;
	public DOTweenAnimation startEngineAnim;
	public Image startEnBtnImg;
	public Sprite startEnBtnSprite;

    public GameObject FreemodeStand;

	/// <summary>
	/// Static so they keep counting across the scene reloads that retries trigger; counter serves
	/// RetryLev and counter1 serves PauseRetryLev.
	/// </summary>
	public static int counter, counter1;
	public GameObject loadingObj;

    
   
	public GameObject healthObj;
	public GameObject help1,help2;
	/// <summary>
	/// Time.time at Awake; the leaving methods subtract it from Time.time to get this run's seconds
	/// for the TimeSpend total.
	/// </summary>
	float startTime; 

    public GameObject finishedObj;
    public Text energytext;

    /// <summary>
    /// Static so they survive the scene load started by NextLev, RetryLev or BacktoHome; the next
    /// LevelManager's Start reads and clears them.
    /// </summary>
    public static bool isFromLevelComptNext, isFromLevelComptRetry, isFromLevelComptHome;
   





    void Awake() {
   
		if (StaticInstance == null) {
			StaticInstance = this;
		}

        
    
		// Modes 1 and 2 keep separate level indices (LevelID and LevelIDTIME) but share the same
		// track rule.
		if (PlayerPrefs.GetInt ("Mode") == 1) {
			
			// && binds tighter than ||, so track2 with obstacles is used for indices 5–9, 15–19
			// and 25 upward; index 7 or 26 picks track2, index 12 picks track1.
			if ((PlayerPrefs.GetInt ("LevelID") > 4) && (PlayerPrefs.GetInt ("LevelID") < 10) || (PlayerPrefs.GetInt ("LevelID") > 14) && (PlayerPrefs.GetInt ("LevelID") < 20) || (PlayerPrefs.GetInt ("LevelID") > 24)) {
			

				track1.SetActive (false);
				track2.SetActive (true);
				obstacles.SetActive (true);
			} else {
				track2.SetActive (false);
				obstacles.SetActive (false);
				track1.SetActive (true); 
			}
		} else if (PlayerPrefs.GetInt ("Mode") == 2) {
			
			if ((PlayerPrefs.GetInt ("LevelIDTIME") > 4) && (PlayerPrefs.GetInt ("LevelIDTIME") < 10) || (PlayerPrefs.GetInt ("LevelIDTIME") > 14) && (PlayerPrefs.GetInt ("LevelIDTIME") < 20) || (PlayerPrefs.GetInt ("LevelIDTIME") > 24)) {
				track1.SetActive (false);
				track2.SetActive (true);
				obstacles.SetActive (true);
		
			
			} else {
				track2.SetActive (false);
				obstacles.SetActive (false);
				track1.SetActive (true); 

			}
		}

		if (PlayerPrefs.GetInt ("Mode") == 3) { //for freeMode
			healthObj.SetActive (false);
		}

		for (int i = 0; i < AllLevels.Length; i++) { //Inactive Levels
			AllLevels[i].SetActive (false);
		}

		for (int j = 0; j < AllLevels.Length; j++) { //Inactive Endposs
			EndPos[j].gameObject.SetActive (false);

		}
		
		// Mode 3 enables no level or end marker here.
		if (PlayerPrefs.GetInt ("Mode") == 1) {  //Active game LevelMode
			AllLevels [PlayerPrefs.GetInt ("LevelID")].SetActive (true);
			EndPos [PlayerPrefs.GetInt ("LevelID")].gameObject.SetActive (true); 
		} else if (PlayerPrefs.GetInt ("Mode") == 2) { //for timeMode
			AllLevels [PlayerPrefs.GetInt ("LevelIDTIME")].SetActive (true);
			EndPos [PlayerPrefs.GetInt ("LevelIDTIME")].gameObject.SetActive (true); 
		
		}
		       
		
		
		// Both stored indices are checked whatever the mode, so the first hint shows only while
		// both are below 3.
		if (PlayerPrefs.GetInt ("LevelID") >= 3 || PlayerPrefs.GetInt ("LevelIDTIME") >= 3) {  //For Tutorail
			help1.SetActive (false);
			help2.SetActive (false);
		
		} else {
			help1.SetActive (true);
			help2.SetActive (false);
		}



		// FindObjectOfType only returns active objects, so the controller lookups below and in
		// Start pick up the car enabled here.
		AllCars[PlayerPrefs.GetInt ("CarID")].SetActive(true);  //Active selected car

		// A static keeps its value across scene loads, so the reverse flag is cleared for the new
		// run.
		ReverseGearSR.isReverseGear = false;
		AudioListener.volume = PlayerPrefs.GetFloat ("SoundVol");

        // The net effect of these two lines is a paused listener; sound resumes when
        // startEngineButton or ResumeMenu sets pause back to false.
        AudioListener.pause = false;
        AudioListener.pause = true;

        // A missing key reads as 0, so the first launch falls back to scheme 1.
        if (PlayerPrefs.GetInt("controll") == 0) 
		{
			PlayerPrefs.SetInt ("controll", 1);  //defult steering
		}
		
		// Values 1, 2 and 3 set the two controller flags; any other value leaves the controller's
		// own settings.
		if (PlayerPrefs.GetInt("controll") == 1) { // SteeringWheelControll ON
			FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = true;
			FindObjectOfType<RCCCarControllerV2> ().useAccelerometerForSteer = false;
		}else if(PlayerPrefs.GetInt ("controll") == 2) { // Analog Control ON
			FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = false;
			FindObjectOfType<RCCCarControllerV2> ().useAccelerometerForSteer = false;  
		}else if(PlayerPrefs.GetInt ("controll") == 3) { // Accelerometer Control ON
			FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = false;
			FindObjectOfType<RCCCarControllerV2> ().useAccelerometerForSteer = true;  
		}
        
		startTime = Time.time;


	}


	void Start () {
		

		// Both fields point at the one active car controller; the other methods use PlayerSrObj
		// for distance, gear and control flags.
		playerCar = FindObjectOfType<RCCCarControllerV2>().transform;
		PlayerSrObj = FindObjectOfType<RCCCarControllerV2>();


        // Cleared on arrival; BacktoHome sets it again before leaving.
        isFromLevelComptHome = false;
        // Shows the ad requested by the previous scene's NextLev, then clears the flag so it fires
        // once.
        if (isFromLevelComptNext == true)
        {
            adMobManager.myAdmobInstance.ShowInterAdNext();
            isFromLevelComptNext = false;

        }

        if  (isFromLevelComptRetry == true)
        {
            chart_Ads.chart_AdsInstance.ShowAds();
            isFromLevelComptRetry = false;
        }


        if (PlayerPrefs.GetInt ("Mode") == 1) {

			// Rotation is rebuilt from the spawn marker's Euler angles, giving the car the
			// marker's orientation.
			if (playerCar != null) {
				playerCar.position = (PlayerPos[PlayerPrefs.GetInt("LevelID")].position);
				playerCar.rotation = Quaternion.Euler( PlayerPos[PlayerPrefs.GetInt("LevelID")].eulerAngles.x, PlayerPos[PlayerPrefs.GetInt("LevelID")].eulerAngles.y, PlayerPos[PlayerPrefs.GetInt("LevelID")].eulerAngles.z);
			}

            FreemodeStand.SetActive(false);
            energytext.text = "ENERGY";
		}else if (PlayerPrefs.GetInt ("Mode") == 2) {
			
			if (playerCar != null) {
				playerCar.position = (PlayerPos[PlayerPrefs.GetInt("LevelIDTIME")].position);
				playerCar.rotation = Quaternion.Euler(PlayerPos[PlayerPrefs.GetInt("LevelIDTIME")].eulerAngles.x, PlayerPos[PlayerPrefs.GetInt("LevelIDTIME")].eulerAngles.y, PlayerPos[PlayerPrefs.GetInt("LevelIDTIME")].eulerAngles.z);
			}
            FreemodeStand.SetActive(false);
            // While signed in, every Start in mode 2 reports this achievement as complete; the
            // callback ignores the result.
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_TIME_MODE", 100.0, (bool success) => {   });
            }
            energytext.text = "FUEL";
        }

        // Enables the child of finishedObj at the level index, so its children must be ordered by
        // level.
        if (PlayerPrefs.GetInt("Mode") == 1)
        {
            finishedObj.transform.GetChild(PlayerPrefs.GetInt("LevelID")).gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Mode") == 2)
        {
            finishedObj.transform.GetChild(PlayerPrefs.GetInt("LevelIDTIME")).gameObject.SetActive(true);
        }


        if (PlayerPrefs.GetInt("Mode") == 1)
        {
            // Display numbers are 1-based and padded to two digits: index 8 shows STAGE - 09,
            // index 9 shows STAGE - 10.
            if (PlayerPrefs.GetInt("LevelID") < 9)
            {
                LevelNoText.text = "STAGE - 0" + (PlayerPrefs.GetInt("LevelID") + 1);
            }

            else
            {
                LevelNoText.text = "STAGE - " + (PlayerPrefs.GetInt("LevelID") + 1);
            }
        }

        if (PlayerPrefs.GetInt("Mode") == 2)
        {
            if (PlayerPrefs.GetInt("LevelIDTIME") < 9)
            {
                LevelNoText.text = "STAGE - 0" + (PlayerPrefs.GetInt("LevelIDTIME") + 1);
            }

            else
            {
                LevelNoText.text = "STAGE - " + (PlayerPrefs.GetInt("LevelIDTIME") + 1);
            }
        }

        // TravelledDistance sums the whole units of each run; each threshold is checked on its
        // own, so a total of 12000 reports the first two.
        if (Social.localUser.authenticated && (PlayerPrefs.GetInt("TravelledDistance") >=1000))
        {
            Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_1", 100.0, (bool success) => {   });
        }

        if (Social.localUser.authenticated && (PlayerPrefs.GetInt("TravelledDistance") >= 10000))
        {
            Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_2", 100.0, (bool success) => {   });
        }
        if (Social.localUser.authenticated && (PlayerPrefs.GetInt("TravelledDistance") >= 100000))
        {
            Social.ReportProgress("ACHIEVEMENT_ID_DISTANCE_3", 100.0, (bool success) => {   });
        }

        // TimeSpend accumulates seconds from Time.time, so these thresholds are 2 and 5 hours.
        if (Social.localUser.authenticated && (PlayerPrefs.GetFloat("TimeSpend") >= 7200))
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TIME_1", 100.0, (bool success) => {   });
        }

        if (Social.localUser.authenticated && (PlayerPrefs.GetFloat("TimeSpend") >= 18000))
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TIME_2", 100.0, (bool success) => {   });
        }

    }


	void Update ()
	{
		// Escape closes the innermost open menu first, sound options before pause, and opens pause
		// only when neither result panel is showing.
		if (Input.GetKeyUp (KeyCode.Escape)) {
             if (soundMenuObj.activeSelf)
            {
                OptionMenu();
            }
            else if (pauseMenuObj.activeSelf)
            {
                ResumeMenu();
            }
            else if ( (!levcomptObj.activeSelf) && (!levFailedObj.activeSelf))
            {
                PauseMenu1();
            }
		}



		ShowDisGear();

        // Once the retry methods store a count of 2 or more, the next frame resets it to 0.
        if (PlayerPrefs.GetInt("ads") >= 2)
        {
            PlayerPrefs.SetInt("ads", 0);
        }


        // Hides the seat belt hint whenever a result panel is up.
        if (levcomptObj.activeSelf || levFailedObj.activeSelf)
        {
            help2.SetActive(false);
        }


	}



	
	public void NextLev() {

		
		if (PlayerPrefs.GetInt ("Mode") == 1) {

			// Indices run 0–29; after 29 the index wraps to 0.
			if (PlayerPrefs.GetInt ("LevelID") < 29) {
			
				PlayerPrefs.SetInt ("LevelID", (PlayerPrefs.GetInt ("LevelID") + 1));
			
			} else {
			
			
				PlayerPrefs.SetInt ("LevelID", 0);
			}
		} else if (PlayerPrefs.GetInt ("Mode") == 2) {

			if (PlayerPrefs.GetInt ("LevelIDTIME") < 29) {
			
				PlayerPrefs.SetInt ("LevelIDTIME", (PlayerPrefs.GetInt ("LevelIDTIME") + 1));
			
			} else {
			
				PlayerPrefs.SetInt ("LevelIDTIME", 0);
			}
			
		}
		
		// Distance is truncated to int before adding; time is the seconds since this scene's
		// Awake.
		PlayerPrefs.SetInt ("TravelledDistance", PlayerPrefs.GetInt ("TravelledDistance") + (int)PlayerSrObj.distanceTravelled);
		PlayerPrefs.SetFloat ("TimeSpend", PlayerPrefs.GetFloat ("TimeSpend") + (Time.time - startTime));
		
		// Time.timeScale persists across scene loads, so it is restored here or the next scene
		// would start frozen after a pause.
		Time.timeScale = 1;
		
		
		
		if (levcomptObj != null) {
			
			// Only a Next pressed on the completion panel requests the interstitial in the next
			// scene's Start.
			if (levcomptObj.activeSelf) {
                isFromLevelComptNext = true;
			}
			
			levcomptObj.SetActive (false);
		}
		
		loadingObj.SetActive (true);
		
		SoundController.Static.playBackSound ();
		
		
		// Integer Random.Range excludes its max, so each branch picks one of two scenes: 1–2, 3–4
		// or 5–6. The group follows the current scene's build index, not the new level index.
		if (SceneManager.GetActiveScene ().buildIndex <= 2) {
			SceneManager.LoadSceneAsync (UnityEngine.Random.Range (1, 3));
		} else if ((SceneManager.GetActiveScene ().buildIndex >= 3) && (SceneManager.GetActiveScene ().buildIndex < 5)) {
			SceneManager.LoadSceneAsync (UnityEngine.Random.Range (3, 5));
		} else if (SceneManager.GetActiveScene ().buildIndex >= 5) {
			SceneManager.LoadSceneAsync (UnityEngine.Random.Range (5, 7));           
		}
	}
	public void RetryLev() {

		Time.timeScale = 1;

		// A retry from the completion panel defers its ad to the next Start; any other retry
		// counts up, and every second one shows an ad at once and stores the count under ads.
		if (levcomptObj.activeSelf) {
            isFromLevelComptRetry = true;
		} else {
			counter++;
			if (counter >= 2) {
				PlayerPrefs.SetInt ("ads", counter);
				chart_Ads.chart_AdsInstance.ShowAds();
				counter = 0;
			}
		}
        
		if (levcomptObj != null) {

			levcomptObj.SetActive (false);
		}
		
		loadingObj.SetActive (true);
		
		SoundController.Static.playBackSound ();
		
		PlayerPrefs.SetInt ("TravelledDistance", PlayerPrefs.GetInt ("TravelledDistance") + (int)PlayerSrObj.distanceTravelled);
		PlayerPrefs.SetFloat ("TimeSpend", PlayerPrefs.GetFloat ("TimeSpend") + (Time.time - startTime));

		// Undoes the listener pause set in Awake or PauseMenu1 before loading.
		AudioListener.pause = false;

        if (SceneManager.GetActiveScene().buildIndex <= 2)
        {
            int scene = UnityEngine.Random.Range(1,3);
            SceneManager.LoadSceneAsync(scene);
           Debug.Log("Scene : " + scene);
        } else if ((SceneManager.GetActiveScene ().buildIndex >= 3) && (SceneManager.GetActiveScene ().buildIndex < 5)) {
			SceneManager.LoadSceneAsync (UnityEngine.Random.Range (3,5));
		} else if (SceneManager.GetActiveScene ().buildIndex >= 5) {
			SceneManager.LoadSceneAsync (UnityEngine.Random.Range (5, 7));           
        } 
    }

    public void PauseRetryLev()
    {
        Time.timeScale = 1;

        if (levcomptObj != null)
        {
            levcomptObj.SetActive(false);
        }

        // Keeps its own static counter, so retries from the pause menu are counted apart from
        // RetryLev's.
        counter1++;
        if (counter1 >= 2)
        {


            PlayerPrefs.SetInt("ads", counter1);
            chart_Ads.chart_AdsInstance.ShowAds();

            counter1 = 0;
        }

        loadingObj.SetActive(true);

        SoundController.Static.playBackSound();

        PlayerPrefs.SetInt("TravelledDistance", PlayerPrefs.GetInt("TravelledDistance") + (int)PlayerSrObj.distanceTravelled);
        PlayerPrefs.SetFloat("TimeSpend", PlayerPrefs.GetFloat("TimeSpend") + (Time.time - startTime));

        AudioListener.pause = false;

        if (SceneManager.GetActiveScene().buildIndex <= 2)
        {
            int scene = UnityEngine.Random.Range(1, 3);
            SceneManager.LoadSceneAsync(scene);
            Debug.Log("Scene : " + scene);
        }
        else if ((SceneManager.GetActiveScene().buildIndex >= 3) && (SceneManager.GetActiveScene().buildIndex < 5))
        {
            SceneManager.LoadSceneAsync(UnityEngine.Random.Range(3, 5));
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 5)
        {
            SceneManager.LoadSceneAsync(UnityEngine.Random.Range(5, 7));
        }
    }

    public void BacktoHome() {
		Time.timeScale = 1;
        isFromLevelComptHome = true;


        SoundController.Static.playBackSound ();
		loadingObj.SetActive (true);
		
		// Totals are added only when a result panel is showing, so leaving mid-run by this path
		// adds nothing.
		if (levcomptObj.activeSelf) {
		
			PlayerPrefs.SetInt ("TravelledDistance", PlayerPrefs.GetInt ("TravelledDistance") + (int)PlayerSrObj.distanceTravelled);
			PlayerPrefs.SetFloat ("TimeSpend", PlayerPrefs.GetFloat ("TimeSpend") + (Time.time - startTime));
		}	
		
		if (levFailedObj.activeSelf) {
			PlayerPrefs.SetInt ("TravelledDistance", PlayerPrefs.GetInt ("TravelledDistance") + (int)PlayerSrObj.distanceTravelled);
			PlayerPrefs.SetFloat ("TimeSpend", PlayerPrefs.GetFloat ("TimeSpend") + (Time.time - startTime));
		}
		
		// Synchronous load of scene 0.
		SceneManager.LoadScene (0);
	}

	public void PauseTotoHome() {
		Time.timeScale = 1;
        // Unlike BacktoHome, this shows an ad every time and does not set isFromLevelComptHome.
        chart_Ads.chart_AdsInstance.ShowAds();


        SoundController.Static.playBackSound ();
		loadingObj.SetActive (true);
		
		if (levcomptObj.activeSelf) {
		
			PlayerPrefs.SetInt ("TravelledDistance", PlayerPrefs.GetInt ("TravelledDistance") + (int)PlayerSrObj.distanceTravelled);
			PlayerPrefs.SetFloat ("TimeSpend", PlayerPrefs.GetFloat ("TimeSpend") + (Time.time - startTime));
		}	
		
		if (levFailedObj.activeSelf) {
			PlayerPrefs.SetInt ("TravelledDistance", PlayerPrefs.GetInt ("TravelledDistance") + (int)PlayerSrObj.distanceTravelled);
			PlayerPrefs.SetFloat ("TimeSpend", PlayerPrefs.GetFloat ("TimeSpend") + (Time.time - startTime));
		}
		
		SceneManager.LoadScene (0);
	}
	
	public void ResumeMenu() {
		Time.timeScale =1;
		pauseMenuObj.SetActive (false);
        Controller.SetActive(true);


        // Re-applies the saved scheme because PauseMenu1 turned the steering-wheel flag off.
        if (PlayerPrefs.GetInt("controll") == 1)
        { // SteeringWheelControll ON
            FindObjectOfType<RCCCarControllerV2>().steeringWheelControl = true;
            FindObjectOfType<RCCCarControllerV2>().useAccelerometerForSteer = false;
        }
        else if (PlayerPrefs.GetInt("controll") == 2)
        { // Analog Control ON
            FindObjectOfType<RCCCarControllerV2>().steeringWheelControl = false;
            FindObjectOfType<RCCCarControllerV2>().useAccelerometerForSteer = false;
        }
        else if (PlayerPrefs.GetInt("controll") == 3)
        { // Accelerometer Control ON
            FindObjectOfType<RCCCarControllerV2>().steeringWheelControl = false;
            FindObjectOfType<RCCCarControllerV2>().useAccelerometerForSteer = true;
        }



        AudioListener.volume = PlayerPrefs.GetFloat("SoundVol");
       
		pauseAnim.DOPlayBackwards(); 
		AudioListener.pause = false;
		SoundController.Static.PlayButtonClickSound ();


		// Restores the hint that matches progress: the start-engine hint before the engine starts,
		// the seat belt hint after starting but before buckling.
		if (isReadytoGo == false) {
            help1.SetActive(true);
            help2.SetActive(false);
		}
		
		if (isSeatBeltON == false && isReadytoGo == true) {
            help1.SetActive(false);
            help2.SetActive(true);
		}
		

	}
	public void PauseMenu1() {
		pauseMenuObj.SetActive (true);
        Controller.SetActive(false);


        pauseAnim.DORestart(false);
        if (PlayerPrefs.GetInt("controll") == 1)
        { // SteeringWheelControll ON
            PlayerSrObj.steeringWheelControl = false;
        }
        // Steering-wheel input is turned off whatever the scheme; ResumeMenu restores it.
        FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = false;
        SoundController.Static.PlayButtonClickSound ();
		// A zero timeScale stops physics and scaled-time updates until ResumeMenu or a leaving
		// method sets it back to 1.
		Time.timeScale = 0;
		AudioListener.pause = true;

		// Both hints are hidden while paused.
		if (isReadytoGo == false) {
            help1.SetActive(false);
            help2.SetActive(false);
		}
	
		if (isSeatBeltON == false) {
            help1.SetActive(false);
            help2.SetActive(false);
		}


	}
	
	
	/// <summary>
	/// For both GMusic and VSound, 1 means off and 0 means on; each of these four handlers stores
	/// the flag and then calls SoundSettingMenu on the player car.
	/// </summary>
	public void gameSoundToOFF() {
		PlayerPrefs.SetInt ("GMusic", 1);
		PlayerSrObj.SoundSettingMenu ();
		SoundController.Static.PlayButtonClickSound ();
		
	}
	public void gameSoundToON() {
		PlayerPrefs.SetInt ("GMusic", 0);
		PlayerSrObj.SoundSettingMenu ();
		SoundController.Static.PlayButtonClickSound ();
	}
	public void vehicleSoundToOFF() {
		PlayerPrefs.SetInt ("VSound", 1);
		PlayerSrObj.SoundSettingMenu ();
		SoundController.Static.PlayButtonClickSound ();
		
	}
	public void vehicleSoundToON() {
		PlayerPrefs.SetInt ("VSound", 0 );
		PlayerSrObj.SoundSettingMenu ();
		SoundController.Static.PlayButtonClickSound ();
	}
	
	/// <summary>
	/// Toggles the sound options panel and its animation; Update also calls this on Escape to close
	/// the panel.
	/// </summary>
	public void OptionMenu() {
		if (soundMenuObj != null) {
			if(soundMenuObj.activeSelf) {
				soundMenuObj.SetActive(false);
				soundAnim.DOPlayBackwards(); 
			}
			else {
				
				soundMenuObj.SetActive(true);
				soundAnim.DORestart(false); 
			}
		}
		SoundController.Static.PlayButtonClickSound();
	}


	
	/// <summary>
	/// Swaps only between schemes 1 and 2, leaving 3 unchanged; the value is only saved here, and
	/// ControllAnimMenu or ResumeMenu applies it to the car.
	/// </summary>
	public void ControllMenu() {
		
        
        if (PlayerPrefs.GetInt("controll") == 1)
        {
            PlayerPrefs.SetInt("controll", 2);
        }
        else  if (PlayerPrefs.GetInt("controll") == 2)
        {
            PlayerPrefs.SetInt("controll", 1);
        }

        SoundController.Static.PlayButtonClickSound();
	}

	/// <summary>
	/// Applies saved scheme 1 or 2 to the car's steering-wheel flag; scheme 3 is left as it is.
	/// </summary>
	public void ControllAnimMenu()
    {
        if (PlayerPrefs.GetInt("controll") == 1)
        {
            PlayerSrObj.steeringWheelControl = true;
        }
        else if (PlayerPrefs.GetInt("controll") == 2)
        {
            PlayerSrObj.steeringWheelControl = false;
        }
    }

    /// <summary>
    /// Grants control and swaps the button sprite; after the pulse tween is killed, the scale is
    /// reset because the killed tween leaves the button at whatever size it had reached.
    /// </summary>
    public void startEngineButton() {
		isReadytoGo = true;
		PlayerSrObj.canControl = true;
		startEnBtnImg.sprite = startEnBtnSprite;
		startEngineAnim.DOKill ();
		startEngineAnim.transform.localScale = new Vector3(1, 1, 1);
		SoundController.Static.playBackSound ();
		// Unfreezes time and the sound that has been paused since Awake.
		Time.timeScale = 1;
		AudioListener.pause = false;
		SoundController.Static.PlayStartEngineSound ();

		help1.SetActive (false);
		// On the first three levels of either mode, the seat belt hint follows.
		if (PlayerPrefs.GetInt ("Mode") == 1 && PlayerPrefs.GetInt ("LevelID") < 3) {
            help2.SetActive(true);

        }
        else if (PlayerPrefs.GetInt("Mode") == 2 && PlayerPrefs.GetInt("LevelIDTIME") < 3)
        {
            help2.SetActive(true);

        }
        
    }


	/// <summary>
	/// Uses the same tween stop and scale reset as the engine button, then dismisses the seat belt
	/// hint.
	/// </summary>
	public void SeatBeltButton() {
		isSeatBeltON = true;
		SeatBeltAnim.DOKill ();
		SeatBeltAnim.transform.localScale = new Vector3(1, 1, 1);
		SoundController.Static.playBackSound ();

        help2.SetActive(false);
    }

	public void ShowDisGear() {

		// Distance is truncated, so 152.8 shows as 152 M.
		DistanceTxt.text = (int)PlayerSrObj.distanceTravelled + " M";
		GearTxt.text = PlayerSrObj.currentGear + " Gear";
	}

}
