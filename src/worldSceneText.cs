using UnityEngine;

/// <summary>
/// Shows world-space text translated from a key.
/// </summary>
public class worldSceneText : MonoBehaviour {

	public UnityEngine.UI.Text sceneText;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void fcSetWorldText (string _text) {
		sceneText.text = ltLoad.ltl.fcGT (_text);
	}
}
