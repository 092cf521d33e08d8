/*
 * Runs a small generator whose on state and fuse state are 0/1 integers. The button toggle
 * switches it on only while the fuse is plugged, and switching plays the start, loop or end sounds
 * and sends fcExucuteFunctions to the on or off target. The on/off button canvas is shown only
 * while the fuse is plugged. Both integers are saved to and restored from PlayerPrefs, and
 * restoring an on generator replays its on effects.
 */
using UnityEngine;

public class GeneratorSmall : MonoBehaviour
{
    public int generatorON;

    public bool isFusePluggedOnStart;
    public int isFusePlugged;
    public Transform fuseOnPlace;

    public Transform OnGeneratorOn;
    public Transform OnGeneratorOff;

    public PlayAudio soundsStart;
    public PlayAudio soundsLoop;
    public PlayAudio soundsEnd;

    public GameObject btnCanvasOnOff;

    private string idX = string.Empty;
    private string idY = string.Empty;

    void Awake()
    {
        idX = transform.localPosition.x.ToString(string.Empty);
        idY = transform.localPosition.y.ToString(string.Empty);
    }

    /// <summary>
    /// Reapplies loaded state: an on generator replays its sounds and on event, but an off one
    /// sends no off event. isFusePluggedOnStart overrides a loaded fuse value of 0.
    /// </summary>
    void applyStartValue()
    {
        if(generatorON == 1)
        {
            callEventsOn();
        }

        if(isFusePluggedOnStart)
        {
            isFusePlugged = 1;
            fuseOnPlace.SendMessage("fcAttachObjectOnPlace",SendMessageOptions.DontRequireReceiver);
        }

        // Values other than 0 or 1 leave the canvas as it is.
        if(isFusePlugged == 0)
        {
            btnCanvasOnOff.SetActive(false);
        }
        else if(isFusePlugged == 1)
        {
            btnCanvasOnOff.SetActive(true);
        }
    }


    public void btnGeneratorOnOff()
    {
        // With generatorON at 0 and no fuse, or with any value besides 0 and 1, a press does
        // nothing.
        if(generatorON == 0)
        {
            if(isFusePlugged == 1)
            {
                setGeneratorOn();
            }
        }
        else if(generatorON == 1)
        {
            setGeneratorOff();
        }
    }

    public void setGeneratorOn()
    {
        generatorON = 1;
        callEventsOn();
    }

    public void setGeneratorOff()
    {
        generatorON = 0;
        soundsEnd.enableAudio();
        soundsLoop.disableAudio();
        removeEnergy();
    }

    void callEventsOn()
    {
        soundsStart.enableAudio();
        soundsLoop.enableAudio();
        addEnergy();
    }

    void addEnergy()
    {
        // Unity's object truth test skips the message when no target is assigned, and
        // DontRequireReceiver keeps a target without the method from logging an error.
        if(OnGeneratorOn)
        {
            OnGeneratorOn.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
        }
    }

    void removeEnergy()
    {
        if(OnGeneratorOff )
        {
            OnGeneratorOff.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
           
        }

    }

    public void setFusePlugged()
    {
        isFusePlugged = 1;
        btnCanvasOnOff.SetActive(true);
    }

    public void fcSaveGame(string _point)
    {
        // Keys are level name + idX + idY + _point + gene or fuse; loading falls back to the
        // current values when a key is absent.
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "gene", generatorON);

        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "fuse", isFusePlugged);
    }

    public void fcLoadGame(string _point)
    {
        generatorON = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "gene", generatorON);

        isFusePlugged = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "fuse", isFusePlugged);

        applyStartValue();
    }

    /// <summary>
    /// Editor lines to the on target in green and the off target in red.
    /// </summary>
    void OnDrawGizmos()
    {
        if (OnGeneratorOn)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, OnGeneratorOn.transform.position);
        }

        if(OnGeneratorOff)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, OnGeneratorOff.transform.position);
        }
    }
}
