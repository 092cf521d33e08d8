/*
 * A multi-ring lock whose rings spin while it is locked, with each click choosing a ring by its
 * distance from the center. Start registers onClickEnter on controlls.actionPerformed and gives
 * each LockPart its index. A click inside a ring's arc sets it; a miss unsets one set ring chosen
 * at random. When all rings are set, onStatusChanged runs the unlock effects and clears isLocked,
 * which stops spinning and ignores further clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockScript : MonoBehaviour {
	private int currLevelID = 0;
	public PanelGameControlls controlls;
	public bool isLocked = true;
	public LockPart[] lPart = new LockPart[0];
	public LockColorChange[] outlineColor = new LockColorChange[0];
	public Transform rootMiddle;
	public float startRadius = 0;
	public float endRadius = 1;
	public Transform cursorRoot;
	public Transform cursorPosition;
	public float gizmosSize = 0.01f;
	public PlayAudio audioAccept;
	public PlayAudio audioError;
	public PlayAudio audioAccesGranted;
	public Transform onUnlockedT;
	string idX = string.Empty;
	string idY = string.Empty;
	
	void Start () {
		idX = transform.localPosition.x.ToString();
		idY = transform.localPosition.y.ToString();
		
		controlls.actionPerformed += onClickEnter;
		for (int i = 0; i < lPart.Length; i++)
			lPart[i].setLockParent(this, i);
	}

	private void AwakeValues () {
		if(!isLocked)
			gameObject.SetActive(false);
	}

	void Update () {
		if(Time.timeScale == 0 || Time.deltaTime == 0)
			return;

		if(isLocked)
			rotateCursor();
	}

	public void onClickEnter (Vector3 clickPos) {
		if(!isLocked)
			return;
		Vector3 clickPosLocal = rootMiddle.transform.InverseTransformPoint(clickPos);
		// Scaled by rootMiddle's x scale so it compares with startRadius and endRadius.
		float clickDistance = clickPosLocal.magnitude * rootMiddle.localScale.x;
		
		// Maps the radius band onto ring indices: with radii 0 and 1 and three rings, a distance
		// of 0.5 gives 1.5, truncated to ring 1; Lerp clamps, so clicks past endRadius choose the
		// outermost ring.
		int currLPartID = Mathf.Clamp( (int)Mathf.Lerp(0, lPart.Length, (clickDistance-startRadius)/(endRadius-startRadius)), 0, lPart.Length-1);
		if(lPart[currLPartID].isOnPosition)
			return;

		if(lPart[currLPartID].isCorrectRotation()) {
			audioAccept.enableAudio();
			int checkIsLocked = 0;
			for (int i = 0; i < lPart.Length; i++)
				if(lPart[i].isOnPosition)
					checkIsLocked++;
			if(checkIsLocked == lPart.Length)
				setIsLocked(false);
		} else {
			// Builds a random order of all ring indices, redrawing until an unused index comes up.
			int[] randomLPartArray = new int[lPart.Length];
			for (int i = 0; i < randomLPartArray.Length; i++)
				randomLPartArray[i] = -1; 
			for (int i = 0; i < randomLPartArray.Length; i++) {
				while(randomLPartArray[i] == -1) {
					int r = Random.Range(0,randomLPartArray.Length);
					bool rIsConstist = false;
					for (int j = 0; j < i; j++) {
						if(r == randomLPartArray[j]) {
							rIsConstist = true;
							break;
						}
					}
					if(!rIsConstist)
						randomLPartArray[i] = r;
				}
			}

			// Only the first set ring in that order is reset; if none is set, the miss changes
			// nothing.
			for (int i = 0; i < lPart.Length; i++) {
				if(lPart[randomLPartArray[i]].isOnPosition) {
					lPart[randomLPartArray[i]].reactive();
					audioError.enableAudio();
					break;
				}
			}
		}
	}
	
	public void rotateCursor () {
		for (int i = 0; i < lPart.Length; i++) {
			if(!lPart[i].isOnPosition)
				lPart[i].rotate();
		}
	}

	public void setIsLocked (bool _isLocked) {
		onStatusChanged();
	}

	public void onStatusChanged () {
		bool checkIsUnlocked = true;
		for (int i = 0; i < lPart.Length; i++) {
			if(!lPart[i].isOnPosition)
				checkIsUnlocked = false;
		}
		// The unlock effects run only on the change from locked to all rings set.
		if(isLocked && checkIsUnlocked)
			onIsUnlocked();
		else if(!isLocked && !checkIsUnlocked)
			onIsLocked();
		
		isLocked = !checkIsUnlocked;
	}

	public void onIsLocked () {

	}

	public void onIsUnlocked () {
		for (int i = 0; i < outlineColor.Length; i++)
			outlineColor[i].setNewStatus(StatusValueType.POSITIVE);
		audioAccesGranted.enableAudio();
		for (int i = 0; i < lPart.Length; i++)
			lPart[i].setUITextColorWhite();
		if(onUnlockedT)
			onUnlockedT.SendMessage("showAccesGranted", 0.5f, SendMessageOptions.DontRequireReceiver);
	}

	void OnDrawGizmos () {
		Gizmos.color = Color.gray;
		Gizmos.matrix = transform.localToWorldMatrix;
		// Draws a cube offset by each radius along -x from rootMiddle in this object's space, for
		// tuning the click band in the editor.
		Gizmos.DrawCube(rootMiddle.localPosition-new Vector3(startRadius, 0, 0), new Vector3(1, 1, 1)*gizmosSize);
		Gizmos.DrawCube(rootMiddle.localPosition-new Vector3(endRadius, 0, 0), new Vector3(1, 1, 1)*gizmosSize);
	}
}
