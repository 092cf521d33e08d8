using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on each menu button. mainMenu and mainUIcontroll send it the highlight and selection
/// changes, and broadcast fcButtonInteractive over the canvas while a yes/no window is open; the
/// window's own buttons set keepInteractive so they stay usable.
/// </summary>
public class menuButton : MonoBehaviour {

	public bool keepInteractive;
	public bool isHigh;
	public Selectable button;

	void Awake () {
		button = GetComponent<Selectable> ();
	}

	void fcDeselectButton () {
		isHigh = false;
		if (EventSystem.current.currentSelectedGameObject == gameObject) {
			EventSystem.current.SetSelectedGameObject (null);
		}
	}

	void fcButtonInteractive (bool _interactive) {
		if (button != null && !keepInteractive) {
			button.interactable = _interactive;
		}
	}

	void fcButtonHigh () {
		isHigh = true;
	}

	void fcSetSelectedButton (GameObject _button) {
		EventSystem.current.SetSelectedGameObject (_button);
		isHigh = _button == gameObject;
	}
}
