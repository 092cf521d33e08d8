/*
 * Tests the puzzle panels and terminals: the code panel, ring lock, data restore board, power
 * grid, switchers, signal table, device screen, door terminal and terminal zoom. Each builder
 * creates its object inactive, sets the fields the test relies on, lets EngineHost.Fill supply the
 * rest, and activates the object last. StartLevel loads a level with that builder. Events are
 * counted by spy objects through Count. Persistence is checked the same way every time: save with
 * fcSaveGame or a save-point trigger, set continuePlayData and DataContinuePlayingLastSavedPoint,
 * then rebuild with the same builder and compare the state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : HostTest
{

    /// <summary>
    /// Every event target in these tests is a spy object, and this reads how many times its
    /// EventSpy has been triggered.
    /// </summary>
    static int Count(Transform spy) => spy.GetComponent<EventSpy>().count;

    // ---- code panel --------------------------------------------------------------------------

    static PanelCodeInput CodePanel(Transform parent, int slots = 5)
    {
        GameObject go = Scenes.Child("codePanel", parent, false);
        PanelCodeInput panel = go.AddComponent<PanelCodeInput>();
        // The slots expect ids 1 to slots in order, so with five slots the right code is 1, 2, 3,
        // 4, 5.
        panel.btnFinal = Enumerable.Range(1, slots).Select(i =>
        {
            CodeInputRemove slot = Add<CodeInputRemove>("slot" + i, go.transform);
            slot.idRequired = i;
            slot.imageBackground = slot.gameObject.AddComponent<Image>();
            slot.btnImage = Add<Image>("symbol", slot.transform);
            return slot;
        }).ToArray();
        // Six digit buttons exist however many slots there are. Button digitN carries btnID N,
        // which is what Press finds by name.
        for (int i = 1; i <= 6; i++)
        {
            CodeInputAdd digit = Add<CodeInputAdd>("digit" + i, go.transform);
            digit.btnID = i;
            digit.btnImage = digit.gameObject.AddComponent<Image>();
            digit.imgCorrect = new Sprite();
        }
        panel.btnApply = Add<CodeInputApply>("apply", go.transform);
        EngineHost.Fill(panel.btnApply);
        Add<CodeInputClear>("clear", go.transform).codeManager = panel;
        panel.soundError = Sound("error", go.transform);
        panel.soundCorrect = Sound("correct", go.transform);
        // The panel reports success to a spy under the level root, so success can be counted
        // across the reload below.
        panel.onCodeCorrectT = new[] { Spy("onCodeCorrect", parent).transform };
        EngineHost.Fill(panel);
        go.SetActive(true);
        return panel;
    }

    static void Press(PanelCodeInput panel, params int[] digits)
    {
        // Each digit is pressed through its own button handler, in the order given.
        foreach (int d in digits) panel.transform.Find("digit" + d).GetComponent<CodeInputAdd>().OnClickBtn();
    }

    [Fact]
    public void CodePanelFillsSlotsRejectsAWrongCodeAcceptsTheRightOneAndKeepsIt()
    {
        PanelCodeInput panel = null;
        StartLevel(root => panel = CodePanel(root.transform));
        Assert.Equal("Circuit bypass", panel.textScreenHeadLine.text);
        Assert.Equal("Apply", panel.btnApply.textApply.text);

        // Pressing 1 and then 2 fills the second slot and hides digit 2's image. Clicking that
        // slot empties it and shows the digit again.
        Press(panel, 1, 2);
        Assert.False(panel.btnFinal[1].isEmpty);
        Assert.False(panel.transform.Find("digit2").GetComponent<CodeInputAdd>().btnImage.enabled);
        panel.btnFinal[1].OnClickBtn();
        Assert.True(panel.btnFinal[1].isEmpty);
        Assert.True(panel.transform.Find("digit2").GetComponent<CodeInputAdd>().btnImage.enabled);
        panel.transform.Find("clear").GetComponent<CodeInputClear>().OnClickBtn();
        Assert.All(panel.btnFinal, s => Assert.True(s.isEmpty));

        // With five slots, the fifth press submits. The wrong code 1, 2, 3, 4, 6 plays the error
        // sound, empties every slot and, after one step, tints the backgrounds toward red.
        Press(panel, 1, 2, 3, 4, 6);
        Assert.Equal(TimeStatus.Start, panel.soundError.currStatus);
        Assert.All(panel.btnFinal, s => Assert.True(s.isEmpty));
        EngineHost.Step();
        Assert.True(panel.btnFinal[0].imageBackground.color.r > panel.btnFinal[0].imageBackground.color.g);
        // The right code marks the panel done, plays the correct sound, fires the event once,
        // hides the apply and digit buttons, and tints the slots toward green.
        Press(panel, 1, 2, 3, 4, 5);
        Assert.True(panel.isDone);
        Assert.Equal(TimeStatus.Start, panel.soundCorrect.currStatus);
        Assert.Equal(1, Count(panel.onCodeCorrectT[0]));
        Assert.False(panel.btnApply.gameObject.activeSelf);
        Assert.False(panel.transform.Find("digit1").gameObject.activeSelf);
        EngineHost.Step();
        Assert.True(panel.btnFinal[0].imageBackground.color.g > panel.btnFinal[0].imageBackground.color.r);

        panel.fcSaveGame("point1");
        PlayerPrefs.SetInt("continuePlayData", 1);
        PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint", 1);
        // The builder creates a fresh spy, so a count of one here means restoring the solved panel
        // fired its success event once.
        StartLevel(root => panel = CodePanel(root.transform));
        Assert.True(panel.isDone);
        Assert.Equal(1, Count(panel.onCodeCorrectT[0]));
        Assert.False(panel.transform.Find("digit3").gameObject.activeSelf);

        // A panel of six slots checks its code once all six are filled.
        PlayerPrefs.SetInt("continuePlayData", 0);
        // Continue is switched off first so that the six-slot panel starts fresh instead of
        // restoring the five-slot save.
        StartLevel(root => panel = CodePanel(root.transform, 6));
        Press(panel, 1, 2, 3, 4, 5);
        Assert.False(panel.btnFinal[4].isEmpty);
        Press(panel, 6);
        Assert.True(panel.isDone);
        NoErrors();
    }

    // ---- ring lock ---------------------------------------------------------------------------

    static LockScript RingLock(Transform parent)
    {
        GameObject go = Scenes.Child("lock", parent, false);
        LockScript lockScript = go.AddComponent<LockScript>();
        lockScript.controlls = Add<PanelGameControlls>("controls", go.transform);
        lockScript.controlls.isActive = true;
        EngineHost.Fill(lockScript.controlls);
        lockScript.rootMiddle = Child("middle", go.transform).transform;
        // Each ring's target is turned 90° about z, and that angle is what cursor clicks are
        // judged against below.
        lockScript.lPart = Enumerable.Range(0, 2).Select(i =>
        {
            LockPart ring = Add<LockPart>("ring" + i, go.transform);
            LockColorChange color = Add<LockColorChange>("target", ring.transform);
            color.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
            color.unlockPart = Child("arc", color.transform).transform;
            color.unlockPart.gameObject.AddComponent<MeshRenderer>();
            ring.lockPartColor = new[] { color };
            ring.cursor = Child("cursor", ring.transform).transform;
            // A random speed of zero keeps the cursor at a fixed 300° per second, which lets the
            // rotation after one step be predicted exactly.
            ring.rotationSpeedRandom = 0f;
            ring.uiTextStatus = Add<Text>("status", ring.transform);
            return ring;
        }).ToArray();
        lockScript.audioAccept = Sound("accept", go.transform);
        lockScript.audioError = Sound("error", go.transform);
        lockScript.audioAccesGranted = Sound("granted", go.transform);
        OverrideControls access = Scenes.Child("access", parent, false).AddComponent<OverrideControls>();
        access.onUnlock = Spy("onUnlock", parent).transform;
        EngineHost.Fill(access);
        access.gameObject.SetActive(true);
        lockScript.onUnlockedT = access.transform;
        go.SetActive(true);
        return lockScript;
    }

    /// <summary>
    /// The cursor angle is set first and then the click lands at x = 0.25 for ring 0 or 0.75 for
    /// ring 1 from the middle, which picks the ring.
    /// </summary>
    static void ClickRing(LockScript l, int ring, float cursorAngle)
    {
        l.lPart[ring].cursor.localEulerAngles = new Vector3(0f, 0f, cursorAngle);
        l.controlls.SendMessage("mouseClicked", l.rootMiddle.position + new Vector3(0.25f + 0.5f * ring, 0f, 0f));
    }

    [Fact]
    public void RingLockStopsRingsInTheirArcAMissResetsOneAndAllRingsGrantAccess()
    {
        LockScript l = null;
        StartLevel(root => l = RingLock(root.transform));
        Assert.Equal("Level 1: Locked", l.lPart[0].uiTextStatus.text);
        float before = l.lPart[0].cursor.localEulerAngles.z;
        EngineHost.Step();
        // One step turns the cursor by 300 × deltaTime, wrapped at 360°.
        Assert.Equal((before + 300f * Time.deltaTime) % 360f, l.lPart[0].cursor.localEulerAngles.z, 2);

        // 100° lies close enough to the 90° target to stop ring 0. The miss at 200° on ring 1
        // plays the error sound and also releases ring 0.
        ClickRing(l, 0, 100f);
        Assert.True(l.lPart[0].isOnPosition);
        Assert.Equal("Level 1: Unlocked", l.lPart[0].uiTextStatus.text);
        ClickRing(l, 1, 200f);
        Assert.False(l.lPart[1].isOnPosition);
        Assert.False(l.lPart[0].isOnPosition);
        Assert.Equal(TimeStatus.Start, l.audioError.currStatus);

        // Both 95° and 109° count as hits, so the accepted arc reaches at least 19° past the
        // target. With every ring stopped, the lock opens and access is granted.
        ClickRing(l, 0, 95f);
        ClickRing(l, 1, 109f);
        Assert.False(l.isLocked);
        OverrideControls access = l.onUnlockedT.GetComponent<OverrideControls>();
        Assert.Equal(Permissions.Granted, access.currPermission);
        // The unlock event reaches its spy only after a delay, which is why the host runs 0.6 s
        // before counting.
        EngineHost.Run(0.6f);
        Assert.Equal(1, Count(access.onUnlock));
        NoErrors();
    }

    // ---- restore data ------------------------------------------------------------------------

    /// <summary>A cell whose four edges each hold one number: top, right, bottom, left.</summary>
    static DataCell Cell(Transform parent, RestoreDataManager m, int row, int col, string top, string right, string bottom, string left)
    {
        DataCell cell = Add<DataCell>("cell", parent);
        // The row counts downward, so cell (row, col) sits at local (col, -row).
        cell.transform.localPosition = new Vector3(col, -row, 0f);
        Add<BoxCollider>("hit", cell.transform);
        // The four data rows follow the order top, right, bottom, left. Index 3 is therefore the
        // left edge read after the reload.
        cell.data = new[] { top, right, bottom, left }.Select(n => new DataCell.DataRow
        {
            textNumber = new[] { Add<Text>("n", cell.transform) },
            imageNumber = new[] { Add<Image>("i", cell.transform) }
        }).ToArray();
        string[] numbers = { top, right, bottom, left };
        for (int i = 0; i < 4; i++) cell.data[i].textNumber[0].text = numbers[i];
        cell.btnVIDStart = row;
        cell.btnHIDStart = col;
        m.dataCells[row].cell[col] = cell;
        return cell;
    }

    static RestoreDataManager DataPuzzle(Transform parent)
    {
        GameObject go = Scenes.Child("restore", parent, false);
        RestoreDataManager m = go.AddComponent<RestoreDataManager>();
        // The board has three rows of four slots. The corner slots of the top and bottom rows stay
        // null.
        m.dataCells = Enumerable.Range(0, 3).Select(_ => new RestoreDataManager.DataCellRow { cell = new DataCell[4] }).ToArray();
        m.startPos = Child("start", go.transform).transform;
        m.endPos = Child("end", go.transform).transform;
        m.endPos.localPosition = new Vector3(1f, -1f, 0f);
        // The top row's bottom edges are t and match the middle row's tops. The bottom row's tops
        // are b and match the middle row's bottoms.
        Cell(go.transform, m, 0, 1, "t", "t", "t", "t");
        Cell(go.transform, m, 0, 2, "t", "t", "t", "t");
        Cell(go.transform, m, 2, 1, "b", "b", "b", "b");
        Cell(go.transform, m, 2, 2, "b", "b", "b", "b");
        // In the middle row, (1,0) ends in a and (1,3) starts with d. Swapping (1,1) and (1,2)
        // gives the chain a→a, c→c, d→d, which solves the board.
        Cell(go.transform, m, 1, 0, "t", "a", "b", "x");
        Cell(go.transform, m, 1, 3, "t", "x", "b", "d");
        Cell(go.transform, m, 1, 1, "t", "d", "b", "c");
        Cell(go.transform, m, 1, 2, "t", "c", "b", "a");
        m.OnDataRestored = Spy("onRestored", parent).transform;
        m.OnDataDamaged = Spy("onDamaged", parent).transform;
        EngineHost.Fill(m);
        go.SetActive(true);
        return m;
    }

    [Fact]
    public void RestoreDataSwapsTwoSelectedCellsAndReportsWhenEveryEdgeMatches()
    {
        RestoreDataManager m = null;
        StartLevel(root => m = DataPuzzle(root.transform));
        DataCell a = m.dataCells[1].cell[1], b = m.dataCells[1].cell[2];
        Assert.Equal("Cell 1 1", a.name);
        // The outer cell of the middle row starts locked, so only the two inner cells take part in
        // the swap.
        Assert.True(m.dataCells[1].cell[0].isLocked);
        a.onClickBtn();
        Assert.True(m.btnCoverSelectA.gameObject.activeSelf);
        // Selecting a and then b swaps their places in the grid and renames each after its new
        // position. The board then reports itself restored and locks.
        b.onClickBtn();
        Assert.Same(b, m.dataCells[1].cell[1]);
        Assert.Same(a, m.dataCells[1].cell[2]);
        Assert.Equal("Cell 1 2", a.name);
        Assert.Equal(1, Count(m.OnDataRestored));
        Assert.True(m.isLocked);
        // Once the board is solved and locked, further clicks do not swap anything.
        b.onClickBtn();
        a.onClickBtn();
        Assert.Same(b, m.dataCells[1].cell[1]);

        // Entering the save point with the player's collider writes the solved flag under a key
        // that combines the level, the point and the field.
        GameObject.Find("sceneRoot/saveSystem/point1").SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        Assert.Equal(1, PlayerPrefs.GetInt("level300point1dataRestored"));

        // The solved board reloads solved, each cell in the place it was saved in.
        StartLevel(root => m = DataPuzzle(root.transform));
        // Slot (1,1) now holds the cell whose left edge is a, which is the one that was saved
        // there after the swap.
        Assert.Equal("a", m.dataCells[1].cell[1].data[3].textNumber[0].text);
        Assert.Equal("Cell 1 2", m.dataCells[1].cell[2].name);
        Assert.Equal(0, Count(m.OnDataDamaged));
        Assert.True(m.areAllkDataCellsConnected());
        NoErrors();
    }

    // ---- power grid --------------------------------------------------------------------------

    /// <summary>A tile whose active points are given as (edge, point, connected flat index).</summary>
    static ToggleSystemBtn Tile(Transform parent, string name, bool source, params (int edge, int point, int to)[] links)
    {
        GameObject go = Scenes.Child(name, parent, false);
        ToggleBtnMatrix matrix = go.AddComponent<ToggleBtnMatrix>();
        foreach (var l in links)
        {
            // Each link switches on one edge point and wires it to another point by flat index.
            // Its line image is what shows whether energy flows.
            PointProperties p = matrix.togglePoints[l.edge].edgePoint[l.point];
            p.isActive = true;
            p.isEnergySource = source;
            p.tPConnection = new[] { new TwoPointConnection { connectedWith = l.to, imageEnergy = Add<Image>("line", go.transform) } };
        }
        Add<Button>("button", go.transform).gameObject.AddComponent<BoxCollider>();
        ToggleSystemBtn tile = go.AddComponent<ToggleSystemBtn>();
        tile.isEnergySource = source;
        tile.imageEnergyOff = Add<Image>("off", go.transform);
        return tile;
    }

    static ToggleSystemPower PowerGrid(Transform parent)
    {
        GameObject go = Scenes.Child("power", parent, false);
        ToggleSystemPowerMatrix matrix = go.AddComponent<ToggleSystemPowerMatrix>();
        matrix.startPos = Child("start", go.transform).transform;
        matrix.endPos = Child("end", go.transform).transform;
        matrix.endPos.localPosition = new Vector3(1f, 1f, 0f);
        // A very small tile size keeps the moved tile's position changes tiny, so the saved
        // position is compared with Near instead of exact equality.
        matrix.btnSize = 0.001f;
        // The source and the lamp both use point (2,2) linked to 2, so the two tiles connect only
        // when both face the original way.
        ToggleSystemBtn source = Tile(go.transform, "source", true, (2, 2, 2));
        ToggleSystemBtn lamp = Tile(go.transform, "lamp", false, (2, 2, 2));
        lamp.onChargeEnterT = Spy("onCharged", parent).transform;
        lamp.onChargeExitT = Spy("onDischarged", parent).transform;
        // The grid is one row with an empty third slot, so a tile has somewhere to move.
        matrix.btns = new[] { new PanelBtns { btns = new[] { source, lamp, null } } };
        ToggleSystemPower power = go.AddComponent<ToggleSystemPower>();
        power.btnsMatrix = matrix;
        EngineHost.Fill(power);
        go.SetActive(true);
        // The tiles were created inactive under an inactive parent and are switched on only after
        // the matrix and power are wired.
        foreach (ToggleSystemBtn t in go.GetComponentsInChildren<ToggleSystemBtn>(true)) t.gameObject.SetActive(true);
        return power;
    }

    [Fact]
    public void PowerFlowsFromTheSourceThroughTilesAsTheyAreTurnedAndMovedAndIsSaved()
    {
        ToggleSystemPower power = null;
        StartLevel(root => power = PowerGrid(root.transform));
        ToggleSystemBtn lamp = power.btnsMatrix.btns[0].btns[1];
        // The lamp is lit from the start, so its charge-enter spy has already counted once.
        Assert.Equal(1, Count(lamp.onChargeEnterT));
        Assert.True(lamp.btnMatrix.togglePoints[2].edgePoint[2].tPConnection[0].isEnergy);

        // One click turns the lamp 90° and breaks the link. Three more clicks complete the full
        // turn and relight it, so the enter count becomes 2.
        lamp.onClickBtn();
        Assert.Equal(90f, lamp.transform.localEulerAngles.z, 3);
        Assert.Equal(1, Count(lamp.onChargeExitT));
        lamp.onClickBtn();
        lamp.onClickBtn();
        lamp.onClickBtn();
        Assert.Equal(2, Count(lamp.onChargeEnterT));

        // Action type 1 moves the tile into the empty slot instead of rotating it. The lamp leaves
        // the source and discharges a second time.
        lamp.actionType = 1;
        lamp.onClickBtn();
        Assert.Same(lamp, power.btnsMatrix.btns[0].btns[2]);
        Assert.Equal(2, Count(lamp.onChargeExitT));
        Vector3 moved = lamp.transform.localPosition;
        power.fcSaveGame("point1");

        PlayerPrefs.SetInt("continuePlayData", 1);
        PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint", 1);
        StartLevel(root => power = PowerGrid(root.transform));
        // The lamp is the only tile with a charge-enter target, so that picks it out after the
        // rebuild.
        lamp = power.GetComponentsInChildren<ToggleSystemBtn>().First(t => t.onChargeEnterT != null);
        Assert.Same(lamp, power.btnsMatrix.btns[0].btns[2]);
        Assert.Null(power.btnsMatrix.btns[0].btns[1]);
        Near(moved, lamp.transform.localPosition);
        // The lamp was restored away from the source, so the fresh spy records no charge.
        Assert.Equal(0, Count(lamp.onChargeEnterT));
        NoErrors();
    }

    [Fact]
    public void SwitchesInTheRightOrderFireOnAndAWrongOneSwitchesAllOff()
    {
        SwitchersMultiple s = null, other = null;
        Func<GameObject, float, SwitchersMultiple> switchers = (root, x) =>
        {
            SwitchersMultiple set = Scenes.Child("switchers", root.transform, false).AddComponent<SwitchersMultiple>();
            set.transform.localPosition = new Vector3(x, 0f, 0f);
            // The switches must be turned on in the order 3, 1, 2.
            set.requiredSwitcherID = new[] { 3, 1, 2 };
            // The spies hang under their own set, so each set's counts are kept apart.
            set.OnSwitchersOn = Spy("on", set.transform).transform;
            set.OnSwitchersOff = Spy("off", set.transform).transform;
            set.OnPowerDown = Spy("down", set.transform).transform;
            set.gameObject.SetActive(true);
            return set;
        };
        Action<GameObject> build = root => { s = switchers(root, 0f); other = switchers(root, 2f); };
        StartLevel(build);
        // 3 followed by 2 breaks the order and fires the off event once. The full order 3, 1, 2
        // then fires on once.
        s.switcherOn(3);
        s.switcherOn(2);
        Assert.Equal(1, Count(s.OnSwitchersOff));
        s.switcherOn(3);
        s.switcherOn(1);
        s.switcherOn(2);
        Assert.Equal(1, Count(s.OnSwitchersOn));
        // A further switch after solving fires nothing more, so the off count stays at 1.
        s.switcherOn(1);
        Assert.Equal(1, Count(s.OnSwitchersOff));
        // Switching everything off fires power-down once and also counts as a second off.
        s.setAllSwitchersOff();
        Assert.Equal(1, Count(s.OnPowerDown));
        Assert.Equal(2, Count(s.OnSwitchersOff));

        // Two sets in one level keep their own saved state.
        s.switcherOn(3);
        s.switcherOn(1);
        s.switcherOn(2);
        GameObject.Find("sceneRoot/saveSystem/point1").SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        StartLevel(build);
        // After the reload, the solved set fires on again while the second set, never solved,
        // fires nothing.
        Assert.Equal(1, Count(s.OnSwitchersOn));
        Assert.Equal(0, Count(other.OnSwitchersOn));
        NoErrors();
    }

    // ---- signal table ------------------------------------------------------------------------

    [Fact]
    public void SignalTableReportsAdjustedWhenTheWaveMatchesAndWrongOnAChangeAfter()
    {
        TabelSinusController t = null;
        StartLevel(root =>
        {
            t = Scenes.Child("table", root.transform, false).AddComponent<TabelSinusController>();
            t.sinRequired = Add<MeshRenderer>("required", t.transform).gameObject.AddComponent<TextureTilingScale>();
            t.sinUser = Add<MeshRenderer>("user", t.transform).gameObject.AddComponent<TextureTilingScale>();
            t.onAdjusted = Spy("adjusted", root.transform).transform;
            t.onWrongSignal = Spy("wrong", root.transform).transform;
            EngineHost.Fill(t);
        });
        t.gameObject.SetActive(true);
        EngineHost.Step();
        // The user wave starts out matching the required one.
        Assert.True(t.isMatch);
        Assert.Equal("Frequency", t.hertzTitle.text);
        float x = t.sinRequired.tilingX, y = t.sinRequired.tilingY;

        // The wave is pushed 0.2 off on x and on y, which fires the wrong-signal event and sets
        // the status text.
        t.fcWrongFrequency(new Vector2(x + 0.2f, y - 0.2f));
        Assert.False(t.isMatch);
        Assert.Equal("Wrong signal", t.textStatus.text);
        Assert.Equal(1, Count(t.onWrongSignal));
        // Two presses of each control undo the offsets. Only the fourth press restores the match,
        // so adjusted fires once and the hertz text shows x rounded to 2 places.
        t.DecreaseHertz();
        t.DecreaseHertz();
        t.DecreaseSize();
        Assert.Equal(0, Count(t.onAdjusted));
        t.DecreaseSize();
        Assert.True(t.isMatch);
        Assert.Equal(1, Count(t.onAdjusted));
        Assert.Equal("Signal adjusted", t.textStatus.text);
        Assert.Equal(Math.Round(x, 2).ToString(), t.textHertz.text);
        // Any change after a match counts as a wrong signal again, which brings the count to 2.
        t.IncreaseHertz();
        Assert.Equal(2, Count(t.onWrongSignal));
        // With interaction off, the buttons still change the wave, and the match is lost.
        t.interactionOff();
        t.DecreaseHertz();
        Assert.False(t.isMatch);
        NoErrors();
    }

    // ---- device screen -----------------------------------------------------------------------

    [Fact]
    public void DeviceScreenShowsEnergyAndDeviceStateAndStartsPausesAndResumes()
    {
        DeviceControll d = null;
        StartLevel(root =>
        {
            d = Scenes.Child("device", root.transform, false).AddComponent<DeviceControll>();
            d.deviceToActive = Spy("start", root.transform).transform;
            d.devicePause = Spy("pause", root.transform).transform;
            d.deviceResume = Spy("resume", root.transform).transform;
            EngineHost.Fill(d);
            d.gameObject.SetActive(true);
        });
        Assert.Equal("Device status:   Device missing", d.deviceStatusText.text);
        // One energy unit starts initialisation. The status text changes after 5 s, and after
        // about 10 s the screen opens with enough power.
        d.addEnergy1();
        Assert.Equal(DeviceStatus.Initialization, d.currStatus);
        Assert.Equal("System initialisation", d.initText.text);
        EngineHost.Run(5.1f);
        Assert.Equal("Restoring interface", d.initText.text);
        EngineHost.Run(5f);
        Assert.True(d.screenControlls.gameObject.activeSelf);
        Assert.Equal(DeviceStatus.EnoughPower, d.currStatus);
        Assert.Equal("Energy status:  Enough power", d.energyStatusText.text);

        // The control button does nothing before interaction is on, and still nothing until a
        // device is connected.
        d.btnDeviceControll();
        Assert.Equal(0, Count(d.deviceToActive));
        d.interactionOn();
        d.btnDeviceControll();
        Assert.Equal(0, Count(d.deviceToActive));
        d.connectDevice();
        Assert.Equal(DeviceStatus.ReadyToUse, d.currStatus);
        Assert.Equal("Device status:   Ready", d.deviceStatusText.text);
        // Once the device is ready, the button cycles through start, pause and resume, firing each
        // event once and updating the label and status.
        d.btnDeviceControll();
        Assert.Equal(1, Count(d.deviceToActive));
        Assert.Equal("Stop", d.startDeviceBtnText.text);
        d.btnDeviceControll();
        Assert.Equal(1, Count(d.devicePause));
        Assert.Equal("Device status:   Paused", d.deviceStatusText.text);
        d.btnDeviceControll();
        Assert.Equal(1, Count(d.deviceResume));
        Assert.Equal("Device status:   Working", d.deviceStatusText.text);

        // Raising the requirement to 2 and taking one unit away turns the device off. The screen
        // hides and pause fires again.
        d.requiredEnergyCount = 2;
        d.removeEnergy1();
        Assert.Equal(DeviceStatus.Off, d.currStatus);
        Assert.False(d.screenControlls.gameObject.activeSelf);
        Assert.Equal(2, Count(d.devicePause));
        NoErrors();
    }

    // ---- door terminal -----------------------------------------------------------------------

    static computerCodeEnter Door(Transform parent)
    {
        GameObject go = Scenes.Child("terminal", parent, false);
        computerCodeEnter door = go.AddComponent<computerCodeEnter>();
        door.saveRoot = go.transform;
        door.code = "123";
        // A locked-from-start terminal shows variant 3 of the eight variants on each side.
        door.lockedAllTime = 1;
        door.terminalsVersionSide1 = Enumerable.Range(0, 8).Select(i => Child("side1 " + i, go.transform)).ToArray();
        door.terminalsVersionSide2 = Enumerable.Range(0, 8).Select(i => Child("side2 " + i, go.transform)).ToArray();
        door.doorObject = Child("door", go.transform).transform;
        Animation animation = Add<Animation>("leaf", door.doorObject);
        animation.clip = new AnimationClip { name = "open", length = 1f };
        door.onDoorOpen = Spy("onOpen", parent).transform;
        door.onDoorClose = Spy("onClose", parent).transform;
        EngineHost.Fill(door);
        go.SetActive(true);
        return door;
    }

    [Fact]
    public void DoorTerminalTakesTheCodeOpensClosesAndObeysStateCommands()
    {
        computerCodeEnter door = null;
        StartLevel(root => door = Door(root.transform));
        Assert.True(door.terminalsVersionSide1[3].activeSelf);
        Assert.False(door.terminalsVersionSide1[0].activeSelf);
        // The wrong code is built as 1, 2, 9, then 9 is deleted and 4 entered, checking both
        // masking and delete before the check fails.
        door.fcEnterCode("1");
        door.fcEnterCode("2");
        door.fcEnterCode("9");
        Assert.Equal("Enter code", door.enterPasscodeText.text);
        Assert.Equal("* * *", door.enteredPassCodetext.text);
        door.fcDeleteCharCode();
        Assert.Equal("* *", door.enteredPassCodetext.text);
        door.fcEnterCode("4");
        door.fcCheckCode();
        Assert.Equal("Wrong code", door.lockedText.text);
        // A failed check clears the entered code, plays the error sound and leaves the door
        // locked.
        Assert.Equal(string.Empty, door.enteredCode);
        Assert.True(door.errorSound.isPlaying);
        Assert.Equal(1, door.locked);

        // The right code unlocks it and fires the open event. After 2.3 s the door reads as opened
        // and the leaf animation is playing.
        foreach (string c in new[] { "1", "2", "3" }) door.fcEnterCode(c);
        door.fcOpenDoor();
        Assert.Equal(0, door.locked);
        Assert.Equal(1, Count(door.onDoorOpen));
        EngineHost.Run(2.3f);
        Assert.Equal(computerCodeEnter.doorStateEnum.Opened, door.currDoorState);
        Assert.Equal("Opened", door.lockedText.text);
        Assert.True(door.openDoorAnimation.isPlaying);

        // Closing locks again at once and fires the close event. The closed state is reached after
        // 1.3 s.
        door.fcCloseDoor();
        Assert.Equal(1, door.locked);
        Assert.Equal("Locked", door.lockedText.text);
        Assert.Equal(1, Count(door.onDoorClose));
        EngineHost.Run(1.3f);
        Assert.Equal(computerCodeEnter.doorStateEnum.Closed, door.currDoorState);

        // A terminal with one side only has no second-side labels.
        door.lockedText2 = door.enterPasscodeText2 = door.enteredPassCodetext2 = null;
        // While forced closed, keypad input is ignored. Out of service sets state 3, and power
        // saving sets state 6.
        door.SendMessage("fcForceClosedDoor", 1);
        Assert.Equal("Forced closed", door.lockedText.text);
        door.fcEnterCode("1");
        Assert.Equal(string.Empty, door.enteredCode);
        door.SendMessage("fcOutOfServiceDoor", 1);
        Assert.Equal(3, door.doorState);
        Assert.Equal("Out of service", door.lockedText.text);
        door.SendMessage("fcPowerSavingModeDoor", 1);
        Assert.Equal(6, door.doorState);
        Assert.Equal("System on power saving", door.lockedText.text);
        door.SendMessage("fcSetCodePassword", "77");
        door.forceClosedDoor = 0;
        // Card-lock mode shows variant 4 and ignores keypad input. Placing the card unlocks the
        // door and returns it to the closed state, and the previous state becomes 0.
        door.SendMessage("fcSetLockedByCard");
        Assert.True(door.terminalsVersionSide1[4].activeSelf);
        door.fcEnterCode("7");
        Assert.Equal(string.Empty, door.enteredCode);
        door.SendMessage("fcCardIsOnPlace");
        Assert.Equal(0, door.locked);
        Assert.Equal(0, door.previousDoorState);
        Assert.Equal("Closed", door.lockedText.text);
        NoErrors();
    }

    [Fact]
    public void AnOpenedDoorIsSavedAndCrazyDoorsLoopUntilStopped()
    {
        computerCodeEnter door = null;
        StartLevel(root => door = Door(root.transform));
        foreach (string c in new[] { "1", "2", "3" }) door.fcEnterCode(c);
        door.fcOpenDoor();
        EngineHost.Run(2.3f);
        door.SendMessage("fcSaveGame", "point1");
        PlayerPrefs.SetInt("continuePlayData", 1);
        PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint", 1);
        StartLevel(root => door = Door(root.transform));
        // The opened door comes back unlocked, opened and labelled Opened.
        Assert.Equal(1, door.opened);
        Assert.Equal(0, door.locked);
        Assert.Equal("Opened", door.lockedText.text);
        Assert.Equal(computerCodeEnter.doorStateEnum.Opened, door.currDoorState);

        // Crazy-door mode sets state 5 and shows Out of service.
        door.SendMessage("fcCrazyDoors", 1);
        Assert.Equal(5, door.doorState);
        Assert.Equal("Out of service", door.lockedText.text);
        // The loop waits at most 200 steps for the repeating door move to be scheduled.
        for (int i = 0; i < 200 && !door.IsInvoking("fcCallCrazyDoorsMoving"); i++) EngineHost.Step();
        Assert.Equal(0, door.opened);
        // The cast matters: a bare literal 0 converts to SendMessageOptions and would pick that
        // overload, so 0 would never reach the handler.
        door.SendMessage("fcCrazyDoors", (object)0);
        EngineHost.Run(0.5f);
        Assert.Equal(0, door.opened);
        Assert.Equal("Closed", door.lockedText.text);
        NoErrors();
    }

    // ---- terminal proximity ------------------------------------------------------------------

    [Fact]
    public void EnteringATerminalZoomsOnSmallScreensAndTurnsInteractionOn()
    {
        // 1280 pixels at 326 dpi is about 3.9 inches across, the small screen that the zoom
        // depends on.
        Screen.width = 1280;
        Screen.height = 720;
        Screen.dpi = 326f;
        terminalCursor terminal = null;
        DeviceControll device = null;
        StartLevel(root =>
        {
            terminal = Scenes.Child("terminal", root.transform, false).AddComponent<terminalCursor>();
            terminal.displayCanvas = Add<CanvasGroup>("display", terminal.transform);
            terminal.objectRoot = Child("screen", terminal.transform).transform;
            device = terminal.objectRoot.gameObject.AddComponent<DeviceControll>();
            EngineHost.Fill(device);
            EngineHost.Fill(terminal);
            terminal.gameObject.SetActive(true);
        });
        EngineHost.Step();
        Camera cam = Camera.main;
        Collider player = GameObject.FindWithTag("Player").GetComponent<Collider>();
        // Entering the trigger makes the display interactable right away. After 1 s the camera has
        // zoomed to a field of view of about 39–40° and the side canvas is on.
        terminal.SendMessage("OnTriggerEnter", player);
        Assert.True(terminal.displayCanvas.interactable);
        EngineHost.Run(1f);
        Assert.Equal(terminalCursor.cameraStateEnum.Zoomed, terminal.currentCameraState);
        Assert.InRange(cam.fieldOfView, 39f, 40f);
        Assert.True(terminal.canvasUISide.enabled);
        // The device on the terminal screen responds to its button once the player is in range.
        device.connectDevice();
        device.btnDeviceControll();
        Assert.Equal("Device status:   Ready", device.deviceStatusText.text);

        // Leaving turns interaction off. After 1 s the camera is unzoomed, back to at least 60°,
        // and the side canvas is off.
        terminal.SendMessage("OnTriggerExit", player);
        Assert.False(terminal.displayCanvas.interactable);
        EngineHost.Run(1f);
        Assert.Equal(terminalCursor.cameraStateEnum.Unzoomed, terminal.currentCameraState);
        Assert.True(cam.fieldOfView >= 60f);
        Assert.False(terminal.canvasUISide.enabled);
        NoErrors();
    }
}
