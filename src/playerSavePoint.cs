using UnityEngine;

public class playerSavePoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnDrawGizmos() {
		// Drawn only in the editor; the 0.3 cube marks the exact save position.
		Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.3f));
		// Icon sits 0.5 above the cube so both stay visible; "save.png" must exist in
		// Assets/Gizmos.
		Gizmos.DrawIcon(transform.position + new Vector3(0.0f, 0.5f, 0.0f), "save.png", false);
	}

	/// <summary>
	/// The Player walking in saves the game at this point; the point's name ends in its digit.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Player")) {
			FindObjectOfType<mainSaveAndLoad> ().SendMessage ("fcMainSave", gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
