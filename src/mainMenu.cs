/*
 * Runs a scene's main menu: it switches between screens and yes/no modal windows, keeps the
 * player's audio, control and video choices in PlayerPrefs, and hands a new, continued or loaded
 * game to the "loadingScreen" scene through PlayerPrefs keys. Awake reads the stored values, and
 * Start builds the resolution list before fcLoadMenuLocalizationButtons fills every label and
 * re-applies mute, volume and each video setting, so that order must hold. currentPage is the
 * shared state: each screen method hides everything with fcDeactiveAllMenu, shows one panel and
 * sets the page, and Back, Yes, No and LateUpdate all branch on it. A modal raises modalWindow and
 * broadcasts fcButtonInteractive false over the canvas until fcNo closes it or fcYes acts on it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static ltLoad;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class mainMenu : MonoBehaviour
{
    /// <summary>
    /// Screen or modal the menu is on. fcBackButton, fcYes, fcNo and LateUpdate each branch on
    /// currentPage, and the explicit numbers keep every member's value fixed if members are
    /// reordered.
    /// </summary>
    public enum Page
    {
        None = 0,
        nameScene = 1,
        Main = 2,
        Options = 3,
        Credits = 4,
        Play = 5,
        modalNewGame = 6,
        modalQuit = 7,
        loadGameScreen = 8,
        modalLoadGameScreen = 9,
        modalContinue = 10,
        Controll = 11,
        Audio = 12,
        Video = 13,
        Language = 14
    }

    /// <summary>
    /// Set by selectLoadButton to the slot's place in the list as a fraction, _index /
    /// (loadButtons.Length - 1).
    /// </summary>
    public float indexLoadScrollBarValue;
    public Page currentPage;
    /// <summary>
    /// Becomes Main in firstSceneWait. fcOptionsScreen reads it to focus the first options button
    /// when arriving from Main, then sets it to Options, so a return from a sub-screen focuses the
    /// back button instead.
    /// </summary>
    public Page previousPage = Page.None;
    public int platform;
    public int platformType;
    /// <summary>
    /// Suffix added to the continue-prompt key in fcLoadMenuLocalizationButtons.
    /// </summary>
    public string platformString;

    /// <summary>
    /// 1, the value used when nothing is stored, hides the Continue button and makes the play
    /// screen focus New Game; startNewGame stores 0.
    /// </summary>
    public int newGameMenu = 1;

    /// <summary>
    /// Read from levelToLoadData and written back unchanged by the Continue path of fcYes;
    /// startNewGame stores 0 under that key.
    /// </summary>
    public int levelToLoad;

    /// <summary>
    /// One entry per load slot, 1 when that slot can be loaded. Index i pairs with loadButtons[i],
    /// and startNewGame sets slot 0.
    /// </summary>
    public int[] unlockedSavedGames;

    public GameObject[] loadButtons;

    public string languageIndexString;
    public int languageIndex;

    /// <summary>
    /// One-shot flag. fcLoadSavedData clears the stored key right after reading it, so only the
    /// first menu load after it was set skips the name screen.
    /// </summary>
    public int fromGameToMainMenu;

    /// <summary>
    /// When 1, Start clears it in memory and in PlayerPrefs and opens neither the name screen nor
    /// the first screen.
    /// </summary>
    public int toCreditsScene;

    /// <summary>
    /// True while a yes/no window is open. fcBackButton ignores Back then, and fcContinue will not
    /// open a second window.
    /// </summary>
    public bool modalWindow = false;

    public int continuePlay;

    /// <summary>
    /// Filled by fcLoadSavedGame from the slot index and written to PlayerPrefs by fcYes on the
    /// load path.
    /// </summary>
    public int loadSavedGamePoint;
    public int loadSavedGameLevelIndex;

    /// <summary>
    /// Refreshed from the EventSystem every Update. Several screen methods send fcDeselectButton to
    /// it, so they expect an object to be selected when they run.
    /// </summary>
    public GameObject currentSelectedButton;

    /// <summary>
    /// While true, fcBackButton ignores Back; waitButtonInUse holds it true for 1.1 seconds.
    /// </summary>
    public bool isButtonInUse = false;

    public GameObject nameScene, firtsMenu, quitGameButton;

    public GameObject canvasObject;

    public Text PlayText, OptionsText, CreditsText, QuitGameText, BackText, BackLoadText, gameNameText, continueGameScreen;

    public Text ContinueText, NewGameText, LoadGameText;

    public string loadedGameString;

    public string emptySavedGameString;

    public Text modalWindowText, YesText, NoText;

    public string ModalNewGameText, ModalQuitGameText, ModalLoadGameText, ModalContinueText;

    public Text creditsNames;

    public Text ControllText, AudioText, VideoText, LanguageText, gameLanguageText;

    public Text muteText, volumeText, sensitivityText;

    public GameObject firstScreen, playScreen, loadGameScreen, creditsScreen, optionsScreen, audioScreen, videoScreen, controllScreen, languageScreen, continueNameSceneButton;

    public GameObject backButton, backButtonLoadGame, PlayButton, continueButton, NewGameButton, modalWindowButton, YesButton, controllOptionsButton;

    public GameObject firstLoadButton;

    public Scrollbar loadGameScreenScrollBar;
    public GameObject firstLanguageButton;

    public int buttonPosX;
    public int buttonPosY;

    public RectTransform myRect;

    /// <summary>
    /// 1 during selectLoadButton's 0.1 s wait; a second call in that window still updates
    /// indexLoadScrollBarValue but leaves the scrollbar where it is.
    /// </summary>
    public int loadButtonMoving;

    public AudioSource clickMenuSound;

    /// <summary>
    /// 0 routes audio through the MuteOff snapshot, 1 through MuteOn; stored as muteSoundsData.
    /// </summary>
    public int muteSounds;

    public Text muteBarText;

    public GameObject muteButton;
    public AudioMixer masterMixerMenu;

    public AudioMixerSnapshot MuteOn;
    public AudioMixerSnapshot MuteOff;

    /// <summary>
    /// Slider value from 0 to 1, mapped to -80..0 on the mixer's masterVolumeMenu parameter.
    /// </summary>
    public float volume = 1.0f;

    public Slider volumeSlider;

    public Slider sensitivitySlider;

    public float sensitivity = 0.5f;

    public int distortEffect;

    public Text distortText, distortBarText;

    /// <summary>
    /// Index into resolutions; the Left and Right handlers keep it within 0..resolutions.Length -
    /// 1.
    /// </summary>
    public int screenResolutionIndex;

    public Text screenResolutionText, screenResolutionBarText;

    /// <summary>
    /// Built in Start by fcGetResolutions, so no resolution handler can work before Start has run.
    /// </summary>
    public Vector2[] resolutions;

    public int optionsScreenWidth;
    public int optionsScreenHeight;

    public int isFullScreen;

    public int screenResolutionWidthNative, screenResolutionHeightNative;

    /// <summary>
    /// Written straight to QualitySettings.masterTextureLimit: 0 is full resolution and each step
    /// up to 3 halves texture size.
    /// </summary>
    public int textureQuality;

    public Text textureResolutionText, textureResolutionBarText;

    public GameObject videoFirtsButton;

    /// <summary>
    /// Index 0..3 standing for 0, 2, 4 or 8 MSAA samples.
    /// </summary>
    public int aa;

    public Text aaText, aaBarText;

    public int cameraMotionBlur;

    public Text cameraMotionBlurText, cameraMotionBlurBarText;

    public int bloom;

    public Text bloomText, bloomBarText;

    public int ao;

    public Text aoText, aoBarText;

    public int softParticles;

    public Text softParticlesText, softParticlesBarText;

    public int renderingPath;

    public Text renderingPathText, renderingPathBarText;

    public int lightingQuality;

    public Text lightingQualityText, lightingQualityBarText;

    public int shadowQuality;

    public Text shadowQualityText, shadowQualityBarText;

    public int normalMapsQuality;

    public Text normalMapsQualityText, normalMapsQualityBarText;

    public int hdrQuality;

    public Text hdrQualityText, hdrQualityBarText;

    /// <summary>
    /// The ...Default fields are read from the ...Default keys in fcLoadSavedData;
    /// fcSetDefaultVideoOptionsSettings reads those keys again rather than these fields.
    /// </summary>
    public int textureQualityDefault;

    public int aaDefault;

    public int cameraMotionBlurDefault;

    public int bloomDefault;

    public int softParticlesDefault;

    public int renderingPathDefault;

    public int lightingQualityDefault;

    public int shadowQualityDefault;

    public int normalMapsQualityDefault;

    public int hdrQualityDefault;

    public Text defaultVideoOptions, lowVideoOptions, mediumVideoOptions, highVideoOptions, veryHighVideoOptions, ultraHighVideoOptions;

    public Text systemRam, systemVideoRam, systemProcessorCount, systemProcessorType, systemGraphicsDeviceName, systemGraphicsDeviceModel;

    public float drawBar;

    public int distanceValue;

    public int haloLights;

    public int fog;

    private void Awake()
    {
        // Both values come from runtimePlatform; only platformType decides the suffix and the quit
        // button below.
        platform = runtimePlatform.fcGetPlatform();
        platformType = runtimePlatform.fcGetPlatformType();

        // Type 1 gives "_standalone", type 3 gives "_mobile", and any value other than 1, 2 or 3
        // gives "_console"; type 2 leaves platformString as it already was.
        if (platformType == 1)
        {
            platformString = "_standalone";
        }
        else if (platformType == 2)
        {
        }
        else if (platformType == 3)
        {
            platformString = "_mobile";
        }
        else
        {
            platformString = "_console";
        }

        if (platformType == 3)
        {
            // On type 3 the quit button is hidden, so fcQuitButton cannot be reached from it.
            quitGameButton.SetActive(false);
        }

        // Stored values must be loaded here, before Start builds the labels from
        // languageIndexString, newGameMenu, volume and the video fields.
        fcLoadSavedData();

        // With the page set now, LateUpdate treats any key as continue from the first frame.
        currentPage = Page.nameScene;

        // Keeps the click sound muted for 0.2 s, so the many fcPlayClickOSund calls made while
        // Start applies every setting stay silent.
        StartCoroutine(muteSoundOnStart());
    }

    void Start()
    {
        // Every wait in this class uses WaitForSeconds, which counts scaled time; with a timeScale
        // of 0 left over, firstSceneWait and the other delayed page changes would never finish.
        Time.timeScale = 1;
        // Must run before fcLoadMenuLocalizationButtons, whose fcScreenResolution indexes
        // resolutions with screenResolutionIndex, possibly corrected by fcGetScreenIndex.
        fcGetResolutions();
        fcLoadMenuLocalizationButtons();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // Coming back from the game goes straight to the first screen; a normal start shows the
        // name screen.
        if (fromGameToMainMenu == 1)
        {
            fcFirstScreen();
        }
        else if (toCreditsScene == 1)
        {
            toCreditsScene = 0;
            PlayerPrefs.SetInt("toCreditsSceneData", 0);
        }
        else
        {
            fcNameScreen();
        }
    }

    void Update()
    {
        // Cached every frame so the handlers can deselect the button the player just used.
        currentSelectedButton = EventSystem.current.currentSelectedGameObject;

        // Back runs fcBackButton before fcNo: fcBackButton does nothing while a modal is open, so
        // fcNo alone closes it. In the reverse order fcNo would clear modalWindow first and the
        // same press would also step back a page. With no modal, fcNo matches no page and only
        // plays the click.
        if (Input.GetButtonDown("Cancel")|| Input.GetButtonDown("Throw"))
        {
            fcBackButton();
            fcNo();
        }
    }

    void LateUpdate()
    {
        // currentPage reaches nameScene only 0.1 s after fcNameScreen, so a key held from the
        // press that opened the name screen is not taken as continue at once.
        if (currentPage == Page.nameScene)
        {
            if (Input.anyKey)
            {
                fcPlayClickOSund();
                fcFirstScreen();
            }
        }
    }

    /// <summary>
    /// Button path for the same step LateUpdate takes on any key.
    /// </summary>
    public void fcContinueNameScene()
    {
        fcPlayClickOSund();
        fcFirstScreen();
    }

    public void fcControllScreen()
    {
        fcPlayClickOSund();
        currentSelectedButton.SendMessage("fcDeselectButton");

        fcDeactiveAllMenu();
        controllScreen.SetActive(true);

        currentPage = Page.Controll;
        backButton.SetActive(true);

        // The slider is set before it is selected, so fcSensitivity's focus check rejects this
        // change and does not store it again.
        sensitivitySlider.value = sensitivity;
        EventSystem.current.SetSelectedGameObject(sensitivitySlider.gameObject);
    }

    public void fcAudioScreen()
    {
        fcPlayClickOSund();
        currentSelectedButton.SendMessage("fcDeselectButton");

        fcDeactiveAllMenu();
        audioScreen.SetActive(true);

        currentPage = Page.Audio;
        backButton.SetActive(true);

        volumeSlider.value = volume;
        // Focus goes to the mute button rather than the volume slider; the slider assignment above
        // is likewise not stored by fcVolumeSound.
        EventSystem.current.SetSelectedGameObject(muteButton);
    }

    public void fcVideoScreen()
    {
        fcPlayClickOSund();
        currentSelectedButton.SendMessage("fcDeselectButton");

        fcDeactiveAllMenu();
        videoScreen.SetActive(true);

        EventSystem.current.SetSelectedGameObject(videoFirtsButton);

        currentPage = Page.Video;
        backButton.SetActive(true);
    }

    public void fcLanguageScreen()
    {
        fcPlayClickOSund();
        currentSelectedButton.SendMessage("fcDeselectButton");

        fcDeactiveAllMenu();
        languageScreen.SetActive(true);

        EventSystem.current.SetSelectedGameObject(firstLanguageButton);

        currentPage = Page.Language;
        backButton.SetActive(true);
    }

    public void fcOptionsScreen()
    {
        // Writes the preferences changed on the options sub-screens to disk each time the options
        // screen opens.
        PlayerPrefs.Save();

        fcPlayClickOSund();
        
        if (currentSelectedButton != null)
        {
            currentSelectedButton.SendMessage("fcDeselectButton");
        }
        
        fcDeactiveAllMenu();
        optionsScreen.SetActive(true);

        currentPage = Page.Options;
        backButton.SetActive(true);

        // From Main, focus lands on the first options button and previousPage becomes Options. On
        // any later visit, which is a return from a sub-screen, focus ends on backButton.
        if (previousPage == Page.Main)
        {
            EventSystem.current.SetSelectedGameObject(controllOptionsButton);
            previousPage = currentPage;
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(controllOptionsButton);
            EventSystem.current.SetSelectedGameObject(backButton);
        }
    }

    /// <summary>
    /// Shows the name screen and focuses its continue button at once, but the page changes only
    /// after nameSceneWait.
    /// </summary>
    public void fcNameScreen()
    {
        fcDeactiveAllMenu();
        nameScene.SetActive(true);
        EventSystem.current.SetSelectedGameObject(continueNameSceneButton);
        StartCoroutine(nameSceneWait());
    }

    /// <summary>
    /// Delays the page change by 0.1 s of scaled time; until then currentPage keeps its previous
    /// value.
    /// </summary>
    IEnumerator nameSceneWait()
    {
        yield return new WaitForSeconds(0.1f);
        currentPage = Page.nameScene;
    }

    /// <summary>
    /// Clears fromGameToMainMenuData again, shows the first screen and leaves the page and focus to
    /// firstSceneWait, so for 0.1 s currentPage still names the page the player came from.
    /// </summary>
    public void fcFirstScreen()
    {
        PlayerPrefs.SetInt("fromGameToMainMenuData", 0);

        fcDeactiveAllMenu();
        firstScreen.SetActive(true);
        
        backButton.SetActive(true);
        StartCoroutine(firstSceneWait());
    }

    /// <summary>
    /// Sets Main, records it as previousPage for fcOptionsScreen and focuses Play.
    /// </summary>
    IEnumerator firstSceneWait()
    {
        yield return new WaitForSeconds(0.1f);
        currentPage = Page.Main;
        previousPage = currentPage;
        EventSystem.current.SetSelectedGameObject(PlayButton);
    }

    public void fcPlayerScreen()
    {
        fcPlayClickOSund();
        fcDeactiveAllMenu();
        playScreen.SetActive(true);

        // Focus goes to Continue, then moves to New Game when newGameMenu is 1, because
        // fcLoadMenuLocalizationButtons hides Continue in that case.
        EventSystem.current.SetSelectedGameObject(continueButton);
        backButton.SetActive(true);
        if (newGameMenu == 1)
        {
            EventSystem.current.SetSelectedGameObject(NewGameButton);
        }

        currentPage = Page.Play;
    }

    public void fcCreditsScreen()
    {
        fcPlayClickOSund();
        currentSelectedButton.SendMessage("fcDeselectButton");

        fcDeactiveAllMenu();

        currentPage = Page.Credits;
        creditsScreen.SetActive(true);
        backButton.SetActive(true);
        // The credits screen has no other control, so the back button takes focus.
        EventSystem.current.SetSelectedGameObject(backButton);

    }

    public void fclLoadGameScreen()
    {
        fcPlayClickOSund();
        currentSelectedButton.SendMessage("fcDeselectButton");

        fcDeactiveAllMenu();
        loadGameScreen.SetActive(true);

        // Slot labels are rewritten each time this screen opens, from unlockedSavedGames and the
        // localized strings.
        fcSetLoadGamesStatesTexts();

        // The load screen uses its own back button, backButtonLoadGame, which fcDeactiveAllMenu
        // also hides.
        backButtonLoadGame.SetActive(true);

        EventSystem.current.SetSelectedGameObject(firstLoadButton);

        currentPage = Page.loadGameScreen;
    }

    /// <summary>
    /// A locked slot (entry 0) only plays the click and sets the modal text; an unlocked one opens
    /// the load modal, disables the canvas buttons and records which save to load.
    /// </summary>
    public void fcLoadSavedGame(int _index)
    {
        fcPlayClickOSund();
        modalWindowText.text = ModalLoadGameText;
        if (unlockedSavedGames[_index] == 0)
        {
            return;
        }

        currentPage = Page.modalLoadGameScreen;
        modalWindow = true;
        modalWindowButton.SetActive(true);
        modalWindowText.text = ModalLoadGameText;

        EventSystem.current.SetSelectedGameObject(YesButton);
        canvasObject.BroadcastMessage("fcButtonInteractive", false);

        // Two consecutive slot indices share a level: point is _index % 2 and level is _index / 2.
        // Slot 0 gives point 0, level 0; slot 7 gives point 1, level 3; slot 19 gives point 1,
        // level 9. An index above 19 leaves both fields as they were.
        if (_index == 0)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 0;
        }
        else if (_index == 1)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 0;
        }
        else if (_index == 2)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 1;
        }
        else if (_index == 3)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 1;
        }
        else if (_index == 4)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 2;
        }
        else if (_index == 5)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 2;
        }
        else if (_index == 6)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 3;
        }
        else if (_index == 7)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 3;
        }
        else if (_index == 8)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 4;
        }
        else if (_index == 9)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 4;
        }
        else if (_index == 10)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 5;
        }
        else if (_index == 11)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 5;
        }
        else if (_index == 12)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 6;
        }
        else if (_index == 13)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 6;
        }
        else if (_index == 14)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 7;
        }
        else if (_index == 15)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 7;
        }
        else if (_index == 16)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 8;
        }
        else if (_index == 17)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 8;
        }
        else if (_index == 18)
        {
            loadSavedGamePoint = 0;
            loadSavedGameLevelIndex = 9;
        }
        else if (_index == 19)
        {
            loadSavedGamePoint = 1;
            loadSavedGameLevelIndex = 9;
        }
    }

    public void fcSelectedLoadButton(int _index)
    {
        if (platformType != 3)
        {
        }
    }

    /// <summary>
    /// With 20 buttons, slot 4 gives 4 / 19, about 0.21. Slots 4, 8, 12 and 16 also move the
    /// scrollbar to fixed values, the last to 1; other slots leave it, and loadButtonMoving blocks
    /// a further jump for 0.1 s.
    /// </summary>
    IEnumerator selectLoadButton(int _index)
    {
        indexLoadScrollBarValue = (_index * 1.0f) / (loadButtons.Length - 1);

        if (loadButtonMoving == 0)
        {
            loadButtonMoving = 1;
            if (_index == 4)
            {
                loadGameScreenScrollBar.value = 0.27583f;
            }
            if (_index == 8)
            {
                loadGameScreenScrollBar.value = 0.53244f;
            }
            if (_index == 12)
            {
                loadGameScreenScrollBar.value = 0.79472f;
            }
            if (_index == 16)
            {
                loadGameScreenScrollBar.value = 1;
            }
        }
        yield return new WaitForSeconds(0.1f);
        loadButtonMoving = 0;
    }

    public void fcYes()
    {
        fcPlayClickOSund();
        // Yes acts only on the four modal pages; on any other page it only plays the click.
        if (currentPage == Page.modalNewGame)
        {
            StartCoroutine(startNewGame());
        }
        else if (currentPage == Page.modalQuit)
        {
            Application.Quit();
        }
        else if (currentPage == Page.modalLoadGameScreen)
        {
            // The load path stores continuePlayData 0 with the chosen point and level, the
            // continue path stores 1 with levelToLoad; PlayerPrefs carry these values across the
            // scene change.
            PlayerPrefs.SetInt("continuePlayData", 0);
            PlayerPrefs.SetInt("loadSavedGamePointData", loadSavedGamePoint);
            PlayerPrefs.SetInt("loadSavedGameLevelIndexData", loadSavedGameLevelIndex);
            Application.LoadLevel("loadingScreen");
        }
        else if (currentPage == Page.modalContinue)
        {
            PlayerPrefs.SetInt("continuePlayData", 1);
            PlayerPrefs.SetInt("levelToLoadData", levelToLoad);
            Application.LoadLevel("loadingScreen");
        }
    }

    /// <summary>
    /// Stores the current language and marks it chosen, sets newGameMenu to 0 so Continue shows
    /// next time, starts from level 0, unlocks slot 0 and saves the slot array, all before the 0.16
    /// s wait and the scene load.
    /// </summary>
    IEnumerator startNewGame()
    {
        modalWindow = true;
        PlayerPrefs.SetInt("languageIndexData", languageIndex);
        PlayerPrefs.SetString("languageIndexStringData", languageIndexString);
        PlayerPrefs.SetInt("languageWasSelectedData", 1);
        PlayerPrefs.SetInt("newGameMenuData", 0);
        PlayerPrefs.SetInt("continuePlayData", 1);
        PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint", 0);
        PlayerPrefs.SetInt("levelToLoadData", 0);
        unlockedSavedGames[0] = 1;

        PlayerPrefsX.SetIntArray("savedgameArrayData", unlockedSavedGames);
        yield return new WaitForSeconds(0.16f);
        Application.LoadLevel("loadingScreen");
        canvasObject.BroadcastMessage("fcButtonInteractive", true);
    }

    /// <summary>
    /// Each modal returns to the screen it came from: new game and continue to Play with Continue
    /// focused, load to the first slot of the load screen, quit to Main. Every branch clears
    /// modalWindow and re-enables the canvas buttons.
    /// </summary>
    public void fcNo()
    {
        fcPlayClickOSund();
        if (currentPage == Page.modalNewGame)
        {
            currentPage = Page.Play;
            currentSelectedButton.SendMessage("fcDeselectButton");
            modalWindowButton.SetActive(false);
            modalWindow = false;
            canvasObject.BroadcastMessage("fcButtonInteractive", true);

            EventSystem.current.SetSelectedGameObject(continueButton);
        }
        else if (currentPage == Page.modalQuit)
        {
            currentSelectedButton.SendMessage("fcDeselectButton");

            modalWindowButton.SetActive(false);
            modalWindow = false;
            canvasObject.BroadcastMessage("fcButtonInteractive", true);
            EventSystem.current.SetSelectedGameObject(PlayButton);

            // The page goes back to Main through firstSceneWait, 0.1 s later; until then it stays
            // modalQuit.
            StartCoroutine(firstSceneWait());
        }
        else if (currentPage == Page.modalLoadGameScreen)
        {
            currentPage = Page.loadGameScreen;
            currentSelectedButton.SendMessage("fcDeselectButton");
            modalWindowButton.SetActive(false);
            modalWindow = false;
            canvasObject.BroadcastMessage("fcButtonInteractive", true);
            EventSystem.current.SetSelectedGameObject(firstLoadButton);
        }
        else if (currentPage == Page.modalContinue)
        {
            currentPage = Page.Play;
            currentSelectedButton.SendMessage("fcDeselectButton");
            modalWindowButton.SetActive(false);
            modalWindow = false;
            canvasObject.BroadcastMessage("fcButtonInteractive", true);
            EventSystem.current.SetSelectedGameObject(continueButton);
        }
    }

    public void fcQuitButton()
    {
        fcPlayClickOSund();
        // Quit is confirmed in the shared modal; fcYes then calls Application.Quit.
        modalWindow = true;
        modalWindowText.text = ModalQuitGameText;
        currentPage = Page.modalQuit;
        modalWindowButton.SetActive(true);
        EventSystem.current.SetSelectedGameObject(YesButton);
        canvasObject.BroadcastMessage("fcButtonInteractive", false);
    }

    public void fcBackButton()
    {
        // With a modal open, back is left to fcNo, which closes the modal and sets the page.
        if (ifButtonIsInUse() || modalWindow)
        {
            return;
        }

        // The back step runs in backButtonDelay after a zero-second wait and re-checks modalWindow
        // when it resumes, so a modal opened in between still blocks it.
        StartCoroutine("backButtonDelay");
    }

    IEnumerator backButtonDelay()
    {
        yield return new WaitForSeconds(0);
        if (modalWindow == false)
        {
            fcPlayClickOSund();
            // These are separate ifs, not else-ifs, so their order matters. fcOptionsScreen and
            // fcPlayerScreen change currentPage at once, and the Options and Play tests sit above
            // the tests that call them, so one press moves back one page. fcFirstScreen and
            // fcNameScreen change the page only after 0.1 s and cannot cascade.
            if (currentPage == Page.Main)
            {
                // On Main, Back returns to the name screen only when something is selected.
                if (currentSelectedButton != null)
                {
                    currentSelectedButton.SendMessage("fcDeselectButton");
                    fcNameScreen();
                }
            }
            if (currentPage == Page.Play)
            {
                fcFirstScreen();
            }
            if (currentPage == Page.loadGameScreen)
            {
                currentSelectedButton.SendMessage("fcDeselectButton");
                fcPlayerScreen();
            }
            if (currentPage == Page.Credits)
            {
                fcFirstScreen();
            }
            if (currentPage == Page.Options)
            {
                
                fcFirstScreen();
            }
            if (currentPage == Page.Controll)
            {
                fcOptionsScreen();
            }
            if (currentPage == Page.Audio)
            {
                fcOptionsScreen();
            }
            if (currentPage == Page.Video)
            {
                fcOptionsScreen();
            }
            if (currentPage == Page.Language)
            {
                fcOptionsScreen();
            }
        }
    }

    public void fcNewGame()
    {
        fcPlayClickOSund();
        // Unlike fcContinue, this opens the modal whether or not one is already open.
        modalWindow = true;
        modalWindowText.text = ModalNewGameText;
        currentPage = Page.modalNewGame;
        modalWindowButton.SetActive(true);
        EventSystem.current.SetSelectedGameObject(YesButton);
        canvasObject.BroadcastMessage("fcButtonInteractive", false);
    }

    public void fcContinue()
    {
        // Refuses to open while another modal is open, so its page and text are not replaced.
        if(modalWindow == false)
        {
            fcPlayClickOSund();
            modalWindow = true;
            currentPage = Page.modalContinue;
            modalWindowText.text = ModalContinueText;
            modalWindowButton.SetActive(true);
            EventSystem.current.SetSelectedGameObject(YesButton);
            canvasObject.BroadcastMessage("fcButtonInteractive", false);
        }
        
    }

    void fcLoadSavedData()
    {
        // Second arguments are the values used when a key was never stored; a first run gets
        // language "ENG" with index 0, newGameMenu 1, volume 1 and sensitivity 0.5.
        languageIndexString = PlayerPrefs.GetString("languageIndexStringData", "ENG");
        languageIndex = PlayerPrefs.GetInt("languageIndexData", 0);
        newGameMenu = PlayerPrefs.GetInt("newGameMenuData", 1);
        // Must hold at least loadButtons.Length entries, because fcSetLoadGamesStatesTexts indexes
        // it by each button's position.
        unlockedSavedGames = PlayerPrefsX.GetIntArray("savedgameArrayData", 0, loadButtons.Length);
        // No default is passed, so a missing key gives 0.
        levelToLoad = PlayerPrefs.GetInt("levelToLoadData");
        continuePlay = PlayerPrefs.GetInt("continuePlayData", 0);
        fromGameToMainMenu = PlayerPrefs.GetInt("fromGameToMainMenuData", 0);
        PlayerPrefs.SetInt("fromGameToMainMenuData", 0);
        toCreditsScene = PlayerPrefs.GetInt("toCreditsSceneData", 0);


        muteSounds = PlayerPrefs.GetInt("muteSoundsData", 0);

        volume = PlayerPrefs.GetFloat("VolumeData", 1.0f);

        sensitivity = PlayerPrefs.GetFloat("SensitivityData", 0.5f);

        textureQuality = PlayerPrefs.GetInt("textureQualityData", 0);

        aa = PlayerPrefs.GetInt("AAData", 0);

        cameraMotionBlur = PlayerPrefs.GetInt("cameraMotionData", 0);

        bloom = PlayerPrefs.GetInt("bloomData", 0);

        ao = PlayerPrefs.GetInt("ssaoData", 0);

        softParticles = PlayerPrefs.GetInt("softParticlesData", 0);

        renderingPath = PlayerPrefs.GetInt("renderingPathData", 1);

        lightingQuality = PlayerPrefs.GetInt("lightingQualityData", 1);

        shadowQuality = PlayerPrefs.GetInt("shadowQualityData", 0);

        normalMapsQuality = PlayerPrefs.GetInt("normalMapsData", 1);

        hdrQuality = PlayerPrefs.GetInt("hdrData", 0);

        textureQualityDefault = PlayerPrefs.GetInt("textureQualityDataDefault", 0);

        aaDefault = PlayerPrefs.GetInt("AADataDefault", 0);

        cameraMotionBlurDefault = PlayerPrefs.GetInt("cameraMotionDataDefault", 0);

        bloomDefault = PlayerPrefs.GetInt("bloomDataDefault", 0);

        softParticlesDefault = PlayerPrefs.GetInt("softParticlesDataDefault", 0);

        renderingPathDefault = PlayerPrefs.GetInt("renderingPathDataDefault", 1);

        lightingQualityDefault = PlayerPrefs.GetInt("lightingQualityDataDefault", 1);

        shadowQualityDefault = PlayerPrefs.GetInt("shadowQualityDataDefault", 0);

        normalMapsQualityDefault = PlayerPrefs.GetInt("normalMapsDataDefault", 1);

        hdrQualityDefault = PlayerPrefs.GetInt("hdrDataDefault", 0);

        // Loaded here, then overwritten in Start when fcGetScreenIndex finds the current screen
        // width in the list.
        screenResolutionIndex = PlayerPrefs.GetInt("screenResolutionData", 0);

        distortEffect = PlayerPrefs.GetInt("distortEffect", 0);
    }

    /// <summary>
    /// Stores the index only; the labels are rebuilt by fcChangeLanguagIndexStringInOptions.
    /// </summary>
    void fcChangeLanguagIndexInOptions(int _index)
    {
        languageIndex = _index;
        PlayerPrefs.SetInt("languageIndexData", languageIndex);
    }

    public void fcPlayClickOSund()
    {
        // Starts the click only when it is not already playing, so a burst of calls, such as
        // fcSetQualityVideoSettings makes, gives a single click.
        if (!clickMenuSound.isPlaying)
        {
            clickMenuSound.Play();
        }
    }

    void fcChangeLanguagIndexStringInOptions(string _languageIndexString)
    {
        languageIndexString = _languageIndexString;
        PlayerPrefs.SetString("languageIndexStringData", languageIndexString);
        // Rebuilding the labels here also re-applies every audio and video setting.
        fcLoadMenuLocalizationButtons();
    }

    public void fcMuteSelectRight()
    {
        // Right turns mute on and Left turns it off; each acts only on a real change, so pressing
        // toward the end already reached does nothing.
        if(muteSounds < 1)
        {
            muteSounds = 1;
            fcMuteSounds();
        }
        
    }

    public void fcMuteSelectLeft()
    {
        if (muteSounds > 0)
        {
            muteSounds = 0;
            fcMuteSounds();
        }
    }

    public void fcMuteSounds()
    {
        fcPlayClickOSund();
        // TransitionTo(0) switches the mixer snapshot at once; any value other than 0 counts as
        // on.
        if (muteSounds == 0)
        {
            MuteOff.TransitionTo(0f);
            muteBarText.text = ltl.fcGT("off");
        }
        else
        {
            MuteOn.TransitionTo(0f);
            muteBarText.text = ltl.fcGT("on");
        }
        PlayerPrefs.SetInt("muteSoundsData", muteSounds);
    }

    public void fcVolumeSound()
    {
        fcPlayClickOSund();

        // Only a change made while the slider has focus is stored, so values set from code, as in
        // fcAudioScreen, are not written back.
        if (EventSystem.current.currentSelectedGameObject == volumeSlider.gameObject)
        {
            volume = volumeSlider.value;

            // Lerp maps the slider linearly onto -80..0: 1 gives 0, 0.5 gives -40, 0 gives -80.
            masterMixerMenu.SetFloat("masterVolumeMenu", Mathf.Lerp(-80.0f, 0.0f, volume));

            PlayerPrefs.SetFloat("VolumeData", volume);
        }
    }

    public void fcSensitivity()
    {
        // Same focus check as fcVolumeSound; fcControllScreen sets the slider before selecting it,
        // so that value is not stored again.
        if (EventSystem.current.currentSelectedGameObject == sensitivitySlider.gameObject)
        {
            sensitivity = sensitivitySlider.value;
            PlayerPrefs.SetFloat("SensitivityData", sensitivity);
        }
    }

    /// <summary>
    /// Rebuilds every label from ltl.fcGT by key, then re-applies audio and video state, which is
    /// why Start, a language change and every preset call it.
    /// </summary>
    void fcLoadMenuLocalizationButtons()
    {
        // Continue stays hidden while newGameMenu is 1; nothing in this class shows it again.
        if (newGameMenu == 1)
        {
            continueButton.SetActive(false);
        }

        gameLanguageText.text = ltl.fcGT("game_language");
        BackText.text = ltl.fcGT("main_menu_back");
        BackLoadText.text = ltl.fcGT("main_menu_back");
        gameNameText.text = ltl.fcGT("game_name");
        // The key carries the platform suffix, e.g. "menu_name_continue_mobile" on type 3.
        continueGameScreen.text = ltl.fcGT("menu_name_continue"+platformString);
        PlayText.text = ltl.fcGT("main_menu_play");
        OptionsText.text = ltl.fcGT("main_menu_options");
        CreditsText.text = ltl.fcGT("main_menu_credits");
        QuitGameText.text = ltl.fcGT("main_menu_quit_game");

        ContinueText.text = ltl.fcGT("main_menu_continue");
        NewGameText.text = ltl.fcGT("main_menu_new_game");
        LoadGameText.text = ltl.fcGT("main_menu_load_game");
        // These two strings go to fields, not labels; fcSetLoadGamesStatesTexts uses them when the
        // load screen opens.
        loadedGameString = ltl.fcGT("ui_saved_game");
        emptySavedGameString = ltl.fcGT("ui_empty_saved_game");
        YesText.text = ltl.fcGT("main_menu_yes");
        NoText.text = ltl.fcGT("main_menu_no");
        // Kept for the modal window, whose single text is set to one of these when a modal opens.
        ModalNewGameText = ltl.fcGT("main_menu_ng");
        ModalQuitGameText = ltl.fcGT("main_menu_qg");
        ModalLoadGameText = ltl.fcGT("main_menu_load_game_modal");
        ModalContinueText = ltl.fcGT("main_menu_continue_modal");
        creditsNames.text = ltl.fcGT("main_menu_credits_content");
        ControllText.text = ltl.fcGT("main_menu_controll");
        AudioText.text = ltl.fcGT("main_menu_audio");
        VideoText.text = ltl.fcGT("main_menu_video");
        LanguageText.text = ltl.fcGT("main_menu_language");
        muteText.text = ltl.fcGT("main_menu_mute");
        volumeText.text = ltl.fcGT("main_menu_volume");
        sensitivityText.text = ltl.fcGT("main_menu_sensitivity");
        textureResolutionText.text = ltl.fcGT("texture_resolution");
        aaText.text = ltl.fcGT("AA");
        cameraMotionBlurText.text = ltl.fcGT("motion_blur");
        bloomText.text = ltl.fcGT("bloom");
        aoText.text = ltl.fcGT("ssao");
        softParticlesText.text = ltl.fcGT("soft_particles");
        renderingPathText.text = ltl.fcGT("rendering_path");
        lightingQualityText.text = ltl.fcGT("lighting");
        shadowQualityText.text = ltl.fcGT("shadows");
        normalMapsQualityText.text = ltl.fcGT("normal_maps");
        hdrQualityText.text = ltl.fcGT("hdr");
        screenResolutionText.text = ltl.fcGT("screen_resolution");
        distortText.text = ltl.fcGT("distort_effect");
        defaultVideoOptions.text = ltl.fcGT("default_video_setting");
        lowVideoOptions.text = ltl.fcGT("low_video_setting");
        mediumVideoOptions.text = ltl.fcGT("medium_video_setting");
        highVideoOptions.text = ltl.fcGT("high_video_setting");
        veryHighVideoOptions.text = ltl.fcGT("very_high_video_setting");
        ultraHighVideoOptions.text = ltl.fcGT("ultra_high_video_setting");

        if (muteSounds == 1)
        {
            MuteOn.TransitionTo(0.0f);
        }
        else
        {
            MuteOff.TransitionTo(0.0f);
        }

        // Same -80..0 mapping as fcVolumeSound, so the stored volume takes effect before the audio
        // screen is opened.
        masterMixerMenu.SetFloat("masterVolumeMenu", Mathf.Lerp(-80.0f, 0.0f, volume));
        // Also rewrites muteSoundsData and the mute bar label in the new language.
        fcMuteSounds();
        fcSetQualityVideoSettings();
        // Fills the system information texts, also in every call after a language change or
        // preset.
        fcGetSystemInfo();
    }

    /// <summary>
    /// Applies and labels every video field in turn; each setter writes its own PlayerPrefs key and
    /// calls the click sound, and fcScreenResolution also calls Screen.SetResolution.
    /// </summary>
    void fcSetQualityVideoSettings()
    {
        fcSetTextureResolution();
        fcAAQalitySetup();
        fcSetCameraMotionBlur();
        fcSetBloom();
        fcSetSoftParticles();
        fcSetRenderingPath();
        fcSetLighting();
        fcSetShadows();
        fcTurnOffNormalMaps();
        fcHDR();
        fcScreenResolution();
        fcSetAO();
        fcDistortEffect();

    }

    void fcDistortEffect()
    {
        fcPlayClickOSund();
        // Toggle setters like this one treat 1 as on and every other value as off, store 0 or 1
        // and set the bar label.
        if (distortEffect == 1)
        {
            PlayerPrefs.SetInt("distortEffect", 1);
            distortBarText.text = ltl.fcGT("on");
        }
        else
        {
            PlayerPrefs.SetInt("distortEffect", 0);
            distortBarText.text = ltl.fcGT("off");
        }
    }

    public void fcDistortRight()
    {
        // Like the other Right and Left handlers, it calls the setter only when the value actually
        // changes.
        if (distortEffect < 1)
        {
            distortEffect = 1;
            fcDistortEffect();
        }
    }

    public void fcDistortLeft()
    {
        if (distortEffect > 0)
        {
            distortEffect = 0;
            fcDistortEffect();
        }
    }

    void fcScreenResolution()
    {
        // Rounds the chosen entry to whole pixels and applies it, keeping the current full-screen
        // state; the label then reads, e.g., "1280 X 720".
        optionsScreenWidth = Mathf.RoundToInt(resolutions[screenResolutionIndex].x);
        optionsScreenHeight = Mathf.RoundToInt(resolutions[screenResolutionIndex].y);

        Screen.SetResolution(optionsScreenWidth, optionsScreenHeight, Screen.fullScreen);

        screenResolutionBarText.text = optionsScreenWidth + " X " + optionsScreenHeight;
    }

    public void fcScreenResolutionRight()
    {
        // Besides the new index, savedScreenResolutionData is set to 1 whenever the player changes
        // resolution here.
        if (screenResolutionIndex < resolutions.Length - 1)
        {
            screenResolutionIndex += 1;
            fcScreenResolution();
            PlayerPrefs.SetInt("screenResolutionData", screenResolutionIndex);
            PlayerPrefs.SetInt("savedScreenResolutionData", 1);
        }
    }

    public void fcScreenResolutionLeft()
    {
        if (screenResolutionIndex > 0)
        {
            screenResolutionIndex -= 1;
            fcScreenResolution();
            PlayerPrefs.SetInt("screenResolutionData", screenResolutionIndex);
            PlayerPrefs.SetInt("savedScreenResolutionData", 1);
        }
    }

    void fcHDR()
    {
        fcPlayClickOSund();
        // Only hdrData and the label change here; no rendering setting is touched in this method.
        if (hdrQuality == 1)
        {
            PlayerPrefs.SetInt("hdrData", 1);
            hdrQualityBarText.text = ltl.fcGT("on");
        }
        else
        {
            PlayerPrefs.SetInt("hdrData", 0);
            hdrQualityBarText.text = ltl.fcGT("off");
        }
    }

    public void fcHdrRight()
    {
        if (hdrQuality < 1)
        {
            hdrQuality = 1;
            fcHDR();
        }
    }

    public void fcHdrLeft()
    {
        if (hdrQuality > 0)
        {
            hdrQuality = 0;
            fcHDR();
        }
    }

    void fcTurnOffNormalMaps()
    {
        fcPlayClickOSund();
        // Both states are handled here: 1 stores and shows on, any other value stores 0 and shows
        // off.
        if (normalMapsQuality == 1)
        {
            PlayerPrefs.SetInt("normalMapsData", 1);
            normalMapsQualityBarText.text = ltl.fcGT("on");
        }
        else
        {
            PlayerPrefs.SetInt("normalMapsData", 0);
            normalMapsQualityBarText.text = ltl.fcGT("off");
        }
    }

    public void fcNormalMapsRight()
    {
        if (normalMapsQuality < 1)
        {
            normalMapsQuality = 1;
            fcTurnOffNormalMaps();
        }
    }

    public void fcNormalMapsLeft()
    {
        if (normalMapsQuality > 0)
        {
            normalMapsQuality = 0;
            fcTurnOffNormalMaps();
        }
    }

    void fcSetShadows()
    {
        fcPlayClickOSund();
        // Three levels, 0 to 2, labeled none, low and high; a value outside that range keeps the
        // old label but is still stored.
        if (shadowQuality == 0)
        {
            shadowQualityBarText.text = ltl.fcGT("options_none");
        }
        else if (shadowQuality == 1)
        {
            shadowQualityBarText.text = ltl.fcGT("options_low");
        }
        else if (shadowQuality == 2)
        {
            shadowQualityBarText.text = ltl.fcGT("options_high");
        }
        PlayerPrefs.SetInt("shadowQualityData", shadowQuality);
    }

    public void fcShadowsRight()
    {
        if (shadowQuality < 2)
        {
            shadowQuality += 1;
            fcSetShadows();
        }
    }

    public void fcShadowsLeft()
    {
        if (shadowQuality > 0)
        {
            shadowQuality -= 1;
            fcSetShadows();
        }
    }

    void fcSetLighting()
    {
        fcPlayClickOSund();
        // Three levels, 0 to 2, labeled low, medium and high and stored as lightingQualityData.
        if (lightingQuality == 0)
        {
            lightingQualityBarText.text = ltl.fcGT("options_low");
        }
        else if (lightingQuality == 1)
        {
            lightingQualityBarText.text = ltl.fcGT("options_medium");
        }
        else if (lightingQuality == 2)
        {
            lightingQualityBarText.text = ltl.fcGT("options_high");
        }
        PlayerPrefs.SetInt("lightingQualityData", lightingQuality);
    }

    public void fcLightingRight()
    {
        if (lightingQuality < 2)
        {
            lightingQuality += 1;
            fcSetLighting();
        }
    }

    public void fcLightingLeft()
    {
        if (lightingQuality > 0)
        {
            lightingQuality -= 1;
            fcSetLighting();
        }
    }

    void fcSetRenderingPath()
    {
        fcPlayClickOSund();
        // Four levels, 0 to 3, labeled low to very high and stored as renderingPathData; every
        // preset sets 1.
        if (renderingPath == 0)
        {
            renderingPathBarText.text = ltl.fcGT("options_low");
        }
        else if (renderingPath == 1)
        {
            renderingPathBarText.text = ltl.fcGT("options_medium");
        }
        else if (renderingPath == 2)
        {
            renderingPathBarText.text = ltl.fcGT("options_high");
        }
        else if (renderingPath == 3)
        {
            renderingPathBarText.text = ltl.fcGT("options_very_high");
        }
        PlayerPrefs.SetInt("renderingPathData", renderingPath);
    }

    public void fcRenderingPathSelectRight()
    {
        if (renderingPath < 3)
        {
            renderingPath += 1;
            fcSetRenderingPath();
        }
    }

    public void fcRenderingPathSelectLeft()
    {
        if (renderingPath > 0)
        {
            renderingPath -= 1;
            fcSetRenderingPath();
        }
    }

    void fcSetSoftParticles()
    {
        fcPlayClickOSund();
        if (softParticles == 1)
        {
            PlayerPrefs.SetInt("softParticlesData", 1);
            softParticlesBarText.text = ltl.fcGT("on");
        }
        else
        {
            PlayerPrefs.SetInt("softParticlesData", 0);
            softParticlesBarText.text = ltl.fcGT("off");
        }
    }

    public void fcSoftParticlesSelectRight()
    {
        if (softParticles < 1)
        {
            softParticles = 1;
            fcSetSoftParticles();
        }
    }

    public void fcSoftParticlesSelectLeft()
    {
        if (softParticles > 0)
        {
            softParticles = 0;
            fcSetSoftParticles();
        }
    }

    void fcSetAO()
    {
        fcPlayClickOSund();
        // AO is stored under the ssaoData key, which fcLoadSavedData reads back into ao.
        if (ao == 1)
        {
            PlayerPrefs.SetInt("ssaoData", 1);
            aoBarText.text = ltl.fcGT("on");
        }
        else
        {
            PlayerPrefs.SetInt("ssaoData", 0);
            aoBarText.text = ltl.fcGT("off");
        }
    }

    public void fcAOSelectRight()
    {
        if (ao < 1)
        {
            ao = 1;
            fcSetAO();
        }
    }

    public void fcAOSelectLeft()
    {
        if (ao > 0)
        {
            ao = 0;
            fcSetAO();
        }
    }

    void fcSetBloom()
    {
        fcPlayClickOSund();
        if (bloom == 1)
        {
            PlayerPrefs.SetInt("bloomData", 1);
            bloomBarText.text = ltl.fcGT("on");
        }
        else
        {
            PlayerPrefs.SetInt("bloomData", 0);
            bloomBarText.text = ltl.fcGT("off");
        }
    }

    /// <summary>
    /// Right handler for bloom, paired with fcBloomSelectLeft.
    /// </summary>
    public void fcBloonSelectRight()
    {
        if (bloom < 1)
        {
            bloom = 1;
            fcSetBloom();
        }
    }

    public void fcBloomSelectLeft()
    {
        if (bloom > 0)
        {
            bloom = 0;
            fcSetBloom();
        }
    }

    public void fcMotionBlurSelectRight()
    {
        if (cameraMotionBlur < 1)
        {
            cameraMotionBlur = 1;
            fcSetCameraMotionBlur();
        }
    }

    public void fcMotionBlurSelectLeft()
    {
        if (cameraMotionBlur > 0)
        {
            cameraMotionBlur = 0;
            fcSetCameraMotionBlur();
        }
    }

    void fcSetCameraMotionBlur()
    {
        fcPlayClickOSund();
        if (cameraMotionBlur == 1)
        {
            PlayerPrefs.SetInt("cameraMotionData", 1);
            cameraMotionBlurBarText.text = ltl.fcGT("on");
        }
        else
        {
            PlayerPrefs.SetInt("cameraMotionData", 0);
            cameraMotionBlurBarText.text = ltl.fcGT("off");
        }
    }

    public void fcAASelectRight()
    {
        if (aa < 3)
        {
            aa += 1;
            fcAAQalitySetup();
        }
    }

    public void fcAASelectLeft()
    {
        if (aa > 0)
        {
            aa -= 1;
            fcAAQalitySetup();
        }
    }

    void fcAAQalitySetup()
    {
        fcPlayClickOSund();
        // Maps the index to a sample count: 0 to 0 (off), 1 to 2, 2 to 4, 3 to 8, and shows e.g.
        // "4X"; an index outside 0..3 changes neither but is still stored.
        if (aa == 0)
        {
            QualitySettings.antiAliasing = 0;
            aaBarText.text = "0X";
        }
        else if (aa == 1)
        {
            QualitySettings.antiAliasing = 2;
            aaBarText.text = "2X";
        }
        else if (aa == 2)
        {
            QualitySettings.antiAliasing = 4;
            aaBarText.text = "4X";
        }
        else if (aa == 3)
        {
            QualitySettings.antiAliasing = 8;
            aaBarText.text = "8X";
        }
        PlayerPrefs.SetInt("AAData", aa);
    }

    /// <summary>
    /// Left raises textureQuality toward 3, the low-resolution end, and Right lowers it toward 0,
    /// matching the label order in fcSetTextureResolution.
    /// </summary>
    public void fcTextureResSelectLeft()
    {
        if (textureQuality < 3)
        {
            textureQuality += 1;
            fcSetTextureResolution();
        }
    }

    public void fcTextureResSelectRight()
    {
        if (textureQuality > 0)
        {
            textureQuality -= 1;
            fcSetTextureResolution();
        }
    }

    void fcSetTextureResolution()
    {
        fcPlayClickOSund();
        // masterTextureLimit skips that many top mip levels: a 2048 texture shows at 2048 with 0,
        // 1024 with 1, 512 with 2 and 256 with 3.
        if (textureQuality == 3)
        {
            QualitySettings.masterTextureLimit = textureQuality;
            textureResolutionBarText.text = ltl.fcGT("options_low");
        }
        else if (textureQuality == 2)
        {
            QualitySettings.masterTextureLimit = textureQuality;
            textureResolutionBarText.text = ltl.fcGT("options_medium");
        }
        else if (textureQuality == 1)
        {
            QualitySettings.masterTextureLimit = textureQuality;
            textureResolutionBarText.text = ltl.fcGT("options_high");
        }
        else if (textureQuality == 0)
        {
            QualitySettings.masterTextureLimit = textureQuality;
            textureResolutionBarText.text = ltl.fcGT("options_very_high");
        }
        PlayerPrefs.SetInt("textureQualityData", textureQuality);
    }

    public void fcSetDefaultVideoOptionsSettings()
    {
        // Nothing in this class writes the ...Default keys, so when they are missing the listed
        // fallbacks are used; the values are then stored as current settings and re-applied.
        textureQuality = PlayerPrefs.GetInt("textureQualityDataDefault", 0);
        aa = PlayerPrefs.GetInt("AADataDefault", 0);
        cameraMotionBlur = PlayerPrefs.GetInt("cameraMotionDataDefault", 0);
        bloom = PlayerPrefs.GetInt("bloomDataDefault", 0);
        softParticles = PlayerPrefs.GetInt("softParticlesDataDefault", 0);
        renderingPath = PlayerPrefs.GetInt("renderingPathDataDefault", 1);
        lightingQuality = PlayerPrefs.GetInt("lightingQualityDataDefault", 1);
        shadowQuality = PlayerPrefs.GetInt("shadowQualityDataDefault", 0);
        normalMapsQuality = PlayerPrefs.GetInt("normalMapsDataDefault", 1);
        hdrQuality = PlayerPrefs.GetInt("hdrDataDefault", 0);
        screenResolutionIndex = PlayerPrefs.GetInt("screenResolutionDataDefault", 0);
        ao = PlayerPrefs.GetInt("ssaoDataDefault", 0);
        distortEffect = PlayerPrefs.GetInt("distortEffectDefault", 0);
        fcSaveCurrentVideoOptions();
    }

    public void fcSetLowVideoOptionsSettings()
    {
        // Presets set fixed values and end in fcSaveCurrentVideoOptions; none of them changes
        // screenResolutionIndex, so the current resolution is kept.
        textureQuality = 3;
        aa = 0;
        cameraMotionBlur = 0;
        bloom = 0;
        ao = 0;
        softParticles = 0;
        renderingPath = 1;
        lightingQuality = 0;
        shadowQuality = 0;
        normalMapsQuality = 0;
        hdrQuality = 0;
        distortEffect = 0;
        fcSaveCurrentVideoOptions();
    }

    public void fcSetMediumVideoOptionsSettings()
    {
        textureQuality = 2;
        aa = 0;
        cameraMotionBlur = 0;
        bloom = 0;
        ao = 0;
        softParticles = 0;
        renderingPath = 1;
        lightingQuality = 1;
        shadowQuality = 0;
        normalMapsQuality = 0;
        hdrQuality = 0;
        distortEffect = 0;
        fcSaveCurrentVideoOptions();
    }

    public void fcSetHighVideoOptionsSettings()
    {
        // This preset leaves distortEffect at its current value.
        textureQuality = 1;
        aa = 0;
        cameraMotionBlur = 0;
        bloom = 1;
        ao = 1;
        softParticles = 1;
        renderingPath = 1;
        lightingQuality = 2;
        shadowQuality = 0;
        normalMapsQuality = 1;
        hdrQuality = 0;
        fcSaveCurrentVideoOptions();
    }

    public void fcSetVeryHighVideoOptionsSettings()
    {
        textureQuality = 0;
        aa = 0;
        cameraMotionBlur = 1;
        bloom = 1;
        ao = 1;
        softParticles = 1;
        renderingPath = 1;
        lightingQuality = 2;
        shadowQuality = 0;
        normalMapsQuality = 1;
        hdrQuality = 0;
        distortEffect = 1;
        fcSaveCurrentVideoOptions();
    }

    public void fcSetUltraVeryHighVideoOptionsSettings()
    {
        textureQuality = 0;
        // Differs from the very high preset only in aa 3, i.e. 8x samples.
        aa = 3;
        cameraMotionBlur = 1;
        bloom = 1;
        ao = 1;
        softParticles = 1;
        renderingPath = 1;
        lightingQuality = 2;
        shadowQuality = 0;
        normalMapsQuality = 1;
        hdrQuality = 0;
        distortEffect = 1;
        fcSaveCurrentVideoOptions();
    }

    void fcSaveCurrentVideoOptions()
    {
        // Writes every current video field, then calls fcLoadMenuLocalizationButtons so labels and
        // QualitySettings follow the new values.
        PlayerPrefs.SetInt("textureQualityData", textureQuality);
        PlayerPrefs.SetInt("AAData", aa);
        PlayerPrefs.SetInt("cameraMotionData", cameraMotionBlur);
        PlayerPrefs.SetInt("bloomData", bloom);
        PlayerPrefs.SetInt("softParticlesData", softParticles);
        PlayerPrefs.SetInt("renderingPathData", renderingPath);
        PlayerPrefs.SetInt("lightingQualityData", lightingQuality);
        PlayerPrefs.SetInt("shadowQualityData", shadowQuality);
        PlayerPrefs.SetInt("normalMapsData", normalMapsQuality);
        PlayerPrefs.SetInt("hdrData", hdrQuality);
        PlayerPrefs.SetInt("screenResolutionData", screenResolutionIndex);
        // The "...Default" keys are only read by the default preset, so a preset never writes them.
        PlayerPrefs.SetInt("ssaoData", ao);
        PlayerPrefs.SetInt("distortEffect", distortEffect);
        fcLoadMenuLocalizationButtons();
    }

    void fcGetSystemInfo()
    {
        // runtimePlatform.fcGetSystemInfo runs first so that the fields read right after are
        // filled.
        runtimePlatform.fcGetSystemInfo();
        systemRam.text = "System RAM " + runtimePlatform.systemMemorySize;
        systemVideoRam.text = "Video RAM " + runtimePlatform.graphicsMemorySize;
        systemProcessorCount.text = "Processor Count " + runtimePlatform.processorCount;
        systemProcessorType.text = "Processor Typre " + runtimePlatform.processorType;
        systemGraphicsDeviceName.text = "Device name " + runtimePlatform.graphicsDeviceName;
        systemGraphicsDeviceModel.text = "Device model " + runtimePlatform.deviceModel;
    }

    void fcSetLoadGamesStatesTexts()
    {
        Text[] currentLoadButtonText;

        // Null buttons are skipped. For each other one the first Text from GetComponentsInChildren
        // gets, for unlocked slot index 2, the saved-game string plus " - 3" (numbering from 1),
        // or the empty-slot string.
        for (int i = 0; i < loadButtons.Length; i++)
        {
            if (loadButtons[i] != null)
            {
                currentLoadButtonText = loadButtons[i].GetComponentsInChildren<Text>();
                if (i < loadButtons.Length)
                {
                    if (unlockedSavedGames[i] == 1)
                    {
                        currentLoadButtonText[0].text = loadedGameString + " - " + (i + 1);
                    }
                    else
                    {
                        currentLoadButtonText[0].text = emptySavedGameString;
                    }
                }
            } 
        }
    }

    /// <summary>
    /// Hides every panel, both back buttons and the modal; screen methods call it first and then
    /// turn on their own panel, so only that one stays visible.
    /// </summary>
    void fcDeactiveAllMenu()
    {
        nameScene.SetActive(false);
        firstScreen.SetActive(false);
        playScreen.SetActive(false);
        backButton.SetActive(false);
        modalWindowButton.SetActive(false);
        loadGameScreen.SetActive(false);
        creditsScreen.SetActive(false);
        optionsScreen.SetActive(false);
        audioScreen.SetActive(false);
        videoScreen.SetActive(false);
        controllScreen.SetActive(false);
        languageScreen.SetActive(false);
        backButtonLoadGame.SetActive(false);
    }

    void fcGetResolutions()
    {
        // Copies each supported mode's width and height. When the list is empty it builds three
        // entries from the nativeResolution keys: half, three quarters and full, e.g. 960 x 540,
        // 1440 x 810 and 1920 x 1080 for 1920 x 1080.
        Resolution[] possibleResolutions = Screen.resolutions;
        if (possibleResolutions.Length > 0)
        {
            resolutions = new Vector2[possibleResolutions.Length];
            
            for (int i = 0; i < resolutions.Length; i++)
            {
                resolutions[i].x = possibleResolutions[i].width;
                resolutions[i].y = possibleResolutions[i].height;
            }
        }
        else
        {
            screenResolutionWidthNative = PlayerPrefs.GetInt("nativeResolutionWidth", 0);
            screenResolutionHeightNative = PlayerPrefs.GetInt("nativeResolutionHeight", 0);
            Debug.Log(screenResolutionWidthNative);
            Debug.Log(screenResolutionHeightNative);
            resolutions = new Vector2[3];
            resolutions[2].x = screenResolutionWidthNative;
            resolutions[2].y = screenResolutionHeightNative;

            resolutions[1].x = Mathf.RoundToInt(screenResolutionWidthNative / 4f * 3f);
            resolutions[1].y = Mathf.RoundToInt(screenResolutionHeightNative / 4f * 3f);

            // The division by 2 is integer division before the rounding, so an odd width such as
            // 1365 gives 682.
            resolutions[0].x = Mathf.RoundToInt(screenResolutionWidthNative / 2);
            resolutions[0].y = Mathf.RoundToInt(screenResolutionHeightNative / 2);
        }

        fcGetScreenIndex();
    }

    void fcGetScreenIndex()
    {
        // Matches by width against ScreenScript.screenWidth and takes the first hit, so with 1920
        // x 1080 and 1920 x 1200 listed the earlier one wins; with no match the index loaded from
        // PlayerPrefs stays.
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].x == ScreenScript.screenWidth)
            {
                screenResolutionIndex = i;
                PlayerPrefs.SetInt("screenResolutionData", screenResolutionIndex);
                break;
            }
        }
    }

    public bool ifButtonIsInUse()
    {
        return isButtonInUse;
    }

    IEnumerator waitButtonInUse()
    {
        isButtonInUse = true;
        // 1.1 s of scaled time, during which fcBackButton returns without acting.
        yield return new WaitForSeconds(1.1f);
        isButtonInUse = false;
    }

    IEnumerator muteSoundOnStart()
    {
        // Mutes only clickMenuSound itself; the mixer and its snapshots are untouched.
        clickMenuSound.mute = true;
        yield return new WaitForSeconds(0.2f);
        clickMenuSound.mute = false;
    }
}
