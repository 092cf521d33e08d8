/*
 * Gives the rigidbody a random spin of up to tumble radians per second.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour {

	public float tumble = 5f;

	void Start () {
		GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * tumble;
	}
}
