/*
 * Hides its own renderer and tracks whether the player is inside this trigger. When
 * fcApplyDamageFromDoor is called from elsewhere, it sends the player 100 damage, but only if the
 * player is inside and closer than 1.1 units.
 */
using UnityEngine;

public class crazyDoorDamagetrigger : MonoBehaviour
{
    public Transform player;
    public bool inTrigger;
    public float distance;
	// Use this for initialization
	void Start ()
    {
        // If no object is tagged Player, FindGameObjectWithTag returns null and Start throws here.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        if (gameObject.GetComponent<Renderer>() != null)
        {
            gameObject.GetComponent<Renderer>().enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            inTrigger = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            inTrigger = false;
        }
    }

    public void fcApplyDamageFromDoor()
    {
        if (inTrigger)
        {
            distance = Vector3.Distance(player.position, transform.position);
            // Being inside the trigger is not enough, since a large trigger still misses a player
            // 1.1 units or more away.
            if (distance<1.1f)
            {
                player.BroadcastMessage("fcStartPlayerDamageOnce", 100f);
            }
        }
    }
}
