/*
 * Each physics step, moves every tracked object directly by Translate, away from the zone along
 * the chosen local axes with addDirection added. The list comes from TriggedObjects, which
 * TriggerColliderParent feeds. With setObjectDisabledByTime on, the zone deactivates itself
 * timeToDisable seconds after it was enabled and clears the list.
 */
using UnityEngine;

public class TriggerColliderAddForce : MonoBehaviour {

	TriggerColliderParent tcp;
	TriggedObjects rigs;

	/// <summary>
	/// Starts at zero and gets the box's local center in Awake.
	/// </summary>
	Vector3 center = Vector3.zero;
	public float pushingPower = 10f;
	public Vector3 addDirection = new Vector3(0f,0.3f,0f);
    public bool setObjectDisabledByTime = true;
    public float timeToDisable = 5f;
    /// <summary>
    /// -1 means no timer is running. OnEnable sets the timer.
    /// </summary>
    float disableTime = -1f;


    public bool world;
    public bool pushX = false;
    public bool pushY = false;
    public bool pushZ = false;
    /// <summary>
    /// When set, entries with neither a Rigidbody nor a pickable objectToPick are dropped from the
    /// list.
    /// </summary>
    public bool exitNotRigObject;
	public bool bothSides = true;
	

	void Awake() {
		tcp = GetComponent<TriggerColliderParent>();
		rigs = GetComponent<TriggedObjects>();
		// The box collider's local center, taken through the transform, gives the zone's middle
		// when working out which side of the zone a body is on.
		center += GetComponent<BoxCollider>().center;
	}

	void FixedUpdate () {

        //PUSH OBJECT WITH RIGIDBODY
		for(int i = 0; i < rigs.triggerObjects.Length; i++) {
            // A body destroyed inside sends no exit, so its entry is passed over.
            if (!rigs.triggerObjects[i])
                continue;
            Vector3 pushDirection = getPushDirection(rigs.triggerObjects[i]);
            objectToPick objectPick = rigs.triggerObjects[i].GetComponent<objectToPick>();

            // Bodies with a Rigidbody are moved. Objects without one move only if their
            // objectToPick has canPick set to 1.
            if (rigs.triggerObjects[i].GetComponent<Rigidbody>())
            {
                rigs.triggerObjects[i].Translate(pushDirection * pushingPower * Time.fixedDeltaTime, Space.World);
            } else if(objectPick && objectPick.canPick == 1) {
                rigs.triggerObjects[i].Translate(pushDirection * pushingPower * Time.fixedDeltaTime, Space.World);
            } else {
                if (exitNotRigObject)
                {
                	rigs.removeTransform(rigs.triggerObjects[i]);
                }
            }
		}

        // Fires once the time set in OnEnable has passed. Resetting to -1 keeps it from firing
        // again.
        if(setObjectDisabledByTime && disableTime < Time.time && disableTime != -1)
        {
            gameObject.SetActive(false);
            disableTime = -1;
            // Empties the list so the zone starts fresh when it is enabled again.
            rigs.clearTriggerObjects();
        }
    }

    Vector3 getPushDirection(Transform target)
    {
        // Measured from the box's center in world space, so the result says which side of the zone
        // the target is on.
        Vector3 pushDirection = (target.position - transform.TransformPoint(center));
        Vector3 push = Vector3.zero;
        Vector3 pushy = Vector3.zero;
        Vector3 pushz = Vector3.zero;
        if (!world)
        {
            Vector3 direction;


            if (pushX)
            {
                push = transform.right;
                direction = transform.TransformDirection(Vector3.right);
                int directionX = 1;
                // Picks the sign of the axis that points toward the target's side, so the push
                // goes outward. For example, a target on the local -x side is pushed along -right.
                if (Vector3.Dot(direction, pushDirection) < 0)
                {
                    directionX = -1;
                }
                push *= directionX;
            }


            if (pushY)
            {
                pushy = transform.up;
                direction = transform.TransformDirection(Vector3.up);
                int directionY = 1;
                if (Vector3.Dot(direction, pushDirection) < 0)
                {
                    directionY = -1;
                }
                pushy *= directionY;
            }


            if (pushZ)
            {
                pushz = transform.forward;
                direction = transform.TransformDirection(Vector3.forward);
                int directionZ = 1;
                if (Vector3.Dot(direction, pushDirection) < 0)
                {
                    directionZ = -1;
                }
                pushz *= directionZ;
            }
            
        }

        // When world is set, or no axis is chosen, the axis sum is zero and the result is just
        // addDirection normalized, which is straight up for the default (0,0.3,0).
        return ((push + pushy + pushz).normalized + addDirection).normalized;
    }


	void OnEnable()
	{
		if (setObjectDisabledByTime)
		{
			disableTime = Time.time + timeToDisable;
		}
	}
}
