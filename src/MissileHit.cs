/*
 * On meeting an astCollider, adds score, spawns an explosion under the missile's grandparent with
 * a fixed local rotation, then destroys the missile and the collider's parent object.
 */
using UnityEngine;

public class MissileHit : MonoBehaviour {

    public Transform explosion;
	public Transform myExplosion;
	public int score = 50;

    void OnTriggerEnter (Collider hit) {
		if(hit.transform.name == "astCollider") {
			MiniGameAsteroids.gameAsteroids.addScore(score);
			myExplosion = Instantiate(explosion,hit.transform.position,Quaternion.Euler(90,90,0)) as Transform;
			myExplosion.transform.parent = transform.parent.parent;
			myExplosion.localEulerAngles = new Vector3(90,0,0);
			Destroy(gameObject);
			Destroy(hit.transform.parent.gameObject);
		}
	}
}
