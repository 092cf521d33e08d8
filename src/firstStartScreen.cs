using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class firstStartScreen : MonoBehaviour {

	public int platformType; //0 desktop || 1 mobile 
	public int platform; //0 windows || 1 mac || 2 android || 3 ios || 4 winStore ...
	public UnityEngine.UI.Text presentText;

	// Use this for initialization
	void Start () {
		StartCoroutine (loadMenu ());


	}

	IEnumerator loadMenu (){
			// A short delay so the splash draws a frame before the menu loads; build index 2 has
			// to be the menu scene.
			yield return new WaitForSeconds (0.1f); 
			Application.LoadLevel (2);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
