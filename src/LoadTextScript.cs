/*
 * On Start, sets each listed UI Text to the string ltLoad.ltl.fcGT returns for its textName.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadTextScript : MonoBehaviour {
	public textClass[] texts;
	void Start () {
		for (int i = 0; i < texts.Length; i++) {
			texts[i].uiText.text = ltLoad.ltl.fcGT(texts[i].textName);
		}
	}
}
[System.Serializable]
public class textClass {
	public string textName = string.Empty;
	public Text uiText;
}
