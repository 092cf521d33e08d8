/*
 * Walks the main menu from the boot scene through its title, pages and confirm windows, and checks
 * the current page, the focused object, button states, PlayerPrefs and engine settings that each
 * action leaves. OpenMenu loads the boot scene and waits long enough for it to hand over to the
 * menu; OpenMainPage also leaves the title page through fcContinueNameScene. A button's onClick
 * changes the page at once, while Cancel and Throw presses take effect only after frames are run.
 * Each Yes that starts a game goes through the Loading scene, so the test steps until that scene
 * and then the target scene is current.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Page = mainMenu.Page;

public class MenuTests : HostTest
{
    static mainMenu OpenMenu()
    {
        Load(Scenes.Boot);
        // Boot hands over to the menu after about a tenth of a second, so 0.3 seconds leaves room
        // for the load.
        EngineHost.Run(0.3f);
        return Find<mainMenu>();
    }

    static mainMenu OpenMainPage()
    {
        mainMenu m = OpenMenu();
        m.fcContinueNameScene();
        EngineHost.Run(0.2f);
        Assert.Equal(Page.Main, m.currentPage);
        return m;
    }

    [Fact]
    public void BootLoadsTheMainMenuAfterATenthOfASecond()
    {
        // At 0.06 seconds the boot scene is still current and by 0.16 the menu is, which bounds
        // the hand-over delay.
        Load(Scenes.Boot);
        Assert.NotNull(Find<firstStartScreen>());
        EngineHost.Run(0.06f);
        Assert.Equal(Scenes.Boot, Application.loadedLevel);
        EngineHost.Run(0.1f);
        Assert.Equal(Scenes.Menu, Application.loadedLevel);
        Assert.NotNull(Find<mainMenu>());
    }

    [Fact]
    public void AnyKeyLeavesTheTitleForTheMainPageWithLocalisedLabels()
    {
        mainMenu m = OpenMenu();
        Assert.Equal(Page.nameScene, m.currentPage);
        Assert.True(m.nameScene.activeSelf);
        Assert.Equal("Press any key to continue", m.continueGameScreen.text);
        Assert.False(m.continueButton.activeSelf);

        // Any key leaves the title, space here; the main page then focuses Play and shows its
        // localised labels.
        Input.Press("space");
        EngineHost.Run(0.2f);
        Assert.Equal(Page.Main, m.currentPage);
        Assert.True(m.firstScreen.activeSelf);
        Assert.False(m.nameScene.activeSelf);
        Assert.Same(m.PlayButton, EventSystem.current.currentSelectedGameObject);
        Assert.Equal(new[] { "Play", "Options", "Credits", "Quit Game" }, new[] { m.PlayText, m.OptionsText, m.CreditsText, m.QuitGameText }.Select(t => t.text));
        NoErrors();
    }

    [Fact]
    public void CancelAndThrowGoBackOnePage()
    {
        mainMenu m = OpenMainPage();
        Click("Play");
        Assert.Equal(Page.Play, m.currentPage);
        Assert.True(m.playScreen.activeSelf);
        // With a dialog open, back only closes it.
        Click("NewGame");
        Input.Press("Cancel");
        EngineHost.Run(0.2f);
        Assert.Equal(Page.Play, m.currentPage);
        // The window is checked through Unity's object-to-bool conversion, so false means the
        // window object is gone or the field is cleared.
        Assert.False(m.modalWindow);
        Input.Press("Cancel");
        EngineHost.Run(0.2f);
        Assert.Equal(Page.Main, m.currentPage);

        Click("Options");
        Click("Controls");
        Assert.Equal(Page.Controll, m.currentPage);
        Assert.True(m.controllScreen.activeSelf);
        // Throw goes back like Cancel: from Controls it returns to Options and focuses that page's
        // back button.
        Input.Press("Throw");
        EngineHost.Run(0.1f);
        Assert.Equal(Page.Options, m.currentPage);
        Assert.Same(m.backButton, EventSystem.current.currentSelectedGameObject);
        Input.Press("Cancel");
        EngineHost.Run(0.2f);
        Assert.Equal(Page.Main, m.currentPage);

        Click("Credits");
        Assert.True(m.creditsScreen.activeSelf);
        Input.Press("Cancel");
        EngineHost.Run(0.2f);
        Assert.Equal(Page.Main, m.currentPage);
        // Cancel on the main page goes back one step further, to the title page.
        Input.Press("Cancel");
        EngineHost.Run(0.2f);
        Assert.Equal(Page.nameScene, m.currentPage);
        NoErrors();
    }

    [Fact]
    public void NewGameWritesThePrefsAndLoadsTheLoadingScreen()
    {
        mainMenu m = OpenMainPage();
        Click("Play");
        Click("NewGame");
        Assert.Equal(Page.modalNewGame, m.currentPage);
        Assert.Equal("Start a new game?", m.modalWindowText.text);
        // While the confirm window is up, the Play page's buttons are disabled.
        Assert.False(Object.FindObjectsOfType<UnityEngine.UI.Button>().First(b => b.name == "LoadGame").interactable);
        Click("Yes");
        StepUntilLoaded(Scenes.Loading, 20);
        // A new game clears the new-game flag, sets continuePlayData, points levelToLoadData at 0,
        // stores ENG as the language and unlocks slot 0.
        Assert.Equal(0, PlayerPrefs.GetInt("newGameMenuData"));
        Assert.Equal(1, PlayerPrefs.GetInt("continuePlayData"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelToLoadData", -1));
        Assert.Equal("ENG", PlayerPrefs.GetString("languageIndexStringData"));
        Assert.Equal(1, PlayerPrefsX.GetIntArray("savedgameArrayData", 0, 20)[0]);
        NoErrors();
    }

    [Fact]
    public void ContinueKeepsTheLevelToLoad()
    {
        // With newGameMenuData at 0 the Play page shows Continue and focuses it; the stored level
        // 2 is kept, and the game loads scene 5.
        PlayerPrefs.SetInt("newGameMenuData", 0);
        PlayerPrefs.SetInt("levelToLoadData", 2);
        mainMenu m = OpenMainPage();
        Click("Play");
        Assert.True(m.continueButton.activeSelf);
        Assert.Same(m.continueButton, EventSystem.current.currentSelectedGameObject);
        Click("Continue");
        Assert.Equal(Page.modalContinue, m.currentPage);
        Click("Yes");
        Assert.Equal(1, PlayerPrefs.GetInt("continuePlayData"));
        Assert.Equal(2, PlayerPrefs.GetInt("levelToLoadData"));
        StepUntilLoaded(Scenes.Loading, 2);
        StepUntilLoaded(5, 3);
    }

    [Fact]
    public void LoadGameShowsSlotsAndLoadsOnlyAnUnlockedOne()
    {
        // Only index 3 holds a save, so its button reads Saved game - 4, numbered from 1, and an
        // unset slot reads Empty slot.
        int[] slots = new int[20];
        slots[3] = 1;
        PlayerPrefsX.SetIntArray("savedgameArrayData", slots);
        mainMenu m = OpenMainPage();
        Click("Play");
        Click("LoadGame");
        Assert.Equal(Page.loadGameScreen, m.currentPage);
        Assert.Equal("Saved game - 4", m.loadButtons[3].GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("Empty slot", m.loadButtons[2].GetComponentInChildren<UnityEngine.UI.Text>().text);

        // Choosing an empty slot opens no confirm window and stays on the load page.
        Click("Load2");
        Assert.Equal(Page.loadGameScreen, m.currentPage);
        Assert.False(m.modalWindowButton.activeSelf);

        Click("Load3");
        Assert.Equal(Page.modalLoadGameScreen, m.currentPage);
        Click("Yes");
        // Confirming slot 3 clears continuePlayData, sets the saved point and level index to 1,
        // and starts scene 4 through Loading.
        Assert.Equal(0, PlayerPrefs.GetInt("continuePlayData", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("loadSavedGamePointData"));
        Assert.Equal(1, PlayerPrefs.GetInt("loadSavedGameLevelIndexData"));
        StepUntilLoaded(Scenes.Loading, 2);
        StepUntilLoaded(4, 3);
    }

    [Fact]
    public void QuitAsksFirstAndNoRestoresTheMenu()
    {
        mainMenu m = OpenMainPage();
        Click("QuitGame");
        Assert.Equal(Page.modalQuit, m.currentPage);
        Assert.True(m.modalWindowButton.activeSelf);
        // The quit window disables Play behind it; No enables it again and gives it focus back,
        // and the page is Main once the window closes.
        Assert.False(m.PlayButton.GetComponent<UnityEngine.UI.Button>().interactable);
        Click("No");
        Assert.False(m.modalWindowButton.activeSelf);
        Assert.True(m.PlayButton.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Same(m.PlayButton, EventSystem.current.currentSelectedGameObject);
        EngineHost.Run(0.2f);
        Assert.Equal(Page.Main, m.currentPage);
        Assert.False(EngineHost.QuitRequested);

        Click("QuitGame");
        Click("Yes");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void AudioOptionsSwitchTheMuteSnapshotAndSetTheVolume()
    {
        mainMenu m = OpenMainPage();
        Click("Options");
        Click("Audio");
        // The mute option switches the menu mixer between two snapshots and writes muteSoundsData
        // as 1 or 0 along with its label.
        Assert.Same(m.MuteOff, m.masterMixerMenu.currentSnapshot);
        m.fcMuteSelectRight();
        Assert.Same(m.MuteOn, m.masterMixerMenu.currentSnapshot);
        Assert.Equal(1, PlayerPrefs.GetInt("muteSoundsData"));
        Assert.Equal("On", m.muteBarText.text);
        m.fcMuteSelectLeft();
        Assert.Same(m.MuteOff, m.masterMixerMenu.currentSnapshot);
        Assert.Equal(0, PlayerPrefs.GetInt("muteSoundsData", -1));

        // A value is saved only while the slider is focused: 0.3 set unfocused leaves VolumeData
        // at the default 1, and 0.5 set focused writes the pref and -40 to the masterVolumeMenu
        // mixer parameter.
        m.volumeSlider.value = 0.3f;
        Assert.Equal(1f, PlayerPrefs.GetFloat("VolumeData", 1f));
        EventSystem.current.SetSelectedGameObject(m.volumeSlider.gameObject);
        m.volumeSlider.value = 0.5f;
        Assert.True(m.masterMixerMenu.GetFloat("masterVolumeMenu", out float db));
        Assert.Equal(-40f, db);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("VolumeData"));
    }

    [Fact]
    public void SensitivitySliderIsSavedOnlyWhenFocused()
    {
        PlayerPrefs.SetFloat("SensitivityData", 0.2f);
        mainMenu m = OpenMainPage();
        Click("Options");
        Click("Controls");
        Assert.Equal(0.2f, m.sensitivitySlider.value);
        Assert.Same(m.sensitivitySlider.gameObject, EventSystem.current.currentSelectedGameObject);
        // The Controls page focuses the sensitivity slider, so 0.8 is saved; after focus is
        // cleared, 0.4 moves the slider but not the pref.
        m.sensitivitySlider.value = 0.8f;
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("SensitivityData"));
        EventSystem.current.SetSelectedGameObject(null);
        m.sensitivitySlider.value = 0.4f;
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("SensitivityData"));
    }

    [Fact]
    public void VideoOptionsSetTheKeysQualityAndScreen()
    {
        mainMenu m = OpenMainPage();
        Click("Options");
        Click("Video");
        // Each arrow call applies its setting at once and stores the index: one step right gives
        // 2X anti-aliasing with AAData 1, and one step left on textures gives limit 1, shown as
        // High.
        m.fcAASelectRight();
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal("2X", m.aaBarText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("AAData"));
        m.fcTextureResSelectLeft();
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Assert.Equal("High", m.textureResolutionBarText.text);
        // Three presses right leave shadowQualityData at 2.
        m.fcShadowsRight();
        m.fcShadowsRight();
        m.fcShadowsRight();
        Assert.Equal(2, PlayerPrefs.GetInt("shadowQualityData"));
        // One step left picks 1600 X 900, resizes the screen and stores index 1 in
        // savedScreenResolutionData.
        m.fcScreenResolutionLeft();
        Assert.Equal(1600, Screen.width);
        Assert.Equal("1600 X 900", m.screenResolutionBarText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("savedScreenResolutionData"));
        Assert.StartsWith("Processor Count ", m.systemProcessorCount.text);
        // Back in the menu after a level, the chosen resolution is still the one shown.
        Load(Scenes.FirstLevel);
        Load(Scenes.Menu);
        EngineHost.Step();
        m = Find<mainMenu>();
        // After the round trip through a level, opening the video page stores the chosen index in
        // screenResolutionData.
        m.fcVideoScreen();
        Assert.Equal(1, PlayerPrefs.GetInt("screenResolutionData"));

        // Presets set several options at once: the top one gives 8X and bloom on, and the low one
        // texture limit 3.
        m.fcSetUltraVeryHighVideoOptionsSettings();
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.Equal("8X", m.aaBarText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("bloomData"));
        m.fcSetLowVideoOptionsSettings();
        Assert.Equal(3, QualitySettings.masterTextureLimit);

        // The default preset reads the "...Default" keys, so a preset chosen before must not
        // change them.
        m.fcSetDefaultVideoOptionsSettings();
        Assert.Equal(0, PlayerPrefs.GetInt("ssaoData", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("distortEffect", -1));
        m.fcSetUltraVeryHighVideoOptionsSettings();
        m.fcSetDefaultVideoOptionsSettings();
        Assert.Equal(0, m.ao);
        Assert.Equal(0, m.distortEffect);

        m.fcSetVeryHighVideoOptionsSettings();
        // A preset survives a fresh menu load: after Very High, the reopened menu reads 1 for ao,
        // distortEffect and cameraMotionBlur.
        mainMenu reopened = OpenMenu();
        Assert.Equal(1, reopened.ao);
        Assert.Equal(1, reopened.distortEffect);
        Assert.Equal(1, reopened.cameraMotionBlur);
        NoErrors();
    }
}
