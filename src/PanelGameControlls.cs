/*
 * Turns a click, or the first new touch, into a world point on colliderPanel and raises
 * actionPerformed with it, but only while isActive. setObjectActive switches the input and the
 * canvas raycaster together.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGameControlls : MonoBehaviour {

	public event EventHendler actionPerformed;
	public delegate void EventHendler(Vector3 pos);

	public BoxCollider colliderPanel;
	public bool isActive;
	public GraphicRaycaster panelCanvas;

	void Start () {
		panelCanvas.enabled = false;
	}
	
	void Update () {
		if(!isActive)
			return;

		// (-1,-1,-1) marks "no input", since a mouse or touch position always has z 0.
		Vector3 pos = Vector3.one * -1f;
		if(Input.touchCount == 0) {
			if(Input.GetMouseButtonDown(0)) {
				pos = Input.mousePosition;
			}
		} else {
			for(int i = 0; i < Input.touchCount; i++) {
				if(Input.touches[i].phase == TouchPhase.Began) {
					pos = Input.GetTouch(i).position;
					break;
				}
			}
		}
		if(pos != Vector3.one * -1f) {
			Ray ray = Camera.main.ScreenPointToRay(pos);
			RaycastHit hit;
			
			// The ray reaches only 5 units, and any nearer collider hit first blocks the panel.
			if(Physics.Raycast(ray, out hit, 5f)) {
				if(hit.collider == colliderPanel) {
					mouseClicked(hit.point);
				}

			}
		}
	}

	void mouseClicked(Vector3 pos) {
		if(isActive)
			actionPerformed(pos);
	}

	public void setObjectActive(bool _active) {
		isActive = _active;
		panelCanvas.enabled = _active;
	}
}
