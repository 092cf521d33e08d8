/*
 * Drives a keypad-controlled door. Players type a code through fcEnterCode and fcDeleteCharCode,
 * and fcOpenDoor checks it via fcCheckCode before starting the open coroutine, which hands off to
 * WaitForDoorOpen. The int flags locked, lockedAllTime, opened, lockedByCard, forceClosedDoor and
 * outOfService gate the input methods. currDoorState tracks whether an animation is running, while
 * doorState is the integer that fcSaveGame stores and fcLoadGame maps back to a status text.
 * Messages such as fcForceClosedDoor, fcSetLockedByCard or fcCrazyDoors switch the door between
 * modes, and the terminalsVersionSide arrays hold screen objects for two panels, toggled by index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class computerCodeEnter : MonoBehaviour{
	/// <summary>
	/// currDoorState tracks motion only: both the open and the close coroutines set Opening, so
	/// fcOpenDoor refuses requests while the door moves either way.
	/// </summary>
	public enum doorStateEnum{
		Closed,
		Opening,
		Opened
	}
	public doorStateEnum currDoorState;
	/// <summary>
	/// Status code persisted by fcSaveGame. The methods below pair 0 with the locked text, 1
	/// opened, 2 forced closed, 3 out of service, 4 closed, 5 the looping mode of fcCrazyDoors and
	/// 6 power saving.
	/// </summary>
	public int doorState;
	public int previousDoorState;

	public int terminalType;

	/// <summary>
	/// When 1, fcCloseDoor sets locked back to 1 after each opening, so a correct code unlocks the
	/// door for one cycle only.
	/// </summary>
	public int lockedAllTime;
	/// <summary>
	/// Set to 1 as soon as the open coroutine starts, so repeated fcOpenDoor calls cannot start it
	/// twice.
	/// </summary>
	public int opened;
	public int locked;
	public int lockedByCard;
	public int forceClosedDoor;
	public int outOfService;
	public int crazyDoor;
	public int energyOn;
	public float nextTimeOnOff;
	public int energyOnOffState;

	public string code;
	public string enteredCode;

	/// <summary>
	/// 1 once fcEnterCode has accepted a key. fcCheckCode compares the code only then, and
	/// fcCloseDoor resets it to 0.
	/// </summary>
	public int passCodePage;

	public Text lockedText;
	public Text enterPasscodeText;
	public Text enteredPassCodetext;

	public Text lockedText2;
	public Text enterPasscodeText2;
	public Text enteredPassCodetext2;
	
	public AudioSource errorSound;
	public AudioSource OpenSound;
	public AudioSource openDoorSound;
	
	public AudioSource errorSound2;
	public AudioSource OpenSound2;
	public AudioSource openDoorSound2;

	/// <summary>
	/// Each side needs at least eight entries, since fcSetTerminalSide1 and fcSetTerminalSide2
	/// index 0 through 7. Entry 4 is shown by fcSetLockedByCard, and entry 5 is the screen toggled
	/// by the energy methods.
	/// </summary>
	public GameObject[] terminalsVersionSide1;
	public GameObject[] terminalsVersionSide2;

	public Animation openDoorAnimation;
	public Transform doorObject;

	public float doorAnimationSpeed = 1f;

	public string uiClosed;
	public string powerSavingMode;

	public Color gizmoColor;

	/// <summary>
	/// Built in Awake from saveRoot's local position and put into every PlayerPrefs key, so doors
	/// in the same level get separate saves.
	/// </summary>
	public string idX;
	public string idY;
	public Transform saveRoot;
	
	/// <summary>
	/// These targets receive fcExucuteFunctions when the door starts opening or closing; the gizmo
	/// lines below show the links in the editor.
	/// </summary>
	public Transform onDoorOpen; 
	public Transform onDoorClose; 
	public Transform[] onDoorOpenArray;
	public Transform[] onDoorCloseArray;

	void OnDrawGizmos(){
		Gizmos.color = gizmoColor;
		Gizmos.DrawIcon(transform.position + new Vector3(0, 0.3f, 0), "key.png", false);

		if (onDoorOpen != null){
			Gizmos.DrawLine(transform.position, onDoorOpen.position);
		}
		if (onDoorClose != null){
			Gizmos.DrawLine(transform.position, onDoorClose.position);
		}
	}
	
	void Awake(){
		// ToString("") gives the default number format, e.g. an x of 2.5 becomes "2.5".
		idX = saveRoot.localPosition.x.ToString("");
		idY = saveRoot.localPosition.y.ToString("");

		// Start reads locked, and Start runs after Awake, so the initial lock state must be set
		// here.
		locked = lockedAllTime;

		// Without a door object, the search below and the terminal setup are skipped, so the
		// terminal arrays keep whatever active state the scene gives them.
		if (doorObject == null){
			return;
		}
		
		// Searches only direct children; if several carry an Animation, the last one found is
		// used.
		foreach(Transform obj in doorObject){
			if(obj.GetComponent<Animation>()){
				openDoorAnimation = obj.GetComponent<Animation>();
			}
		}
		
		// Type 3 leaves only entry 3 visible on each side.
		fcSetTerminalType(3);

	}

	void Start(){
		fcLoadTexts();

		lockedText.text = "";
		enterPasscodeText.text = "";
		enteredPassCodetext.text = "";

		if(lockedText2 != null){
			lockedText2.text = "";
			enterPasscodeText2.text = "";
			enteredPassCodetext2.text = "";
		}
		
		// A door that starts unlocked shows the closed text with doorState 4; a locked one keeps
		// blank status lines.
		if (locked == 0){
			lockedText.text =  uiClosed;
			doorState = 4;

			if (lockedText2 != null){
				lockedText2.text =  uiClosed;
			}
		}
	}

	public void fcLoadTexts(){
		uiClosed = ltLoad.ltl.fcGT("ui_closed");
		powerSavingMode = ltLoad.ltl.fcGT("ui_sys_on_power_saving");
	}

	void Update(){
		// While energyOnOffState is 1, the screen toggles at random intervals of 0.3 to 2 seconds,
		// giving a flicker.
		if (energyOnOffState == 1 && nextTimeOnOff < Time.time){
			nextTimeOnOff = Time.time + Random.Range(0.3f, 2f);
			fcTerminalEnegrySwitching();
		}
	}

	/// <summary>
	/// Calls fcCloseDoor at once and then every _time seconds. Calls made before the door is fully
	/// open do nothing, so the door closes on the first tick after it reaches Opened, and the ticks
	/// go on after each later opening until fcStopTimeClosingDoor cancels them.
	/// </summary>
	public void fcStartTimeClosingDoor(float _time){
		InvokeRepeating("fcCloseDoor", 0, _time);
	}
	
	public void fcStopTimeClosingDoor(){
		CancelInvoke("fcCloseDoor");
	}
	
	public void fcEnterCode(string _code){		
		// Keys count only on a door locked by code that is not card-locked, forced closed or out
		// of service.
		if (lockedByCard == 0 && locked == 1 && forceClosedDoor == 0 && outOfService == 0){
		
			passCodePage = 1;
			lockedText.text = "";
			enterPasscodeText.text = ltLoad.ltl.fcGT("ui_enterCode");

			if(lockedText2 != null){
				lockedText2.text = "";
				enterPasscodeText2.text = ltLoad.ltl.fcGT("ui_enterCode");
			}

			// Input is appended only while fewer than six characters are held, e.g. "12345" plus
			// "6" gives "123456", and further keys are ignored.
			if (enteredCode.Length < 6){
				enteredCode = enteredCode + _code;
				fcStarPassCode();
			}
		}
	}
	
	public void fcDeleteCharCode(){
		
		if (lockedByCard == 0 && locked == 1 && forceClosedDoor == 0 && outOfService == 0){

			lockedText.text = "";
			enterPasscodeText.text = ltLoad.ltl.fcGT("ui_enterCode");

			if(lockedText2 != null){
				lockedText2.text = "";
				enterPasscodeText2.text = ltLoad.ltl.fcGT("ui_enterCode");
			}

			// Deleting on an empty entry changes nothing; otherwise one character is dropped and
			// the stars are redrawn.
			if (enteredCode.Length > 0){
				enteredCode = enteredCode.Substring(0, enteredCode.Length - 1);
				fcStarPassCode();
			}
		}
	}

	public void fcCheckCode(){
		
		if(lockedByCard == 0 && locked == 1 && forceClosedDoor == 0 && outOfService == 0){
			// passCodePage 1 means keys were typed since the last close; without it only the
			// prompt is shown.
			if (passCodePage == 1){
				if (enteredCode == code){
					lockedText.text = ltLoad.ltl.fcGT("ui_passedCode");
					enterPasscodeText.text = "";
					enteredPassCodetext.text = "";

					if(lockedText2 != null){
						lockedText2.text = ltLoad.ltl.fcGT("ui_passedCode");
						enterPasscodeText2.text = "";
						enteredPassCodetext2.text = "";
					}

					// Unlocking here does not move the door. fcOpenDoor checks locked right after
					// calling this method and starts the opening.
					locked = 0;
					OpenSound.Play();

				}else{
					lockedText.text = ltLoad.ltl.fcGT("ui_wongCode");
					enterPasscodeText.text = "";
					enteredPassCodetext.text = "";
					// A wrong code wipes the entry so the next attempt starts empty.
					enteredCode = "";
					
					if(lockedText2 != null){
						lockedText2.text = ltLoad.ltl.fcGT("ui_wongCode");
						enterPasscodeText2.text = "";
						enteredPassCodetext2.text = "";
						enteredCode = "";
					}
					errorSound.Play();
				}
			}else{
				lockedText.text = "";
				enterPasscodeText.text = ltLoad.ltl.fcGT("ui_enterCode");

				if(lockedText2 != null){
					lockedText2.text = "";
					enterPasscodeText2.text = ltLoad.ltl.fcGT("ui_enterCode");
				}
			}
		}
	}

	public void fcOpenDoor(){
		if (currDoorState != doorStateEnum.Opening && forceClosedDoor == 0 && outOfService == 0){
			// For a code-locked door the entered code is checked first, which may clear locked
			// before the open test below. Card-locked doors skip the check and open only after
			// fcCardIsOnPlace clears locked.
			if (lockedAllTime == 1){
				if (lockedByCard == 0){
					fcCheckCode();
				}
				if (passCodePage != 1){
					if (lockedByCard == 0){
						lockedText.text = "";
						enterPasscodeText.text = ltLoad.ltl.fcGT("ui_enterCode");

						if(lockedText2 != null){
							lockedText2.text = "";
							enterPasscodeText2.text = ltLoad.ltl.fcGT("ui_enterCode");
						}
					}
				}
			}

			if (locked == 0 && opened == 0){

				// opened is set before the coroutine starts, so a second call during the delays
				// cannot start another.
				opened = 1;
				// Started by name so fcLoadGame can stop it with StopCoroutine by name.
				StartCoroutine("openDoorAnimationOpen");
			}
		}
	}
	
	IEnumerator openDoorAnimationOpen(){
		currDoorState = doorStateEnum.Opening;

		if (onDoorOpen != null){
			onDoorOpen.SendMessage("fcExucuteFunctions");
		}

		// Null entries are skipped; each listed target gets the same message as onDoorOpen.
		for (var i = 0; i < onDoorOpenArray.Length; i++) {
			if (onDoorOpenArray[i] != null){
				onDoorOpenArray[i].SendMessage("fcExucuteFunctions");
			}
		}

		// The sound starts 0.2 seconds in and the clip a second later, about 1.2 seconds after the
		// open request.
		yield return new WaitForSeconds(0.2f);
		openDoorSound.Play();
		yield return new WaitForSeconds(1f);

		
		// Rewinds the clip to its start and plays it forward, scaled by doorAnimationSpeed.
		openDoorAnimation[openDoorAnimation.clip.name].normalizedTime  = 0f;
		openDoorAnimation[openDoorAnimation.clip.name].speed = 1f * doorAnimationSpeed;
		openDoorAnimation.Play();

		StartCoroutine("WaitForDoorOpen");
	}

	IEnumerator WaitForDoorOpen(){

		// Waits the clip's stored length. Only after this does the door count as Opened, which
		// fcCloseDoor requires.
		yield return new WaitForSeconds(openDoorAnimation[openDoorAnimation.clip.name].length);
		lockedText.text = ltLoad.ltl.fcGT("ui_opened");

		if(lockedText2 != null){
			lockedText2.text =  ltLoad.ltl.fcGT("ui_opened");
		}

		opened = 1;
		doorState = 1;
		
		currDoorState = doorStateEnum.Opened;
	}


	public void fcCloseDoor(){
		if (currDoorState == doorStateEnum.Opened && outOfService == 0 && opened == 1){
			opened = 0;

			// A permanently locked door relocks on closing with doorState 0; any other door shows
			// the closed text with doorState 4.
			if (lockedAllTime == 1){
				locked = 1;
				doorState = 0;
				lockedText.text =  ltLoad.ltl.fcGT("ui_locked");

				if(lockedText2 != null){
					lockedText2.text =  ltLoad.ltl.fcGT("ui_locked");
				}

			}
			
			if (lockedAllTime == 0){
				doorState = 4;
				lockedText.text =  uiClosed;

				if(lockedText2 != null){
					lockedText2.text =  uiClosed;
				}
			}

			
			// Clearing the entry and passCodePage means the next opening of a relocking door needs
			// the code typed again.
			enteredCode = "";
			passCodePage = 0;
			
			StartCoroutine("closeDoorAnimationOpen");
		}
	}
	
	IEnumerator closeDoorAnimationOpen(){
		// Opening is reused here as the moving state, so fcOpenDoor ignores requests during the
		// close delay.
		currDoorState = doorStateEnum.Opening;
		if (onDoorClose != null){
			onDoorClose.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
		}

		if (doorObject != null){
			doorObject.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
		}

		for (var i = 0; i < onDoorCloseArray.Length; i++) {
			if (onDoorCloseArray[i] != null){
				onDoorCloseArray[i].SendMessage("fcExucuteFunctions");
			}
		}

		yield return new WaitForSeconds(0.2f);
		openDoorSound.Play();
		yield return new WaitForSeconds(1f);


		// Plays the same clip backwards from its end. Closed is set as soon as playback starts,
		// not when the clip ends.
		openDoorAnimation[openDoorAnimation.clip.name].normalizedTime  = 1f;
		openDoorAnimation[openDoorAnimation.clip.name].speed = -1f * doorAnimationSpeed;
		openDoorAnimation.Play();

		currDoorState = doorStateEnum.Closed;
	}
	
	public void fcStarPassCode(){
		// One star per character, separated by spaces, e.g. "123" shows "* * *". Lengths above six
		// leave the text as it was.
		if (enteredCode.Length == 0){
			enteredPassCodetext.text = "";

			if (enteredPassCodetext2 != null){
				enteredPassCodetext2.text = "";
			}
			
		}else if (enteredCode.Length == 1){
			enteredPassCodetext.text = "*";

			if (enteredPassCodetext2 != null){
				enteredPassCodetext2.text = "*";
			}
			
		}else if(enteredCode.Length == 2){
			enteredPassCodetext.text = "* *";
			if (enteredPassCodetext2 != null){
				enteredPassCodetext2.text = "* *";
			}
			
		}else if(enteredCode.Length == 3){
			enteredPassCodetext.text = "* * *";
			if (enteredPassCodetext2 != null){
				enteredPassCodetext2.text = "* * *";
			}
			
		}else if(enteredCode.Length == 4){
			enteredPassCodetext.text = "* * * *";
			if (enteredPassCodetext2 != null){
				enteredPassCodetext2.text = "* * * *";
			}
			
		}else if(enteredCode.Length == 5){
			enteredPassCodetext.text = "* * * * *";
			if (enteredPassCodetext2 != null){
				enteredPassCodetext2.text = "* * * * *";
			}
			
		}else if(enteredCode.Length == 6){
			enteredPassCodetext.text = "* * * * * *";
			if (enteredPassCodetext2 != null){
				enteredPassCodetext2.text = "* * * * * *";
			}
		}
	}

	/// <summary>
	/// Turns the door into a permanently unlocked one showing the closed text.
	/// </summary>
	void fcClosedDoor(){
		lockedAllTime = 0;
		locked = 0;

		if (locked == 0){
			lockedText.text =  uiClosed;
			doorState = 4;
			
			if (lockedText2 != null){
				lockedText2.text =  uiClosed;
			}
		}
	}

	void fcForceClosedDoor(int _closed){
		// A permanently locked door copies _closed into its flags, so passing 0 unlocks it:
		// lockedAllTime becomes 0, the second branch below runs, and the door ends with doorState
		// 4.
		if (lockedAllTime == 1){
			lockedAllTime = _closed;
			locked = _closed;
			forceClosedDoor = _closed;
		}


		// fcCloseDoor checks outOfService, not forceClosedDoor, so the door still closes. Its
		// locked or closed text is then replaced by the forced-closed text and doorState 2, and
		// fcOpenDoor and the keypad refuse input while forceClosedDoor is 1.
		if (_closed == 1){
			forceClosedDoor = _closed;
			fcCloseDoor();
			lockedText.text = ltLoad.ltl.fcGT("ui_forceclosed");

			if(lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_forceclosed");
			}

			doorState = 2;
			
		
		}else if (lockedAllTime == 0){
			forceClosedDoor = _closed;
			lockedText.text = uiClosed;
			
			doorState = 4;

			if (lockedText2 != null){
				lockedText2.text = uiClosed;
			}
			
		}else {
			lockedAllTime = 1;
			locked = 1;
			forceClosedDoor = _closed;
			fcCloseDoor();
			lockedText.text = ltLoad.ltl.fcGT("ui_locked");

			if(lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_locked");
			}

		}
	}

	void fcOutOfServiceDoor(int _closed){
		// Same flag handling as fcForceClosedDoor. This mode also blocks input through
		// forceClosedDoor and leaves outOfService unchanged; it differs in its text, the cleared
		// keypad lines and doorState 3.
		if (lockedAllTime == 1){
			lockedAllTime = _closed;
			locked = _closed;
			forceClosedDoor = _closed;
		}

		
		if (_closed == 1){
			forceClosedDoor = _closed;
			fcCloseDoor();
			lockedText.text = ltLoad.ltl.fcGT("ui_out_of_service");

			if(lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_out_of_service");
			}

			enterPasscodeText.text = "";
			enteredPassCodetext.text = "";

			if(lockedText2 != null){
				enterPasscodeText2.text = "";
				enteredPassCodetext2.text = "";
			}

			doorState = 3;
			
			
		}else if (lockedAllTime == 0){
			forceClosedDoor = _closed;
			lockedText.text = uiClosed;
			
			doorState = 4;

			if (lockedText2 != null){
				lockedText2.text = uiClosed;
			}
			
		}else {
			lockedAllTime = 1;
			locked = 1;
			forceClosedDoor = _closed;
			fcCloseDoor();
			lockedText.text = ltLoad.ltl.fcGT("ui_locked");

			if(lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_locked");
			}

		}
	}

	/// <summary>
	/// Same pattern again, using the powerSavingMode text loaded in fcLoadTexts and doorState 6.
	/// </summary>
	void fcPowerSavingModeDoor(int _closed){
		if (lockedAllTime == 1){
			lockedAllTime = _closed;
			locked = _closed;
			forceClosedDoor = _closed;
		}
		
		
		if (_closed == 1){
			forceClosedDoor = _closed;		
			fcCloseDoor();
			lockedText.text = powerSavingMode;

			if(lockedText2 != null){
				lockedText2.text = powerSavingMode;
			}

			enterPasscodeText.text = "";
			enteredPassCodetext.text = "";

			if(lockedText2 != null){
				enterPasscodeText2.text = "";
				enteredPassCodetext2.text = "";
			}
			
			doorState = 6;
			
			
		}else if (lockedAllTime == 0){
			forceClosedDoor = _closed;
			lockedText.text = uiClosed;
			
			doorState = 4;

			if (lockedText2 != null){
				lockedText2.text = uiClosed;
			}
			
		}else {
			lockedAllTime = 1;
			locked = 1;
			forceClosedDoor = _closed;	
			fcCloseDoor();
			lockedText.text = ltLoad.ltl.fcGT("ui_locked");

			if(lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_locked");
			}

		}
	}

	/// <summary>
	/// Sets a new code and locks the door permanently; a partly typed entry is kept.
	/// </summary>
	void fcSetCodePassword(string _pass){		
		code = _pass;
		lockedAllTime = 1;
		locked = 1;
		doorState = 0;
		lockedText.text =  ltLoad.ltl.fcGT("ui_locked");
		if (lockedText2 != null){
			lockedText2.text =  ltLoad.ltl.fcGT("ui_locked");
		}
	}
	
	/// <summary>
	/// Clears the code and both lock flags, so fcOpenDoor opens the door without a check.
	/// </summary>
	public void fcUnlockDoor(){
		code = "";
		locked = 0;
		lockedAllTime = 0;
		enteredPassCodetext.text = "";
		enterPasscodeText.text = "";

		// The opened, forced-closed and out-of-service texts are kept; doorState becomes 4 in
		// every case.
		if (doorState != 1 && doorState != 2 && doorState != 3){
			lockedText.text =  uiClosed;
		}

		if (lockedText2 != null){
			if (doorState != 1 && doorState != 2 && doorState != 3){
				lockedText2.text =  uiClosed;
			}
			enterPasscodeText2.text = "";
			enteredPassCodetext2.text = "";
		}

		doorState = 4;
	}

	/// <summary>
	/// Card locking also sets lockedAllTime and locked, and lockedByCard 1 stops the keypad methods
	/// and the code check in fcOpenDoor.
	/// </summary>
	void fcSetLockedByCard(){
		terminalsVersionSide1[4].SetActive(true);
		terminalsVersionSide2[4].SetActive(true);
		
		lockedByCard = 1;
		lockedAllTime = 1;
		locked = 1;
		doorState = 0;
		lockedText.text =  ltLoad.ltl.fcGT("ui_locked");

		if (lockedText2 != null){
			lockedText2.text =  ltLoad.ltl.fcGT("ui_locked");
		}
	}
	
	/// <summary>
	/// Unlocks like fcUnlockDoor but keeps the code and lockedByCard. It also records the prior
	/// doorState in previousDoorState, which fcSaveGame stores.
	/// </summary>
	void fcCardIsOnPlace(){
		locked = 0;
		lockedAllTime = 0;
		previousDoorState = doorState;
		enteredPassCodetext.text = "";
		enterPasscodeText.text = "";

		if (doorState != 1 && doorState != 2 && doorState != 3){
			lockedText.text =  uiClosed;
		}

		if (lockedText2 != null){
			if (doorState != 1 && doorState != 2 && doorState != 3){
				lockedText2.text =  uiClosed;
			}
			enterPasscodeText2.text = "";
			enteredPassCodetext2.text = "";
		}
		
		doorState = 4;
	}

	void fcCrazyDoors(int _index){
		// Mode 1 doubles the clip speed, marks doorState 5 and sets outOfService, which blocks
		// fcOpenDoor, fcCloseDoor and the keypad. It then starts the open-close loop.
		if (_index == 1){
			doorAnimationSpeed = 2;
			doorState = 5;
			outOfService = _index;
			lockedText.text =  ltLoad.ltl.fcGT("ui_out_of_service");

			if (lockedText2 != null){
				lockedText2.text =  ltLoad.ltl.fcGT("ui_out_of_service");
			}
			fcCallCrazyDoorsMoving();

		}else {
			doorAnimationSpeed = 1;
			doorState = 4;
			lockedText.text =  uiClosed;

			if (lockedText2 != null){
				lockedText2.text =  uiClosed;
			}
			// CancelInvoke drops a pending restart. A cycle already running finishes and then
			// stops, because doorState is no longer 5.
			CancelInvoke("fcCallCrazyDoorsMoving");
		}
	}
	
	/// <summary>
	/// 1 starts the flicker in Update; 0 stops it and leaves the screen shown on both sides.
	/// </summary>
	public void fcTerminalEnegryDown(int _index){
		energyOnOffState = _index;
		if (energyOnOffState == 0){
			terminalsVersionSide1[5].SetActive(true);
			terminalsVersionSide2[5].SetActive(true);
		}
	}

	/// <summary>
	/// energyOn holds the current screen state; each call flips it along with the entry 5 objects
	/// on both sides.
	/// </summary>
	void fcTerminalEnegrySwitching(){			
		if (energyOn == 1){	
			energyOn = 0;	
			terminalsVersionSide1[5].SetActive(false);
			terminalsVersionSide2[5].SetActive(false);
		}else {			
			energyOn = 1;	
			terminalsVersionSide1[5].SetActive(true);
			terminalsVersionSide2[5].SetActive(true);
		}
	}

	void fcCallCrazyDoorsMoving(){
		StartCoroutine(fcCrazyDoorsMoving());
	}
	
	/// <summary>
	/// Unlike the normal coroutines, there are no start delays and no onDoorOpen messages; only
	/// onDoorClose is notified, when the door starts back.
	/// </summary>
	IEnumerator fcCrazyDoorsMoving(){
		
		openDoorAnimation[openDoorAnimation.clip.name].normalizedTime  = 0f;
		openDoorAnimation[openDoorAnimation.clip.name].speed = 1f * doorAnimationSpeed;
		openDoorAnimation.Play();
		openDoorSound.Play();
		
		opened = 1;
		
		yield return new WaitForSeconds(openDoorAnimation[openDoorAnimation.clip.name].length);
		
		openDoorAnimation[openDoorAnimation.clip.name].normalizedTime  = 1f;
		openDoorAnimation[openDoorAnimation.clip.name].speed = -1f * doorAnimationSpeed;
		openDoorAnimation.Play();
		openDoorSound.Play();

		opened = 0;

		if (onDoorClose != null){
			onDoorClose.SendMessage("fcExucuteFunctions");
		}

		yield return new WaitForSeconds(openDoorAnimation[openDoorAnimation.clip.name].length);
		
		// A full cycle lasts twice the clip length plus 0.15 seconds before the doorState check
		// decides whether to repeat.
		yield return new WaitForSeconds(0.15f);
		
		if (doorState == 5){
			// Restarting through Invoke lets CancelInvoke in fcCrazyDoors drop the restart before
			// it runs.
			Invoke("fcCallCrazyDoorsMoving", 0);
		}
		
	}

	/// <summary>
	/// Records the type and applies it to both panels the same way.
	/// </summary>
	public void fcSetTerminalType(int _index){
		terminalType = _index;
		fcSetTerminalSide1(_index);
		fcSetTerminalSide2(_index);
	}

	public void fcSetTerminalSide1(int _index){
		// All eight entries are hidden first, so only the ones for _index stay visible, and an
		// index outside 0 to 5 leaves the panel blank. For example, 0 shows entries 0, 5 and 6, 4
		// shows only entry 7, and 5 shows only entry 2.
		terminalsVersionSide1[0].SetActive(false);
		terminalsVersionSide1[1].SetActive(false);
		terminalsVersionSide1[2].SetActive(false);
		terminalsVersionSide1[3].SetActive(false);
		terminalsVersionSide1[4].SetActive(false);
		terminalsVersionSide1[5].SetActive(false);
		terminalsVersionSide1[6].SetActive(false);
		terminalsVersionSide1[7].SetActive(false);
		
		if (_index == 0){
			
			terminalsVersionSide1[0].SetActive(true);
			terminalsVersionSide1[5].SetActive(true);
			terminalsVersionSide1[6].SetActive(true);
			
		}else if (_index == 1){
			
			terminalsVersionSide1[1].SetActive(true);
			
		}else if (_index == 2){
			
			terminalsVersionSide1[2].SetActive(true);
			terminalsVersionSide1[5].SetActive(true);
			terminalsVersionSide1[6].SetActive(true);
			
		}else if (_index == 3){
			
			terminalsVersionSide1[3].SetActive(true);
			
		}else if (_index == 4){
			
			terminalsVersionSide1[7].SetActive(true);
			
		}else if (_index == 5){
			
			terminalsVersionSide1[5].SetActive(false);
			terminalsVersionSide1[2].SetActive(true);
		}
	}
	
	/// <summary>
	/// Mirror of fcSetTerminalSide1 for the second panel.
	/// </summary>
	public void fcSetTerminalSide2(int _index){
		terminalsVersionSide2[0].SetActive(false);
		terminalsVersionSide2[1].SetActive(false);
		terminalsVersionSide2[2].SetActive(false);
		terminalsVersionSide2[3].SetActive(false);
		terminalsVersionSide2[4].SetActive(false);
		terminalsVersionSide2[5].SetActive(false);
		terminalsVersionSide2[6].SetActive(false);
		terminalsVersionSide2[7].SetActive(false);
		
		if (_index == 0){
			
			terminalsVersionSide2[0].SetActive(true);
			terminalsVersionSide2[5].SetActive(true);
			terminalsVersionSide2[6].SetActive(true);
			
		}else if (_index == 1){
			
			terminalsVersionSide2[1].SetActive(true);
			
		}else if (_index == 2){
			
			terminalsVersionSide2[2].SetActive(true);
			terminalsVersionSide2[5].SetActive(true);
			terminalsVersionSide2[6].SetActive(true);
			
		}else if (_index == 3){
			
			terminalsVersionSide2[3].SetActive(true);
			
		}else if (_index == 4){
			
			terminalsVersionSide2[7].SetActive(true);
			
		}else if (_index == 5){
			
			terminalsVersionSide2[5].SetActive(false);
			terminalsVersionSide2[2].SetActive(true);
		}
	}

	/// <summary>
	/// 1 hides the entry 5 screen on both panels and any other value shows it. The Side1 variant
	/// below does the same for the first panel only.
	/// </summary>
	public void fcEnergyOffDisableScreen(int _index){
		if (_index == 1){
			terminalsVersionSide1[5].SetActive(false);
			terminalsVersionSide2[5].SetActive(false);
		}else {
			terminalsVersionSide1[5].SetActive(true);
			terminalsVersionSide2[5].SetActive(true);
		}
	}

	public void fcEnergyOffDisableScreenSide1(int _index){
		if (_index == 1){
			terminalsVersionSide1[5].SetActive(false);
		}else {
			terminalsVersionSide1[5].SetActive(true);
		}
	}

	/// <summary>
	/// Each key joins the level name, idX, idY, the save point and the field name, e.g. level
	/// "Lab", idX "2", idY "5" and point "A" give "Lab25Alocked".
	/// </summary>
	void fcSaveGame(string _point){
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "locked", locked);
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "opened", opened);
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "doorState", doorState);
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "previousDoorState", previousDoorState);
	}

	void fcLoadGame(string _point){
		// Each read falls back to the current value, so a missing key leaves the field unchanged.
		locked = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "locked", locked);
		// An unlocked save clears lockedAllTime, so the door does not relock on its next close.
		if (locked == 0){
			lockedAllTime = 0;
		}
		
		opened = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "opened", opened);
		doorState = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "doorState", doorState);
		previousDoorState = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "previousDoorState", previousDoorState);

		// An open door is restored by replaying the opening clip from the start and marking it
		// Opened directly, without the delays or the onDoorOpen messages.
		if (opened == 1){
			openDoorAnimation[openDoorAnimation.clip.name].normalizedTime  = 0f;
			openDoorAnimation[openDoorAnimation.clip.name].speed = 1f * doorAnimationSpeed;
			openDoorAnimation.Play();
			lockedText.text = ltLoad.ltl.fcGT("ui_opened");
			
			if (lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_opened");
			}

			currDoorState = doorStateEnum.Opened;
		}

		// A closed, unlocked save stops any opening still in progress, by name, and marks the door
		// Closed.
		if (doorState == 4 && opened == 0){
			StopCoroutine("openDoorAnimationOpen");
			StopCoroutine("WaitForDoorOpen");
			currDoorState = doorStateEnum.Closed;
		}

		// The status line is then chosen from doorState, replacing the opened text set above when
		// the two differ.
		if (doorState == 0){
			lockedText.text = ltLoad.ltl.fcGT("ui_locked");

			if (lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_locked");
			}
		
		}else if (doorState == 1){
			lockedText.text = ltLoad.ltl.fcGT("ui_opened");

			if (lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_opened");
			}
			
		}else if (doorState == 2){
			lockedText.text = ltLoad.ltl.fcGT("ui_forceclosed");

			if (lockedText2 != null){
				lockedText2.text =ltLoad.ltl.fcGT("ui_forceclosed");
			}
			
		}else if (doorState == 3){
			lockedText.text = ltLoad.ltl.fcGT("ui_out_of_service");

			if (lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_out_of_service");
			}
			
		}else if (doorState == 4){
			lockedText.text = uiClosed;

			if (lockedText2 != null){
				lockedText2.text = uiClosed;
			}
			
		}else if (doorState == 5){
			lockedText.text = ltLoad.ltl.fcGT("ui_out_of_service");

			if (lockedText2 != null){
				lockedText2.text = ltLoad.ltl.fcGT("ui_out_of_service");
			}
		}

	}
}
