/*
 * Drives a control screen between denied, overriding, granted and off states, each showing one
 * group of UI objects and hiding the others. Start fills the three labels with localized strings.
 * fcLoadGame restores the saved state and calls StartValues, which replays the matching routine
 * with no delay. The routines can also be started with a delay; currPermission changes at once,
 * while the matching group appears only after the wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OverrideControls : MonoBehaviour {
	public Permissions currPermission = Permissions.Denied;
	public Transform controlCanvas;
	public Transform[] uiAccesG = new Transform[0];
	public Transform[] uiAccesD = new Transform[0];
	public Transform[] uiHacking = new Transform[0];
	public Transform computerCanvas;
	public Text textLocalControls;
	public Text textAccesGranted;
	public Text textAccesDenied;
	private string sTextLocalControls;
	private string sTextAccesGranted;
	private string sTextAccesDenied;
	public Transform onUnlock;
	string idX = string.Empty;
	string idY = string.Empty;

	void Awake () {
		idX = transform.localPosition.x.ToString();
		idY = transform.localPosition.y.ToString();
	}

	void Start () {
		sTextLocalControls = ltLoad.ltl.fcGT("ui_localC");
		sTextAccesGranted = ltLoad.ltl.fcGT("ui_granted");
		sTextAccesDenied = ltLoad.ltl.fcGT("ui_denied");
		textLocalControls.text = sTextLocalControls;
		textAccesGranted.text = sTextAccesGranted;
		textAccesDenied.text = sTextAccesDenied;
	}

	private void StartValues () {
		if(currPermission == Permissions.Denied)
			StartCoroutine(showAccesDenied(0));
		else if(currPermission == Permissions.Overriding)
			StartCoroutine(showAccesOverriding(0));
		else if(currPermission == Permissions.Granted)
			StartCoroutine(showAccesGranted(0));
		else if(currPermission == Permissions.offScreen)
			screenOff();
	}

	public void screenOff () {
		currPermission = Permissions.offScreen;
		controlCanvas.gameObject.SetActive(false);
		for (int i = 0; i < uiHacking.Length; i++)
			uiHacking[i].gameObject.SetActive(false);
		for (int i = 0; i < uiAccesG.Length; i++)
			uiAccesG[i].gameObject.SetActive(false);
		for (int i = 0; i < uiAccesD.Length; i++)
			uiAccesD[i].gameObject.SetActive(false);
	}

	/// <summary>
	/// The hacking and granted groups are hidden before the wait, and the denied group appears
	/// after it.
	/// </summary>
	public IEnumerator showAccesDenied (float timeDelay) {
		currPermission = Permissions.Denied;
		controlCanvas.gameObject.SetActive(true);
		if(computerCanvas != null)
			computerCanvas.gameObject.SetActive(false);
		for (int i = 0; i < uiHacking.Length; i++)
			uiHacking[i].gameObject.SetActive(false);
		for (int i = 0; i < uiAccesG.Length; i++)
			uiAccesG[i].gameObject.SetActive(false);
		
		yield return new WaitForSeconds(timeDelay);
		for (int i = 0; i < uiAccesD.Length; i++)
			uiAccesD[i].gameObject.SetActive(true);
	}

	public IEnumerator showAccesGranted (float timeDelay) {
		currPermission = Permissions.Granted;
		controlCanvas.gameObject.SetActive(true);
		if(computerCanvas != null)
			computerCanvas.gameObject.SetActive(false);
		yield return new WaitForSeconds(timeDelay);
		// This SendMessage uses the default options, so Unity reports an error if nothing on
		// onUnlock receives fcExucuteFunctions.
		if(onUnlock != null)
			onUnlock.SendMessage("fcExucuteFunctions");
		// The denied group stays visible through the delay: showAccesGranted(0.5f) keeps it up for
		// half a second before swapping it out.
		for (int i = 0; i < uiAccesD.Length; i++)
			uiAccesD[i].gameObject.SetActive(false);
		for (int i = 0; i < uiHacking.Length; i++)
			if(uiHacking[i] != null)
				uiHacking[i].gameObject.SetActive(false);
		for (int i = 0; i < uiAccesG.Length; i++)
			uiAccesG[i].gameObject.SetActive(true);
	}

	public IEnumerator showAccesOverriding (float timeDelay) {
		currPermission = Permissions.Overriding;
		controlCanvas.gameObject.SetActive(true);
		if(computerCanvas != null)
			computerCanvas.gameObject.SetActive(false);
		for (int i = 0; i < uiAccesD.Length; i++)
			uiAccesD[i].gameObject.SetActive(false);
		for (int i = 0; i < uiAccesG.Length; i++)
			uiAccesG[i].gameObject.SetActive(false);
		yield return new WaitForSeconds(timeDelay);
		for (int i = 0; i < uiHacking.Length; i++)
			uiHacking[i].gameObject.SetActive(true);
	}

	public void fcSaveGame (string _point) {
		// The key joins level name, position, save point and "permi"; the state is stored as its
		// int value.
		PlayerPrefs.SetInt(Application.loadedLevelName+idX+idY+_point+"permi", (int)currPermission);
	}
	
	public void fcLoadGame (string _point) {
		// The current state is the fallback when no key exists.
		currPermission = (Permissions)PlayerPrefs.GetInt(Application.loadedLevelName+idX+idY+_point+"permi", (int)currPermission);
		StartValues();
	}
}
