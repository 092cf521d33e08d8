using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The target of an event: the panels, devices and items send it fcExucuteFunctions, and it calls
/// what the scene set on functions.
/// </summary>
public class executeFunctions : MonoBehaviour
{
    public UnityEvent functions = new UnityEvent();

    public void fcExucuteFunctions()
    {
        functions.Invoke();
    }
}
