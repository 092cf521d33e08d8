/*
 * Keeps activeObject on while at least one Player-tagged collider is inside this trigger and
 * switches it off when the last one leaves. It does this by sending a setObjectActive message.
 * hitCounter counts the players inside.
 */
using UnityEngine;

public class OnTriggerActive : MonoBehaviour {

	public Transform activeObject;
	int hitCounter = 0;
	public bool canSetActive = true;

	void Start () {
        // Starts off, so the object only wakes once a player enters.
        activeObject.SendMessage("setObjectActive", false);
	}

	void OnTriggerEnter (Collider hit) {
		if(!canSetActive) 
			return;

		if(hit.tag == "Player") {
            hitCounter++;

            if(hitCounter == 1)
            setObjectActiveTrue();
        }
	}


	void OnTriggerExit (Collider hit) {
		if(!canSetActive) 
			return;

		if(hit.tag == "Player") {
			hitCounter--;
			// Clamps at 0, so an exit without a matching enter can't leave the count negative.
			if(hitCounter < 0)
				hitCounter = 0;
            if (hitCounter == 0)
                setObjectActiveFalse();
		}
	}

	public void setObjectActiveTrue() {
		activeObject.SendMessage("setObjectActive", true);
	}

	public void setObjectActiveFalse() {
		activeObject.SendMessage("setObjectActive", false);
	}

	public void setEnableActivation() {
		canSetActive = true;
	}
}
