/*
 * Sends the rigidbody forward at a set speed. Once the object drops below gameArea's bottom face,
 * it reports a leak and destroys itself.
 */
using UnityEngine;

public class Mover : MonoBehaviour {

	public float speed;
	public BoxCollider gameArea;

	void Start () {
		GetComponent<Rigidbody>().velocity = transform.forward * speed;
	}


	void FixedUpdate() {

		if(!gameArea)
			return;

		if(transform.position.y < gameArea.transform.position.y - gameArea.size.y/2) {

        	MiniGameAsteroids.gameAsteroids.addLeakedAsteroid();
        	Destroy(gameObject);
		}

	}

}
