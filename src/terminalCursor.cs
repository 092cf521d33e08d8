/*
 * Turns a terminal's screen on while the player is inside its trigger and off when the player
 * leaves. Entering makes the canvas group interactable and selects the first button. On screens
 * under 5 inches it then zooms the main camera in, and finally it enables the raycaster and
 * broadcasts interactionOn under objectRoot. Leaving reverses these steps with interactionOff.
 * currentCameraState is shared by the trigger handlers and both zoom coroutines: zoom-in stops
 * once the state reads ZoomingOut, and a new zoom-in starts only from Unzoomed.
 */
using UnityEngine;
using System.Collections;

public class terminalCursor : MonoBehaviour {

	public int platform, platformType;

	public enum cameraStateEnum {
		ZoomingIn,
		ZoomingOut,
		Zoomed,
		Unzoomed
	}
	
	public cameraStateEnum currentCameraState = cameraStateEnum.Unzoomed;

	public CanvasGroup displayCanvas;
	public GameObject firtsTerminalButton;

	public Transform playerInventory;

	public Camera mainCamera;
	public float originalFov;
	public float triggerFov;
	public bool changeFOV = true;

	public UnityEngine.UI.GraphicRaycaster canvasUISide;

	public Transform objectRoot;

	void Awake () {
		platform = runtimePlatform.fcGetPlatform ();
		platformType = runtimePlatform.fcGetPlatformType ();
	}

	void Start () {
		canvasUISide.enabled = false;

		mainCamera = Camera.main;

		if (changeFOV) {
			originalFov = mainCamera.fieldOfView;
			// The zoomed FOV is two thirds of the starting one, so 60 gives 40. When changeFOV is
			// false, both values stay as set in the inspector.
			triggerFov = originalFov / 3 * 2;
		}
	
		playerInventory = GameObject.FindGameObjectWithTag ("playerInventory").transform;
		displayCanvas.interactable = false;

	}

	void Update () {
	
	}

	/// <summary>
	/// Unity runs a trigger handler that returns IEnumerator as a coroutine, so the raycaster and
	/// interactionOn wait until the zoom finishes.
	/// </summary>
	IEnumerator OnTriggerEnter (Collider other) {
	
		if (other.CompareTag("Player")) {
			displayCanvas.interactable = true;

			if (firtsTerminalButton != null) {
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (firtsTerminalButton);
			}
		
			if (changeFOV && runtimePlatform.fcGetLenghtOfDiagonalInInch () < 5f && currentCameraState == cameraStateEnum.Unzoomed) {
				yield return StartCoroutine (zoomCameraIn ());
				currentCameraState = cameraStateEnum.Zoomed;
			}
			canvasUISide.enabled = true;

			if (objectRoot != null) {
				objectRoot.BroadcastMessage ("interactionOn",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	IEnumerator OnTriggerExit (Collider other) {
		if (other.CompareTag("Player")) {
			displayCanvas.interactable = false;

			if (changeFOV && runtimePlatform.fcGetLenghtOfDiagonalInInch () < 5f) {
				currentCameraState = cameraStateEnum.ZoomingOut;
				StopCoroutine(zoomCameraIn());
				yield return StartCoroutine(zoomCameraOut());

				// Unzoomed is set only 0.1 s after the zoom-out ends, so entering again in that
				// window does not zoom.
				yield return new WaitForSeconds (0.1f);
				currentCameraState = cameraStateEnum.Unzoomed;
			}
			canvasUISide.enabled = false;

			if (objectRoot != null) {
				objectRoot.BroadcastMessage ("interactionOff",SendMessageOptions.DontRequireReceiver);
			}
		}
		
	}

	IEnumerator zoomCameraIn () {
		// Zooms at 35 degrees per second; 60 to 40 takes about 0.57 s.
		while (mainCamera.fieldOfView > triggerFov && currentCameraState != cameraStateEnum.ZoomingOut) {
			mainCamera.fieldOfView -= Time.deltaTime * 35f;
			currentCameraState = cameraStateEnum.ZoomingIn;
			yield return null;
		}
	}
	
	IEnumerator zoomCameraOut () {
		// Zooms out at 75 degrees per second, about twice as fast; 40 back to 60 takes about 0.27
		// s.
		while (mainCamera.fieldOfView < originalFov) {
			mainCamera.fieldOfView += Time.deltaTime * 75f;
			currentCameraState = cameraStateEnum.ZoomingOut;

			yield return null;
		}
	}

	/// <summary>
	/// Sets the button that is selected on the next entry.
	/// </summary>
	void fcSetFirstSelectedButton (GameObject _button) {
		firtsTerminalButton = _button;
	}
}
