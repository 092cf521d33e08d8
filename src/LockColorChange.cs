/*
 * Flashes a mesh's _TintColor when a status is set, then eases it back over changeColorTime, and
 * can hide the mesh once a positive flash ends.
 */
using UnityEngine;

public class LockColorChange : MonoBehaviour {
	public Color positiveColor = Color.green;
	public Color negativeColor = Color.red;
	public float changeColorTime = 0.5f;
	private Color defaultColor;
	private Color currColorChange;
	[Range(0f,1f)]
	public float positiveColorAlpha = 0;
	private StatusValueType currStatus;
	private float currColorTime = 0;
	public Transform unlockPart;
	private Material mainMaterial;
	public bool disabledOnPositive = false;

	void Start () {
		mainMaterial = unlockPart.GetComponent<MeshRenderer>().material;
		defaultColor = mainMaterial.GetColor("_TintColor");
	
	}

	void Update () {
		// A paused time scale freezes the fade where it is.
		if(Time.timeScale == 0 || Time.deltaTime == 0)
			return;

		if(currColorTime > 0) {
			currColorTime -= Time.deltaTime;
			Color setColor = currColorChange;
			// The ratio falls from 1 to 0: negative returns from negativeColor to the starting
			// tint, positive keeps its color while alpha moves to positiveColorAlpha; with
			// changeColorTime 0.5, both are halfway after 0.25 s. Other statuses hold the set
			// color.
			if(currStatus == StatusValueType.NEGATIVE)
				setColor = Color.Lerp(defaultColor, currColorChange, currColorTime/changeColorTime);
			else if(currStatus == StatusValueType.POSITIVE)
				setColor = Color.Lerp(new Color(currColorChange.r, currColorChange.g, currColorChange.b, positiveColorAlpha), currColorChange, currColorTime/changeColorTime);
			mainMaterial.SetColor("_TintColor", setColor);

			if(currColorTime <= 0 && disabledOnPositive && currStatus == StatusValueType.POSITIVE)
				unlockPart.gameObject.SetActive(false);
		}
	}

	public void setNewStatus (StatusValueType newStatus) {
		// Reactivates the part in case an earlier positive flash hid it.
		unlockPart.gameObject.SetActive(true);
		currColorTime = changeColorTime;
		Color newColor = defaultColor;
		if(newStatus == StatusValueType.POSITIVE)
			newColor = positiveColor;
		else if(newStatus == StatusValueType.NEGATIVE) 
			newColor = negativeColor;
		currStatus = newStatus;
		currColorChange = newColor;
		mainMaterial.SetColor("_TintColor", newColor);
	}
}
