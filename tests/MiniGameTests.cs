/*
 * Exercises the asteroids, hyperspace and basketball mini-games inside the test host by building
 * each one from code, driving it with SendMessage calls and timed host steps, and then checking
 * the scene, the texts and PlayerPrefs. Asteroids assembles the asteroids table under a given
 * parent. StartAsteroids registers that builder for level 3, loads it and steps once before
 * returning the component the builder captured. The asteroids tests seed the high-score slots in
 * PlayerPrefs first, so they can check how the final score is ranked into the table. The
 * hyperspace test reloads after a save to check that state comes back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests : HostTest
{

    /// <summary>The asteroids table as a level holds it, with its missile and asteroid prefabs.</summary>
    static MiniGameAsteroids Asteroids(Transform parent)
    {
        // The object is created inactive and switched on only at the very end, after every field
        // and prefab is assigned, so the component never becomes active half-built.
        GameObject go = Scenes.Child("asteroids", parent, false);
        MiniGameAsteroids game = go.AddComponent<MiniGameAsteroids>();
        game.controlls = Add<PanelGameControlls>("controls", go.transform);
        game.controlls.isActive = true;
        EngineHost.Fill(game.controlls);
        game.gameArea = Add<BoxCollider>("gameArea", go.transform);
        game.gameArea.isTrigger = true;
        // The game area is 4 wide and 6 high, so its local edges sit at x = ±2 and y = ±3. The
        // spawn point and the rock positions asserted below are measured against these edges.
        game.gameArea.size = new Vector3(4f, 6f, 1f);
        game.missileSpawn = Child("spawn", game.gameArea.transform).transform;
        // y = -3 is the bottom edge of the 6-high area, so missiles start at the bottom while
        // rocks come in from the top.
        game.missileSpawn.localPosition = new Vector3(0f, -3f, 0f);
        game.playerShip = Child("ship", game.gameArea.transform);
        // The ship-hit test looks for shipBlast(Clone) after an asteroid touches the ship, so this
        // field is the one that test observes.
        game.playerShip.AddComponent<MiniGamePlayerHit>().explosionAsteroid = EngineHost.Prefab("shipBlast").transform;
        game.playerShip.GetComponent<MiniGamePlayerHit>().explosionPlayer = EngineHost.Prefab("asteroidBlast").transform;
        game.afterExplosion = EngineHost.Prefab("afterExplosion");
        // With two leaks allowed, the first test only has to keep stepping until enough rocks pass
        // the ship unhit and the game ends on its own.
        game.maxLeakedAsteroids = 2;

        GameObject missile = EngineHost.Prefab("missile");
        game.missile = missile.AddComponent<MissileControl>();
        game.missile.sp = missile.AddComponent<BezierCurve>();
        game.missile.speed = 1f;
        game.missile.missile = Child("body", missile.transform).transform;
        game.missile.missile.gameObject.AddComponent<MissileHit>().explosion = EngineHost.Prefab("hitBlast").transform;

        GameObject asteroid = EngineHost.Prefab("asteroid");
        asteroid.AddComponent<Rigidbody>().useGravity = false;
        asteroid.AddComponent<Mover>().speed = 2f;
        // The collider sits on a child named astCollider because the tests fetch it by that name
        // to fake trigger contacts.
        Add<SphereCollider>("astCollider", asteroid.transform).isTrigger = true;
        game.objectsToAdd = new[] { asteroid.transform };
        EngineHost.Fill(game);
        go.SetActive(true);
        return game;
    }

    static MiniGameAsteroids StartAsteroids()
    {
        MiniGameAsteroids game = null;
        // The lambda writes into the captured local, which is how the component built during Load
        // gets back to the caller.
        Scenes.RegisterBuildList(root => game = Asteroids(root.transform));
        Load(3);
        EngineHost.Step();
        return game;
    }

    /// <summary>
    /// Only the asteroid prefab carries a Mover, so this returns the rocks currently alive in the
    /// scene.
    /// </summary>
    static Mover[] Flying() => UnityEngine.Object.FindObjectsOfType<Mover>();

    [Fact]
    public void AsteroidsFiresMissilesAlongTheirPathScoresHitsAndEndsWhenTheyLeak()
    {
        // Only two of the three high-score slots are seeded, leaving slot 2 for a new score to
        // fall into.
        PlayerPrefs.SetInt("highScore0", 500);
        PlayerPrefs.SetInt("highScore1", 30);
        MiniGameAsteroids game = StartAsteroids();
        Assert.Equal("Play Game", game.playGameText.text);
        // A click before startGame must not launch anything, and the next assertion confirms that
        // no missile exists.
        game.controlls.SendMessage("mouseClicked", new Vector3(1f, 0f, 0f));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MissileControl>());

        game.startGame();
        Assert.True(game.playerShip.activeSelf);
        Assert.Equal("Score: 0", game.scoreText.text);
        // After 1.1 s exactly one rock exists. It sits just below the top edge (local y between
        // 2.5 and 3) and moves downward.
        EngineHost.Run(1.1f);
        Mover rock = Assert.Single(Flying());
        Assert.Same(game.gameArea.transform, rock.transform.parent);
        Assert.InRange(rock.transform.localPosition.y, 2.5f, 3f);
        Assert.True(rock.GetComponent<Rigidbody>().velocity.y < 0f);

        // Clicking at x = 1 aims the missile. It appears at the spawn point and within 0.1 s has
        // moved right, but not past the click's x of about 1.
        game.controlls.SendMessage("mouseClicked", new Vector3(1f, 0.5f, 0f));
        MissileControl shot = Assert.Single(UnityEngine.Object.FindObjectsOfType<MissileControl>());
        Assert.InRange(Vector3.Distance(game.missileSpawn.position, shot.missile.position), 0f, 0.1f);
        EngineHost.Run(0.1f);
        Assert.True(shot.missile.position.x > 0f);
        Assert.InRange(shot.missile.position.x, 0f, 1.01f);

        // The hit is faked by sending the trigger message with the rock's collider, instead of
        // waiting for physics.
        shot.missile.SendMessage("OnTriggerEnter", rock.transform.Find("astCollider").GetComponent<Collider>());
        EngineHost.Step();
        // One hit is worth 50 points, and the rock and the missile body are both gone after a
        // single step.
        Assert.Equal(50, game.score);
        Assert.Equal("Score: 50", game.scoreText.text);
        Assert.True(rock == null);
        Assert.True(shot.missile == null);
        // The missile's root object only disappears one step after its body, so a second step is
        // needed before shot reads as null.
        EngineHost.Step();
        Assert.True(shot == null);
        Assert.Single(game.gameArea.GetComponentsInChildren<Transform>(), t => t.name == "hitBlast(Clone)");

        // The loop is capped at 1000 steps so that a game which never ends fails the assertion
        // instead of hanging.
        for (int i = 0; i < 1000 && game.playerShip.activeSelf; i++) EngineHost.Step();
        Assert.False(game.playerShip.activeSelf);
        Assert.True(game.starGameButton.activeSelf);
        Assert.NotNull(GameObject.Find("afterExplosion(Clone)"));
        // The score of 50 ranks between 500 and 30, so the table becomes 500, 50, 30, and 30 moves
        // down from slot 1 to slot 2.
        Assert.Equal(new[] { 500, 50, 30 }, Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("highScore" + i)));
        // The expected text is the exact format of the score panel, with no separator after "Your
        // Score" and one line per table entry.
        Assert.Equal("Your Score50\n\nBest Score\n500\n50\n30\n", game.scoreListText.text);
        NoErrors();
    }

    [Fact]
    public void AnAsteroidHittingTheShipEndsTheGameAndALowScoreStaysOutOfTheTable()
    {
        // A full table of 300, 200 and 100 with a final score of 0 checks that a low score changes
        // no slot.
        PlayerPrefs.SetInt("highScore0", 300);
        PlayerPrefs.SetInt("highScore1", 200);
        PlayerPrefs.SetInt("highScore2", 100);
        MiniGameAsteroids game = StartAsteroids();
        game.startGame();
        EngineHost.Run(1.1f);
        Mover rock = Flying().First();
        // The ship is hit directly through its trigger. It deactivates and spawns shipBlast at
        // once, and the rock is removed on the next step.
        game.playerShip.SendMessage("OnTriggerEnter", rock.transform.Find("astCollider").GetComponent<Collider>());
        Assert.False(game.playerShip.activeSelf);
        Assert.NotNull(GameObject.Find("shipBlast(Clone)"));
        EngineHost.Step();
        Assert.True(rock == null);
        Assert.Equal(100, PlayerPrefs.GetInt("highScore2"));
        Assert.EndsWith("300\n200\n100\n", game.scoreListText.text);

        // A new game started while the last wave still runs has one wave loop: its first rock
        // only, within a second.
        game.startGame();
        EngineHost.Run(1.1f);
        Assert.Single(Flying());
    }

    [Fact]
    public void HyperspaceStretchesTheStarsFiresItsEventOnceAndIsSaved()
    {
        HyperSpaceGame hyper = null;
        ParticleSystem stars = null;
        Action<GameObject> build = root =>
        {
            hyper = Scenes.Child("hyperspace", root.transform, false).AddComponent<HyperSpaceGame>();
            hyper.renderer = Add<ParticleSystemRenderer>("stars", hyper.transform);
            hyper.rendererStarsStatic = Add<ParticleSystemRenderer>("staticStars", hyper.transform);
            // The static stars start with a fully opaque white tint, so the fade check further
            // down only needs an alpha below 1.
            hyper.rendererStarsStatic.material.SetColor("_TintColor", Color.white);
            MakeParticlesEmit effect = Scenes.Child("entered", root.transform, false).AddComponent<MakeParticlesEmit>();
            stars = Add<ParticleSystem>("burst", effect.transform);
            effect.PS = new[] { stars };
            effect.gameObject.SetActive(true);
            hyper.OnHyperSpaceEnteredT = effect.transform;
            hyper.gameObject.SetActive(true);
        };
        Scenes.RegisterBuildList(build);
        Load(3);
        EngineHost.Step();
        hyper.startHyperSpace();
        EngineHost.Run(1f);
        // One second in, the stretch has reached a length scale between -70 and -60, but the
        // entered event has not fired yet.
        Assert.InRange(hyper.renderer.lengthScale, -70f, -60f);
        Assert.Equal(0, hyper.hyperActivated);
        // By about 2.1 s the event has fired exactly once, and the static stars have begun to
        // fade.
        EngineHost.Run(1.1f);
        Assert.Equal(1, hyper.hyperActivated);
        Assert.True(hyper.rendererStarsStatic.material.GetColor("_TintColor").a < 1f);
        EngineHost.Run(1f);
        Assert.False(hyper.renderer.gameObject.activeSelf);
        Assert.False(hyper.rendererStarsStatic.gameObject.activeSelf);
        EngineHost.Run(0.5f);
        Assert.True(stars.isPlaying);

        // Saving and then setting both continue flags makes the next Load restore from point1
        // instead of starting fresh.
        hyper.fcSaveGame("point1");
        PlayerPrefs.SetInt("continuePlayData", 1);
        PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint", 1);
        Load(3);
        // Straight after the reload the burst is still stopped. It only starts on the first step,
        // when the saved state is applied.
        Assert.False(stars.isPlaying);
        EngineHost.Step();
        Assert.Equal(1, hyper.hyperActivated);
        Assert.True(stars.isPlaying);
        NoErrors();
    }

    [Fact]
    public void ABallThroughTheHoopPartsInOrderScoresTwoOrOneAfterTheDesk()
    {
        // The three part triggers must be passed in order 0, 1, 2 for a basket to count. A basket
        // scores 2 until the desk is hit and 1 after that. Only colliders tagged ball are counted.
        Scenes.AddLocalization();
        BasketballHoop hoop = Scenes.Child("hoop", null, false).AddComponent<BasketballHoop>();
        hoop.textScore = Add<Text>("score", hoop.transform);
        BasketBallPartTrigger[] parts = Enumerable.Range(0, 3).Select(i =>
        {
            BasketBallPartTrigger part = Add<BasketBallPartTrigger>("part" + i, hoop.transform);
            part.hoop = hoop;
            part.partID = i;
            part.reactTags = new[] { "ball" };
            return part;
        }).ToArray();
        BasketBallDeskOnCollision desk = Add<BasketBallDeskOnCollision>("desk", hoop.transform);
        desk.hoop = hoop;
        desk.reactTags = new[] { "ball" };
        hoop.gameObject.SetActive(true);
        Collider ball = new GameObject("ball").AddComponent<SphereCollider>();
        ball.tag = "ball";
        Collider cube = new GameObject("cube").AddComponent<BoxCollider>();

        // This sends one trigger message per part, in the given order, always with the same ball.
        void Through(params int[] order) { foreach (int i in order) parts[i].SendMessage("OnTriggerEnter", ball); }

        Through(0, 1, 2);
        Assert.Equal(2, hoop.score);
        Assert.Equal("2", hoop.textScore.text);
        // Waiting 0.6 s clears the hoop's list of balls, so the next pass is judged on its own.
        EngineHost.Run(0.6f);
        Assert.Empty(hoop.ballsInHoop);
        // Passing the parts in reverse order scores nothing, and neither does the untagged cube
        // going through every part.
        Through(2, 1, 0);
        EngineHost.Run(0.6f);
        Assert.Equal(2, hoop.score);
        foreach (BasketBallPartTrigger p in parts) p.SendMessage("OnTriggerEnter", cube);
        Assert.Equal(2, hoop.score);

        // After the ball touches the desk, a full in-order pass scores 1 instead of 2.
        desk.SendMessage("OnCollisionEnter", new Collision(ball));
        Through(0, 1, 2);
        Assert.Equal(3, hoop.score);
        EngineHost.Run(0.6f);
        // A pass split by a 0.6 s pause, parts 0 and 1 first and then part 2 alone, does not
        // score.
        Through(0, 1);
        EngineHost.Run(0.6f);
        Through(2);
        Assert.Equal(3, hoop.score);
        NoErrors();
    }
}
