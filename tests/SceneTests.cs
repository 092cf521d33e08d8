/*
 * Checks scene-level scripts such as language selection, the loading screen, quality settings and
 * small UI helpers by setting PlayerPrefs or files first, then loading a scene or activating
 * hand-built objects. Each test reads back what the scripts wrote to texts, components and
 * PlayerPrefs. Time moves only through EngineHost.Step and EngineHost.Run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : HostTest
{
    [Fact]
    public void LanguageSelectionReloadsTheStringsRelabelsTheMenuAndSavesTheChoice()
    {
        // A fresh temporary folder stands in for the streaming assets, so the test can add a
        // language without touching the real files.
        string dir = Path.Combine(Path.GetTempPath(), "languages-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(dir, "languages"));
        string english = Path.Combine(Application.streamingAssetsPath, "languages", "AIS_ENG.xml");
        File.Copy(english, Path.Combine(dir, "languages", "AIS_ENG.xml"));
        // The test language is English with T- put before each text element, so any string read
        // from it starts with T-.
        File.WriteAllText(Path.Combine(dir, "languages", "AIS_TST.xml"), File.ReadAllText(english).Replace("<text>", "<text>T-"));
        // The list order sets the indexes: ENG is 0 and TST is 1.
        File.WriteAllText(Path.Combine(dir, "languages", "languages.xml"), "<Languages><Language Id=\"ENG\"/><Language Id=\"TST\"/></Languages>");
        // The path is swapped before the menu loads so the strings are read from the temporary
        // folder.
        Application.streamingAssetsPath = dir;

        Load(Scenes.Menu);
        EngineHost.Step();
        mainMenu m = Find<mainMenu>();
        Assert.Equal("Play", m.PlayText.text);
        ltLoad.ltl.fcSelectRight();
        Assert.Equal("T-Play", m.PlayText.text);
        Assert.Equal("T-On", ltLoad.ltl.fcGT("on"));
        Assert.Equal(1, PlayerPrefs.GetInt("languageIndexData"));
        Assert.Equal("TST", PlayerPrefs.GetString("languageIndexStringData"));
        // A second step right stays at index 1, so the selection does not wrap past the last
        // language.
        ltLoad.ltl.fcSelectRight();
        Assert.Equal(1, ltLoad.ltl.languageIndex);
        ltLoad.ltl.fcSelectLeft();
        Assert.Equal("Play", m.PlayText.text);
        Assert.Equal("ENG", PlayerPrefs.GetString("languageIndexStringData"));
        // An unknown id comes back as a message starting with Missing string rather than as an
        // empty string.
        Assert.StartsWith("Missing string (", ltLoad.ltl.fcGT("no_such_id"));
        NoErrors();
    }

    [Theory]
    [InlineData(1, 0, 0, 1, 7)]
    [InlineData(0, 1, 0, 1, Scenes.Menu)]
    [InlineData(0, 0, 0, 0, 5)]
    [InlineData(0, 0, 1, 1, 4)]
    public void LoadingScreenPicksTheSceneFromThePrefs(int restart, int toMenu, int levelToLoad, int continuePlay, int expected)
    {
        // The rows check the restart flag (which loads the saved restart level, 7), the
        // back-to-menu flag, and two combinations of levelToLoad and continue.
        PlayerPrefs.SetInt("isRestartSceneData", restart);
        PlayerPrefs.SetInt("levelToLoadRestartData", 7);
        PlayerPrefs.SetInt("fromGameToMainMenuData", toMenu);
        PlayerPrefs.SetInt("levelToLoadData", levelToLoad);
        PlayerPrefs.SetInt("continuePlayData", continuePlay);
        PlayerPrefs.SetInt("loadSavedGameLevelIndexData", 2);
        Load(Scenes.Loading);
        loadingScreen screen = Find<loadingScreen>();
        Assert.Equal(expected, screen.levelToLoad);
        // The loading screen clears the restart flag once it has read it.
        Assert.Equal(0, PlayerPrefs.GetInt("isRestartSceneData"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        EngineHost.Step();
        Assert.Equal("Loading...", screen.loadingText.text);
        Assert.Equal("Stardate", screen.starDateText.text);
        DateTime local = DateTime.ParseExact(screen.localTimeText.text.Substring("Local time ".Length), "HH:mm:ss", null);
        // Earth time is local time plus 18:25:17, wrapped by the 24-hour format. A local time of
        // 10:00:00 shows as 04:25:17.
        Assert.Equal(local.AddHours(18).AddMinutes(25).AddSeconds(17).ToString("HH:mm:ss"), screen.earthTimeText.text.Substring("Earth time ".Length));
        Assert.Equal(expected, Application.loadedLevel);
    }

    [Fact]
    public void QualitySettingsApplyTheSavedVideoKeys()
    {
        PlayerPrefs.SetInt("cameraMotionData", 1);
        PlayerPrefs.SetInt("ssaoData", 1);
        PlayerPrefs.SetInt("softParticlesData", 1);
        PlayerPrefs.SetInt("normalMapsData", 0);
        PlayerPrefs.SetInt("hdrData", 1);
        PlayerPrefs.SetInt("renderingPathData", 3);
        PlayerPrefs.SetInt("lightingQualityData", 2);
        PlayerPrefs.SetInt("shadowQualityData", 1);
        GameObject root = new GameObject("level");
        // The root stays inactive while fields are set, so the scripts' startup code runs only
        // once it is activated.
        root.SetActive(false);
        qualitySettings q = root.AddComponent<qualitySettings>();
        q.mainCamera = Scenes.Child("camera", root.transform).AddComponent<Camera>();
        q.lightingParent = Scenes.Child("lights", root.transform);
        Light off = Scenes.Child("light", q.lightingParent.transform, false).AddComponent<Light>();
        q.meshRenderersParent = Scenes.Child("meshes", root.transform);
        GameObject wall = Scenes.Child("wall", q.meshRenderersParent.transform);
        // The wall's material gets a bump map so the test can see it removed when normalMapsData
        // is 0.
        wall.AddComponent<MeshRenderer>().material.SetTexture("_BumpMap", new Texture2D(4, 4));
        wall.AddComponent<normalMapsQuality>();
        EngineHost.Fill(q);
        root.SetActive(true);
        // Motion blur is still off at activation and comes on only after frames have run.
        Assert.False(q.myCamMotBlur.enabled);
        EngineHost.Run(0.06f);

        Assert.True(q.myCamMotBlur.enabled);
        Assert.False(q.myBloom.enabled);
        Assert.False(q.myAO.enabled);
        Assert.Equal(DepthTextureMode.Depth, q.mainCamera.depthTextureMode);
        Assert.True(q.mainCamera.hdr);
        Assert.Equal(RenderingPath.DeferredShading, q.mainCamera.renderingPath);
        Assert.True(off.enabled);
        Assert.Equal(LightRenderMode.ForcePixel, off.renderMode);
        Assert.Equal(LightShadows.Hard, off.shadows);
        // With normalMapsData 0 the bump map is taken off the wall's material.
        Assert.Null(wall.GetComponent<MeshRenderer>().material.GetTexture("_BumpMap"));
        NoErrors();
    }

    [Fact]
    public void SmallUiHelpersFillTextsCountFramesRestartAndSortRenderers()
    {
        // Loading the localization first lets LoadTextScript and worldSceneText resolve ids such
        // as main_menu_play to English text.
        Scenes.AddLocalization();
        GameObject ui = new GameObject("ui");
        ui.SetActive(false);
        Text label = Scenes.Child("label", ui.transform).AddComponent<Text>();
        LoadTextScript loader = ui.AddComponent<LoadTextScript>();
        loader.texts = new[] { new textClass { textName = "main_menu_play", uiText = label } };
        worldSceneText world = ui.AddComponent<worldSceneText>();
        world.sceneText = Scenes.Child("world", ui.transform).AddComponent<Text>();
        FPSDisplayScript fps = ui.AddComponent<FPSDisplayScript>();
        RendererOptions sorting = ui.AddComponent<RendererOptions>();
        MeshRenderer sign = Scenes.Child("sign", ui.transform).AddComponent<MeshRenderer>();
        sorting.renderers = new[] { new RendererOptions.RendererProperty { oRenderer = sign, orderInLayer = 4 } };
        ui.SetActive(true);
        // The sorting order is applied during activation, before any frame runs.
        Assert.Equal(4, sign.sortingOrder);

        EngineHost.Step();
        Assert.Equal("Play", label.text);
        ui.SendMessage("fcSetWorldText", "ui_locked");
        Assert.Equal("Locked", world.sceneText.text);
        // After 1.1 seconds of frames the counter must report between 45 and 55 FPS and show that
        // number in a GUI label.
        EngineHost.Run(1.1f);
        Assert.InRange(fps.lastFPS, 45, 55);
        Assert.Contains(fps.lastFPS.ToString(), GUI.Labels);

        Load(Scenes.FirstLevel);
        // The restart object is added after Load so it belongs to the loaded level. Clicking its
        // GUI button at (450, 15) reloads the same level, which then no longer holds it.
        new GameObject("debug").AddComponent<restart>();
        GUI.Click(new Vector2(450, 15));
        EngineHost.Step();
        Assert.Null(Find<restart>());
        Assert.Equal(Scenes.FirstLevel, Application.loadedLevel);
        NoErrors();
    }
}
