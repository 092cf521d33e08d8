/*
 * Builds every scene in code. RegisterBuildList gives EngineHost each index, name and builder, and
 * each builder makes the GameObjects and sets the scripts' fields by hand. Builders keep a scene's
 * root, canvas or script object inactive while they wire it, then activate it, so in Unity the
 * scripts' Awake and OnEnable run only once every reference is in place. EngineHost.Fill is called
 * on a script after its fields are set. The names given to buttons are the names Program's Click
 * searches for.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the start: the build list and the objects of the boot scene, the main
/// menu and the loading screen, joined as the scenes join them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build indices. FirstLevel to LastLevel gives ten levels, 3 through 12.
    /// </summary>
    public const int Boot = 0, Loading = 1, Menu = 2, FirstLevel = 3, LastLevel = 12;
    /// <summary>The Player's layer, left out of the use ray and the head-room casts.</summary>
    public const int PlayerLayer = 8;
    /// <summary>What the use ray and the line of sight see: all but the Player and "Ignore Raycast" (2), where trigger volumes sit.</summary>
    public const int IgnoreRaycastLayer = 2, ActionLayers = ~(1 << PlayerLayer | 1 << IgnoreRaycastLayer);

    /// <summary>Registers every scene; a level gets the standard level objects, then what the
    /// given builder adds under the scene root.</summary>
    public static void RegisterBuildList(Action<GameObject> buildLevel = null)
    {
        EngineHost.RegisterScene(Boot, "firstStartScreen", BuildBoot);
        // These builders return a value, so lambdas wrap them to fit the Action parameter;
        // BuildBoot returns nothing and goes in as a method group.
        EngineHost.RegisterScene(Loading, "loadingScreen", () => BuildLoading());
        EngineHost.RegisterScene(Menu, "mainMenu", () => BuildMainMenu());
        // Every level gets the same builder, so all ten are identical apart from what buildLevel
        // adds. The lambda captures only buildLevel, not i.
        for (int i = FirstLevel; i <= LastLevel; i++)
            EngineHost.RegisterScene(i, "level" + i, () => BuildLevel(buildLevel));
    }

    /// <summary>
    /// What every level holds: a floor; the Player (tag "Player", under "playerMain") with its
    /// controller, health, camera and hand inventory (tag "playerInventory"), the in-game UI (tag "mainControll") and the save system with its points: point0
    /// where the level starts, point1 and point9 (the level's end) as save triggers.
    /// </summary>
    public static GameObject BuildLevel(Action<GameObject> addToLevel = null)
    {
        // The EventSystem and localization sit at the top of the scene, outside the root, and are
        // active at once.
        AddEventSystem();
        AddLocalization();
        GameObject root = new GameObject("sceneRoot");
        // The root stays inactive until the end, including whatever addToLevel adds.
        root.SetActive(false);
        GameObject playerMain = Child("playerMain", root.transform);
        playerMain.tag = "playerMain";
        GameObject floor = Child("floor", root.transform);
        floor.tag = "Obstacles";
        floor.transform.position = new Vector3(0f, -0.5f, 0f);
        // A 100 by 1 by 100 box centred at y -0.5, so the floor's top is at y 0.
        floor.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        GameObject player = Child("Player", playerMain.transform);
        player.tag = "Player";
        player.layer = PlayerLayer;
        // playerMain stays at the origin, so the Player stands at world y 1. The head adds 0.8,
        // putting the camera at y 1.8.
        player.transform.localPosition = new Vector3(0f, 1f, 0f);
        player.AddComponent<CapsuleCollider>().radius = 0.05f;
        player.AddComponent<playerHealth>();
        GameObject head = Child("head", player.transform);
        head.transform.localPosition = new Vector3(0f, 0.8f, 0f);
        GameObject camera = Child("camera", head.transform);
        camera.tag = "MainCamera";
        RigidbodyFirstPersonController controller = player.AddComponent<RigidbodyFirstPersonController>();
        controller.cam = camera.AddComponent<Camera>();
        controller.cameraParent = head.transform;
        // Only the Player layer is left out of the jump check; 1 << 8 is 256, so the mask is ~256.
        controller.canJumpLayers = ~(1 << PlayerLayer);
        // No Rigidbody is added here; the one read is expected to come with the controller, and a
        // missing one would throw.
        player.GetComponent<Rigidbody>().mass = 10f;
        GameObject hand = Child("hand", camera.transform);
        hand.tag = "playerInventory";
        playerHandInventory inventory = hand.AddComponent<playerHandInventory>();
        inventory.cameraRoot = camera.transform;
        inventory.inventoryPoint = Child("inventoryPoint", hand.transform).transform;
        // Relative to the camera: 0.25 right, 0.25 down and 0.5 forward.
        inventory.inventoryPoint.localPosition = new Vector3(0.25f, -0.25f, 0.5f);
        inventory.layerMaskAction = ActionLayers;
        EngineHost.Fill(inventory);

        GameObject ui = Child("mainControll", root.transform);
        ui.tag = "mainControll";
        mainUIcontroll m = ui.AddComponent<mainUIcontroll>();
        m.playerHead = head.transform;
        // The in-game menu starts inactive. Its buttons are made active under it, but they stay
        // hidden until the menu is shown.
        m.ingameMenuGameObject = Child("ingameMenu", ui.transform, false);
        m.buttonContinue = MenuButton("Continue", m.ingameMenuGameObject.transform, m.fcMenuPause);
        // The label Text is on the child made by MenuButton. The true flag is needed because the
        // menu is inactive.
        m.continueText = m.buttonContinue.GetComponentsInChildren<Text>(true)[0];
        m.buttonMainMenu = MenuButton("MainMenu", m.ingameMenuGameObject.transform, m.fcGoToMainMenu);
        m.modalWindow = Child("modalWindow", m.ingameMenuGameObject.transform, false);
        // keepInteractive keeps Yes and No usable while fcButtonInteractive(false) is broadcast
        // for the open window.
        m.YesButton = MenuButton("Yes", m.modalWindow.transform, m.fcYes, true);
        m.NoButton = MenuButton("No", m.modalWindow.transform, m.fcNo, true);
        m.canvasFadeGameObject = Child("fadeCanvas", ui.transform, false);
        m.fadeImage = Child("fade", m.canvasFadeGameObject.transform).AddComponent<Image>();
        m.fadeImageRound = Child("fadeRound", m.canvasFadeGameObject.transform).AddComponent<Image>();
        // Goes from 1 at time 0 down to 0 at time 1.
        m.fadeRoundCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        m.blackColor = Color.black;
        m.whiteColor = Color.white;
        m.ingameAudioMixer = new AudioMixer { name = "ingame" };
        m.pausedSnapshot = new AudioMixerSnapshot { name = "paused", audioMixer = m.ingameAudioMixer };
        m.unPausedSnapshot = new AudioMixerSnapshot { name = "unPaused", audioMixer = m.ingameAudioMixer };
        m.playerDeadCamera = EngineHost.Prefab("playerDeadCamera");
        EngineHost.Fill(m);

        mainSaveAndLoad save = Child("saveSystem", root.transform).AddComponent<mainSaveAndLoad>();
        save.sceneRoot = root;
        // Only two slots. The loop puts point0 (x 0) in slot 0 and point1 (x 10) in slot 1; point9
        // (x 90) fails the index check and is not stored.
        save.pointsToLoad = new Transform[2];
        foreach (int point in new[] { 0, 1, 9 })
        {
            GameObject p = Child("point" + point, save.transform);
            p.transform.position = new Vector3(point * 10f, 0f, 0f);
            if (point < save.pointsToLoad.Length) save.pointsToLoad[point] = p.transform;
            // point0 is only the start position and gets no save trigger.
            if (point == 0) continue;
            p.AddComponent<BoxCollider>().isTrigger = true;
            // Putting the triggers on layer 2 keeps them out of ActionLayers, so the use ray
            // passes through them.
            p.layer = IgnoreRaycastLayer;
            p.AddComponent<playerSavePoint>();
        }
        // Extra content is added while the root is still inactive, so it wakes together with the
        // standard objects.
        addToLevel?.Invoke(root);
        root.SetActive(true);
        return root;
    }

    public static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the new object's local position at zero under its parent.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A menu button with its label and the menu's handler on onClick.</summary>
    public static GameObject MenuButton(string name, Transform parent, Action onClick, bool keepInteractive = false)
    {
        GameObject go = Child(name, parent);
        // The lambda turns the plain Action into the listener onClick takes.
        go.AddComponent<Button>().onClick.AddListener(() => onClick());
        // menuButton finds its Selectable in Awake, so the Button is added first.
        go.AddComponent<menuButton>().keepInteractive = keepInteractive;
        // The label is a child named name + "Label"; its Text starts empty.
        Child(name + "Label", go.transform).AddComponent<Text>();
        return go;
    }

    /// <summary>
    /// menuButton works through EventSystem.current, so each scene that has menus creates one.
    /// </summary>
    public static void AddEventSystem() => new GameObject("EventSystem").AddComponent<EventSystem>();

    public static ltLoad AddLocalization(GameObject setLocalizationMenu = null)
    {
        GameObject go = new GameObject("localization");
        // Kept inactive while setLocalizationMenu is set, so ltLoad sees the value when it wakes.
        // It is activated at once, before the caller's own root.
        go.SetActive(false);
        ltLoad lt = go.AddComponent<ltLoad>();
        lt.setLocalizationMenu = setLocalizationMenu;
        go.SetActive(true);
        return lt;
    }

    static void BuildBoot()
    {
        // The boot scene has no EventSystem or localization, only the screen script and
        // firstStartScreen.
        new GameObject("screen").AddComponent<ScreenScript>();
        GameObject go = new GameObject("firstStartScreen");
        EngineHost.Fill(go.AddComponent<firstStartScreen>());
    }

    public static loadingScreen BuildLoading()
    {
        AddLocalization();
        GameObject go = new GameObject("loadingScreen");
        go.SetActive(false);
        loadingScreen screen = EngineHost.Fill(go.AddComponent<loadingScreen>());
        go.SetActive(true);
        return screen;
    }

    public static mainMenu BuildMainMenu()
    {
        new GameObject("screen").AddComponent<ScreenScript>();
        AddEventSystem();
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        mainMenu m = canvas.AddComponent<mainMenu>();
        // The localization object is made active while the canvas is still inactive, so it wakes
        // before mainMenu.
        AddLocalization(canvas);
        Transform c = canvas.transform;
        m.canvasObject = canvas;
        m.clickMenuSound = Child("clickSound", c).AddComponent<AudioSource>();

        m.nameScene = Child("nameScene", c);
        m.continueNameSceneButton = MenuButton("continueNameScene", m.nameScene.transform, m.fcContinueNameScene);
        m.firstScreen = Child("firstScreen", c);
        m.PlayButton = MenuButton("Play", m.firstScreen.transform, m.fcPlayerScreen);
        MenuButton("Options", m.firstScreen.transform, m.fcOptionsScreen);
        MenuButton("Credits", m.firstScreen.transform, m.fcCreditsScreen);
        m.quitGameButton = MenuButton("QuitGame", m.firstScreen.transform, m.fcQuitButton);
        m.playScreen = Child("playScreen", c);
        m.continueButton = MenuButton("Continue", m.playScreen.transform, m.fcContinue);
        m.NewGameButton = MenuButton("NewGame", m.playScreen.transform, m.fcNewGame);
        MenuButton("LoadGame", m.playScreen.transform, m.fclLoadGameScreen);
        m.loadGameScreen = Child("loadGameScreen", c);
        // Twenty load slots, each a button under loadGameScreen.
        m.loadButtons = new GameObject[20];
        for (int i = 0; i < m.loadButtons.Length; i++)
        {
            // A fresh copy for each pass, because a for loop's variable is shared by all lambdas.
            // Without it, every button would load slot 20.
            int slot = i;
            m.loadButtons[i] = MenuButton("Load" + i, m.loadGameScreen.transform, () => m.fcLoadSavedGame(slot));
        }
        m.firstLoadButton = m.loadButtons[0];
        m.loadGameScreenScrollBar = Child("scrollbar", m.loadGameScreen.transform).AddComponent<Scrollbar>();
        m.creditsScreen = Child("creditsScreen", c);
        m.optionsScreen = Child("optionsScreen", c);
        m.controllOptionsButton = MenuButton("Controls", m.optionsScreen.transform, m.fcControllScreen);
        MenuButton("Audio", m.optionsScreen.transform, m.fcAudioScreen);
        MenuButton("Video", m.optionsScreen.transform, m.fcVideoScreen);
        MenuButton("Language", m.optionsScreen.transform, m.fcLanguageScreen);
        m.audioScreen = Child("audioScreen", c);
        m.muteButton = MenuButton("Mute", m.audioScreen.transform, m.fcMuteSounds);
        // A do-nothing button with a Slider added. Its value changes call fcVolumeSound, which
        // ignores the value passed.
        m.volumeSlider = MenuButton("Volume", m.audioScreen.transform, () => { }).AddComponent<Slider>();
        m.volumeSlider.onValueChanged.AddListener(v => m.fcVolumeSound());
        m.controllScreen = Child("controllScreen", c);
        m.sensitivitySlider = MenuButton("Sensitivity", m.controllScreen.transform, () => { }).AddComponent<Slider>();
        m.sensitivitySlider.onValueChanged.AddListener(v => m.fcSensitivity());
        m.videoScreen = Child("videoScreen", c);
        m.videoFirtsButton = MenuButton("TextureResolution", m.videoScreen.transform, () => { });
        m.languageScreen = Child("languageScreen", c);
        m.firstLanguageButton = MenuButton("Language", m.languageScreen.transform, () => { });
        // Both back buttons call fcBackButton.
        m.backButton = MenuButton("Back", c, m.fcBackButton);
        m.backButtonLoadGame = MenuButton("BackLoad", c, m.fcBackButton);
        m.modalWindowButton = Child("modalWindow", c);
        // Only Yes is kept on the menu. No is wired but not stored.
        m.YesButton = MenuButton("Yes", m.modalWindowButton.transform, m.fcYes, true);
        MenuButton("No", m.modalWindowButton.transform, m.fcNo, true);

        m.masterMixerMenu = new AudioMixer { name = "masterMixerMenu" };
        m.MuteOn = new AudioMixerSnapshot { name = "MuteOn", audioMixer = m.masterMixerMenu };
        m.MuteOff = new AudioMixerSnapshot { name = "MuteOff", audioMixer = m.masterMixerMenu };
        // Fill runs after every field is set and before the canvas wakes.
        EngineHost.Fill(m);
        canvas.SetActive(true);
        return m;
    }
}
