using UnityEngine;

/// <summary>
/// Empty placeholder component: Start and Update do nothing.
/// </summary>
public class playVideo : MonoBehaviour {

	// Use this for initialization
	void Start () {		
		

	}

	void Update () {

	}
}
