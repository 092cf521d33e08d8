/*
 * Filters trigger contacts on a child collider and passes them up as events. An enter passes only
 * for a non-kinematic, non-trigger rigidbody whose tag is in reactTags and that TriggedObjects
 * doesn't already hold. Every exit is passed up without filtering.
 */
using UnityEngine;

public class TriggerColliderChild : MonoBehaviour {

    private TriggedObjects triggedObjects;
    public string[] reactTags = new string[0];

	public event EventHendler ChildTriggerEnter;
	public delegate void EventHendler(Transform other);
	public event EventHendler ChildTriggerExit;

    public void setTriggedObjects(TriggedObjects tO)
    {
    	triggedObjects = tO;
    }

	void OnTriggerEnter(Collider other)
    {
        // Objects without a Rigidbody, and kinematic ones, are not reported.
        if (!other.gameObject.GetComponent(typeof(Rigidbody))){ return; }

        if (((Rigidbody)other.gameObject.GetComponent(typeof(Rigidbody))).isKinematic){ return; }

        if (!other.isTrigger)
        {
        	
			bool reactAtTrigger = false;
        	// With an empty reactTags, no enter ever passes.
        	for(int i = 0; i < reactTags.Length; i++) {
        		if(reactTags[i] == other.tag)
        		reactAtTrigger = true;
        	}

			if(!reactAtTrigger) {
				return;
			}

            if (triggedObjects)
            {
                // A body already tracked through another child is not reported again.
                if (!triggedObjects.findTransform(other.transform))
                {
                   ChildTriggerEnter(other.transform);
                }
                else
                {
                    return;
                }
            }
            else
            {
                ChildTriggerEnter(other.transform);
            }			
        }
    }
    void OnTriggerExit(Collider other)
    {
		// Exits go up without filtering. removeTransform ignores transforms it doesn't hold.
		ChildTriggerExit(other.transform);
    }
}
