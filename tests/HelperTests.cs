/*
 * Drives small gameplay helper components through the test host and checks what they do over
 * simulated time. Each test builds objects inside StartLevel or under Root, wires their public
 * fields by hand, then advances time with EngineHost.Step or EngineHost.Run and asserts on labels,
 * flags, transforms and sounds. Objects made with Scenes.Child are switched on with
 * SetActive(true) only after their fields are filled, so whatever runs on activation already sees
 * them wired. Triggers and collisions come from SendMessage with chosen colliders, not from the
 * physics step, so each contact is exact and repeatable. Most tests end with NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Uses Load, StartLevel, Add, Child, Set, Near, NoErrors, Player and Root without qualification,
/// so they come from HostTest.
/// </summary>
public class HelperTests : HostTest
{

    /// <summary>
    /// The id is used both as the object name and as ltID. The intro test expects "ui_locked" and
    /// "ui_opened" to show as "Locked" and "Opened". Each part types a character every 0.02 s and
    /// pauses 0.1 s, which is short enough for the frame-by-frame loop to see each step.
    /// </summary>
    static IntroTextPart Part(Transform parent, string id)
    {
        IntroTextPart part = Add<IntroTextPart>(id, parent);
        part.ltID = id;
        part.charTime = 0.02f;
        part.pauseTime = 0.1f;
        return part;
    }

    /// <summary>
    /// Follows the whole intro chain. The cursor blinks, IntroText types three parts, counts
    /// numbers and adds dots, and the fade then clears the label, notifies endTransform and
    /// destroys itself.
    /// </summary>
    [Fact]
    public void TheIntroBlinksTypesCountsAndFadesThenHandsOver()
    {
        // Declared outside the build lambda because the lambda is the only place the objects are
        // created; every later reference is reached through the cursor.
        IntroBlikCursor cursor = null;
        Load(Scenes.Boot);
        StartLevel(root =>
        {
            GameObject canvas = Scenes.Child("introCanvas", root.transform, false);
            Text label = Add<Text>("label", canvas.transform);
            label.fontSize = 80;
            IntroText intro = Scenes.Child("intro", root.transform, false).AddComponent<IntroText>();
            intro.mainLabel = label;
            intro.canvasIntro = canvas;
            intro.digitalBeep = new[] { Add<AudioSource>("beep", intro.transform) };
            IntroTextPart first = Part(intro.transform, "ui_locked");
            IntroTextPart second = Part(intro.transform, "ui_opened");
            // The second part counts from 1 to 3 after a 0.3 s start delay, then adds two dots 0.1
            // s apart. Each dot appends "  ." to the count text.
            second.withNumber = true;
            second.fromNumber = 1;
            second.toNumber = 3;
            second.startNumberDelay = 0.3f;
            second.dotCount = 2;
            second.dotTime = 0.1f;
            // The third part reuses the "ui_locked" id and leaves fromNumber at its default. Its
            // count shows as "Locked 2 %" at the end of the label.
            IntroTextPart third = Part(intro.transform, "ui_locked");
            third.withNumber = true;
            third.toNumber = 2;
            intro.textPart = new[] { first, second, third };
            intro.fadeout = Scenes.Child("fade", root.transform, false).AddComponent<IntroFadeout>();
            // The fade is given the same label the intro types into, so fading it ends the typed
            // text.
            intro.fadeout.introText = new[] { label };
            intro.fadeout.fadeoutSpeed = 2f;
            intro.fadeout.endTransform = Add<EventSpy>("next", root.transform).transform;
            intro.fadeout.gameObject.SetActive(true);
            intro.gameObject.SetActive(true);
            cursor = Scenes.Child("cursor", root.transform, false).AddComponent<IntroBlikCursor>();
            cursor.mainLabel = label;
            // The cursor blinks twice, at 0.1 s per blink, before it hands over to the intro.
            cursor.blikCount = 2;
            cursor.blikTime = 0.1f;
            cursor.blikSound = Add<AudioSource>("blik", cursor.transform);
            cursor.intro = intro;
            cursor.gameObject.SetActive(true);
        });
        // These references are cached before time runs, because the fade object and later the
        // IntroText are destroyed. Unity's overloaded == then makes the later `fade == null` and
        // `text == null` checks true.
        IntroText text = cursor.intro;
        IntroFadeout fade = text.fadeout;
        Transform next = fade.endTransform;
        cursor.startCursor();
        // Starting the cursor freezes the first-person controller for the duration of the intro.
        Assert.True(Player.GetComponent<RigidbodyFirstPersonController>().playerFreez);
        // After 0.15 s, which is inside the first blinks, the label holds the cursor "_" and the
        // blink sound is playing.
        EngineHost.Run(0.15f);
        Assert.Equal("_", cursor.mainLabel.text);
        Assert.True(cursor.blikSound.isPlaying);
        var shown = new System.Collections.Generic.List<string>();
        var at = new System.Collections.Generic.List<float>();
        // Steps frame by frame while the label is fully opaque and records each new text with the
        // time it appeared. The loop ends when the fade starts lowering alpha; the cap of 200
        // frames keeps it from hanging if the fade never starts.
        for (int i = 0; i < 200 && text.mainLabel.color.a == 1f; i++)
        {
            EngineHost.Step();
            // LastOrDefault is null on the first pass, so the first label text is always recorded.
            if (shown.LastOrDefault() != text.mainLabel.text) { shown.Add(text.mainLabel.text); at.Add(Time.time); }
        }
        Assert.True(text.canvasIntro.activeSelf);
        // The expected size is 1080 / 21 = 51 with integer division. The 80 set earlier does not
        // survive the intro.
        Assert.Equal(1080 / 21, text.mainLabel.fontSize);
        // Skipping to the first "L" drops any earlier cursor frames, and the six frames that
        // follow show one character typed per frame change.
        Assert.Equal(new[] { "L", "Lo", "Loc", "Lock", "Locke", "Locked" }, shown.Skip(shown.IndexOf("L")).Take(6));
        Assert.Equal(new[] { "Locked\n\nOpened 1 %", "Locked\n\nOpened 2 %", "Locked\n\nOpened 3 %", "Locked\n\nOpened 3 %  .", "Locked\n\nOpened 3 %  .  ." },
            shown.Skip(shown.IndexOf("Locked\n\nOpened 1 %")).Take(5));
        // The count waits its start delay once, though it starts from 1, and a part without dots
        // counts to its end before the fade.
        Assert.InRange(at[shown.IndexOf("Locked\n\nOpened 2 %")] - at[shown.IndexOf("Locked\n\nOpened 1 %")], 0.3f, 0.45f);
        // Just before the fade, the label holds all three parts joined by blank lines.
        Assert.Equal("Locked\n\nOpened 3 %  .  .\n\nLocked 2 %", shown.Last());
        Assert.True(text.textPart[1].textCompete);
        // At fadeoutSpeed 2, 0.6 s is enough for the fade to clear the label, end the intro and
        // notify the end transform exactly once.
        EngineHost.Run(0.6f);
        Assert.Equal(string.Empty, text.mainLabel.text);
        Assert.False(text.isActive);
        Assert.Equal(1, next.GetComponent<EventSpy>().count);
        Assert.True(fade == null);
        // Calling startMainIntro after the intro has finished leads to the IntroText being
        // destroyed within one step.
        text.startMainIntro();
        EngineHost.Step();
        Assert.True(text == null);
        NoErrors();
    }

    // ---- sound -------------------------------------------------------------------------------

    [Fact]
    public void SoundHelpersFadeRandomiseAndPickByImpactSpeed()
    {
        StartLevel();
        PlayAudio audio = Scenes.Child("audio", Root.transform, false).AddComponent<PlayAudio>();
        AudioSource source = Add<AudioSource>("source", audio.transform);
        source.volume = 0.8f;
        // The 0.5 s clip length sets the spacing of the fade-in, middle and end phases checked
        // below.
        source.clip = new AudioClip { length = 0.5f };
        audio.aSources = new[] { source };
        ASRandomValues random = Add<ASRandomValues>("random", audio.transform);
        random.ASsound = audio.aSources;
        random.minPitch = 0.5f;
        random.maxPitch = 0.6f;
        // Equal min and max volume fix the target at 0.8, so the volume checks are exact. Only the
        // pitch is left random, in [0.5, 0.6].
        random.minVolume = random.maxVolume = 0.8f;
        audio.randomValues = new[] { random };
        audio.gameObject.SetActive(true);

        // enableAudio starts playback near zero volume and ramps it up. After 0.1 s the volume
        // lies between 0.3 and 0.5, and by 0.3 s the status is Middle at the full 0.8.
        audio.enableAudio();
        Assert.True(source.isPlaying);
        Assert.InRange(source.pitch, 0.5f, 0.6f);
        Assert.InRange(source.volume, 0f, 0.1f);
        EngineHost.Run(0.1f);
        Assert.InRange(source.volume, 0.3f, 0.5f);
        EngineHost.Run(0.2f);
        Assert.Equal(TimeStatus.Middle, audio.currStatus);
        Assert.Equal(0.8f, source.volume, 3);
        // The status is End by 0.6 s in total and None by 0.9 s, when the source has also been
        // disabled.
        EngineHost.Run(0.3f);
        Assert.Equal(TimeStatus.End, audio.currStatus);
        EngineHost.Run(0.3f);
        Assert.Equal(TimeStatus.None, audio.currStatus);
        Assert.False(source.enabled);

        PlayRandomAudio radio = Scenes.Child("radio", Root.transform, false).AddComponent<PlayRandomAudio>();
        radio.a_source = Add<AudioSource>("speaker", radio.transform);
        // After one step the speaker has picked one of the two clips and is playing it.
        radio.a_clips = new[] { new AudioClip { name = "a" }, new AudioClip { name = "b" } };
        radio.gameObject.SetActive(true);
        EngineHost.Step();
        Assert.Contains(radio.a_source.clip, radio.a_clips);
        Assert.True(radio.a_source.isPlaying);

        GameObject crate = Scenes.Child("crate", Root.transform, false);
        Rigidbody body = crate.AddComponent<Rigidbody>();
        OnCollisionAudio impact = crate.AddComponent<OnCollisionAudio>();
        impact.impactAudio = new[] { Add<AudioSource>("hard", crate.transform), Add<AudioSource>("soft", crate.transform) };
        crate.SetActive(true);
        // Activating the crate reparents the impact sources under the object tagged playerMain;
        // only the first source is checked.
        Assert.Same(GameObject.FindWithTag("playerMain").transform, impact.impactAudio[0].transform.parent);
        // A slow impact at 0.5 units/s plays the second ("soft") source, and 100 units/s plays the
        // first ("hard") one, so the speed threshold lies between these values.
        body.velocity = new Vector3(0f, -0.5f, 0f);
        crate.SendMessage("OnCollisionEnter", new Collision(Player.GetComponent<Collider>()));
        Assert.True(impact.impactAudio[1].isPlaying);
        body.velocity = new Vector3(0f, -100f, 0f);
        crate.SendMessage("OnCollisionEnter", new Collision(Player.GetComponent<Collider>()));
        Assert.True(impact.impactAudio[0].isPlaying);
        NoErrors();
    }

    // ---- UI fades ----------------------------------------------------------------------------

    static CanvasGroupAlpha Fader(Transform parent, float x = 0f)
    {
        // Each fader has one canvas group and one image, a 0.5 s start delay, and an EventSpy
        // under the parent as its fade-out target. The x offset only gives the second fader a
        // different position from the first.
        CanvasGroupAlpha fader = Scenes.Child("fader", parent, false).AddComponent<CanvasGroupAlpha>();
        fader.transform.localPosition = new Vector3(x, 0f, 0f);
        fader.cGroups = new[] { Add<CanvasGroup>("group", fader.transform) };
        fader.images = new[] { Add<Image>("image", fader.transform) };
        fader.startDelay = 0.5f;
        fader.onFadeOutEnd = Add<EventSpy>("faded", parent).transform;
        fader.gameObject.SetActive(true);
        return fader;
    }

    [Fact]
    public void CanvasGroupsFadeOutRestoreAndStayHiddenOnLoadAndSpritesSwap()
    {
        CanvasGroupAlpha fader = null, kept = null;
        // The same builder is used for both level loads, so after the reload fader and kept point
        // to the fresh objects.
        Action<GameObject> build = root => { fader = Fader(root.transform); kept = Fader(root.transform, 1f); };
        StartLevel(build);
        fader.startFadeOut();
        // Within the 0.5 s start delay the alpha stays at 1. By 1.0 s the group is partway faded.
        EngineHost.Run(0.4f);
        Assert.Equal(1f, fader.cGroups[0].alpha);
        EngineHost.Run(0.6f);
        Assert.InRange(fader.cGroups[0].alpha, 0.1f, 0.9f);
        // loadOriColors restores full alpha at once, and the fade does not resume, as the check 2
        // s later shows.
        fader.loadOriColors();
        Assert.Equal(1f, fader.cGroups[0].alpha);
        EngineHost.Run(2f);
        Assert.Equal(1f, fader.cGroups[0].alpha);

        fader.startFadeOut();
        // A full fade deactivates both the group and image objects and notifies onFadeOutEnd once.
        EngineHost.Run(1.7f);
        Assert.False(fader.cGroups[0].gameObject.activeSelf);
        Assert.False(fader.images[0].gameObject.activeSelf);
        Assert.Equal(1, fader.onFadeOutEnd.GetComponent<EventSpy>().count);
        // Both faders save at "point1", the faded one while hidden and the kept one while visible.
        // The prefs make the next load continue from that save, so each fader starts in its saved
        // state.
        fader.fcSaveGame("point1");
        kept.fcSaveGame("point1");
        PlayerPrefs.SetInt("continuePlayData", 1);
        PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint", 1);
        StartLevel(build);
        Assert.False(fader.cGroups[0].gameObject.activeSelf);
        Assert.True(kept.cGroups[0].gameObject.activeSelf);

        SwapSprites swap = Scenes.Child("swap", Root.transform, false).AddComponent<SwapSprites>();
        swap.image = Add<Image>("icon", swap.transform);
        Sprite before = swap.image.sprite = new Sprite();
        swap.spriteToSwap = new Sprite();
        swap.gameObject.SetActive(true);
        EngineHost.Step();
        // On its first step SwapSprites records the image's current sprite as oriSprite.
        // swapSprite then shows spriteToSwap.
        Assert.Same(before, swap.oriSprite);
        swap.swapSprite();
        Assert.Same(swap.spriteToSwap, swap.image.sprite);
        NoErrors();
    }

    // ---- triggers ----------------------------------------------------------------------------

    [Fact]
    public void TriggerHelpersSwitchSpawnCountAndLaunchForThePlayer()
    {
        StartLevel();
        Collider player = Player.GetComponent<Collider>();
        // A collider that is not the player, used to check that the helpers ignore other bodies.
        Collider other = Add<BoxCollider>("crate", Root.transform);

        SetObjectActive target = Scenes.Child("lights", Root.transform, false).AddComponent<SetObjectActive>();
        target.activeTrue = new[] { Child("lamp", target.transform) };
        target.activeFalse = new[] { Child("dark", target.transform) };
        target.deactiveTrueOnStart = true;
        target.gameObject.SetActive(true);
        OnTriggerActive zone = Scenes.Child("zone", Root.transform, false).AddComponent<OnTriggerActive>();
        zone.activeObject = target.transform;
        zone.gameObject.SetActive(true);
        // With deactiveTrueOnStart set, one step leaves both lists inactive.
        EngineHost.Step();
        Assert.False(target.activeTrue[0].activeSelf);
        Assert.False(target.activeFalse[0].activeSelf);
        zone.SendMessage("OnTriggerEnter", other);
        Assert.False(target.activeTrue[0].activeSelf);
        // Two player entries switch the lamp on. After only one of the two exits it stays on, and
        // after the second the dark object is still off.
        zone.SendMessage("OnTriggerEnter", player);
        zone.SendMessage("OnTriggerEnter", player);
        Assert.True(target.activeTrue[0].activeSelf);
        zone.SendMessage("OnTriggerExit", player);
        Assert.True(target.activeTrue[0].activeSelf);
        zone.SendMessage("OnTriggerExit", player);
        Assert.False(target.activeFalse[0].activeSelf);
        // Dark is turned on by hand first, so the check shows fcSetActive forcing it back off
        // while turning the lamp on.
        target.activeFalse[0].SetActive(true);
        target.SendMessage("fcSetActive");
        Assert.True(target.activeTrue[0].activeSelf);
        Assert.False(target.activeFalse[0].activeSelf);

        OnTriggerSetActive launcher = Add<OnTriggerSetActive>("launcher", Root.transform);
        ActiveRigidbody box = Add<ActiveRigidbody>("box", Root.transform);
        box.transform.position = new Vector3(0f, 5f, 5f);
        launcher.objectsToActive = new[] { box.transform };
        launcher.m_destroy = true;
        // The non-player contact adds no Rigidbody. The player contact gives the box a body moving
        // at 1 along z, and with m_destroy set the launcher is gone after the next step.
        launcher.SendMessage("OnTriggerEnter", other);
        Assert.Null(box.GetComponent<Rigidbody>());
        launcher.SendMessage("OnTriggerEnter", player);
        Assert.Equal(1f, box.GetComponent<Rigidbody>().velocity.z, 3);
        EngineHost.Step();
        Assert.True(launcher == null);

        GameObject spawner = Scenes.Child("spawner", Root.transform, false);
        // The trigger sits on a child object that reacts only to the rigidBodyObject tag, yet the
        // spawn on its parent still fires.
        Scenes.Child("area", spawner.transform).AddComponent<TriggerColliderChild>().reactTags = new[] { "rigidBodyObject" };
        OnTriggerSpawn spawn = spawner.AddComponent<OnTriggerSpawn>();
        spawn.objectToSpawn = new[] { EngineHost.Prefab("smoke").transform };
        spawner.SetActive(true);
        Rigidbody crate = Add<Rigidbody>("barrel", Root.transform);
        crate.tag = "rigidBodyObject";
        crate.gameObject.AddComponent<BoxCollider>();
        spawner.transform.Find("area").SendMessage("OnTriggerEnter", crate.GetComponent<Collider>());
        // The spawned copy is parented to the entering body under the clone name and is destroyed
        // by 5.1 s.
        Transform smoke = crate.transform.Find("smoke(Clone)");
        Assert.NotNull(smoke);
        EngineHost.Run(5.1f);
        Assert.True(smoke == null);
        spawner.transform.Find("area").SendMessage("OnTriggerExit", crate.GetComponent<Collider>());

        CounterScript counter = Add<CounterScript>("counter", Root.transform);
        counter.requiredCount = 2;
        counter.OnCounted = Add<EventSpy>("counted", Root.transform).transform;
        // With requiredCount 2, the second increase fires OnCounted. Later increases, a decrease
        // and an increase by 2 do not fire it again.
        counter.increase(1);
        counter.increase(1);
        Assert.Equal(1, counter.OnCounted.GetComponent<EventSpy>().count);
        counter.increase(1);
        counter.decrease(1);
        counter.increase(2);
        Assert.Equal(1, counter.OnCounted.GetComponent<EventSpy>().count);

        GeneratorSmall generator = Scenes.Child("generator", Root.transform, false).AddComponent<GeneratorSmall>();
        generator.soundsStart = generator.soundsLoop = generator.soundsEnd = Add<PlayAudio>("hum", generator.transform);
        EngineHost.Fill(generator);
        generator.gameObject.SetActive(true);
        // Once the fuse is plugged, a button contact from any collider, here the crate, turns the
        // generator on.
        generator.setFusePlugged();
        OnCollisionBtn anyButton = Add<OnCollisionBtn>("anyButton", Root.transform);
        anyButton.generator = generator;
        anyButton.SendMessage("OnTriggerEnter", other);
        Assert.Equal(1, generator.generatorON);
        NoErrors();
    }

    [Fact]
    public void TriggedObjectsKeepsEachBodyOnceAndDropsInactiveOnesWhenThePlayerLeaves()
    {
        StartLevel();
        GameObject zone = Scenes.Child("zone", Root.transform, false);
        Scenes.Child("area", zone.transform).AddComponent<TriggerColliderChild>().reactTags = new[] { "rigidBodyObject", "Player" };
        TriggedObjects list = zone.AddComponent<TriggedObjects>();
        zone.SetActive(true);
        GameObject area = zone.transform.Find("area").gameObject;
        Rigidbody a = Add<Rigidbody>("a", Root.transform), b = Add<Rigidbody>("b", Root.transform);
        foreach (Rigidbody r in new[] { a, b }) { r.tag = "rigidBodyObject"; r.gameObject.AddComponent<BoxCollider>(); }
        // A repeated entry by a is stored once. a, b and the player give three entries.
        area.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        area.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        area.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
        area.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        Assert.Equal(3, list.triggerObjects.Length);
        // c is kinematic when it enters and is not stored. b became kinematic only after entering
        // and keeps its place.
        b.isKinematic = true;
        Rigidbody c = Add<Rigidbody>("c", Root.transform);
        c.isKinematic = true;
        c.tag = "rigidBodyObject";
        area.SendMessage("OnTriggerEnter", c.gameObject.AddComponent<BoxCollider>());
        Assert.Equal(3, list.triggerObjects.Length);
        a.gameObject.SetActive(false);
        // When the player leaves, the inactive a and the player's own entry are dropped, leaving
        // only b.
        area.SendMessage("OnTriggerExit", Player.GetComponent<Collider>());
        Assert.Equal(new[] { b.transform }, list.triggerObjects);
        // A body destroyed inside is dropped too.
        area.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        UnityEngine.Object.Destroy(b.gameObject);
        EngineHost.Step();
        // b was destroyed while listed, and the next player exit removes it too, emptying the
        // list.
        area.SendMessage("OnTriggerExit", Player.GetComponent<Collider>());
        Assert.Empty(list.triggerObjects);
        NoErrors();
    }

    // ---- motion ------------------------------------------------------------------------------

    [Fact]
    public void MotionHelpersMoveTurnAndReparentAsTheyAreSet()
    {
        StartLevel();
        Transform root = Root.transform;

        LerpPoint lerp = Scenes.Child("lerp", root, false).AddComponent<LerpPoint>();
        lerp.pointA = Child("a", lerp.transform).transform;
        lerp.pointB = Child("b", lerp.transform).transform;
        lerp.pointB.position = new Vector3(4f, 0f, 0f);
        lerp.thePoint = Child("p", lerp.transform).transform;
        // Set reaches non-public fields; turning off the random options makes the path a straight
        // run from A to B.
        Set(lerp, "randomPart", false);
        Set(lerp, "randomDirection", false);
        lerp.gameObject.SetActive(true);
        // A 1 s lerp from the origin to (4,0,0) puts x near 2 at 0.5 s. By 1.1 s the point sits at
        // B and startTime has been reset to -1.
        lerp.startLerpPoint(1f);
        EngineHost.Run(0.5f);
        Assert.InRange(lerp.thePoint.position.x, 1.8f, 2.2f);
        EngineHost.Run(0.6f);
        Near(new Vector3(4f, 0f, 0f), lerp.thePoint.position);
        Assert.Equal(-1f, lerp.startTime);

        RotateToObject turret = Add<RotateToObject>("turret", root);
        turret.target = Child("target", root).transform;
        turret.target.position = new Vector3(5f, 5f, 0f);
        // With the target at (5,5,0), the turret ends at yaw 90 and pitch 0.
        turret.globalRotation = new Vector3(0f, -1f, 0f);
        EngineHost.Step();
        Assert.Equal(90f, turret.transform.eulerAngles.y, 2);
        Assert.Equal(0f, turret.transform.eulerAngles.x, 2);

        RotateAroundXY spinner = Add<RotateAroundXY>("spinner", root);
        spinner.rootY = Child("y", spinner.transform).transform;
        // speedY 0.25 turns rootY between 50 and 60 degrees in one second. After
        // fcPauseLaserRotation the angle stays put.
        spinner.speedY = 0.25f;
        EngineHost.Run(1f);
        Assert.InRange(spinner.rootY.localEulerAngles.y, 50f, 60f);
        spinner.fcPauseLaserRotation();
        EngineHost.Run(1f);
        Assert.InRange(spinner.rootY.localEulerAngles.y, 50f, 60f);

        RandomRotator rock = Scenes.Child("rock", root, false).AddComponent<RandomRotator>();
        rock.gameObject.AddComponent<Rigidbody>().useGravity = false;
        rock.gameObject.SetActive(true);
        EngineHost.Step();
        // RandomRotator gives the body a non-zero spin below 5 rad/s.
        Assert.InRange(rock.GetComponent<Rigidbody>().angularVelocity.magnitude, 0.001f, 5f);

        Transform loose = Child("loose", null).transform;
        loose.position = new Vector3(3f, 3f, 3f);
        Reparent holder = Scenes.Child("holder", root, false).AddComponent<Reparent>();
        holder.points = new[] { loose };
        holder.gameObject.SetActive(true);
        // Reparent adopts loose on activation and moves it onto the holder's position.
        Assert.Same(holder.transform, loose.parent);
        Near(holder.transform.position, loose.position);
        Deparent leaver = Add<Deparent>("leaver", holder.transform);
        EngineHost.Step();
        Assert.Null(leaver.transform.parent);

        PointAtLine foot = Scenes.Child("foot", root, false).AddComponent<PointAtLine>();
        foot.pointA = Child("A", foot.transform).transform;
        foot.pointB = Child("B", foot.transform).transform;
        foot.pointB.position = new Vector3(10f, 0f, 0f);
        foot.pointX = Child("X", foot.transform).transform;
        foot.pointX.position = new Vector3(3f, 4f, 0f);
        foot.pointP = Child("P", foot.transform).transform;
        foot.gameObject.SetActive(true);
        EngineHost.Step();
        // Projecting X onto line AB gives t = ((3,4,0)·(10,0,0)) / 100 = 0.3, so P lands at
        // (3,0,0).
        Near(new Vector3(3f, 0f, 0f), foot.pointP.position);

        CameraShakeInvoke near = Add<CameraShakeInvoke>("blast", root);
        Set(near, "epicenter", Camera.main.transform);
        // With the epicenter at the camera, the impulse is 0.3, and a second call does not stack
        // it.
        near.invokeCameraShake();
        Assert.Equal(0.3f, Camera.main.GetComponent<CameraShake>().impulse, 3);
        near.invokeCameraShake();
        Assert.Equal(0.3f, Camera.main.GetComponent<CameraShake>().impulse, 3);

        BGScroller stars = Add<BGScroller>("stars", root);
        stars.scrollSpeed = 2f;
        stars.tileSizeZ = 3f;
        EngineHost.Step();
        float start = Time.time;
        EngineHost.Run(2f);
        // The y position follows Repeat(time × 2, 3). For example, at time 2.5 it is 5 mod 3 = 2.
        Assert.Equal(Mathf.Repeat(Time.time * 2f, 3f), stars.transform.position.y, 2);

        Mover mover = Scenes.Child("mover", root, false).AddComponent<Mover>();
        mover.gameObject.AddComponent<Rigidbody>().useGravity = false;
        mover.speed = 3f;
        // A yaw of 90 points forward along +x, so at speed 3 the velocity is (3,0,0).
        mover.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        mover.gameObject.SetActive(true);
        EngineHost.Step();
        Near(new Vector3(3f, 0f, 0f), mover.GetComponent<Rigidbody>().velocity);
        NoErrors();
    }

    // ---- utilities ---------------------------------------------------------------------------

    [Fact]
    public void ArrayAndMathUtilitiesAndTheSplineGiveTheirResults()
    {
        int[] a = { 1, 2, 3 };
        // Every call expects {1,2,3} as its starting array, so these helpers return new arrays and
        // leave a unchanged. AddItemToArray with an index inserts at that position.
        Assert.Equal(new[] { 1, 2, 3, 4 }, a.AddItemToArray(4));
        Assert.Equal(new[] { 1, 9, 2, 3 }, a.AddItemToArray(9, 1));
        Assert.Equal(new[] { 1, 2, 3, 7, 8 }, a.AddArrayToArray(new[] { 7, 8 }));
        Assert.Equal(new[] { 1, 3 }, a.RemoveItemInArray(1));
        // Called with no item, it appends the default value 0.
        Assert.Equal(new[] { 1, 2, 3, 0 }, a.AddItemArrayToArray());

        Assert.Equal(1, MathfX.boolToInt(true));
        Assert.True(MathfX.intToBool(1));
        Assert.False(MathfX.intToBool(2));
        // The point (2,1,3) projects onto the segment from 0 to (0,0,4) at (0,0,3). When both line
        // points coincide, that point is returned.
        Assert.True(MathVektors.intersection(Vector3.zero, new Vector3(0f, 0f, 4f), new Vector3(2f, 1f, 3f)) == new Vector3(0f, 0f, 3f));
        Assert.True(MathVektors.intersection(Vector3.one, Vector3.one, Vector3.zero) == Vector3.one);

        // The outer two points act as end controls, and Interp runs over the middle three. The
        // length is 1 from (0,0,0) to (1,0,0) plus 1 from there to (1,1,0), giving 2.
        Vector3[] pts = { new Vector3(-1f, 0f, 0f), Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 2f, 0f) };
        SplineBuilder spline = new SplineBuilder(pts);
        spline.calculateTotalDistance();
        Assert.Equal(2f, spline.getTotalDistanc(), 4);
        Assert.True(spline.Interp(0f) == Vector3.zero);
        Assert.True(spline.Interp(0.5f) == new Vector3(1f, 0f, 0f));
        Assert.True(spline.Interp(1f) == new Vector3(1f, 1f, 0f));
        // Changing pts after construction leaves Interp(0) unchanged, so the builder keeps its own
        // copy of the points.
        pts[1] = Vector3.one;
        Assert.True(spline.Interp(0f) == Vector3.zero);

        BezierCurve curve = new GameObject("curve").AddComponent<BezierCurve>();
        // The inner points at y = 0, 2 and 3 give 3 points and segments of length 2 and 1. t =
        // 0.25 falls in the first segment (length 2) and t = 0.75 in the second (length 1). t =
        // 0.75 lies halfway into the second segment, giving 2 + 0.5 = 2.5 from the start.
        curve.setBezierCurve(new[] { new Vector3(0f, -1f, 0f), Vector3.zero, new Vector3(0f, 2f, 0f), new Vector3(0f, 3f, 0f), new Vector3(0f, 4f, 0f) });
        Assert.Equal(3f, curve.getTotalDistance(), 4);
        Assert.Equal(3f, curve.getPointsCount());
        Assert.Equal(2f, curve.getDistanceInPoints(0.25f), 4);
        Assert.Equal(1f, curve.getDistanceInPoints(0.75f), 4);
        Assert.Equal(2.5f, curve.getDistanceFromStart(0.75f), 4);
        Assert.Equal(3f, curve.getDistanceFromStart(1f), 4);
        Assert.True(curve.getnewPosition(1f) == new Vector3(0f, 3f, 0f));
    }
}
