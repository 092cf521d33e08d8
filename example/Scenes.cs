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
    public const int Boot = 0, Loading = 1, Menu = 2, FirstLevel = 3, LastLevel = 12;

    /// <summary>Registers every scene; levels get the builder given (or none).</summary>
    public static void RegisterBuildList(Action<int> buildLevel = null)
    {
        EngineHost.RegisterScene(Boot, "firstStartScreen", BuildBoot);
        EngineHost.RegisterScene(Loading, "loadingScreen", () => BuildLoading());
        EngineHost.RegisterScene(Menu, "mainMenu", () => BuildMainMenu());
        for (int i = FirstLevel; i <= LastLevel; i++)
        {
            int level = i;
            EngineHost.RegisterScene(level, "level" + level, buildLevel == null ? null : () => buildLevel(level));
        }
    }

    public static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A menu button with its label and the menu's handler on onClick.</summary>
    public static GameObject MenuButton(string name, Transform parent, Action onClick, bool keepInteractive = false)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<Button>().onClick.AddListener(() => onClick());
        go.AddComponent<menuButton>().keepInteractive = keepInteractive;
        Child(name + "Label", go.transform).AddComponent<Text>();
        return go;
    }

    public static void AddEventSystem() => new GameObject("EventSystem").AddComponent<EventSystem>();

    public static ltLoad AddLocalization(GameObject setLocalizationMenu = null)
    {
        GameObject go = new GameObject("localization");
        go.SetActive(false);
        ltLoad lt = go.AddComponent<ltLoad>();
        lt.setLocalizationMenu = setLocalizationMenu;
        go.SetActive(true);
        return lt;
    }

    static void BuildBoot()
    {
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
        AddEventSystem();
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        mainMenu m = canvas.AddComponent<mainMenu>();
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
        m.loadButtons = new GameObject[20];
        for (int i = 0; i < m.loadButtons.Length; i++)
        {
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
        m.volumeSlider = MenuButton("Volume", m.audioScreen.transform, () => { }).AddComponent<Slider>();
        m.volumeSlider.onValueChanged.AddListener(v => m.fcVolumeSound());
        m.controllScreen = Child("controllScreen", c);
        m.sensitivitySlider = MenuButton("Sensitivity", m.controllScreen.transform, () => { }).AddComponent<Slider>();
        m.sensitivitySlider.onValueChanged.AddListener(v => m.fcSensitivity());
        m.videoScreen = Child("videoScreen", c);
        m.videoFirtsButton = MenuButton("TextureResolution", m.videoScreen.transform, () => { });
        m.languageScreen = Child("languageScreen", c);
        m.firstLanguageButton = MenuButton("Language", m.languageScreen.transform, () => { });
        m.backButton = MenuButton("Back", c, m.fcBackButton);
        m.backButtonLoadGame = MenuButton("BackLoad", c, m.fcBackButton);
        m.modalWindowButton = Child("modalWindow", c);
        m.YesButton = MenuButton("Yes", m.modalWindowButton.transform, m.fcYes, true);
        MenuButton("No", m.modalWindowButton.transform, m.fcNo, true);

        m.masterMixerMenu = new AudioMixer { name = "masterMixerMenu" };
        m.MuteOn = new AudioMixerSnapshot { name = "MuteOn", audioMixer = m.masterMixerMenu };
        m.MuteOff = new AudioMixerSnapshot { name = "MuteOff", audioMixer = m.masterMixerMenu };
        EngineHost.Fill(m);
        canvas.SetActive(true);
        return m;
    }
}
