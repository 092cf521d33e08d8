/*
 * Drives a loaded level through the pause menu, death, health, save points, level start and
 * tutorial texts, and checks the scene, time scale, cursor and PlayerPrefs after each step. The
 * local StartLevel marks a new game, loads the scene and waits out its opening fade before a test
 * acts. The save tests add a SwitchersMultiple through Scenes.RegisterBuildList, so every later
 * load of the scene gets it again. Scene changes pass through the Loading scene, so the tests step
 * until each scene index is current.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class InGameTests : HostTest
{
    /// <summary>
    /// Looked up again on each use, so after a reload it reaches the new scene's instance and not a
    /// destroyed one.
    /// </summary>
    static mainUIcontroll Ui => Find<mainUIcontroll>();

    /// <summary>Starts a level after a new game and waits out its opening fade.</summary>
    static void StartLevel(int level)
    {
        PlayerPrefs.SetInt("continuePlayData", 1);
        Load(level);
        // Runs 3.2 seconds of game time, so the steps that follow start only after the fade is
        // over.
        EngineHost.Run(3.2f);
    }

    /// <summary>
    /// Needs switchers 1, 2 and 3 on before OnSwitchersOn fires; that target is an EventSpy, so its
    /// count shows whether the event was sent.
    /// </summary>
    static void AddSwitchers(GameObject root)
    {
        SwitchersMultiple switchers = Scenes.Child("switchers", root.transform).AddComponent<SwitchersMultiple>();
        switchers.requiredSwitcherID = new[] { 1, 2, 3 };
        switchers.OnSwitchersOn = Scenes.Child("onSwitchersOn", root.transform).AddComponent<EventSpy>().transform;
        EngineHost.Fill(switchers);
    }

    /// <summary>
    /// Sends a named save point under sceneRoot/saveSystem the trigger message a physics contact
    /// would, with the player's collider.
    /// </summary>
    static void Enter(string point) =>
        GameObject.Find("sceneRoot/saveSystem/" + point).SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());

    [Fact]
    public void CancelPausesAndResumesAndTheMainMenuAsksFirst()
    {
        StartLevel(3);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.Press("Cancel");
        EngineHost.Run(0.04f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ui.ingameMenuGameObject.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Same(Ui.buttonContinue, EventSystem.current.currentSelectedGameObject);
        Assert.True(Ui.buttonContinue.GetComponent<menuButton>().isHigh);
        Input.Press("Cancel");
        EngineHost.Run(0.04f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Ui.ingameMenuGameObject.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Input.Press("Cancel");
        EngineHost.Run(0.04f);
        Click("MainMenu");
        Assert.True(Ui.modalWindow.activeSelf);
        // While the confirm window is open the menu behind it is not interactable; No enables it
        // again but leaves the game paused at time scale 0.
        Assert.False(Ui.buttonContinue.GetComponent<UnityEngine.UI.Button>().interactable);
        Click("No");
        Assert.False(Ui.modalWindow.activeSelf);
        Assert.True(Ui.buttonContinue.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(0f, Time.timeScale);
        Click("MainMenu");
        Click("Yes");
        // Yes leaves through the Loading scene, which must be current within 2 frames, with the
        // menu within 3 more, opening on its main page.
        StepUntilLoaded(Scenes.Loading, 2);
        StepUntilLoaded(Scenes.Menu, 3);
        EngineHost.Run(0.2f);
        Assert.Equal(mainMenu.Page.Main, Find<mainMenu>().currentPage);
        NoErrors();
    }

    [Fact]
    public void DeathShowsTheDeathMenuAndRestartReloadsTheLevel()
    {
        StartLevel(4);
        Transform head = Ui.playerHead;
        // 150 damage exceeds the full health of 100, so one call kills, and the head is moved
        // under the spawned death camera at once.
        Player.SendMessage("fcStartPlayerDamageOnce", 150f);
        Assert.True(Player.GetComponent<playerHealth>().isDead);
        Assert.Equal(1, Ui.playerDead);
        Assert.Equal("playerDeadCamera(Clone)", head.parent.name);
        Assert.True(Ui.canvasFadeGameObject.activeSelf);
        EngineHost.Run(4f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Restart", Ui.continueText.text);
        Assert.True(Ui.ingameMenuGameObject.activeSelf);
        Assert.True(Ui.fadeImage.color.a >= 1f);
        // After death the Continue button reads Restart; clicking it stores the current scene, 4,
        // for the reload, and the restart flag reads 0 again once scene 4 is loaded.
        Click("Continue");
        Assert.Equal(4, PlayerPrefs.GetInt("levelToLoadRestartData"));
        StepUntilLoaded(Scenes.Loading, 2);
        StepUntilLoaded(4, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("isRestartSceneData"));
        NoErrors();
    }

    [Fact]
    public void HealthDrivesTheVignetteGrowsBackAndAFallKills()
    {
        StartLevel(3);
        playerHealth health = Player.GetComponent<playerHealth>();
        Assert.Equal(100f, Ui.fadeOriginalPlayerHealth);
        Player.SendMessage("fcStartPlayerDamageOnce", 30f);
        Assert.Equal(70f, health.health);
        // The vignette's alpha follows the health lost: 30 of 100 gives 0.3, and it returns to 0
        // once health grows back to 100.
        Assert.Equal(0.3f, Ui.fadeImageRound.color.a, 2);
        Assert.True(Ui.canvasFadeGameObject.activeSelf);
        EngineHost.Run(0.1f);
        Assert.InRange(Ui.fadeImage.color.a, 0.8f, 1f);
        EngineHost.Run(4f);
        Assert.Equal(0f, Ui.fadeImage.color.a, 1);
        Assert.Equal(100f, health.health);
        Assert.False(Ui.canvasFadeGameObject.activeSelf);
        Assert.Equal(0f, Ui.fadeImageRound.color.a, 2);

        // A fall over 4 units kills while an earlier hurt fade still runs.
        Player.SendMessage("fcStartPlayerDamageOnce", 20f);
        EngineHost.Run(1f);
        Assert.Equal(1, Ui.inFading);
        // The hurt type sent before the killing damage is the one kept on playerHealth, and health
        // stops at 0 instead of going below it.
        Player.SendMessage("fcHurtType", HurtType.Sting);
        Player.SendMessage("playerDamage", 999);
        Assert.Equal(0f, health.health);
        Assert.Equal(1, Ui.playerDead);
        Assert.Equal(HurtType.Sting, health.hurtType);
        NoErrors();
    }

    [Fact]
    public void SavePointSavesTheGameAndTheLastPointLoadsTheNextLevel()
    {
        // Twenty slots with only slot 0 unlocked; the save at point1 unlocks slot 1 and leaves
        // slot 2 locked.
        PlayerPrefsX.SetIntArray("savedgameArrayData", new[] { 1 }.Concat(new int[19]).ToArray());
        Scenes.RegisterBuildList(AddSwitchers);
        StartLevel(3);
        Find<SwitchersMultiple>().switcherOn(1);
        Find<SwitchersMultiple>().switcherOn(2);
        Enter("point1");
        Assert.Equal(new[] { 1, 1, 0 }, PlayerPrefsX.GetIntArray("savedgameArrayData", 0, 20).Take(3));
        Assert.Equal(1, PlayerPrefs.GetInt("DataContinuePlayingLastSavedPoint"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelToLoadData", -1));
        // Two of the three required switchers were on at the save, so the counter stores 2 and the
        // OnSwitchersOn spy has not fired.
        Assert.Equal(2, PlayerPrefs.GetInt("level300point1switcherCounter"));
        Assert.Equal(0, Find<EventSpy>().count);
        Assert.Equal("Game saved", Ui.textTutorial.text);
        Assert.Equal("  Saved game - 2", Ui.gamePartSection.text);

        // The level's last point unlocks slot 2, stores level index 1 with the saved-point flag
        // cleared, and starts the load of scene 4.
        Enter("point9");
        Assert.Equal(1, PlayerPrefsX.GetIntArray("savedgameArrayData", 0, 20)[2]);
        Assert.Equal(1, PlayerPrefs.GetInt("levelToLoadData"));
        Assert.Equal(0, PlayerPrefs.GetInt("DataContinuePlayingLastSavedPoint", -1));
        StepUntilLoaded(Scenes.Loading, 10);
        StepUntilLoaded(4, 3);
        NoErrors();
    }

    [Fact]
    public void SavingAtTheFirstPointOfSceneSixStoresLevelThree()
    {
        // Scene 6's first point leaves levelToLoadData at 3 and unlocks slot 7; with scenes 3, 4
        // and 5 the tests expect scene index = levelToLoadData + 3.
        PlayerPrefs.SetInt("levelToLoadData", 3);
        StartLevel(6);
        Enter("point1");
        Assert.Equal(3, PlayerPrefs.GetInt("levelToLoadData"));
        Assert.Equal(1, PlayerPrefsX.GetIntArray("savedgameArrayData", 0, 20)[7]);
    }

    [Fact]
    public void ALevelStartLoadsTheSavedPointAndEverySaversState()
    {
        Scenes.RegisterBuildList(AddSwitchers);
        StartLevel(5);
        Near(Vector3.zero, Player.transform.parent.position);
        Find<SwitchersMultiple>().switcherOn(1);
        Find<SwitchersMultiple>().switcherOn(2);
        Enter("point1");

        // Reloading the scene restores the save: the player's parent moves to the saved point, and
        // switchers 1 and 2 count as on, so switching 3 alone fires the event once.
        Load(5);
        EngineHost.Step();
        Near(new Vector3(10f, 0f, 0f), Player.transform.parent.position);
        Find<SwitchersMultiple>().switcherOn(3);
        Assert.Equal(1, Find<EventSpy>().count);
        NoErrors();
    }

    [Fact]
    public void TutorialTextsShowPerPlatformAndHide()
    {
        StartLevel(3);
        GameObject ui = GameObject.FindWithTag("mainControll");
        // The key is looked up as localised text; the Platform variant gives the text for the
        // running platform, and hiding leaves an empty string.
        ui.SendMessage("fcShowTutorialText", "ui_locked");
        Assert.Equal("Locked", Ui.textTutorial.text);
        ui.SendMessage("fcShowTutorialTextPlatform", "menu_name_continue");
        Assert.Equal("Press any key to continue", Ui.textTutorial.text);
        ui.SendMessage("fcHideTutorialText");
        Assert.Equal(string.Empty, Ui.textTutorial.text);
    }
}
