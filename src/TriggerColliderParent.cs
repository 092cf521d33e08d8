/*
 * In Awake, gathers the TriggerColliderChild components under this object, gives each one this
 * object's TriggedObjects, and relays their events as TriggerEnter and TriggerExit.
 */
using UnityEngine;

public class TriggerColliderParent : MonoBehaviour {

	TriggerColliderChild[] col = new TriggerColliderChild[0];

	public event EventHendler TriggerEnter;
	public event EventHendler TriggerExit;
    private TriggedObjects triggedObjects;
	public delegate void EventHendler(Transform other);

	void Awake () {
		
		// Finds only children on active objects, so children inactive at Awake are never wired.
		col = GetComponentsInChildren<TriggerColliderChild>();

		for(int i = 0; i < col.Length; i++) {
			col[i].ChildTriggerEnter += ATriggerEnter;
			col[i].ChildTriggerExit += ATriggerExit;
            triggedObjects = gameObject.GetComponent<TriggedObjects>();
            col[i].setTriggedObjects(triggedObjects);
        }
	}

	void ATriggerEnter(Transform other) {
		TriggerEnter(other);

	}

	void ATriggerExit(Transform other) {
		if (TriggerExit != null)
			TriggerExit(other);

	}
}
