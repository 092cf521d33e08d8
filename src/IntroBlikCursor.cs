/*
 * Blinks a text cursor blikCount times, each blink a blikTime blank followed by blikTime of
 * blikText with a sound, and then starts the main intro.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IntroBlikCursor : MonoBehaviour
{
    public Text mainLabel;
    public int blikCount;
    public float blikTime;
    public AudioSource blikSound;
    public IntroText intro;
    public string blikText = "_";

    void Start()
    {

    }

    public IEnumerator fcLoopCursor()
    {
        mainLabel.text = "";
        yield return new WaitForSeconds(blikTime);
        // Each blink starts a fresh coroutine; with blikCount 2 the label blinks twice and the
        // intro starts after 5 × blikTime. A negative count ends without starting it.
        if (blikCount > 0)
        {
            blikCount--;
            blikSound.Play();
            mainLabel.text = blikText;
            yield return new WaitForSeconds(blikTime);
            StartCoroutine(fcLoopCursor());
        }
        // Only the coroutine that finds the count already at zero starts the main intro, so it
        // is called once.
        else if (blikCount == 0)
        {
            intro.startMainIntro();
        }
    }

    public void startCursor()
    {
        Camera.main.transform.SendMessageUpwards("fcFreezPlayer", true);
        StartCoroutine(fcLoopCursor());
    }
}
