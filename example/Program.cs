/*
 * Each stage is reached by stepping EngineHost a frame at a time or running it for a set number of
 * seconds, then read back from the scene's objects and printed to the console. Buttons are pressed
 * by GameObject name, using the names that Scenes.MenuButton gives them. The exit code is 0 only
 * when the run ends in level 3 and EngineHost holds no errors; if the menu or loading screen is
 * not found, it stops early with 1.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: boots scene 0, shows the main menu with its labels, leaves the title with a key,
/// and starts a new game through Play, New Game and Yes into the loading screen and level 3.
/// </summary>
public static class Program
{
    static void Show(string line) => Console.WriteLine(line);

    /// <summary>
    /// Fires the first Button whose GameObject has this name straight through onClick, without
    /// going through the EventSystem. First throws if no Button has that name.
    /// </summary>
    static void Click(string name) =>
        UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == name).onClick.Invoke();

    public static int Main()
    {
        EngineHost.Reset();
        Scenes.RegisterBuildList();
        // The single Step lets the boot scene start before its index and name are printed.
        Application.LoadLevel(Scenes.Boot);
        EngineHost.Step();
        Show("Scene " + Application.loadedLevel + ": " + Application.loadedLevelName);

        // Gives the boot scene 0.3 seconds of run time to move on; the main menu is then looked
        // up, and its absence ends the run.
        EngineHost.Run(0.3f);
        mainMenu menu = UnityEngine.Object.FindObjectOfType<mainMenu>();
        if (menu == null) { Show("The main menu did not load."); return 1; }
        Show("Scene " + Application.loadedLevel + ": " + Application.loadedLevelName);
        Show("  " + menu.gameNameText.text + " - " + menu.continueGameScreen.text);

        Input.Press("space");
        EngineHost.Run(0.2f);
        Show("A key leaves the title; page: " + menu.currentPage);
        Show("  [" + string.Join("] [", new[] { menu.PlayText, menu.OptionsText, menu.CreditsText, menu.QuitGameText }.Select(t => t.text)) + "]");

        Click("Play");
        Show("Play; page: " + menu.currentPage + ", [" + menu.NewGameText.text + "] [" + menu.LoadGameText.text + "]");
        Click("NewGame");
        Show("New Game; page: " + menu.currentPage + ": \"" + menu.modalWindowText.text + "\" [" + menu.YesText.text + "] [" + menu.NoText.text + "]");
        Click("Yes");
        // Yes only starts the change of scene, so this steps at most 100 frames while the loaded
        // scene is still mainMenu.
        for (int i = 0; i < 100 && Application.loadedLevelName == "mainMenu"; i++) EngineHost.Step();
        loadingScreen loading = UnityEngine.Object.FindObjectOfType<loadingScreen>();
        if (loading == null) { Show("The loading screen did not load."); return 1; }
        Show("Scene " + Application.loadedLevel + ": " + Application.loadedLevelName + ", picks level " + loading.levelToLoad);
        EngineHost.Step();
        Show("  " + loading.loadingText.text + " " + loading.localTimeText.text + ", " + loading.starDateText.text);
        // At most 10 steps until a level index of 3 or more is loaded, then 3 seconds for the
        // level's scripts to settle before they are read.
        for (int i = 0; i < 10 && Application.loadedLevel < Scenes.FirstLevel; i++) EngineHost.Step();
        EngineHost.Run(3f);
        mainUIcontroll ui = UnityEngine.Object.FindObjectOfType<mainUIcontroll>();
        Show("Scene " + Application.loadedLevel + ": " + Application.loadedLevelName + " -" + ui.gamePartSection.text +
            ", player at " + GameObject.FindWithTag("playerMain").transform.position + ", cursor " + Cursor.lockState);

        EngineHost.End();
        foreach (string error in EngineHost.Errors) Show(error);
        return Application.loadedLevel == Scenes.FirstLevel && !EngineHost.Errors.Any() ? 0 : 1;
    }
}
