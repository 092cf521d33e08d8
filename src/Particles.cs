/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class Particles : MonoBehaviour {
	
	
	void Start () {
		
	}
	
	
	void Update () {
		
	}
}
