using UnityEngine;

[RequireComponent (typeof (TriggerColliderParent))]
public class DisablePlayerSleep : MonoBehaviour 
{
	TriggerColliderParent tcp;

	public bool disabelPlayerSleep = true;
	public bool disableSleepLong;

	void Awake()
	{
		tcp = GetComponent<TriggerColliderParent>();
		tcp.TriggerEnter += TriggerEnter;
		tcp.TriggerExit += TriggerExit;
	}
	
	void TriggerEnter(Transform other)
	{
        if (other.tag == "Player")
        {
			// Looks up the root body, since the trigger may be hit by a child collider.
			Transform rootParent = GenericFunctions.getTopParent<Rigidbody>(other);
			if (rootParent)
			{
				RigidbodyFirstPersonController playerController = rootParent.GetComponent<RigidbodyFirstPersonController>();

				// Short disable wins; the long counter is raised only if it is off.
				if (disabelPlayerSleep)
				{
					playerController.disableSleep();
				}	
				else if (disableSleepLong)
				{
					playerController.disableSleepLong();
				}
			}
        }
	}

    /// <summary>
    /// Only the long mode needs undoing on exit, to keep the player's counter balanced; when the
    /// short disable won on enter, there is nothing to undo.
    /// </summary>
    void TriggerExit(Transform other)
    {
		if (disableSleepLong && !disabelPlayerSleep)
        {
			if (other.tag == "Player")
			{
				// Reads the controller from the root body, as on enter, since a child collider may
				// be the one leaving.
				RigidbodyFirstPersonController playerController = GenericFunctions.getTopParent<Rigidbody>(other).GetComponent<RigidbodyFirstPersonController>();
				if (disableSleepLong)
				{
					playerController.enableSleep();
				}	
			}
        }
    }
}
