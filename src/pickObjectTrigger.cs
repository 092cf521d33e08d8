using UnityEngine;

public class pickObjectTrigger : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        // Sends trigger events to objectToPick on this object or a parent, so the pick-up area can
        // be a separate child collider.
        transform.SendMessageUpwards("fcTriggerEnter", other);
    }

    void OnTriggerExit(Collider other)
    {
        transform.SendMessageUpwards("fcTriggerExit", other);
    }

}
