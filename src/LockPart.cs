/*
 * One ring of a lock, whose cursor spins until the player stops it inside a target arc. LockScript
 * calls setLockParent with the ring's index, which randomizes speed and start angle and shows the
 * localized status label; isCorrectRotation and reactive then switch the ring between set and
 * unset, recoloring its parts and label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockPart : MonoBehaviour {
	public LockColorChange[] lockPartColor = new LockColorChange[0];
	public bool isOnPosition = false;	
	public int startRotation = 0;
	LockScript lockParent;
	private int lockID = -1;
	public float targetRotation = 0;
	public float rotationSpeed = 5;
	public float rotationSpeedRandom = 0.3f;
	public int targetRotationRange = 20;
	public Transform cursor;
	public Text uiTextStatus;
	private string textSlot = "Lev_l";
	public string textStatusLocked = "Lock_d";
	private string textStatusUnlocked = "Unlock_d";

	private void StartValues () {
		// The arc begins at the z rotation of the first color part and spans targetRotationRange
		// degrees.
		targetRotation = lockPartColor[0].transform.localEulerAngles.z;
		rotationSpeed += Random.Range(-rotationSpeedRandom, rotationSpeedRandom);
		cursor.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
		textSlot = ltLoad.ltl.fcGT("ui_level");
		textStatusLocked = ltLoad.ltl.fcGT("ui_locked");
		textStatusUnlocked = ltLoad.ltl.fcGT("ui_unlocked");
		uiTextStatus.text = string.Empty+textSlot+" "+(lockID+1)+": "+textStatusLocked;
		setUITextColorRed();
	}

	public bool isCorrectRotation () {
		float minRotation = targetRotation;
		float maxRotation = targetRotation+targetRotationRange;
		float cursorRotation = cursor.localEulerAngles.z;
		// Handles an arc crossing 360: target 350 with range 20 gives 350..370, and a cursor at 5
		// degrees is tested against -10..10, so it counts as inside.
		if(maxRotation > 360 && cursorRotation < 180) {
			maxRotation -= 360;
			minRotation -= 360;
		}
		// Both bounds are exclusive.
		if(cursorRotation < maxRotation && cursorRotation > minRotation) {
			isOnPosition = true;
			cursor.gameObject.SetActive(false);
			for (int i = 0; i < lockPartColor.Length; i++)
				lockPartColor[i].setNewStatus(StatusValueType.POSITIVE);
			uiTextStatus.text = string.Empty+textSlot+" "+(lockID+1)+": "+textStatusUnlocked;
			setUITextColorGreen();
			return true;
		}
		return false;
	}

	public void setLockParent (LockScript parent, int lID) {
		lockParent = parent;
		lockID = lID;
		StartValues ();
	}

	public void rotate () {
		// rotationSpeed is degrees per frame at 60 fps; a speed of 5 turns 300 degrees per second.
		cursor.localEulerAngles += new Vector3(0, 0, rotationSpeed*Time.deltaTime*60);
	}

	public void reactive () {
		cursor.gameObject.SetActive(true);
		isOnPosition = false;
		for (int i = 0; i < lockPartColor.Length; i++)
			lockPartColor[i].setNewStatus(StatusValueType.NEGATIVE);
		uiTextStatus.text = string.Empty+textSlot+" "+(lockID+1)+": "+textStatusLocked;
		setUITextColorRed();
	}

	public void setUITextColorRed () {
		uiTextStatus.color = Color.red;
	}

	public void setUITextColorGreen () {
		uiTextStatus.color = Color.green;
	}

	public void setUITextColorWhite () {
		uiTextStatus.color = Color.white;
	}
}
