/*
 * Runs the effect and device scripts inside the test host. Most tests build a level with
 * StartLevel, or a bare object, and fill in each script's fields while its object is inactive
 * before switching it on. They then advance time with EngineHost.Run or Step and check transforms,
 * particle and sound states, event spies and health. The helpers at the top build the parts that
 * recur (boxes, particle effects, lasers, bombs, generators with fuse sockets, lightning prefabs)
 * and return the script so tests can reach its fields. The bomb and generator tests save, reload
 * through StartLevel with the same builder, and check what comes back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : HostTest
{


    /// <summary>
    /// The box is placed by world position, whatever its parent's transform is, and the tag
    /// defaults to Untagged.
    /// </summary>
    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string tag = "Untagged")
    {
        GameObject go = Child(name, parent);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        go.tag = tag;
        return go;
    }

    /// <summary>An effect with one particle system that the scripts start and stop.</summary>
    static MakeParticlesEmit Effect(string name, Transform parent)
    {
        // The object is switched on only after PS is assigned, so the effect is first enabled with
        // its particle system already in place.
        GameObject go = Scenes.Child(name, parent, false);
        MakeParticlesEmit effect = go.AddComponent<MakeParticlesEmit>();
        effect.PS = new[] { Add<ParticleSystem>("ps", go.transform) };
        go.SetActive(true);
        return effect;
    }

    /// <summary>
    /// Looks only at the first entry of PS, which is the single system Effect adds.
    /// </summary>
    static bool Playing(MakeParticlesEmit effect) => effect.PS[0].isPlaying;

    // ---- laser -------------------------------------------------------------------------------

    static Laser LaserAt(Transform parent, Vector3 position)
    {
        // Built inactive like Effect. The start point is placed in world space and left unrotated,
        // facing +z. Mirror is the only bounce tag and Device the only energy tag.
        GameObject go = Scenes.Child("laser", parent, false);
        Laser laser = go.AddComponent<Laser>();
        laser.startPoint = Child("start", go.transform).transform;
        laser.startPoint.position = position;
        laser.c_line = Add<Custom_LineRenderer>("beam", go.transform);
        laser.laserStartEffect = Effect("startEffect", go.transform);
        laser.laserEndEffectWeld = Effect("weld", go.transform);
        laser.laserEndEffectEnergy = Effect("energy", go.transform);
        laser.bounceTags = new[] { "Mirror" };
        laser.energyTags = new[] { "Device" };
        go.SetActive(true);
        return laser;
    }

    [Fact]
    public void TheLaserGrowsBouncesOffMirrorsBurnsThePlayerAndFeedsDevices()
    {
        Laser laser = null;
        GameObject mirror = null, device = null;
        StartLevel(root =>
        {
            // The start point at (10, 1, -3) lines up on x = 10 with the mirror near z 0 and the
            // device at z 6.
            laser = LaserAt(root.transform, new Vector3(10f, 1f, -3f));
            // The mirror is 0.1 thick and turned 45° about y. Along x = 10 its near face lies
            // 0.05·√2 ≈ 0.0707 before its centre, at z ≈ −0.0007, which is why bouncePos.z is
            // checked within ±0.01 of 0.
            mirror = Box("mirror", root.transform, new Vector3(10f, 1f, 0.07f), new Vector3(1f, 1f, 0.1f), "Mirror");
            mirror.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
            device = Box("device", root.transform, new Vector3(10f, 1f, 6f), new Vector3(1f, 1f, 0.1f), "Device");
            device.AddComponent<DamageSpy>();
        });
        // Switching on plays the start effect at once, before any frame runs.
        laser.setLaserOn();
        Assert.True(Playing(laser.laserStartEffect));
        // After 0.2 s the beam has one point and a two-point line. After a further 1.5 s it has
        // grown to three points, the middle one on the mirror.
        EngineHost.Run(0.2f);
        Assert.Single(laser.lPoint);
        Assert.Equal(2, laser.c_line.points.Length);
        EngineHost.Run(1.5f);
        Assert.Equal(3, laser.lPoint.Length);
        Assert.InRange(laser.lPoint[1].bouncePos.z, -0.01f, 0.01f);
        // The player is dead and the weld effect plays. The beam mesh holds two vertices per
        // point, so 3 points give 6.
        Assert.True(Player.GetComponent<playerHealth>().isDead);
        Assert.True(Playing(laser.laserEndEffectWeld));
        Assert.Equal(6, laser.c_line.GetComponent<MeshFilter>().mesh.vertices.Length);

        // With the mirror off the beam reaches the Device-tagged target directly: two points, the
        // energy effect instead of the weld, and DamageSpy.on still 0.
        mirror.SetActive(false);
        EngineHost.Run(1f);
        Assert.Equal(2, laser.lPoint.Length);
        Assert.True(Playing(laser.laserEndEffectEnergy));
        Assert.False(Playing(laser.laserEndEffectWeld));
        Assert.Equal(0, device.GetComponent<DamageSpy>().on);

        // After the energy tags are emptied, the mirror is put back for 0.1 s so the beam leaves
        // the device and then meets it again. This time the device counts as a plain hit, raising
        // on to 1 and playing the weld effect.
        laser.energyTags = new string[0];
        mirror.SetActive(true);
        EngineHost.Run(0.1f);
        mirror.SetActive(false);
        EngineHost.Run(1f);
        Assert.Equal(1, device.GetComponent<DamageSpy>().on);
        Assert.True(Playing(laser.laserEndEffectWeld));
        // Blocking the beam again ends that hit, raising off to 1.
        mirror.SetActive(true);
        EngineHost.Run(0.5f);
        Assert.Equal(1, device.GetComponent<DamageSpy>().off);

        // Switching off clears the line's points and stops the start effect without any frame
        // running.
        laser.setLaserOff();
        Assert.Empty(laser.c_line.points);
        Assert.False(Playing(laser.laserStartEffect));
        NoErrors();
    }

    [Fact]
    public void TheLaserCutAimsCutsOnlyWhileTheBeamHitsAndDrawsTheWholeCircle()
    {
        LaserCut cut = null;
        StartLevel(root =>
        {
            // The plate is a 4 × 4 target 5 units along z from the device at (20, 2, 0). Its
            // MeshCollider is the collider the cut switches on and off.
            GameObject plate = Scenes.Child("plate", root.transform, false);
            plate.transform.position = new Vector3(20f, 2f, 5f);
            plate.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.1f);
            cut = plate.AddComponent<LaserCut>();
            cut.raycastNeedCollider = plate.AddComponent<MeshCollider>();
            cut.middle = Child("middle", plate.transform).transform;
            cut.trackingPoint = Child("tracking", cut.middle).transform;
            // Cutting lasts 1 s and draws 20 points, timed by a linear curve from 0 to 1.
            cut.cutTime = 1f;
            cut.pointCount = 20;
            cut.positionByTimeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            cut.line2D = Add<LineRenderer2D>("line", plate.transform);
            cut.line2D.gameObject.AddComponent<MeshRenderer>();
            cut.OnLaserDone = new[] { Spy("onDone", root.transform).transform };
            // The device turns on rootY and then rootX, which carry the muzzle 0.2 ahead. The
            // laser's own start point is replaced by that muzzle.
            cut.parentLaserDeviceModelRot = Child("device", root.transform).transform;
            cut.parentLaserDeviceModelRot.position = new Vector3(20f, 2f, 0f);
            cut.rootY = Child("rootY", cut.parentLaserDeviceModelRot).transform;
            cut.rootX = Child("rootX", cut.rootY).transform;
            cut.startPointLaser = Child("muzzle", cut.rootX).transform;
            cut.startPointLaser.localPosition = new Vector3(0f, 0f, 0.2f);
            cut.laser = LaserAt(root.transform, Vector3.zero);
            cut.laser.startPoint = cut.startPointLaser;
            cut.laser.speed = 50f;
            plate.SetActive(true);
        });
        // Preparing turns rootY by between 1° and 20° within 0.5 s without casting the beam.
        cut.prepareLaser();
        EngineHost.Run(0.5f);
        Assert.True(cut.rootY.localEulerAngles.y > 1f && cut.rootY.localEulerAngles.y < 20f);
        Assert.False(cut.laser.isRaycasting);

        // Starting the cut turns on both the beam's casting and the plate's MeshCollider.
        cut.startLaserCut();
        Assert.True(cut.laser.isRaycasting);
        Assert.True(cut.raycastNeedCollider.enabled);
        EngineHost.Run(0.3f);
        int drawn = cut.line2D.points.Length;
        Assert.True(drawn > 1);
        // While paused the beam is off and the number of drawn points stays the same over 0.5 s.
        cut.pauseLaserCut();
        Assert.False(cut.laser.isRaycasting);
        EngineHost.Run(0.5f);
        Assert.Equal(drawn, cut.line2D.points.Length);
        // The 0.3 s cut before the pause plus 1.2 s after it exceed the 1 s cutTime, and the cut
        // ends. OnLaserDone fires once and the line closes into a circle of pointCount + 1 = 21
        // points with 42 mesh vertices. The beam and the collider are then off.
        cut.resumeLaserCut();
        Assert.True(cut.laser.isRaycasting);
        EngineHost.Run(1.2f);
        Assert.Equal(1, cut.OnLaserDone[0].GetComponent<EventSpy>().count);
        Assert.True(cut.line2D.isCircle);
        Assert.Equal(21, cut.line2D.points.Length);
        Assert.Equal(42, cut.line2D.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.False(cut.laser.isRaycasting);
        Assert.False(cut.raycastNeedCollider.enabled);
        NoErrors();
    }

    // ---- bomb and generator --------------------------------------------------------------------

    static BombScript Bomb(Transform parent)
    {
        // Built inactive with detonation 5 s away. The explosion spies sit on the parent, so they
        // outlive the bomb's own body.
        BombScript bomb = Scenes.Child("bomb", parent, false).AddComponent<BombScript>();
        bomb.timeToDetonation = 5;
        bomb.soundArmedStart = Sound("armed", bomb.transform);
        bomb.soundArmedLoop = Sound("loop", bomb.transform);
        bomb.soundBombTime = Sound("tick", bomb.transform);
        bomb.OnExplosionStart = Spy("boom", parent).transform;
        bomb.OnExplosionDone = Spy("after", parent).transform;
        bomb.TBombRoot = Child("body", bomb.transform).transform;
        EngineHost.Fill(bomb);
        bomb.gameObject.SetActive(true);
        return bomb;
    }

    [Fact]
    public void TheBombCountsDownPausesAndExplodesAndStaysExplodedOnLoad()
    {
        BombScript bomb = null;
        StartLevel(root => bomb = Bomb(root.transform));
        // Triggering before setReadyToUse does nothing, and the armed sound keeps status None.
        bomb.btnTrigger();
        Assert.Equal(TimeStatus.None, bomb.soundArmedStart.currStatus);
        // Once ready, the display shows the full 5 s, and the next trigger arms the bomb.
        bomb.setReadyToUse(1);
        Assert.Equal("00:05", bomb.textTimeToExplosion.text);
        bomb.btnTrigger();
        Assert.Equal(TimeStatus.Start, bomb.soundArmedStart.currStatus);
        // After 2.1 s, 2.9 s remain and the display reads 00:03, so a part second counts as a
        // whole one.
        EngineHost.Run(2.1f);
        Assert.Equal("00:03", bomb.textTimeToExplosion.text);
        // The second trigger pauses the countdown. Three seconds later, and again right after the
        // third trigger resumes it, the display still reads 00:03.
        bomb.btnTrigger();
        EngineHost.Run(3f);
        Assert.Equal("00:03", bomb.textTimeToExplosion.text);
        bomb.btnTrigger();
        Assert.Equal("00:03", bomb.textTimeToExplosion.text);
        // The 2.9 s left run out within 3.1 s. Both explosion spies fire once and the body is
        // hidden.
        EngineHost.Run(3.1f);
        Assert.Equal(1, bomb.OnExplosionStart.GetComponent<EventSpy>().count);
        Assert.Equal(1, bomb.OnExplosionDone.GetComponent<EventSpy>().count);
        Assert.False(bomb.TBombRoot.gameObject.activeSelf);

        // Saving at point1 and setting both continue flags makes the next StartLevel load that
        // save. The rebuilt bomb comes up with its body hidden, and its new OnExplosionDone spy
        // has fired once during the load.
        bomb.fcSaveGame("point1");
        PlayerPrefs.SetInt("continuePlayData", 1);
        PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint", 1);
        StartLevel(root => bomb = Bomb(root.transform));
        Assert.False(bomb.TBombRoot.gameObject.activeSelf);
        Assert.Equal(1, bomb.OnExplosionDone.GetComponent<EventSpy>().count);
        NoErrors();
    }

    static GeneratorSmall Generator(Transform parent, string name, float x, bool fuseOnStart)
    {
        // The fuse socket stands before its generator in the level, so it loads first.
        useObject slot = Scenes.Child(name + "FuseSlot", parent, false).AddComponent<useObject>();
        // The generator sits x along its parent and, like its socket, stays inactive until filled.
        GeneratorSmall g = Scenes.Child(name, parent, false).AddComponent<GeneratorSmall>();
        g.transform.localPosition = new Vector3(x, 0f, 0f);
        g.isFusePluggedOnStart = fuseOnStart;
        slot.saveRoot = g.transform;
        slot.destinationPoint = Child("socket", slot.transform).transform;
        if (fuseOnStart)
        {
            // The plugged fuse starts as a plain child of the parent, 1 unit ahead of the
            // generator. The test later expects it under the socket's destinationPoint.
            slot.inventoryObject = Child("fuse", parent).transform;
            slot.inventoryObject.localPosition = new Vector3(x, 0f, 1f);
            EngineHost.Fill(slot.inventoryObject.gameObject.AddComponent<objectToPick>());
            // The socket takes either of two fuses; the one plugged at start is the second.
            slot.objectFromInventoryForPlace = new[] { Child("otherFuse", parent).transform, slot.inventoryObject };
        }
        else
        {
            // A socket the player puts the fuse on, as any item is placed on its spot.
            slot.transform.localPosition = new Vector3(x, 1.99f, 1.5f);
            slot.destinationPlaceIsInteractive = 1;
            // The fuse to place is a separate item the player must pick up. The button below
            // carries a Button whose click calls fcPutObject, and a 0.2 box collider to aim at.
            slot.objectFromInventoryForPlace = new[] { PlayerTests.Item(parent, "fuse", x).transform };
            slot.button = Child("button", slot.transform);
            slot.button.AddComponent<Button>().onClick.AddListener(slot.fcPutObject);
            slot.button.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        }
        // However the fuse arrives, the socket's onObjectOnPlace object runs setFusePlugged on
        // this generator.
        executeFunctions plug = Add<executeFunctions>("onFuseOnPlace", g.transform);
        plug.functions.AddListener(g.setFusePlugged);
        slot.onObjectOnPlace = plug.gameObject;
        EngineHost.Fill(slot);
        slot.gameObject.SetActive(true);
        g.fuseOnPlace = slot.transform;
        g.soundsStart = Sound("start", g.transform);
        g.soundsLoop = Sound("loop", g.transform);
        g.soundsEnd = Sound("end", g.transform);
        g.OnGeneratorOn = Spy(name + "On", parent).transform;
        g.OnGeneratorOff = Spy(name + "Off", parent).transform;
        // The lever reacts only to colliders tagged Player and switches this generator.
        OnCollisionBtn lever = Add<OnCollisionBtn>("lever", g.transform);
        lever.generator = g;
        lever.reactTags = new[] { "Player" };
        EngineHost.Fill(g);
        g.gameObject.SetActive(true);
        return g;
    }

    [Fact]
    public void TheGeneratorRunsOnlyWithItsFuseTogglesByButtonOrTriggerAndIsSaved()
    {
        GeneratorSmall g = null, spare = null;
        // The same builder is passed to StartLevel again after saving, so the reload rebuilds both
        // generators and reassigns both variables.
        Action<GameObject> build = root => { g = Generator(root.transform, "main", 0f, true); spare = Generator(root.transform, "spare", 4f, false); };
        PlayerTests.StartStanding(build);
        // At load the main fuse already hangs under destinationPoint, at its position, with
        // objectOnPlace 1, and the main on/off button canvas shows.
        useObject slot = g.fuseOnPlace.GetComponent<useObject>();
        Assert.Same(slot.destinationPoint, slot.inventoryObject.parent);
        Near(slot.destinationPoint.position, slot.inventoryObject.position);
        Assert.Equal(1, slot.inventoryObject.GetComponent<objectToPick>().objectOnPlace);
        Assert.True(g.btnCanvasOnOff.activeSelf);
        // Without its fuse the spare's button canvas is hidden, and btnGeneratorOnOff leaves the
        // spare off.
        Assert.False(spare.btnCanvasOnOff.activeSelf);
        spare.btnGeneratorOnOff();
        Assert.Equal(0, spare.generatorON);
        useObject socket = spare.fuseOnPlace.GetComponent<useObject>();
        objectToPick fuse = socket.objectFromInventoryForPlace[0].GetComponent<objectToPick>();
        // The player aims at the fuse and picks it up, stands in the socket's trigger, aims at the
        // socket button and presses Use. One step later the fuse hangs under the socket and the
        // spare can be switched on.
        PlayerTests.Aim(fuse.button.transform.position);
        PlayerTests.PickUp(fuse);
        PlayerTests.Enter(socket.gameObject, Player.GetComponent<Collider>());
        PlayerTests.Aim(socket.button.transform.position);
        Input.Press("Use");
        EngineHost.Step();
        Assert.Same(socket.destinationPoint, fuse.transform.parent);
        Assert.True(spare.btnCanvasOnOff.activeSelf);
        spare.btnGeneratorOnOff();
        Assert.Equal(1, spare.generatorON);

        // Switching on fires OnGeneratorOn once and starts the loop sound.
        g.btnGeneratorOnOff();
        Assert.Equal(1, g.generatorON);
        Assert.Equal(1, g.OnGeneratorOn.GetComponent<EventSpy>().count);
        Assert.Equal(TimeStatus.Start, g.soundsLoop.currStatus);
        GameObject lever = g.transform.Find("lever").gameObject;
        // The lever ignores a plain crate's collider but switches the generator off when the
        // player enters, which fires OnGeneratorOff and ends the loop sound.
        lever.SendMessage("OnTriggerEnter", new GameObject("crate").AddComponent<BoxCollider>());
        Assert.Equal(1, g.generatorON);
        lever.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        Assert.Equal(0, g.generatorON);
        Assert.Equal(1, g.OnGeneratorOff.GetComponent<EventSpy>().count);
        Assert.Equal(TimeStatus.End, g.soundsLoop.currStatus);
        // The main generator is switched back on before the player crosses save point point1.
        g.btnGeneratorOnOff();
        GameObject.Find("sceneRoot/saveSystem/point1").SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());

        // After the reload both generators run. The main one fires OnGeneratorOn once on load. Its
        // socket holds the fuse named fuse, not otherFuse, the first candidate in
        // objectFromInventoryForPlace.
        StartLevel(build);
        Assert.Equal(1, g.generatorON);
        Assert.Equal(1, g.OnGeneratorOn.GetComponent<EventSpy>().count);
        Assert.Equal("fuse", g.fuseOnPlace.GetComponent<useObject>().inventoryObject.name);
        Assert.Equal(1, g.fuseOnPlace.GetComponent<useObject>().inventoryObject.GetComponent<objectToPick>().objectOnPlace);
        Assert.Equal(1, spare.generatorON);
        Assert.True(spare.btnCanvasOnOff.activeSelf);
        NoErrors();
    }

    // ---- decompression -----------------------------------------------------------------------

    [Fact]
    public void DecompressionBendsItsStreamPushesBodiesAndShakesThePlayersCamera()
    {
        Decompression d = null;
        ParticleSystem stream = null;
        StartLevel(root =>
        {
            GameObject go = Scenes.Child("decompression", root.transform, false);
            // Relative to holder, radius is 0.5 along x, so the bend points lie at x 0.5, 1.5 and
            // 0.5 for z 0, 4 and 8.
            go.transform.position = new Vector3(0f, 1f, 0f);
            Transform radius = Child("radius", Child("holder", go.transform).transform).transform;
            radius.localPosition = new Vector3(0.5f, 0f, 0f);
            GameObject area = Child("stream", go.transform);
            area.AddComponent<BoxCollider>().isTrigger = true;
            area.AddComponent<TriggerColliderChild>().reactTags = new[] { "Player", "rigidBodyObject" };
            // The stream trigger's child reacts to the player and to rigidBodyObject bodies, while
            // TriggedObjects sits on the decompression object itself.
            go.AddComponent<TriggedObjects>();
            d = go.AddComponent<Decompression>();
            d.tCollider = area.transform;
            d.pointsR = new[] { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 4f), new Vector3(0f, 0f, 8f) }.Select((p, i) =>
            {
                Transform t = Child("p" + i, radius).transform;
                t.localPosition = p;
                return t;
            }).ToArray();
            stream = Add<ParticleSystem>("air", go.transform);
            // This stream's particles are driven by a fixed velocity of 10 along z.
            d.effects = new[] { new Decompression.ParticleClass { shuriken = stream, manualVelocity = true, velocity = new Vector3(0f, 0f, 10f) } };
            d.d_audio = Sound("hiss", go.transform);
            d.fcSetMaxForce(20f);
            go.SetActive(true);
        });
        // emitLoop simulates the stream once and plays it.
        d.emitLoop();
        Assert.Equal(1, stream.simulateCount);
        Assert.True(stream.isPlaying);
        // One particle with a 5 s lifetime is placed at x 0.5, on the first bend point.
        stream.startLifetime = 5f;
        stream.Emit(1);
        var start = new ParticleSystem.Particle[1];
        stream.GetParticles(start);
        start[0].position = new Vector3(0.5f, 0f, 0f);
        stream.SetParticles(start, 1);
        // In 0.3 s at 10 per second the particle moves about 3 along z. Between the first two bend
        // points (x 0.5 at z 0, x 1.5 at z 4), z 3 falls at x 1.25, inside the asserted 1.1 to
        // 1.4.
        EngineHost.Run(0.3f);
        var particles = new ParticleSystem.Particle[1];
        stream.GetParticles(particles);
        Assert.InRange(particles[0].position.z, 2.9f, 3.1f);
        Assert.InRange(particles[0].position.x, 1.1f, 1.4f);

        // A gravity-free crate tagged rigidBodyObject and the player both enter the stream, and
        // the hiss starts.
        Rigidbody crate = Add<Rigidbody>("crate", Root.transform);
        crate.useGravity = false;
        crate.tag = "rigidBodyObject";
        crate.gameObject.AddComponent<BoxCollider>();
        GameObject area = d.tCollider.gameObject;
        area.SendMessage("OnTriggerEnter", crate.GetComponent<Collider>());
        area.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        Assert.Equal(TimeStatus.Start, d.d_audio.currStatus);
        // Camera.main's local position is kept to check both the shake and the return to rest.
        Transform cam = Camera.main.transform;
        Vector3 rest = cam.localPosition;
        // In 0.2 s the stream pushes the crate past 2 along z and shakes the camera with an
        // impulse between 0.45 and 0.5.
        EngineHost.Run(0.2f);
        Assert.True(crate.velocity.z > 2f);
        Assert.NotEqual(rest, cam.localPosition);
        Assert.InRange(cam.GetComponent<CameraShake>().impulse, 0.45f, 0.5f);
        // A body destroyed inside sends no exit; the stream goes on without it.
        UnityEngine.Object.Destroy(crate.gameObject);
        EngineHost.Run(0.1f);

        // After the player leaves and stopEmit runs, the hiss ends and the remaining particle has
        // at most 0.2 s of life left. Two seconds later the trigger's box is off and the camera is
        // back at rest.
        area.SendMessage("OnTriggerExit", Player.GetComponent<Collider>());
        Player.GetComponent<Rigidbody>().isKinematic = true;
        d.stopEmit();
        Assert.Equal(TimeStatus.End, d.d_audio.currStatus);
        stream.GetParticles(particles);
        Assert.True(particles[0].lifetime <= 0.2f);
        EngineHost.Run(2f);
        Assert.False(area.GetComponent<BoxCollider>().enabled);
        Near(rest, cam.localPosition);
        NoErrors();
    }

    // ---- lightning ---------------------------------------------------------------------------

    static Transform BoltPrefab(string name, bool pooled)
    {
        GameObject bolt = EngineHost.Prefab(name);
        LightningSv2 l = bolt.AddComponent<LightningSv2>();
        l.line = Add<LineRenderer>("line", bolt.transform);
        l.endPoint = Child("end", bolt.transform).transform;
        // A pooled bolt is deactivated when it ends, an unpooled one is destroyed, and neither
        // loops.
        l.destroyOnEnd = !pooled;
        l.deactivateOnEnd = pooled;
        l.isLooped = false;
        return bolt.transform;
    }

    static ElectricPrefabs Prefabs(Transform parent)
    {
        // One light prefab fills both light fields and one burst fills both burst fields. The only
        // prefab type holds three pooled medium bolts and one unpooled moving bolt.
        ElectricPrefabs e = Add<ElectricPrefabs>("prefabs", parent);
        GameObject light = EngineHost.Prefab("boltLight");
        light.AddComponent<Light>();
        light.AddComponent<FireLight>();
        e.LightningLight = e.LightningLightMaxIntensity = light.transform;
        GameObject burst = EngineHost.Prefab("burst");
        Add<ParticleSystem>("sparks", burst.transform);
        e.electricBurst = e.electricBurstSmall = burst.transform;
        GameObject audio = EngineHost.Prefab("thunder");
        audio.AddComponent<AudioSource>();
        e.lightningAudioNormal = audio.transform;
        e.electricPrefabs = new[] { new ElectricPrefabs.PrefabTypes
        {
            prefabsMedium = new[] { BoltPrefab("boltA", true), BoltPrefab("boltB", true), BoltPrefab("boltC", true) },
            prefabsMoving = new[] { BoltPrefab("moving", false) },
        } };
        return e;
    }

    static SecondaryLightning Secondary(Transform parent)
    {
        SecondaryLightning s = Add<SecondaryLightning>("secondary", parent);
        // The secondary bolt's arc runs between a and b, 4 apart along z, with tip as thePoint.
        LerpPoint p = Add<LerpPoint>("arc", s.transform);
        p.pointA = Child("a", p.transform).transform;
        p.pointB = Child("b", p.transform).transform;
        p.pointB.localPosition = new Vector3(0f, 0f, 4f);
        p.thePoint = Child("tip", p.transform).transform;
        return s;
    }

    [Fact]
    public void LightningStrikesItsTargetFromThePoolAddsSecondaryBoltsAndFades()
    {
        LightningManager manager = null, bare = null;
        StartLevel(root =>
        {
            GameObject holder = Child("electric", root.transform);
            Prefabs(holder.transform);
            // bare has creatMainLightning off, so only its secondary bolt can fire.
            GameObject only = Scenes.Child("secondaryOnly", holder.transform, false);
            bare = only.AddComponent<LightningManager>();
            Set(bare, "creatMainLightning", false);
            Set(bare, "spawnPoint", Child("spawn", only.transform).transform);
            Set(bare, "secondLightning", Secondary(only.transform));
            only.SetActive(true);
            GameObject go = Scenes.Child("manager", holder.transform, false);
            manager = go.AddComponent<LightningManager>();
            // The main manager stands at (0, 1, 6) and strikes the player.
            Set(manager, "l_typeMain", LightningType.Strike);
            Set(manager, "spawnPoint", Child("spawn", go.transform).transform);
            Set(manager, "target", root.transform.Find("playerMain/Player"));
            Set(manager, "secondLightning", Secondary(go.transform));
            go.transform.position = new Vector3(0f, 1f, 6f);
            go.SetActive(true);
        });
        // Activation fills a pool of five bolts under the manager. All are inactive, so they are
        // found only because includeInactive is true.
        LightningSv2[] pool = manager.GetComponentsInChildren<LightningSv2>(true);
        Assert.Equal(5, pool.Length);
        Assert.All(pool, b => Assert.False(b.gameObject.activeSelf));

        // One strike plays the single thunder AudioSource, kills the player, pushes the player's
        // body toward −z and activates two bolts. The secondary arc also gets a start time.
        manager.emitOneTime();
        Assert.True(manager.GetComponentsInChildren<AudioSource>().Single().isPlaying);
        Assert.True(Player.GetComponent<playerHealth>().isDead);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < 0f);
        LightningSv2[] live = manager.GetComponentsInChildren<LightningSv2>();
        Assert.Equal(2, live.Length);
        LerpPoint arc = manager.GetComponentInChildren<LerpPoint>();
        Assert.NotEqual(-1f, arc.startTime);
        // One step later, the main bolt (the one ending at the player) has a two-point line and
        // all its particles play.
        EngineHost.Step();
        LightningSv2 main = live.First(b => b.endPoint.position == Player.transform.position);
        Assert.Equal(2, main.line.positions.Length);
        Assert.True(main.particles.All(p => p.isPlaying));
        // Within 0.4 s no bolt under the manager is active, and the arc's startTime is back to −1.
        EngineHost.Run(0.4f);
        Assert.Empty(manager.GetComponentsInChildren<LightningSv2>());
        Assert.Equal(-1f, arc.startTime);

        // Without main bolts a strike plays its secondary bolt alone.
        bare.emitOneTime();
        Assert.Single(bare.GetComponentsInChildren<LightningSv2>());

        // A looped bolt that is neither destroyed nor deactivated starts again after its delay.
        LightningSv2 looped = BoltPrefab("looped", false).GetComponent<LightningSv2>();
        // deactivateOnEnd is already false from BoltPrefab, and clearing destroyOnEnd keeps the
        // bolt too. After 0.4 s its animation time has passed lifeTime, and 0.2 s later (the fixed
        // delay) it has restarted below it.
        looped.destroyOnEnd = false;
        looped.isLooped = true;
        looped.minDelayTime = looped.maxDelayTime = 0.2f;
        looped.StartLightning();
        EngineHost.Run(0.4f);
        Assert.True(looped.animationTime > looped.lifeTime);
        EngineHost.Run(0.2f);
        Assert.True(looped.animationTime < looped.lifeTime);
        NoErrors();
    }

    [Fact]
    public void TriggerAndRandomDischargesSendBoltsAtWhatEntersAndAcrossTheirBox()
    {
        ElectricTriggerDischarge discharge = null;
        RandomLightningDischarge random = null;
        StartLevel(root =>
        {
            GameObject holder = Child("electric", root.transform);
            ElectricPrefabs e = Prefabs(holder.transform);
            GameObject go = Scenes.Child("discharge", holder.transform, false);
            GameObject zone = Child("zone", go.transform);
            zone.AddComponent<TriggerColliderParent>();
            // Only the player sets off the zone, through the area child and the zone's
            // TriggerColliderParent.
            Child("area", zone.transform).AddComponent<TriggerColliderChild>().reactTags = new[] { "Player" };
            discharge = go.AddComponent<ElectricTriggerDischarge>();
            discharge.spawnPoint = Child("spawn", go.transform).transform;
            Set(discharge, "secondLightning", Secondary(go.transform));
            go.SetActive(true);
            random = Scenes.Child("random", holder.transform, false).AddComponent<RandomLightningDischarge>();
            random.ePrefabs = e;
            // The box is 2 on each side, centred 0.5 along x from the object at (5, 5, 5), so its
            // centre is at (5.5, 5, 5). The object is unrotated and unscaled, so adding center to
            // position gives that centre.
            random.b_collider = random.gameObject.AddComponent<BoxCollider>();
            random.b_collider.isTrigger = true;
            random.b_collider.size = new Vector3(2f, 2f, 2f);
            random.b_collider.center = new Vector3(0.5f, 0f, 0f);
            random.transform.position = new Vector3(5f, 5f, 5f);
            random.gameObject.SetActive(true);
        });
        // The player entering fires one of the three medium bolt clones, kills the player and
        // gives that bolt a near light.
        discharge.transform.Find("zone/area").SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        LightningSv2 bolt = UnityEngine.Object.FindObjectsOfType<LightningSv2>().First(b => b.name == "boltA(Clone)" || b.name == "boltB(Clone)" || b.name == "boltC(Clone)");
        Assert.True(Player.GetComponent<playerHealth>().isDead);
        Assert.NotNull(bolt.m_lightNear);

        // creatLightning spawns the moving bolt, whose end mirrors its start through the box
        // centre (end = 2·centre − start). A start at (4.5, 4, 6) would end at (6.5, 6, 4). Being
        // unpooled, the bolt is gone within 0.5 s.
        random.creatLightning();
        LightningSv2 arc = UnityEngine.Object.FindObjectsOfType<LightningSv2>().Single(b => b.name == "moving(Clone)");
        Near((random.transform.position + random.b_collider.center) * 2f - arc.transform.position, arc.endPoint.position);
        EngineHost.Run(0.5f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LightningSv2>().Where(b => b.name == "moving(Clone)"));
        NoErrors();
    }

    [Fact]
    public void ElectricLinesFollowTheirEndsAndStrikesFlashInCycles()
    {
        Scenes.AddLocalization();
        // Built without StartLevel. The wire is switched off before its components are added, so
        // they first run with their fields set.
        GameObject go = new GameObject("wire");
        go.SetActive(false);
        ElectricLine line = go.AddComponent<ElectricLine>();
        line.line = Add<LineRenderer>("line", go.transform);
        line.lineGlow = Add<LineRenderer>("glow", go.transform);
        line.lineGlow.SetVertexCount(2);
        line.endPoint = Child("end", go.transform).transform;
        line.endPoint.localPosition = new Vector3(0f, 0f, 3f);
        line.glowTextures = new[] { new Texture2D(2, 2) };
        LightningStrike strike = go.AddComponent<LightningStrike>();
        strike.line = Add<LineRenderer>("strike", go.transform);
        strike.endPoint = Child("strikeEnd", strike.line.transform).transform;
        strike.endPoint.position = new Vector3(0f, 2f, 0f);
        go.SetActive(true);
        // After one step the line has 7 positions, the last at the end point 3 along z.
        EngineHost.Step();
        Assert.Equal(7, line.line.positions.Length);
        Near(new Vector3(0f, 0f, 3f), line.line.positions[6]);
        // After 0.1 s the strike's second position lies 2 from the origin, the distance to its end
        // at (0, 2, 0), and its start colour is nearly opaque. A further 0.3 s later it has faded
        // to alpha 0.
        EngineHost.Run(0.1f);
        Assert.Equal(2f, strike.line.positions[1].magnitude, 3);
        Assert.True(strike.line.startColor.a > 0.9f);
        EngineHost.Run(0.3f);
        Assert.Equal(0f, strike.line.startColor.a);
        NoErrors();
    }

    // ---- power slope and effect sequencing ---------------------------------------------------

    [Fact]
    public void APowerSlopeFlickersWhileUnstableAndSettlesWhenStable()
    {
        Scenes.AddLocalization();
        // The slope stands alone, with no parent and no level.
        PowerSlope slope = Scenes.Child("slope", null, false).AddComponent<PowerSlope>();
        MeshRenderer panel = Add<MeshRenderer>("panel", slope.transform);
        // Reading panel.material here gives the panel its own material in the stub. The tint set
        // on it is the value setPowerStabile must restore.
        panel.material.SetColor("_TintColor", new Color(1f, 0.5f, 0.2f, 1f));
        // The entry asks for sorting order 3 and fades toward a zero minColor.
        slope.matAll = new[] { new PowerSlope.matProperty { oRenderer = panel, colorType = "_TintColor", orderInLayer = 3, minColor = new Vector4() } };
        slope.mRenderer = new Renderer[] { panel };
        slope.mRendererType = new[] { "_MainTex" };
        slope.reflections = new[] { Add<ReflectionProbe>("probe", slope.transform) };
        slope.damageArea = Effect("sparks", slope.transform);
        slope.powerSlopeEffects = Effect("glow", slope.transform);
        slope.gameObject.SetActive(true);
        // Half a second of instability sets the sorting order, plays both effects, dims the probe
        // to between 0.5 and 1, lowers the tint's alpha and gives _MainTex a positive y offset.
        EngineHost.Run(0.5f);
        Assert.Equal(3, panel.sortingOrder);
        Assert.True(Playing(slope.damageArea));
        Assert.True(Playing(slope.powerSlopeEffects));
        Assert.InRange(slope.reflections[0].intensity, 0.5f, 1f);
        Assert.True(panel.material.GetColor("_TintColor").a < 1f);
        Assert.True(panel.material.GetTextureOffset("_MainTex").y > 0f);
        // setPowerStabile restores the exact tint, sets the probe back to 1 and stops the damage
        // effect.
        slope.setPowerStabile();
        Assert.Equal(new Color(1f, 0.5f, 0.2f, 1f), panel.material.GetColor("_TintColor"));
        Assert.Equal(1f, slope.reflections[0].intensity);
        Assert.False(Playing(slope.damageArea));
        NoErrors();
    }

    [Fact]
    public void SequencedEffectsStartInTurnAndEachEffectScriptActsOnItsMessage()
    {
        Scenes.AddLocalization();
        GameObject holder = new GameObject("effects");
        // Every script below is built inactive under one plain holder, without a level.
        SequentiallyEmitting seq = Scenes.Child("sequence", holder.transform, false).AddComponent<SequentiallyEmitting>();
        MakeParticlesEmit looped = Effect("looped", holder.transform);
        MakeParticlesRandom random = Scenes.Child("random", holder.transform, false).AddComponent<MakeParticlesRandom>();
        ParticleSystem randomPs = Add<ParticleSystem>("ps", random.transform);
        // The random effect does not emit when enabled, so only the sequence can start it.
        random.emitOnStart = false;
        random.m_light = Add<Light>("light", random.transform).gameObject.AddComponent<FireLight>();
        random.gameObject.SetActive(true);
        // Each effect waits 0.5 s, and the looped one comes first.
        seq.effects = new[]
        {
            new SequentiallyEmitting.EffectProperties { effect = looped.transform, isLooped = true, waitTime = 0.5f },
            new SequentiallyEmitting.EffectProperties { effect = random.transform, waitTime = 0.5f },
        };
        seq.gameObject.SetActive(true);
        EngineHost.Step();

        seq.fcExucuteFunctions();
        // At 0.6 s only the first effect plays, and by 1.1 s the second plays too, which fits each
        // one waiting its own 0.5 s in turn. The light's status moves from Start to Middle over
        // the next 1.1 s, and the light stays enabled.
        EngineHost.Run(0.6f);
        Assert.True(Playing(looped));
        Assert.False(randomPs.isPlaying);
        EngineHost.Run(0.5f);
        Assert.True(randomPs.isPlaying);
        Assert.Equal(TimeStatus.Start, random.m_light.currStatus);
        EngineHost.Run(1.1f);
        Assert.Equal(TimeStatus.Middle, random.m_light.currStatus);
        Assert.True(random.m_light.GetComponent<Light>().enabled);

        // Setting currStatus to End before calling again cancels the sequence. The looped effect
        // stops within 0.6 s and isCanceled becomes 1.
        seq.currStatus = TimeStatus.End;
        seq.fcExucuteFunctions();
        EngineHost.Run(0.6f);
        Assert.False(Playing(looped));
        Assert.Equal(1, seq.isCanceled);

        EmitParticles delayed = Scenes.Child("delayed", holder.transform, false).AddComponent<EmitParticles>();
        delayed.someParticles = new[] { Add<ParticleSystem>("ps", delayed.transform) };
        delayed.gameObject.SetActive(true);
        // With a 0.2 s delay nothing plays at once, and the system plays by 0.3 s.
        delayed.emitParticles(0.2f);
        Assert.False(delayed.someParticles[0].isPlaying);
        EngineHost.Run(0.3f);
        Assert.True(delayed.someParticles[0].isPlaying);

        LongBursts bursts = Scenes.Child("bursts", holder.transform, false).AddComponent<LongBursts>();
        bursts.ps = Add<ParticleSystem>("ps", bursts.transform);
        // Bursts of 0.3 s on a 1 s system: the system plays at 0.1 s, has stopped by 0.5 s and
        // plays again by 1.1 s.
        bursts.ps.duration = 1f;
        bursts.burstTimeMin = bursts.burstTimeMax = 0.3f;
        bursts.gameObject.SetActive(true);
        EngineHost.Run(0.1f);
        Assert.True(bursts.ps.isPlaying);
        EngineHost.Run(0.4f);
        Assert.False(bursts.ps.isPlaying);
        EngineHost.Run(0.6f);
        Assert.True(bursts.ps.isPlaying);

        SparkSpawn spawner = Scenes.Child("spawner", holder.transform, false).AddComponent<SparkSpawn>();
        // The spark template is an inactive child. One step after activation a second system, the
        // spawned copy, appears. By 0.6 s, past the 0.3 s burst and the 0.2 s lifetime, only the
        // template is left.
        spawner.ps = Scenes.Child("spark", spawner.transform, false).AddComponent<ParticleSystem>();
        spawner.ps.startLifetime = 0.2f;
        spawner.spawnPos = spawner.transform;
        spawner.burstTimeMin = spawner.burstTimeMax = 0.3f;
        spawner.delayMin = spawner.delayMax = 1f;
        spawner.gameObject.SetActive(true);
        EngineHost.Step();
        Assert.Equal(2, spawner.GetComponentsInChildren<ParticleSystem>(true).Length);
        EngineHost.Run(0.6f);
        Assert.Single(spawner.GetComponentsInChildren<ParticleSystem>(true));

        // The flame particle is placed at (1, 0, 2) before the script is enabled.
        FireMovement fire = Scenes.Child("fire", holder.transform, false).AddComponent<FireMovement>();
        fire.effects = new[] { Add<ParticleSystem>("flames", fire.transform) };
        fire.effects[0].Emit(1);
        var flame = new ParticleSystem.Particle[1];
        fire.effects[0].GetParticles(flame);
        flame[0].position = new Vector3(1f, 0f, 2f);
        fire.effects[0].SetParticles(flame, 1);
        fire.gameObject.SetActive(true);
        // The first step runs with Time.timeScale at 0. Over the 0.5 s that follow, the flame is
        // drawn to within 0.1 of x 0 while z stays at 2.
        Time.timeScale = 0f;
        EngineHost.Step();
        Time.timeScale = 1f;
        EngineHost.Run(0.5f);
        fire.effects[0].GetParticles(flame);
        Assert.InRange(flame[0].position.x, 0f, 0.1f);
        Assert.Equal(2f, flame[0].position.z, 3);
        NoErrors();
    }

    [Fact]
    public void AnExpandingBlastPushesBodiesInItsTriggerAndHurtsThePlayer()
    {
        ParticlesColliderController blast = null;
        StartLevel(root =>
        {
            GameObject go = Scenes.Child("blast", root.transform, false);
            GameObject area = Child("area", go.transform);
            area.AddComponent<SphereCollider>().isTrigger = true;
            area.AddComponent<TriggerColliderChild>().reactTags = new[] { "Player", "rigidBodyObject" };
            go.AddComponent<TriggedObjects>();
            blast = go.AddComponent<ParticlesColliderController>();
            blast.tCollider = area.transform;
            // The blast runs from pointA at z 1 to pointB at z 3, both at height 1. applyDamage is
            // set so that the player is hurt.
            blast.pointA = Child("a", go.transform).transform;
            blast.pointA.position = new Vector3(0f, 1f, 1f);
            blast.pointB = Child("b", go.transform).transform;
            blast.pointB.position = new Vector3(0f, 1f, 3f);
            Set(blast, "applyDamage", true);
            go.SetActive(true);
        });
        // Starting the animation enables the sphere trigger.
        blast.startAnimation();
        Assert.True(blast.tCollider.GetComponent<SphereCollider>().enabled);
        // A body destroyed inside sends no exit and stops no push.
        Rigidbody crate = Add<Rigidbody>("crate", Root.transform);
        crate.tag = "rigidBodyObject";
        blast.tCollider.SendMessage("OnTriggerEnter", crate.gameObject.AddComponent<BoxCollider>());
        UnityEngine.Object.Destroy(crate.gameObject);
        // After the player enters, one step pushes the player toward −z and takes health below
        // 100.
        blast.tCollider.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        EngineHost.Step();
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < 0f);
        Assert.True(Player.GetComponent<playerHealth>().health < 100f);
        // By 1.1 s the trigger is switched off again.
        EngineHost.Run(1.1f);
        Assert.False(blast.tCollider.GetComponent<SphereCollider>().enabled);
        Assert.Equal(51f, blast.tCollider.position.y, 3);
        NoErrors();
    }
}
