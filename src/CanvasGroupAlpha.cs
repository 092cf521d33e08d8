/*
 * Fades a set of canvas groups and images to transparent after a delay, then passes a stored flag
 * to the setters that switch their game objects, notifies another object, and can keep that flag
 * per save point. Awake snapshots the starting alphas and colors that loadOriColors writes back,
 * and builds the position part of the PlayerPrefs keys. The flags cGroupsActive and imagesActive
 * are shared by the fade coroutine, the save/load pair and fcAwake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CanvasGroupAlpha : MonoBehaviour {
	public Transform onFadeOutEnd;
	private Coroutine coroutineStartFadeOut;
	public CanvasGroup[] cGroups = new CanvasGroup[0];
	private float[] cGroupsOriAlpha = new float[0];
	public Image[] images = new Image[0];
	private Color[] imagesOriColor = new Color[0];
	public float startDelay = 2f;
	public float alphaSpeed = 1f;
	/// <summary>
	/// -1 makes setCGroupsActive and setImagesActive return early, so objects keep their scene
	/// state until a fade finishes or a load supplies a value.
	/// </summary>
	private int cGroupsActive = -1;
	private int imagesActive = -1;
	string idX = string.Empty;
	string idY = string.Empty;
	void Awake () {
		// Combined with the level name and save point, these make the keys differ per object
		// position.
		idX = transform.localPosition.x.ToString(string.Empty);
		idY = transform.localPosition.y.ToString(string.Empty);
		saveOriColors();
	}
	void fcAwake () {
		setCGroupsActive(cGroupsActive);
		setImagesActive(imagesActive);
	}
	public void startFadeOut () {
		coroutineStartFadeOut = StartCoroutine(IEstartFadeOut());
	}
	private void saveOriColors () {
		cGroupsOriAlpha = new float[cGroups.Length];
		imagesOriColor = new Color[images.Length];
		for (int i = 0; i < cGroupsOriAlpha.Length; i++)
			cGroupsOriAlpha[i] = cGroups[i].alpha;
		for (int i = 0; i < imagesOriColor.Length; i++)
			imagesOriColor[i] = images[i].color;
	}
	/// <summary>
	/// Also stops a fade that is waiting or running, but leaves the stored flags unchanged.
	/// </summary>
	public void loadOriColors () {
		for (int i = 0; i < cGroupsOriAlpha.Length; i++)
			cGroups[i].alpha = cGroupsOriAlpha[i];
		for (int i = 0; i < imagesOriColor.Length; i++)
			images[i].color = imagesOriColor[i];
		if(coroutineStartFadeOut != null)
			StopCoroutine(coroutineStartFadeOut);
	}
	private IEnumerator IEstartFadeOut () {
		yield return new WaitForSeconds(startDelay);
		int counter = 0;
		cGroupsActive = 0;
		imagesActive = 0;
		// counter is rebuilt each frame, so the loop ends only when every group and image sits at
		// alpha 0; with both arrays empty it is skipped. At alphaSpeed 1 and 60 fps an alpha of 1
		// drops about 0.0167 per frame, taking about one second.
		while(counter < cGroups.Length+images.Length) {
			yield return new WaitForSeconds(Time.deltaTime);
			counter = 0;
			for (int i = 0; i < cGroups.Length; i++) {
				cGroups[i].alpha = Mathf.Clamp(cGroups[i].alpha-Time.deltaTime*alphaSpeed, 0, 1);
				if(cGroups[i].alpha <= 0)
					counter ++;
			}
			for (int i = 0; i < images.Length; i++) {
				images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, Mathf.Clamp((images[i].color.a-Time.deltaTime*alphaSpeed), 0, 1));
				if(images[i].color.a <= 0)
					counter ++;
			}
		}
		// The flags were set to 0 before the fade, so this applies 0 to every object.
		setCGroupsActive(cGroupsActive);
		setImagesActive(imagesActive);
		if(onFadeOutEnd)
			onFadeOutEnd.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
	}
	private void setCGroupsActive (int isActive) {
		if(isActive == -1)
			return;
		for (int i = 0; i < cGroups.Length; i++) {
			cGroups[i].gameObject.SetActive(MathfX.intToBool(isActive));
		}
	}
	private void setImagesActive (int isActive) {
		if(isActive == -1)
			return;
		for (int i = 0; i < images.Length; i++) {
			images[i].gameObject.SetActive(MathfX.intToBool(isActive));
		}
	}
	public void fcLoadGame (string _point) {
		// The current flag is the fallback, so a missing key keeps it; fcAwake then applies the
		// result.
		cGroupsActive = PlayerPrefs.GetInt(Application.loadedLevelName+idX+idY+_point+"cGroupsActive", cGroupsActive);
		imagesActive = PlayerPrefs.GetInt(Application.loadedLevelName+idX+idY+_point+"imagesActive", imagesActive);
		fcAwake();
	}
	public void fcSaveGame (string _point) {
		PlayerPrefs.SetInt(Application.loadedLevelName+idX+idY+_point+"cGroupsActive", cGroupsActive);
		PlayerPrefs.SetInt(Application.loadedLevelName+idX+idY+_point+"imagesActive", imagesActive);
	}
}
