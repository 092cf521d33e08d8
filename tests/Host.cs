using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, empty prefs and the build list.</summary>
public abstract class HostTest
{
    protected HostTest()
    {
        EngineHost.Reset();
        Scenes.RegisterBuildList();
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static GameObject Root => GameObject.Find("sceneRoot");
    protected static GameObject Player => GameObject.FindWithTag("Player");
    protected static GameObject Child(string name, Transform parent) => Scenes.Child(name, parent);
    protected static T Add<T>(string name, Transform parent) where T : Component => Child(name, parent).AddComponent<T>();
    protected static EventSpy Spy(string name, Transform parent) => Add<EventSpy>(name, parent);

    /// <summary>Level 3 with what the test adds under its root, after its first frame (the
    /// level's load has run) and the given seconds more.</summary>
    protected static void StartLevel(System.Action<GameObject> add = null, float seconds = 0f)
    {
        Scenes.RegisterBuildList(add);
        Load(3);
        EngineHost.Step();
        if (seconds > 0f) EngineHost.Run(seconds);
    }

    /// <summary>A sound as the scripts play it: a PlayAudio over one source.</summary>
    protected static PlayAudio Sound(string name, Transform parent)
    {
        GameObject go = Scenes.Child(name, parent, false);
        PlayAudio sound = go.AddComponent<PlayAudio>();
        sound.aSources = new[] { Add<AudioSource>("source", go.transform) };
        go.SetActive(true);
        return sound;
    }

    /// <summary>Clicks a visible button by name, as its onClick would be called.</summary>
    protected static void Click(string name) =>
        Object.FindObjectsOfType<Button>().First(b => b.name == name).onClick.Invoke();

    protected static void Load(int scene)
    {
        Application.LoadLevel(scene);
        EngineHost.Step();
    }

    /// <summary>Steps until the scene is loaded, at most the given frames.</summary>
    protected static void StepUntilLoaded(int scene, int frames = 200)
    {
        for (int i = 0; i < frames && Application.loadedLevel != scene; i++) EngineHost.Step();
        Assert.Equal(scene, Application.loadedLevel);
    }

    protected static void NoErrors() => Assert.Empty(EngineHost.Errors);

    /// <summary>Sets a serialized private field, as the scene file sets it.</summary>
    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).SetValue(target, value);

    /// <summary>Equal as the engine compares vectors, to a hundred-thousandth.</summary>
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, "expected " + expected + ", got " + actual);
}

/// <summary>Stands where a scene puts the target of an event, and counts what arrives.</summary>
public class EventSpy : MonoBehaviour
{
    public int count;
    void fcExucuteFunctions() => count++;
}

/// <summary>Stands where a laser's target would be, and counts the damage messages.</summary>
public class DamageSpy : MonoBehaviour
{
    public int on, off;
    void damageOn() => on++;
    void damageOff() => off++;
}
