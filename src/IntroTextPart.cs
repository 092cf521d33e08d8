/*
 * Holds the settings of one intro line read by IntroText; textCompete, startTime and dotCount also
 * change at run time. Start replaces text with the string ltLoad.ltl.fcGT returns for ltID.
 */
using UnityEngine;

public class IntroTextPart : MonoBehaviour {
	public string ltID = string.Empty;
	[TextArea(1,30)]public string text;
	public float pauseTime = 1;
	public float charTime = 0.05f;
	public bool textCompete = false;
	public float startTime = -1;
	public bool withNumber = false;
	public float fromNumber = 0f;
	public float startNumberDelay = 0.5f;
	public float toNumber = 15;
	public float increaseNumberSpeed = 0.05f;
	public string numberWithString = "%";
	public bool withDots = false;
	public int dotCount = 0;
	public float dotTime = 0.5f;
	public bool parentedText = false;
	public string parentedChar = "-";
	public bool breakLineOneMoreTime = true;

	void Start () {
		text = ltLoad.ltl.fcGT(ltID);
	}
}
