/*
 * Tests zone and device components by building small object trees in a hosted engine, sending
 * trigger and custom messages by hand, advancing simulated time and then checking the resulting
 * state. Each test either starts a level through StartLevel or builds a standalone object. Most
 * tests end with NoErrors. Components are set up through Inactive and then activated, so their
 * fields are filled before they go live. Trigger events are sent with SendMessage rather than
 * produced by physics contacts, which lets each test fix the exact order of enters, exits and
 * destroys.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ZoneTests : HostTest
{
    /// <summary>
    /// Read from Player on every access rather than cached, so it follows whichever player the
    /// current level created.
    /// </summary>
    static Collider PlayerCollider => Player.GetComponent<Collider>();

    /// <summary>
    /// Creates the child by passing false to Scenes.Child, adds T and runs setup on it. Every
    /// caller calls SetActive(true) only after this returns, so the component's fields are set
    /// before the object goes live.
    /// </summary>
    static T Inactive<T>(string name, Transform parent, Action<T> setup) where T : Component
    {
        GameObject go = Scenes.Child(name, parent, false);
        T c = go.AddComponent<T>();
        setup(c);
        return c;
    }

    [Fact]
    public void AccessPanelShowsGrantedDeniedAndOverridingScreensAndSavesItsState()
    {
        Scenes.AddLocalization();
        OverrideControls panel = Inactive<OverrideControls>("panel", null, p =>
        {
            // Each screen array holds a single transform under controlCanvas, so the assertions
            // below only look at index 0 to see which screen is visible.
            p.controlCanvas = Scenes.Child("controls", p.transform).transform;
            p.uiAccesG = new[] { Scenes.Child("granted", p.controlCanvas).transform };
            p.uiAccesD = new[] { Scenes.Child("denied", p.controlCanvas).transform };
            p.uiHacking = new[] { Scenes.Child("hacking", p.controlCanvas).transform };
            // The EventSpy on onUnlock keeps a count that the test reads to see how many times the
            // unlock fired.
            p.onUnlock = Scenes.Child("onUnlock", p.transform).AddComponent<EventSpy>().transform;
            EngineHost.Fill(p);
        });
        panel.gameObject.SetActive(true);
        EngineHost.Step();
        Assert.Equal("Access granted", panel.textAccesGranted.text);
        Assert.Equal("Local control", panel.textLocalControls.text);

        // With a delay of 0, one step is enough for the hacking screen to show and the granted
        // screen to hide.
        panel.StartCoroutine(panel.showAccesOverriding(0f));
        EngineHost.Step();
        Assert.True(panel.uiHacking[0].gameObject.activeSelf);
        Assert.False(panel.uiAccesG[0].gameObject.activeSelf);

        // The permission is expected to become Granted at once, while onUnlock waits out the 0.5
        // delay. Running 0.6 s passes that delay, so the spy count moves from 0 to 1.
        panel.SendMessage("showAccesGranted", 0.5f);
        Assert.Equal(Permissions.Granted, panel.currPermission);
        Assert.Equal(0, panel.onUnlock.GetComponent<EventSpy>().count);
        EngineHost.Run(0.6f);
        Assert.Equal(1, panel.onUnlock.GetComponent<EventSpy>().count);
        Assert.True(panel.uiAccesG[0].gameObject.activeSelf);
        Assert.False(panel.uiHacking[0].gameObject.activeSelf);
        Assert.False(panel.uiAccesD[0].gameObject.activeSelf);

        // The save is taken while the permission is Granted and the canvas is shown. The denied
        // screen and screenOff then change both of these, and loading "point1" must bring both
        // back.
        panel.fcSaveGame("point1");
        panel.StartCoroutine(panel.showAccesDenied(0f));
        EngineHost.Step();
        Assert.True(panel.uiAccesD[0].gameObject.activeSelf);
        Assert.False(panel.uiAccesG[0].gameObject.activeSelf);
        panel.screenOff();
        Assert.False(panel.controlCanvas.gameObject.activeSelf);
        panel.fcLoadGame("point1");
        Assert.Equal(Permissions.Granted, panel.currPermission);
        Assert.True(panel.controlCanvas.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ACrazyDoorCrushesOnlyAPlayerInsideItsTriggerAndNearIt()
    {
        crazyDoorDamagetrigger door = null;
        // The door starts at (0, 1.5, 0.5). Both the trigger contact and this position are needed
        // before it deals damage.
        StartLevel(root => door = Inactive<crazyDoorDamagetrigger>("door", root.transform, d => d.transform.position = new Vector3(0f, 1.5f, 0.5f)));
        door.gameObject.SetActive(true);
        EngineHost.Step();
        playerHealth health = Player.GetComponent<playerHealth>();
        // The player has not yet entered the door's trigger, so this call must leave health at
        // 100.
        door.fcApplyDamageFromDoor();
        Assert.Equal(100f, health.health);
        door.SendMessage("OnTriggerEnter", PlayerCollider);
        // Moving the door to (0, 1, 2) shifts it by about 1.58 units (sqrt(0.25 + 2.25)). At that
        // distance the player is no longer near enough to be hurt, even though the player is
        // inside the trigger.
        door.transform.position = new Vector3(0f, 1f, 2f);
        door.fcApplyDamageFromDoor();
        Assert.Equal(100f, health.health);
        door.transform.position = new Vector3(0f, 1.5f, 0.5f);
        door.fcApplyDamageFromDoor();
        Assert.True(health.isDead);
        NoErrors();
    }

    /// <summary>
    /// Builds the zone and its child area, both as triggers. The area reacts only to the
    /// "rigidBodyObject" tag, and TriggedObjects sits on the zone. The push acts along x with zero
    /// extra direction and turns itself off after 1 s. The zone's centre is at x = 5, so crates
    /// placed at 4.5 and 5.5 sit on opposite sides of it.
    /// </summary>
    static TriggerColliderAddForce PushZone(Transform parent)
    {
        GameObject zone = Scenes.Child("pushZone", parent, false);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        GameObject area = Scenes.Child("area", zone.transform);
        area.AddComponent<BoxCollider>().isTrigger = true;
        area.AddComponent<TriggerColliderChild>().reactTags = new[] { "rigidBodyObject" };
        zone.AddComponent<TriggedObjects>();
        TriggerColliderAddForce push = zone.AddComponent<TriggerColliderAddForce>();
        push.pushX = true;
        push.addDirection = Vector3.zero;
        push.timeToDisable = 1f;
        zone.transform.position = new Vector3(5f, 0.5f, 5f);
        return push;
    }

    /// <summary>
    /// Tags the crate so the area's reactTags accept it, and gives it a 0.2-unit collider and a
    /// Rigidbody.
    /// </summary>
    static Rigidbody Crate(string name, Vector3 position)
    {
        GameObject crate = Scenes.Child(name, Root.transform);
        crate.tag = "rigidBodyObject";
        crate.transform.position = position;
        crate.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        return crate.AddComponent<Rigidbody>();
    }

    [Fact]
    public void APushZoneMovesBodiesAndPickableItemsAwayThenSwitchesItselfOff()
    {
        StartLevel(null, 0.5f);
        TriggerColliderAddForce push = PushZone(Root.transform);
        push.gameObject.SetActive(true);
        GameObject area = push.transform.Find("area").gameObject;
        Rigidbody crate = Crate("crate", new Vector3(5.5f, 0.1f, 5f));
        Rigidbody item = Crate("item", new Vector3(4.5f, 0.1f, 5f));
        // The item later loses its Rigidbody and is marked pickable, yet it is still expected to
        // be pushed.
        objectToPick pick = item.gameObject.AddComponent<objectToPick>();
        // A body destroyed inside sends no exit and stops no push.
        Rigidbody debris = Crate("debris", new Vector3(5.2f, 0.1f, 5f));
        area.SendMessage("OnTriggerEnter", debris.GetComponent<Collider>());
        UnityEngine.Object.Destroy(debris.gameObject);
        // Debris entered and was destroyed first, so the list below still counts three entries:
        // debris, crate and item.
        area.SendMessage("OnTriggerEnter", crate.GetComponent<Collider>());
        area.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        UnityEngine.Object.Destroy(item);
        pick.canPick = 1;
        EngineHost.Run(0.2f);
        // The crate starts at x = 5.5, on the positive side of the centre, and must move outward
        // by about 1.5 to 2.1 units in 0.2 s. The item starts at 4.5 and must move the same way
        // towards negative x.
        Assert.InRange(crate.transform.position.x, 7f, 7.6f);
        Assert.InRange(item.transform.position.x, 2.4f, 3f);
        Assert.Equal(3, push.GetComponent<TriggedObjects>().triggerObjects.Length);

        // By now 1.2 s have passed, which is more than timeToDisable = 1, so the zone must be
        // inactive and its list cleared.
        EngineHost.Run(1f);
        Assert.False(push.gameObject.activeSelf);
        Assert.Empty(push.GetComponent<TriggedObjects>().triggerObjects);
    }

    [Fact]
    public void ASleepZoneKeepsThePlayerAwakeOnlyWhileNeeded()
    {
        StartLevel(null, 0.5f);
        GameObject zone = Scenes.Child("sleepZone", Root.transform, false);
        Scenes.Child("area", zone.transform).AddComponent<TriggerColliderChild>().reactTags = new[] { "Player" };
        DisablePlayerSleep sleep = zone.AddComponent<DisablePlayerSleep>();
        sleep.disableSleepLong = true;
        zone.SetActive(true);
        Rigidbody body = Player.GetComponent<Rigidbody>();
        // After the level's 0.5 s start, the player's body has come to rest.
        Assert.True(body.IsSleeping());

        GameObject area = zone.transform.Find("area").gameObject;
        area.SendMessage("OnTriggerEnter", PlayerCollider);
        body.AddForce(Vector3.zero);
        EngineHost.Run(0.5f);
        // While the player is inside the zone, the body must stay awake.
        Assert.False(body.IsSleeping());
        area.SendMessage("OnTriggerExit", PlayerCollider);
        EngineHost.Run(1f);
        // After the exit and one second of rest, the body is asleep again.
        Assert.True(body.IsSleeping());

        // In long mode the exit may come from a collider on a child of the player.
        GameObject feet = Scenes.Child("feet", Player.transform);
        feet.tag = "Player";
        feet.AddComponent<SphereCollider>().isTrigger = true;
        // Clears this flag before the player enters again in long mode.
        sleep.disabelPlayerSleep = false;
        area.SendMessage("OnTriggerEnter", PlayerCollider);
        body.AddForce(Vector3.zero);
        EngineHost.Run(1.5f);
        Assert.False(body.IsSleeping());
        // The exit comes from the feet collider, not the player's own collider. Within 0.1 s the
        // body must still fall asleep.
        area.SendMessage("OnTriggerExit", feet.GetComponent<Collider>());
        EngineHost.Run(0.1f);
        Assert.True(body.IsSleeping());
        NoErrors();
    }

    [Fact]
    public void AVelocityCheckZoneHoldsOffTheSettleCheckOfBodiesInside()
    {
        StartLevel(null, 0.5f);
        addRigidBodyOnTriggerEnter zone = Scenes.Child("zone", Root.transform).AddComponent<addRigidBodyOnTriggerEnter>();
        Rigidbody crate = Crate("crate", new Vector3(2f, 0.1f, 2f));
        objectToPick pick = crate.gameObject.AddComponent<objectToPick>();
        // Schedules fcCheckVelocity. IsInvoking shows whether it is still pending.
        pick.startChechVelocity();
        // Entering the zone must cancel the pending check, and exiting must schedule it again.
        zone.SendMessage("OnTriggerEnter", crate.GetComponent<Collider>());
        Assert.False(pick.IsInvoking("fcCheckVelocity"));
        zone.SendMessage("OnTriggerExit", crate.GetComponent<Collider>());
        Assert.True(pick.IsInvoking("fcCheckVelocity"));
        // A player contact only switches the entered flag on and off.
        zone.SendMessage("OnTriggerEnter", PlayerCollider);
        Assert.True(zone.entered);
        zone.SendMessage("OnTriggerExit", PlayerCollider);
        Assert.False(zone.entered);
    }

    [Fact]
    public void ALaunchedBodyGetsItsLocalVelocityAndFlies()
    {
        StartLevel(null, 0.5f);
        ActiveRigidbody launch = Scenes.Child("box", Root.transform).AddComponent<ActiveRigidbody>();
        launch.transform.position = new Vector3(0f, 3f, 5f);
        // Turning the box 90° about y maps local +z to world +x. So a local velocity of (0, 0, 5)
        // becomes (5, 0, 0) in the world.
        launch.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        launch.localVelocity = new Vector3(0f, 0f, 5f);
        launch.setActive();
        Near(new Vector3(5f, 0f, 0f), launch.GetComponent<Rigidbody>().velocity);
        EngineHost.Run(0.2f);
        // At 5 units per second for 0.2 s, the box covers about 1 unit in x, while gravity takes
        // it below its starting height of 3.
        Assert.InRange(launch.transform.position.x, 0.9f, 1.1f);
        Assert.True(launch.transform.position.y < 3f);
    }

    [Fact]
    public void AirSuctionPullsEveryParticleToTheVentAndStopsWhenAllAreGone()
    {
        StartLevel(null, 0.5f);
        ParticleSystem smoke = Scenes.Child("smoke", Root.transform).AddComponent<ParticleSystem>();
        // The particles live 1.5 s. This lets the test check them at 1 s while they still exist,
        // and find them all gone at 2 s.
        smoke.startLifetime = 1.5f;
        smoke.Emit(5);
        AirSuction suction = Inactive<AirSuction>("suction", Root.transform, a =>
        {
            a.effects = new[] { smoke };
            a.ventPoint = Scenes.Child("vent", a.transform).transform;
            a.ventPoint.position = new Vector3(1f, 0.5f, 0f);
            a.soundVentilator = Sound("sound", a.transform);
        });
        suction.gameObject.SetActive(true);
        suction.setEnableAirSuction();
        // Turning suction on must stop new emission and start the ventilator sound.
        Assert.False(smoke.enableEmission);
        Assert.Equal(TimeStatus.Start, suction.soundVentilator.currStatus);
        EngineHost.Run(1f);
        var particles = new ParticleSystem.Particle[smoke.particleCount];
        smoke.GetParticles(particles);
        // After one second, each remaining particle must be at the vent point (1, 0.5, 0).
        Assert.All(particles, p => Near(new Vector3(1f, 0.5f, 0f), p.position));
        EngineHost.Run(1f);
        Assert.Equal(0, smoke.particleCount);
        // Once no particles are left, the sound is expected to drop back to None.
        Assert.Equal(TimeStatus.None, suction.soundVentilator.currStatus);
        NoErrors();
    }

    [Fact]
    public void TheScannerSweepsThereAndBackThenReportsDone()
    {
        StartLevel(null, 0.5f);
        Scan scan = Inactive<Scan>("scanner", Root.transform, s =>
        {
            s.scanTransform = Scenes.Child("beam", s.transform).transform;
            s.startPoint = Scenes.Child("start", s.transform).transform;
            s.endPoint = Scenes.Child("end", s.transform).transform;
            // The end point is 1 unit along z from the start. At speed 1 and with one scan, each
            // leg takes about one second.
            s.endPoint.localPosition = new Vector3(0f, 0f, 1f);
            s.speed = 1f;
            s.scanCount = 1;
            s.onScanDone = Scenes.Child("onScanDone", s.transform).AddComponent<EventSpy>().gameObject;
            s.scanAudio = Sound("sound", s.transform);
            EngineHost.Fill(s);
        });
        scan.gameObject.SetActive(true);
        EngineHost.Step();
        // scanProjector is not set in setup. After one step it exists and is off until startScan.
        Assert.False(scan.scanProjector.enabled);
        scan.startScan();
        Assert.True(scan.scanProjector.enabled);
        EngineHost.Run(0.5f);
        // At 0.5 s the beam is halfway along its forward leg.
        Assert.InRange(scan.scanTransform.position.z, 0.4f, 0.6f);
        EngineHost.Run(1f);
        // At 1.5 s the beam is halfway again, this time coming back. This shows it sweeps there
        // and back rather than stopping at the end.
        Assert.InRange(scan.scanTransform.position.z, 0.4f, 0.6f);
        EngineHost.Run(0.6f);
        Assert.False(scan.isScanning);
        Assert.False(scan.scanProjector.enabled);
        // After about 2.1 s the single scan is over. The projector is off and onScanDone has fired
        // exactly once.
        Assert.Equal(1, scan.onScanDone.GetComponent<EventSpy>().count);
        NoErrors();
    }
}
