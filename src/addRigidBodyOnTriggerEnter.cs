/*
 * Tracks whether the player is inside this trigger in the public entered flag, and tells each
 * tagged object with a Rigidbody to cancel its velocity check on entry and start it again on exit,
 * by messages its own scripts receive.
 */
using UnityEngine;

public class addRigidBodyOnTriggerEnter : MonoBehaviour
{
    public bool entered;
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
        if (other.CompareTag("Player"))
        {
            entered = true;
        }
        if (other.CompareTag("rigidBodyObject") && other.gameObject.GetComponent<Rigidbody>() != null)
        {
            other.SendMessage("cancelCheckVelocity");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            entered = false;
        }
        if (other.CompareTag("rigidBodyObject") && other.gameObject.GetComponent<Rigidbody>() != null)
        {
            other.SendMessage("startChechVelocity");
        }
    }
}
