/*
 * Runs the in-game HUD and menu layer. It fades a full-screen image and a health-driven vignette,
 * pauses and resumes play, plays the death sequence that ends in a restart menu, and asks for
 * confirmation before leaving to the main menu. Pausing and death both drive Time.timeScale,
 * cursor lock, mixer snapshots and canvas sorting orders, and unpausing undoes them only while
 * playerDead is 0. The integer flags gamePaused, playerDead and inFading are state shared by
 * Update and the coroutines. Texts come from ltLoad.ltl.fcGT keys, and volume, mute and save
 * progress are read from PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class mainUIcontroll : MonoBehaviour {

	public int levelToLoad;

	public int platform, platformType;

	public string platformString;

	public int muteSounds;
	public float volume;
	[HideInInspector]public static UnityEngine.EventSystems.EventSystem currentEventSystem;

	// Simple Fade
	public UnityEngine.UI.Image fadeImage;
	public UnityEngine.UI.Image fadeImageRound;
	public float aColor;

	public AnimationCurve fadeRoundCurve;
	[HideInInspector]public float fadeRoundCurveValue;
	public bool fadeOutOnStart=true;

	public GameObject fadeMenuImage;

	public Color whiteColorCamera;
	public Color blackColorCamera;
	public Color blackColorCameraRound;

	public Color whiteColor;
	public Color blackColor;

	public int inFading;
	public UnityEngine.UI.Image healthBarImageFill;
	public UnityEngine.UI.Text textTutorial;
	public string tutorialTextIndex;

	public UnityEngine.UI.Text inventoryForwardText;
	public UnityEngine.UI.Text inventoryMiddleText;
	public UnityEngine.UI.Text inventoryBackText;

	public GameObject selectLeftButton;
	public GameObject selectRightButton;

	//player controll
	public GameObject player;

	public Transform playerHead;

	public GameObject playerDeadCamera;

	public GameObject buttonContinue;
	public UnityEngine.UI.Button conBut;
	public UnityEngine.UI.Text continueText;
	public GameObject buttonMainMenu;
	public UnityEngine.UI.Text mainMenuText;

	public GameObject pauseButton;

	public Canvas ingameMenuCanvas;
	public Canvas fadeScreenCanvas;
	public Canvas UITouchCanvas;

	public GameObject ingameMenuGameObject;
	public GameObject canvasFadeGameObject;


	public GameObject actionsButtons;

	public GameObject lastIngameSelectedButton;

	//MODAL WINDOW YESNO
	public GameObject modalWindow;
	public UnityEngine.UI.Text modalWindowText;
	public UnityEngine.UI.Text YesText;
	public UnityEngine.UI.Text NoText;
	public bool modalWindowPage;
	public GameObject YesButton;
	public GameObject NoButton;

	public GameObject canvasObject;

	//Sound settings.
	public AudioMixerSnapshot pausedSnapshot;
	public AudioMixerSnapshot unPausedSnapshot;

	public AudioMixer ingameAudioMixer;
	public AudioMixer menuAudioMixer;
	public AudioMixer gameSound;

	public AudioMixerSnapshot[] volumeDownSnapShot;
	public float[] snapshotWeight;
	public int gamePaused;
	public int playerDead;

	public float fadePlayerHealth;
	public float fadeOriginalPlayerHealth;

	public AudioSource clickMenuSound;

	public GameObject mobileControll;

	public IntroText introText;

	public UnityEngine.UI.Text gamePartSection;

	/// <summary>
	/// Platform fields must be set before anything reads them, since fcCheckControlls and the
	/// tutorial key suffix depend on platformType. The fade from black also starts here, and its
	/// first step sets the image colour before Start runs.
	/// </summary>
	void Awake () {
		fcGetPlatformOnStart ();
		platform = runtimePlatform.fcGetPlatform ();
		platformType = runtimePlatform.fcGetPlatformType ();
		inventoryForwardText.text = string.Empty;
		inventoryMiddleText.text = string.Empty;
		inventoryBackText.text = string.Empty;
		fcDeactiveInventoryGUI (1);
	    BlackOutOnStart ();
	}

	// Use this for initialization
	void Start () {
		UnityEngine.Analytics.Analytics.SetUserGender (UnityEngine.Analytics.Gender.Female);
		UnityEngine.Analytics.Analytics.SetUserBirthYear (2014);

		player = GameObject.FindWithTag ("Player");

		// Start calls this so play begins with timeScale 1, cursor lock and touch controls set,
		// even if a previous scene was left while frozen.
		fcUnPauseGame ();

		// Runs after fcUnPauseGame, so the paused snapshot overrides the unpaused one for the
		// first two seconds. The later switch back happens even when muteSounds is 1.
		StartCoroutine (pauseSoundsOnStart ());

		// The pause button is kept only for platformType 3, the same value fcCheckControlls treats
		// as touch controls.
		if (platformType != 3) {
			pauseButton.SetActive (false);
		}

		fcSetGamePartSection ();

		continueText.text = ltLoad.ltl.fcGT ("menu_continue");

		mainMenuText.text = ltLoad.ltl.fcGT ("menu_main_menu");
		YesText.text = ltLoad.ltl.fcGT ("main_menu_yes");
		NoText.text = ltLoad.ltl.fcGT ("main_menu_no");
		modalWindowText.text = ltLoad.ltl.fcGT ("main_menu_ig");

		// Mathf.Lerp clamps volume to 0..1 and maps it linearly onto -80..0. A stored 0.5 gives
		// -40, and the default 1 gives 0.
		volume = PlayerPrefs.GetFloat ("VolumeData", 1f);
		menuAudioMixer.SetFloat ("masterVolumeMenu", Mathf.Lerp (-80f, 0f, volume));
		ingameAudioMixer.SetFloat ("ingameVolume", Mathf.Lerp (-80f, 0f, volume));

		muteSounds = PlayerPrefs.GetInt ("muteSoundsData", 0);

		// Mute is applied by forcing volume to 0, which Lerp turns into the -80 floor on both
		// mixers. The stored VolumeData is not changed.
		if (muteSounds == 1) {
			volume = 0f;
			menuAudioMixer.SetFloat ("masterVolumeMenu", Mathf.Lerp (-80f, 0f, volume));
			ingameAudioMixer.SetFloat ("ingameVolume", Mathf.Lerp (-80f, 0f, volume));
		}

		StartCoroutine (showUIButtonsOnStart ());
	}

	/// <summary>
	/// Keeps the touch canvas at order 3 for two seconds of scaled time, then raises it to 6, above
	/// the menu canvas's unpaused order 5.
	/// </summary>
	IEnumerator showUIButtonsOnStart()	{

		UITouchCanvas.sortingOrder = 3;

		yield return new WaitForSeconds (2f);

		UITouchCanvas.sortingOrder = 6;
	}

	// Update is called once per frame
	void Update () {
		// Cancel toggles the pause menu while alive. With the yes/no window open it acts as No,
		// which returns to the pause menu. While dead with no window open it does nothing.
		if (Input.GetButtonUp ("Cancel")) {
			if (!modalWindowPage && playerDead == 0) {
				fcMenuPause ();
			} else if (modalWindowPage) {
				fcNo ();
			}
		}
	
		// Re-locks the cursor every frame during play, so anything that frees the cursor must also
		// set gamePaused or playerDead. Platform values 8 and up are left alone.
		if (gamePaused == 0 && playerDead == 0 && platform < 8) {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		} 
	}

	/// <summary>
	/// Toggles gamePaused between 0 and 1. Once the player is dead, the same call reloads the level
	/// instead, which matches the continue text being relabelled to restart on death.
	/// </summary>
	public void fcMenuPause () {

		clickMenuSound.Play ();

		if (playerDead == 0) {
			if (gamePaused == 1) {
				gamePaused = 0;

				fcUnPauseGame ();

			} else {
				gamePaused = 1;
				fcPauseGame ();
			}
		} else {
			fcRestartGame ();
		}
	}

	/// <summary>
	/// Does nothing once playerDead is 1. Time.timeScale is set to 0 last, so every coroutine here
	/// that uses Time.deltaTime or WaitForSeconds stops advancing until fcUnPauseGame restores 1.
	/// </summary>
	void fcPauseGame () {

		if (playerDead != 1) {

			ingameMenuGameObject.SetActive (true);
			
			buttonContinue.SetActive (true);
			buttonMainMenu.SetActive (true);
			
			// Remembers the gameplay selection so that unpausing can restore it; a call while
			// already paused, as fcNo makes, keeps it.
			if (Time.timeScale > 0)
				lastIngameSelectedButton = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (buttonMainMenu);
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (buttonContinue);
			fadeMenuImage.SetActive(true);
			pausedSnapshot.TransitionTo (0f);

			ingameMenuCanvas.sortingOrder = 20;

			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			buttonContinue.SendMessage ("fcButtonHigh");

			// Touch controls are hidden while paused; fcUnPauseGame brings them back through
			// fcCheckControlls.
			mobileControll.SetActive (false);
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// Always drops the menu canvas to order 5. Cursor lock, controls, selection and timeScale 1
	/// are restored only while alive, so a dead player stays frozen on the death menu.
	/// </summary>
	public void fcUnPauseGame () {

		ingameMenuCanvas.sortingOrder = 5;

		if (playerDead == 0) {
			buttonContinue.SendMessage ("fcDeselectButton");
			buttonMainMenu.SendMessage ("fcDeselectButton");	
	
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;

			modalWindow.SetActive (false);

			// With mute on, the unpaused transition is skipped and the current snapshot stays.
			if (muteSounds == 0) {
				unPausedSnapshot.TransitionTo (0f);
			}

			fcCheckControlls();
			ingameMenuGameObject.SetActive (false);
			// Restores the selection saved by fcPauseGame; if none was saved this selects null.
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (lastIngameSelectedButton);
	
			Time.timeScale = 1;
		}
	}

	IEnumerator fcColor () {
		yield return new WaitForSeconds (0.1f);
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (buttonContinue);
	}

	/// <summary>
	/// Death sequence: spawn the head camera, wait 0.65 s, fade to black over about a second, wait
	/// two more seconds, then build the restart menu.
	/// </summary>
	void fcPlayerIsDead (int _dead) {
		playerDead = _dead;

		StartCoroutine (fcPlayerHeadFallDown ());
		
	}

	IEnumerator fcPlayerHeadFallDown () {	
		UnityEngine.Analytics.Analytics.CustomEvent ("playerDeath", new System.Collections.Generic.Dictionary<string, object>
			{
				{"sceneIndex", Application.loadedLevel}
			});

		UITouchCanvas.sortingOrder = 3;
		// The head is reparented under the spawned camera object, so it follows that object from
		// here on.
		GameObject head = Instantiate (playerDeadCamera, playerHead.transform.position, playerHead.transform.rotation) as GameObject;
		playerHead.parent = head.transform;
		
		canvasFadeGameObject.SetActive (true);
		
		yield return new WaitForSeconds (0.65f);
		
		StartCoroutine(fcEndScreenDeadStart ());

	}

	/// <summary>
	/// Continue is relabelled to restart, so with playerDead set, fcMenuPause reloads the level.
	/// Turning the menu object off and on re-enables its children, running their OnEnable again
	/// before buttonContinue is selected and sent fcSetSelectedButton.
	/// </summary>
	void fcEndPlayerDeadIngameMenuScreen () {

		canvasFadeGameObject.SetActive (true);
		fadeScreenCanvas.sortingOrder = 3;
		
		pausedSnapshot.TransitionTo (0f);
	
		ingameMenuGameObject.SetActive (true);
	
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (buttonMainMenu);
		
		continueText.text = ltLoad.ltl.fcGT ("menu_restart");

		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		
		ingameMenuCanvas.sortingOrder = 8;
		
		Time.timeScale = 0;

		ingameMenuGameObject.SetActive (false);
		ingameMenuGameObject.SetActive (true);

		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (buttonContinue);
		buttonContinue.SendMessage ("fcSetSelectedButton", buttonContinue);

	}

	IEnumerator fcEndScreenDeadStart () {
		yield return StartCoroutine (BlackIn ());

		yield return new WaitForSeconds (2f);

		fcEndPlayerDeadIngameMenuScreen ();
	}

	/// <summary>
	/// Stores the current scene index under levelToLoadRestartData and sets isRestartSceneData to
	/// 1, then loads the scene named loadingScreen.
	/// </summary>
	public void fcRestartGame () {
		levelToLoad = Application.loadedLevel;
		PlayerPrefs.SetInt ("levelToLoadRestartData", levelToLoad);
		PlayerPrefs.SetInt ("isRestartSceneData", 1);
		Application.LoadLevel ("loadingScreen");
	}


	/// <summary>
	/// Setting modalWindowPage makes Cancel route to fcNo. fcButtonInteractive false goes to this
	/// object and every child, and fcNo sends true to undo it.
	/// </summary>
	public void fcGoToMainMenu () {

		clickMenuSound.Play ();

		modalWindowPage = true;
		modalWindow.SetActive (true);

		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (YesButton);
		transform.BroadcastMessage ("fcButtonInteractive", false);

	}

	/// <summary>
	/// Leaves play with fromGameToMainMenuData set to 1, going through the same loadingScreen scene
	/// as a restart.
	/// </summary>
	public void fcYes() {
		clickMenuSound.Play ();

		PlayerPrefs.SetInt ("fromGameToMainMenuData", 1);
		Application.LoadLevel ("loadingScreen");
	}

	/// <summary>
	/// Waits for the end of the current frame before loading the loading screen.
	/// </summary>
	public IEnumerator toMainMenu () {
		yield return new WaitForEndOfFrame ();
		Application.LoadLevel("loadingScreen");
	}

	/// <summary>
	/// Closes the window, re-enables the buttons and selects the main menu button, then calls
	/// fcPauseGame to show the pause menu again.
	/// </summary>
	public void fcNo () {

		clickMenuSound.Play ();

		modalWindowPage = false;
		NoButton.BroadcastMessage ("fcDeselectButton");
		modalWindow.SetActive (false);
		transform.BroadcastMessage ("fcButtonInteractive", true);

		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (buttonMainMenu);

		fcPauseGame ();
	}

	/// <summary>
	/// Appends the platform suffix to the key, so "tut_jump" on platformType 3 becomes
	/// "tut_jump_mobile".
	/// </summary>
	void fcShowTutorialTextPlatform (string _tutorialTextIndex) {
		tutorialTextIndex = _tutorialTextIndex + platformString;
		textTutorial.text = ltLoad.ltl.fcGT (tutorialTextIndex);
	}
	
	void fcShowTutorialText (string _tutorialTextIndex) {
		tutorialTextIndex = _tutorialTextIndex;
		textTutorial.text = ltLoad.ltl.fcGT (tutorialTextIndex);
	}
	
	void fcHideTutorialText () {
		textTutorial.text = string.Empty;
	}
	
	void fcGetPlatformOnStart () {
		platform = runtimePlatform.fcGetPlatform ();
		platformType = runtimePlatform.fcGetPlatformType ();

		// platformType 1 is standalone and 3 is mobile. Type 2 keeps whatever platformString the
		// inspector set, and any other value is treated as console.
		if (platformType == 1) {
			platformString = "_standalone";
		} else if (platformType == 2) {
			
		} else if (platformType == 3) {
			platformString = "_mobile";
		} else {
			platformString = "_console";
		}

		fcCheckControlls ();

	}

	public void fcCheckControlls () {
		mobileControll.SetActive (false);
		
		if (platformType == 3) {
			mobileControll.SetActive (true);
		}
	}

	/// <summary>
	/// The vignette alpha is the curve sampled at health divided by max. With max 100 and health
	/// 25, the curve is read at 0.25. fcFadeOriginalPlayerHealth must have set a non-zero max
	/// first. The fade canvas is hidden once health is within 1 of max (e.g. 99.5 of 100) and the
	/// player is alive.
	/// </summary>
	public void fcFadePlayerHealth (float _health) {
		fadePlayerHealth = _health;		
		
		fadeRoundCurveValue = fadeRoundCurve.Evaluate (fadePlayerHealth/fadeOriginalPlayerHealth);
		
		blackColorCameraRound.a = fadeRoundCurveValue;
		
		fadeImageRound.color = blackColorCameraRound;
		
		if (_health > fadeOriginalPlayerHealth - 1f && playerDead == 0) {			
			canvasFadeGameObject.SetActive (false);
		}
	}
	
	public void fcFadeOriginalPlayerHealth (float _health) {
		fadeOriginalPlayerHealth = _health;
	}
	
	void fcStartDamageFadingContinous () {
		StartCoroutine (BlackInAndOutShortPlayerContinous ());
	}
	
	void fcStartPlayerHurtDamage () {
		StartCoroutine (BlackInAndOutShortPlayerHurt ());
	}
	
	/// <summary>
	/// inFading lets only one fade run at a time; calls made while one runs do nothing.
	/// fcPlayereDamageContinous is therefore sent once per started fade, not once per call.
	/// </summary>
	IEnumerator BlackInAndOutShortPlayerContinous () {

		if (inFading == 0) {
			inFading = 1;
			
			player.SendMessage ("fcPlayereDamageContinous");
			
			if (playerDead == 0) {
				// Darkens to 0.8, then starts the vignette reset alongside the main fade-out but
				// waits only for the fade-out.
				yield return StartCoroutine (BlackInShort ());

				StartCoroutine (BlackOutShortRound ());
				yield return StartCoroutine (BlackOutShort ());

			}

			inFading = 0;
		}
	}

	/// <summary>
	/// Unlike the continuous version, fcDamagePlayerOnce is sent on every call; only the fade is
	/// skipped while another runs.
	/// </summary>
	IEnumerator BlackInAndOutShortPlayerHurt () {

		player.SendMessage ("fcDamagePlayerOnce");
		
		if (inFading == 0) {
			inFading = 1;
			
			yield return StartCoroutine (BlackInShort ());
			if (playerDead == 0) {
				yield return StartCoroutine (BlackOutShort ());
			}

			inFading = 0;
		}

	}
	
	/// <summary>
	/// Sets the vignette to blackColor, then waits until its alpha is 0 or below. Nothing in this
	/// coroutine lowers it, so it ends only after fcFadePlayerHealth writes a curve value of 0 or
	/// less.
	/// </summary>
	IEnumerator BlackOutShortRound () {
		blackColorCameraRound = blackColor;
		fadeImageRound.color = blackColor;
		while (blackColorCameraRound.a > 0f) {
			yield return null;
		}
	}
	
	/// <summary>
	/// Fades out at 0.7 per second, about 1.1 s from 0.8. While playerDead is not 0 the alpha stops
	/// changing and the loop keeps yielding.
	/// </summary>
	IEnumerator BlackOutShort () {
		
		canvasFadeGameObject.SetActive (true);
		
		while (blackColorCamera.a > 0f) {
			
			if (playerDead == 0) {
				blackColorCamera.a -= Time.deltaTime * 0.7f;
				fadeImage.color = blackColorCamera;
			}
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Raises alpha by 1 per second from blackColor's alpha up to 0.8, taking about 0.8 s from 0.
	/// </summary>
	IEnumerator BlackInShort () {

		blackColorCamera = blackColor;
		
		while (blackColorCamera.a < 0.8f) {
			blackColorCamera.a += Time.deltaTime * 1f;
			fadeImage.color = blackColorCamera;
			yield return null;
		}
	}
	
	void BlackOutOnStart () {
		StartCoroutine (BlackOut ());
	}
	
	/// <summary>
	/// Shows blackColor for two seconds, fades it out at 1 per second, then hides the fade canvas.
	/// </summary>
	IEnumerator BlackOut () {
		
		canvasFadeGameObject.SetActive (true);
		
		blackColorCamera = blackColor;
		
		fadeImage.color = blackColor;
		
		yield return new WaitForSeconds (2);
		
		while (blackColorCamera.a > 0f) {
			blackColorCamera.a -= Time.deltaTime * 1f;
			fadeImage.color = blackColorCamera;
			yield return null;
		}
		
		canvasFadeGameObject.SetActive (false);
	}
	
	/// <summary>
	/// Zeroes the alpha of the shared blackColor field itself, so any later BlackOut, BlackInShort
	/// or BlackOutShortRound also starts from a transparent colour.
	/// </summary>
	IEnumerator BlackIn () {
		
		blackColor.a = 0f;
		
		blackColorCamera = blackColor;
		
		while (blackColorCamera.a < 1f) {
			blackColorCamera.a += Time.deltaTime * 1f;
			fadeImage.color = blackColorCamera;
			yield return null;
		}
	}
	
	/// <summary>
	/// Lowers the touch canvas and puts the menu canvas above the fade canvas before fading in.
	/// </summary>
	IEnumerator fcCinematicBlackIn () {
        
		UITouchCanvas.sortingOrder = 3;
		canvasFadeGameObject.SetActive (true);
		
		fadeScreenCanvas.sortingOrder = 3;
		ingameMenuCanvas.sortingOrder = 8;
		
		yield return StartCoroutine (BlackInCinematic ());
	}

	IEnumerator fcCinematicBlackInSleep () {
		
		canvasFadeGameObject.SetActive (true);
		
		yield return StartCoroutine (BlackInCinematic ());
	}

	/// <summary>
	/// Rises at 1.5 per second, about 0.67 s to opaque. Like BlackIn, it zeroes blackColor's own
	/// alpha.
	/// </summary>
	IEnumerator BlackInCinematic () {
		
		blackColor.a = 0f;
		
		blackColorCamera = blackColor;
		
		while (blackColorCamera.a < 1f) {
			blackColorCamera.a += Time.deltaTime * 1.5f;
			fadeImage.color = blackColorCamera;
			yield return null;
		}
	}
	
	/// <summary>
	/// Same timing as BlackOut, but the fade canvas is left active afterwards.
	/// </summary>
	IEnumerator WhiteOut () {
		
		whiteColorCamera = whiteColor;
		
		fadeImage.color = whiteColor;
		
		yield return new WaitForSeconds (2);
		
		while (whiteColorCamera.a > 0f) {
			whiteColorCamera.a -= Time.deltaTime * 1f;
			fadeImage.color = whiteColorCamera;
			yield return null;
		}
	}
	
	/// <summary>
	/// Starts from whiteColor, so the loop is skipped when whiteColor is already opaque.
	/// </summary>
	IEnumerator WhiteIn () {
		
		whiteColorCamera = whiteColor;
		
		fadeImage.color = whiteColor;
		
		while (whiteColorCamera.a < 1f) {
			whiteColorCamera.a += Time.deltaTime * 1f;
			fadeImage.color = whiteColorCamera;
			yield return null;
		}
	}
	
	IEnumerator pauseSoundsOnStart () {

		pausedSnapshot.TransitionTo (0f);

		yield return new WaitForSeconds (2);
		
		unPausedSnapshot.TransitionTo (0f);
		
	}
	
	/// <summary>
	/// After 4.5 s of scaled time it clears whatever tutorial text is showing, even if that text
	/// changed meanwhile.
	/// </summary>
	IEnumerator fcShowGameWasSavedText() {
		textTutorial.text = ltLoad.ltl.fcGT ("ui_game_saved");
		yield return new WaitForSeconds (4.5f);
		fcHideTutorialText();
	}
	
	public void fcIngameVolumeDown () {
	}
	
	public void fcSetInventoryText (string _forward, string _middle, string _back) {
		
		inventoryForwardText.text = _forward;
		inventoryMiddleText.text = _middle;
		inventoryBackText.text = _back;
	}
	
	public void fcEmptyInventoryText () {
	}
	
	/// <summary>
	/// 1 hides the selector buttons and clears the three texts. Any other value shows the buttons
	/// but leaves the texts for fcSetInventoryText to fill.
	/// </summary>
	public void fcDeactiveInventoryGUI (int _deactive) {
		if (_deactive == 1) {
			selectLeftButton.SetActive (false);
			selectRightButton.SetActive (false);
			
			inventoryForwardText.text = string.Empty;
			inventoryMiddleText.text = string.Empty;
			inventoryBackText.text = string.Empty;
		} else {
			selectLeftButton.SetActive (true);
			selectRightButton.SetActive (true);
		}
	}

	public void fcSetGamePartSection () {

		// continuePlayData picks the key pair: 0 reads the loaded save's level and point, and any
		// other value reads the last continue point.
		int continueFromBeginningFlag = PlayerPrefs.GetInt ("continuePlayData", 0);

		// This local shadows the levelToLoad field, so the field is not changed here.
		int levelToLoad = 0;
		int pointLoad = 0; 

		if (continueFromBeginningFlag == 0) {
			levelToLoad = PlayerPrefs.GetInt ("loadSavedGameLevelIndexData", 0);
			pointLoad = PlayerPrefs.GetInt ("loadSavedGamePointData", 0);

		} else {
			//to continue
			levelToLoad = PlayerPrefs.GetInt ("levelToLoadData", 0);
			
			pointLoad = PlayerPrefs.GetInt ("DataContinuePlayingLastSavedPoint", 0);

		}

		//level
		string gamePartIndex = string.Empty;

		// Levels 0 to 9 map to part 2*level+1, plus one when the point is 1; for example, level 3
		// with point 1 gives "8". Any other level leaves the index empty, so the label ends in " -
		// ".
		if (levelToLoad == 0) {
			gamePartIndex = "1";
			
			if (pointLoad == 1) {
				gamePartIndex = "2";		
			}
		}
		
		if (levelToLoad == 1) {
			gamePartIndex = "3";
			
			if (pointLoad == 1) {
				gamePartIndex = "4";		
			}
		}

		if (levelToLoad == 2) {
			gamePartIndex = "5";
			
			if (pointLoad == 1) {
				gamePartIndex = "6";		
			}
		}

		if (levelToLoad == 3) {
			gamePartIndex = "7";
			
			if (pointLoad == 1) {
				gamePartIndex = "8";		
			}
		}

		if (levelToLoad == 4) {
			gamePartIndex = "9";
			
			if (pointLoad == 1) {
				gamePartIndex = "10";		
			}
		}

		if (levelToLoad == 5) {
			gamePartIndex = "11";
			
			if (pointLoad == 1) {
				gamePartIndex = "12";		
			}
		}

		if (levelToLoad == 6) {
			gamePartIndex = "13";
			
			if (pointLoad == 1) {
				gamePartIndex = "14";		
			}
		}

		if (levelToLoad == 7) {
			gamePartIndex = "15";
			
			if (pointLoad == 1) {
				gamePartIndex = "16";		
			}
		}

		if (levelToLoad == 8) {
			gamePartIndex = "17";
			
			if (pointLoad == 1) {
				gamePartIndex = "18";		
			}
		}

		if (levelToLoad == 9) {
			gamePartIndex = "19";
			
			if (pointLoad == 1) {
				gamePartIndex = "20";		
			}
		}

		gamePartSection.text = "  " + ltLoad.ltl.fcGT ("ui_saved_game") + " - " + gamePartIndex;
	}

}
