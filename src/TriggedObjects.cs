/*
 * Tracks the transforms inside the child triggers that TriggerColliderParent reports. Entries that
 * have a Rigidbody are added once, and exits remove them. Other scripts read triggerObjects
 * directly or clear it.
 */
using UnityEngine;

[RequireComponent(typeof(TriggerColliderParent))]
public class TriggedObjects : MonoBehaviour {

	TriggerColliderParent tcp;
	public Transform[] triggerObjects = new Transform[0];

	void Awake() {
		tcp = GetComponent<TriggerColliderParent>();
		tcp.TriggerEnter += TriggerEnter;
		tcp.TriggerExit += TriggerExit;
	}
	
	void TriggerEnter(Transform tToAdd) {
		if(tToAdd.GetComponent<Rigidbody>()) {
			addTransform(tToAdd);
		}
	}
	
	void TriggerExit(Transform tToRemove) {
		removeTransform(tToRemove);
		// Inactive or destroyed entries are pruned only when a Player-tagged object leaves.
		if(tToRemove.transform.tag == "Player") {
			for(int i = 0; i < triggerObjects.Length; i++) {
				if(!triggerObjects[i] || !triggerObjects[i].gameObject.active) {
					triggerObjects = DynamicArray.RemoveItemInArray(triggerObjects,i);
					// Steps back so the item that shifted into slot i is checked too.
					i--;
				}
			}
		}
	}

	public bool findTransform(Transform tToAdd) {
		for(int i = 0; i < triggerObjects.Length; i++) {
			if(tToAdd == triggerObjects[i]) {
				return true;
			}
		}
		return false;
	}

	public void addTransform(Transform tToAdd) {
		// Ignores duplicates, so a body touching several child triggers appears once.
		if(findTransform(tToAdd)) 
			return;

		triggerObjects = DynamicArray.AddItemToArray(triggerObjects,tToAdd);
	}

	public void removeTransform(Transform tToRemove) {
		for(int i = 0; i < triggerObjects.Length; i++) {
			if(tToRemove == triggerObjects[i]) {
				triggerObjects = DynamicArray.RemoveItemInArray(triggerObjects,i);
				break;
			}
		}
	}

	public void clearTriggerObjects() {
		triggerObjects = new Transform[0];
	}
}
