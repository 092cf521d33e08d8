/*
 * When this trigger meets an object named astCollider, spawns explosions at both positions, ends
 * the game and destroys the collider's parent object.
 */
using UnityEngine;

public class MiniGamePlayerHit : MonoBehaviour {

	public Transform explosionAsteroid;
	public Transform explosionPlayer;
    
    void OnTriggerEnter (Collider hit) {
		if(hit.transform.name == "astCollider") {
			Instantiate(explosionAsteroid,hit.transform.position,transform.rotation);
			Instantiate(explosionPlayer,transform.position,transform.rotation);
			MiniGameAsteroids.gameAsteroids.gameOver();
			Destroy(hit.transform.parent.gameObject);
		}
	}
}
