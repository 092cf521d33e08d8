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
