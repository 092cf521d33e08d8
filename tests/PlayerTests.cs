/*
 * Exercises a first-person player by building a level, feeding input and advancing time, then
 * reading back controller, health, inventory and UI state. Each test starts with StartStanding,
 * whose callback adds the test's own objects to the scene root before the level settles. Input is
 * set with Input.SetAxis or Input.Press, and time moves only through EngineHost.Step or
 * EngineHost.Run, so every assertion reflects the frames run before it. Trigger contact is
 * simulated with SendMessage rather than physics overlap. Items must be created inside the
 * StartStanding callback and be in range and in sight before PickUp is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CrouchStatus = RigidbodyFirstPersonController.CrouchStatus;

public class PlayerTests : HostTest
{
    /// <summary>
    /// Each access calls GetComponent on Player again rather than caching it, so the property reads
    /// whatever player the current level holds after StartLevel.
    /// </summary>
    static RigidbodyFirstPersonController Controller => Player.GetComponent<RigidbodyFirstPersonController>();
    static Collider PlayerCollider => Player.GetComponent<Collider>();
    static mainUIcontroll Ui => Find<mainUIcontroll>();

    /// <summary>Builds level 3 with what the test adds, and waits until the player stands.</summary>
    internal static void StartStanding(Action<GameObject> add = null)
    {
        // The assertion after this call fails the test if the player has not landed by the time
        // StartLevel returns.
        StartLevel(add, 0.5f);
        Assert.True(Controller.Grounded);
    }

    /// <summary>
    /// Creates a solid box under parent at a world position. Size is set on the BoxCollider, not
    /// the transform scale, so a box at y −0.5 with height 1 has its top at y 0.
    /// </summary>
    static GameObject Solid(string name, Transform parent, Vector3 position, Vector3 size)
    {
        GameObject go = Scenes.Child(name, parent);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>The shortest turn from one angle to another, in degrees.</summary>
    static float Turn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

    /// <summary>Turns the body and the camera with the mouse until the crosshair is on the target.</summary>
    internal static void Aim(Vector3 target)
    {
        Transform cam = Controller.cam.transform;
        Vector3 d = target - cam.position;
        // Atan2(x, z) gives 0 for a target straight along +z and grows toward +x, which matches
        // the body's y rotation.
        float yaw = (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        // The result is negated because a positive local x angle tilts the camera down, so a
        // target above eye level needs a negative pitch.
        float pitch = -(float)Math.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
        // Turn wraps the difference into −180..180. For example, from 350 to 10 it gives ((20 %
        // 360) + 540) % 360 − 180 = 20. Half of that goes on the axis because one unit of Mouse X
        // turns 2 degrees at the default sensitivity (5 gives 10 in the first test), so one step
        // covers the whole turn.
        Input.SetAxis("Mouse X", Turn(Player.transform.eulerAngles.y, yaw) / 2f);
        // Mouse Y is negated because pushing it up lowers the pitch angle. The camera's local x
        // angle runs from 0 to 360, and Turn handles the wrap: from 350 to −5 it gives +5.
        Input.SetAxis("Mouse Y", -Turn(cam.localEulerAngles.x, pitch) / 2f);
        EngineHost.Step();
        // The axes are zeroed after the single step so later frames do not keep turning.
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
    }

    /// <summary>
    /// SendMessage reaches every component on the trigger object that has OnTriggerEnter, without
    /// needing a physics overlap.
    /// </summary>
    internal static void Enter(GameObject trigger, Collider other) => trigger.SendMessage("OnTriggerEnter", other);
    static void Exit(GameObject trigger, Collider other) => trigger.SendMessage("OnTriggerExit", other);

    /// <summary>An item to pick up, 2 units in front of the player's eyes, as a level holds one.</summary>
    internal static objectToPick Item(Transform parent, string name, float x = 0f)
    {
        GameObject item = Scenes.Child(name, parent);
        // Height 1.99 is the height the tests aim at to look level, so an item at x 0 sits
        // straight ahead of the camera, 2 units along +z.
        item.transform.position = new Vector3(x, 1.99f, 2f);
        item.tag = "rigidBodyObject";
        objectToPick pick = item.AddComponent<objectToPick>();
        pick.objectCollider = item.AddComponent<BoxCollider>();
        ((BoxCollider)pick.objectCollider).size = Vector3.one * 0.2f;
        // The body is kinematic so the item hangs in place until picked up. Later tests expect it
        // removed while held and non-kinematic after a throw.
        item.AddComponent<Rigidbody>().isKinematic = true;
        // The pick-up range is a 1.5-radius trigger sphere on its own child on the Ignore Raycast
        // layer. PickUp calls Enter on this child, not on the item itself.
        GameObject trigger = Scenes.Child("pickTrigger", item.transform);
        trigger.layer = Scenes.IgnoreRaycastLayer;
        SphereCollider area = trigger.AddComponent<SphereCollider>();
        area.isTrigger = true;
        area.radius = 1.5f;
        trigger.AddComponent<pickObjectTrigger>();
        pick.pickUpCollider = area;
        pick.holdPoint = Scenes.Child("holdPoint", item.transform).transform;
        pick.button = Scenes.Child("button", item.transform);
        // A Use press clicks the Button under the crosshair, so in these tests Use reaches
        // fcButtonObjectToInventoty through this listener.
        pick.button.AddComponent<Button>().onClick.AddListener(pick.fcButtonObjectToInventoty);
        pick.button.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        pick.idObjectName = name;
        pick.layerMaskAction = Scenes.ActionLayers;
        // The EventSpy objects count how often the item fires its pick-up and throw events, and
        // the tests assert a count of 1.
        pick.onObjectPickUp = Scenes.Child("onPickUp", item.transform).AddComponent<EventSpy>().gameObject;
        pick.onObjectThrow = Scenes.Child("onThrow", item.transform).AddComponent<EventSpy>().gameObject;
        EngineHost.Fill(pick);
        return pick;
    }

    internal static void PickUp(objectToPick item)
    {
        // The wait of 0.12 lets the icon appear before the assertion checks it. The Run of 0.6
        // after Use lets the item settle in the hand before the caller checks inventory state.
        Enter(item.pickUpCollider.gameObject, PlayerCollider);
        EngineHost.Run(0.12f);
        Assert.True(item.button.activeSelf);
        Input.Press("Use");
        EngineHost.Run(0.6f);
    }

    [Fact]
    public void MouseTurnsTheBodyAndCameraAxesWalkJumpNeedsHeadRoomAndCrouchToggles()
    {
        StartStanding(root => Solid("metal", root.transform, new Vector3(0f, -0.45f, 30f), new Vector3(4f, 1f, 4f)));
        // At the default sensitivity Mouse X 5 gives 10 degrees of yaw. Mouse Y 100 is far past
        // straight up, so the assertion of 270 (that is, −90) shows the pitch is clamped.
        Input.SetAxis("Mouse X", 5f);
        Input.SetAxis("Mouse Y", 100f);
        EngineHost.Step();
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
        Assert.Equal(10f, Player.transform.eulerAngles.y, 3);
        Assert.Equal(270f, Controller.cam.transform.localEulerAngles.x, 3);
        // Aiming at eye height along +z levels the camera again and faces the body forward before
        // walking.
        Aim(new Vector3(0f, 1.99f, 10f));

        Input.SetAxis("Vertical", 1f);
        EngineHost.Run(1f);
        Input.SetAxis("Vertical", 0f);
        // One second of full forward input must move the player between 3 and 9 units. Height 1 is
        // the resting centre on the floor.
        Assert.InRange(Player.transform.position.z, 3f, 9f);
        Assert.Equal(1f, Player.transform.position.y, 2);
        Assert.Equal(GroundType.Deffault, Controller.currGroundType);

        EngineHost.Run(1f);
        Input.Press("Jump");
        EngineHost.Run(0.1f);
        Assert.True(Controller.Jumping);
        Assert.True(Player.transform.position.y > 1.1f);
        EngineHost.Run(1.5f);
        Assert.True(Controller.Grounded);

        // With a standing capsule of height 2 centred on the position, the head is at +1, so a
        // slab at +1.5 leaves under half a unit of room and the jump must leave the height at 1.
        GameObject ceiling = Solid("ceiling", Player.transform.parent.parent, Player.transform.position + new Vector3(0f, 1.5f, 0f), new Vector3(2f, 0.1f, 2f));
        EngineHost.Run(0.5f);
        Input.Press("Jump");
        EngineHost.Run(0.1f);
        Assert.Equal(1f, Player.transform.position.y, 2);
        // The ceiling is removed so it cannot hold the player down while crouching and standing
        // back up.
        UnityEngine.Object.Destroy(ceiling);

        Input.Press("Crouch");
        EngineHost.Run(0.7f);
        Assert.Equal(CrouchStatus.Crouched, Controller.currCrouch);
        // The crouched capsule height is 4/3, two thirds of the standing height of 2 checked
        // below.
        Assert.Equal(4f / 3f, Player.GetComponent<CapsuleCollider>().height, 3);
        Assert.True(Controller.cameraParent.localPosition.y < 0.7f);
        Input.Press("Crouch");
        EngineHost.Run(0.7f);
        Assert.Equal(CrouchStatus.Stand, Controller.currCrouch);
        Assert.Equal(2f, Player.GetComponent<CapsuleCollider>().height, 3);

        // The player is moved onto the box named metal from the setup at z 30. Its top is at y
        // 0.05, and the controller then reports Metal.
        Player.transform.position = new Vector3(0f, 1f, 30f);
        EngineHost.Run(0.2f);
        Assert.Equal(GroundType.Metal, Controller.currGroundType);
        NoErrors();

        // The saved sensitivity scales the look: 0.5, the menu's default, turns 10 degrees above.
        foreach (float saved in new[] { 0.25f, 1f })
        {
            // The value is saved before StartStanding so the new level reads it. With saved 0.25,
            // Mouse X 5 gives 20 × 0.25 = 5 degrees.
            PlayerPrefs.SetFloat("SensitivityData", saved);
            StartStanding();
            Input.SetAxis("Mouse X", 5f);
            EngineHost.Step();
            Input.SetAxis("Mouse X", 0f);
            Assert.Equal(20f * saved, Player.transform.eulerAngles.y, 3);
        }
    }

    [Theory]
    [InlineData(1.5f, 100f, false)]
    [InlineData(3f, 80f, false)]
    [InlineData(5f, 0f, true)]
    public void AFallOverTwoUnitsHurtsAndOverFourKills(float height, float health, bool dead)
    {
        // The ledge's top is at height, since its centre is half a unit lower and the box is 1
        // unit tall. Placing the player at height + 1 puts its feet on the ledge.
        StartStanding(root => Solid("ledge", root.transform, new Vector3(0f, height - 0.5f, 10f), new Vector3(2f, 1f, 2f)));
        Player.transform.position = new Vector3(0f, height + 1f, 10f);
        EngineHost.Run(0.3f);
        Assert.True(Controller.Grounded);
        // Disabling the ledge drops the player the full height to the floor. Falls of 1.5 leave
        // full health, 3 costs about 20, and 5 kills.
        GameObject.Find("sceneRoot/ledge").SetActive(false);
        EngineHost.Run(2f);
        Assert.True(Controller.Grounded);
        playerHealth h = Player.GetComponent<playerHealth>();
        Assert.Equal(dead, h.isDead);
        if (!dead) Assert.InRange(h.health, health, health + 20f);
        else Assert.Equal(0f, h.health);
    }

    [Fact]
    public void UseClicksTheButtonInSightOrTellsTheParentOfWhatItHits()
    {
        int clicks = 0;
        Vector3 clicked = Vector3.zero;
        StartStanding(root =>
        {
            // The button sits straight ahead at eye height, so the first Use clicks it without any
            // aiming.
            GameObject button = Solid("button", root.transform, new Vector3(0f, 1.99f, 3f), new Vector3(0.5f, 0.5f, 0.2f));
            button.AddComponent<Button>().onClick.AddListener(() => clicks++);
            GameObject panel = Scenes.Child("panel", root.transform);
            PanelGameControlls controls = panel.AddComponent<PanelGameControlls>();
            controls.isActive = true;
            controls.actionPerformed += p => clicked = p;
            // The panel's surface is 3 units to the left. Its front face is at z = 3 − 0.1 = 2.9,
            // which is why the hit point's z is checked against 2.9.
            controls.colliderPanel = Solid("surface", panel.transform, new Vector3(-3f, 1.99f, 3f), new Vector3(1f, 1f, 0.2f)).GetComponent<BoxCollider>();
            EngineHost.Fill(controls);
        });
        Input.Press("Use");
        EngineHost.Step();
        Assert.Equal(1, clicks);

        Aim(new Vector3(-3f, 1.99f, 3f));
        Input.Press("Use");
        EngineHost.Step();
        // The count stays at 1 because the panel now fills the crosshair and the ray's hit point
        // goes to actionPerformed instead.
        Assert.Equal(1, clicks);
        Assert.Equal(2.9f, clicked.z, 2);
        NoErrors();
    }

    [Fact]
    public void NearAnItemItsIconShowsAndUsePutsItInTheHand()
    {
        objectToPick item = null;
        StartStanding(root => item = Item(root.transform, "ui_locked"));
        // The icon stays hidden until the player enters the item's pick-up sphere.
        Assert.False(item.button.activeSelf);
        PickUp(item);
        Transform hand = GameObject.FindWithTag("playerInventory").transform;
        Assert.Same(hand, item.transform.parent);
        Assert.Equal(1, item.inHand);
        Assert.False(item.pickUpCollider.enabled);
        // Holding the item removes its Rigidbody, and the pick-up trigger and icon are switched
        // off.
        Assert.Null(item.GetComponent<Rigidbody>());
        Assert.False(item.button.activeSelf);
        Assert.Equal(1, item.onObjectPickUp.GetComponent<EventSpy>().count);
        Assert.True(Ui.selectLeftButton.activeSelf);
        // With one item held there is no next item to name, so the forward text reads Empty. The
        // held item's name comes from its id ui_locked.
        Assert.Equal("Empty", Ui.inventoryForwardText.text);
        Assert.Equal("Locked", hand.GetComponent<playerHandInventory>().inventotyItem.GetComponent<objectToPick>().getObjectInventoryName());
        NoErrors();
    }

    [Fact]
    public void TheWheelAndSelectHorizontalChangeTheHeldItemAndTheNames()
    {
        objectToPick first = null, second = null;
        // The callback is stored because it is used again for the reload below, where it rebinds
        // first and second to the rebuilt items.
        Action<GameObject> build = root => { second = Item(root.transform, "ui_opened", 0.6f); first = Item(root.transform, "ui_locked"); };
        StartStanding(build);
        PickUp(first);
        // The second item lies 0.6 to the side, so the crosshair must be turned to it before the
        // Use press.
        Aim(second.transform.position);
        PickUp(second);
        playerHandInventory hand = GameObject.FindWithTag("playerInventory").GetComponent<playerHandInventory>();
        Assert.Equal(1, hand.inventoryIndex);
        Assert.True(second.gameObject.activeSelf);
        Assert.False(first.gameObject.activeSelf);
        // Index 1 is the last slot, so nothing follows it and the forward text is Empty.
        Assert.Equal("Empty", Ui.inventoryForwardText.text);

        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        EngineHost.Step();
        Input.SetAxis("Mouse ScrollWheel", 0f);
        EngineHost.Run(0.6f);
        Assert.Equal(0, hand.inventoryIndex);
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        // After scrolling back to index 0, the forward text names the item in slot 1, the opened
        // one.
        Assert.Equal("Opened", Ui.inventoryForwardText.text);

        Input.SetAxis("SelectHorizontal", 1f);
        // Both the axis value and a press are given for SelectHorizontal.
        Input.Press("SelectHorizontal");
        EngineHost.Run(0.6f);
        Input.SetAxis("SelectHorizontal", 0f);
        Assert.Equal(1, hand.inventoryIndex);
        Assert.True(second.gameObject.activeSelf);

        // Saved and loaded, each item fills its slot, the selected one here before its neighbour.
        GameObject.Find("sceneRoot/saveSystem/point1").SendMessage("OnTriggerEnter", PlayerCollider);
        // Entering the save point's trigger just before this call saved the game. Rebuilding the
        // level with the same callback restores the selection to index 1 and puts the unselected
        // item back in the hand, named by the back text.
        StartLevel(build, 0.5f);
        hand = GameObject.FindWithTag("playerInventory").GetComponent<playerHandInventory>();
        Assert.Equal(1, hand.inventoryIndex);
        Assert.Same(hand.transform, first.transform.parent);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal("Locked", Ui.inventoryBackText.text);

        // A throw the put-down message holds back leaves selection free.
        hand.SendMessage("fcCanPutObjectDown", (object)0);
        // The Throw is sent while put-down is blocked, so the held item must stay in the hand.
        Input.Press("Throw");
        EngineHost.Step();
        hand.SendMessage("fcCanPutObjectDown", 1);
        Assert.Same(hand.transform, second.transform.parent);
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        EngineHost.Step();
        Input.SetAxis("Mouse ScrollWheel", 0f);
        EngineHost.Run(0.6f);
        Assert.Equal(0, hand.inventoryIndex);

        // A second throw before the hand has settled drops nothing more.
        Input.Press("Throw");
        // The second Throw comes only 0.04 after the first, before the hand settles, so only the
        // first item leaves.
        EngineHost.Run(0.04f);
        Input.Press("Throw");
        EngineHost.Step();
        Assert.NotSame(hand.transform, first.transform.parent);
        EngineHost.Run(0.6f);
        Assert.Same(hand.transform, second.transform.parent);
        Assert.True(second.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ThrowDropsTheHeldItemWithAForceAndItCanBePickedUpAgain()
    {
        objectToPick item = null;
        StartStanding(root => item = Item(root.transform, "ui_locked"));
        PickUp(item);
        Input.Press("Throw");
        EngineHost.Step();
        // A thrown item is moved back under the scene root and given a dynamic body.
        Assert.Same(GameObject.Find("sceneRoot").transform, item.transform.parent);
        Rigidbody body = item.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        // Collision with the player is ignored straight after the throw and restored within 1.1
        // seconds, when the pick-up trigger also comes back.
        Assert.True(Physics.IsIgnored(item.objectCollider, PlayerCollider));
        Assert.Equal(0, item.inHand);
        Assert.Equal(1, item.onObjectThrow.GetComponent<EventSpy>().count);
        EngineHost.Run(1.1f);
        Assert.True(item.pickUpCollider.enabled);
        Assert.False(Physics.IsIgnored(item.objectCollider, PlayerCollider));
        // The 0.2 box comes to rest on the floor with its centre at y 0.1.
        Assert.Equal(0.1f, item.transform.position.y, 1);
        Assert.Equal(20f, body.angularDrag);

        Enter(item.pickUpCollider.gameObject, PlayerCollider);
        EngineHost.Run(0.12f);
        // The dropped item is no longer straight ahead, so the crosshair is aimed at its icon
        // before Use.
        Aim(item.button.transform.position);
        Input.Press("Use");
        EngineHost.Run(0.6f);
        Assert.Equal(1, item.inHand);
        NoErrors();
    }

    [Fact]
    public void ASpotThatAcceptsTheItemTakesItAndFiresOnObjectOnPlace()
    {
        objectToPick item = null;
        useObject spot = null;
        StartStanding(root =>
        {
            item = Item(root.transform, "ui_locked");
            GameObject slot = Scenes.Child("slot", root.transform);
            // The spot's trigger box sits 3 units to the right, so its button needs Aim before
            // Use.
            slot.transform.position = new Vector3(3f, 1.99f, 1.5f);
            slot.AddComponent<BoxCollider>().isTrigger = true;
            slot.layer = Scenes.IgnoreRaycastLayer;
            spot = slot.AddComponent<useObject>();
            spot.saveRoot = slot.transform;
            spot.destinationPlaceIsInteractive = 1;
            // Only transforms in this array are accepted, so the held item is listed as the one
            // the spot takes.
            spot.objectFromInventoryForPlace = new[] { item.transform };
            spot.destinationPoint = Scenes.Child("destination", slot.transform).transform;
            spot.button = Scenes.Child("button", slot.transform);
            spot.button.AddComponent<Button>().onClick.AddListener(spot.fcPutObject);
            spot.button.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            spot.onObjectOnPlace = Scenes.Child("onPlace", root.transform).AddComponent<EventSpy>().gameObject;
            EngineHost.Fill(spot);
        });
        PickUp(item);
        // Entering the spot's trigger while holding an accepted item shows its button.
        Enter(spot.gameObject, PlayerCollider);
        Assert.True(spot.button.activeSelf);
        Aim(spot.button.transform.position);
        Input.Press("Use");
        EngineHost.Step();
        // Placing reparents the item under the destination point and marks both the spot and the
        // item as placed.
        Assert.Same(spot.destinationPoint, item.transform.parent);
        Near(spot.destinationPoint.position, item.transform.position);
        Assert.Equal(1, spot.objectOnPlace);
        Assert.Equal(1, item.objectOnPlace);
        Assert.Equal(1, spot.onObjectOnPlace.GetComponent<EventSpy>().count);
        Assert.False(spot.button.activeSelf);
        NoErrors();
    }
}
