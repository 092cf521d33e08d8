/*
 * Switches listed GameObjects on or off. fcSetActive turns activeTrue objects on and activeFalse
 * objects off, and Start can pre-hide either list. Gizmos draw green lines to activeTrue targets
 * and red lines to activeFalse targets.
 */
using UnityEngine;

public class SetObjectActive : MonoBehaviour {

public bool deactiveTrueOnStart;
public bool deactiveFalseOnStart;
public GameObject[] activeTrue = new GameObject[0];
public GameObject[] activeFalse = new GameObject[0];


void Start(){
// Hides the activeTrue objects so that a later fcSetActive call reveals them.
if(deactiveTrueOnStart){
	setActiveTrueToFalse();
}
if(deactiveFalseOnStart){
	setActiveFalse();
}
	
}

void fcSetActive(){
	setActiveTrue();
	setActiveFalse();
}

public void setActiveTrue(){

	for (int i = 0; i < activeTrue.Length; i++) {
		activeTrue[i].SetActive(true);
	}

}

public void setActiveTrueToFalse(){

	for (int i = 0; i < activeTrue.Length; i++) {
		activeTrue[i].SetActive(false);
	}
	
}

public void setActiveFalse(){

	for (int i = 0; i < activeFalse.Length; i++) {
		activeFalse[i].SetActive(false);
	}

}

/// <summary>
/// True only enables activeTrue and false only disables activeFalse; neither call touches the other
/// list.
/// </summary>
public void setObjectActive(bool setA){
	if(setA == true){
		setActiveTrue();
	}else{
		setActiveFalse();
	}
}
 
void OnDrawGizmos(){
Gizmos.color = Color.green;
	for (int i = 0; i < activeTrue.Length; i++) {
	if(!activeTrue[i]){
		continue;
	}
Gizmos.DrawLine(transform.position, activeTrue[i].transform.position);
	}

Gizmos.color = Color.red;

	for (int i = 0; i < activeFalse.Length; i++) {
	if(!activeFalse[i]){
		continue;
	}
Gizmos.DrawLine(transform.position, activeFalse[i].transform.position);
	}

}


}
