/*
 * Fades the intro's texts to transparent and its images toward endColor, then hands over and
 * removes its own game object. Start snapshots the colors every frame lerps from, and intro must
 * be set before startFadeout, as IntroText.stopIntroText does.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IntroFadeout : MonoBehaviour {

	[HideInInspector]public IntroText intro;
	public Transform endTransform;
	public Color endColor = Color.black;
	public Text[] introText = new Text[0];
	public Image[] introImages = new Image[0];
	private Color[] oriColorText = new Color[0];
	private Color[] oriColorImage = new Color[0];
	public float fadeoutSpeed = 1;
	private float startTime = -1;

	void Start (){
		oriColorText = new Color[introText.Length];
		oriColorImage = new Color[introImages.Length];
		for (int i = 0; i < introText.Length; i++)
			oriColorText[i] = introText[i].color;
		for (int i = 0; i < introImages.Length; i++)
			oriColorImage[i] = introImages[i].color;
	}

	public void startFadeout () {
		startTime = Time.time;
		StartCoroutine(fadeout());
	}

	public IEnumerator fadeout () {
		while(true) {
			yield return new WaitForSeconds(Time.deltaTime);
			// Elapsed seconds times fadeoutSpeed; Color.Lerp clamps it to 0..1, so at fadeoutSpeed
			// 0.5 the fade lasts two seconds and ends once this passes 1.
			float currTime = (Time.time-startTime)*fadeoutSpeed;
			for (int i = 0; i < introText.Length; i++)
				introText[i].color = Color.Lerp(oriColorText[i], new Color(introText[i].color.r, introText[i].color.g, introText[i].color.b, 0), currTime);
			for (int i = 0; i < introImages.Length; i++)
				introImages[i].color = Color.Lerp(oriColorImage[i], endColor, currTime);
			if(currTime > 1) {
				for (int i = 0; i < introText.Length; i++)
					introText[i].text = string.Empty;
				// A later startMainIntro sees this and destroys the intro instead of replaying it.
				intro.isActive = false;
				if(endTransform != null)
					endTransform.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
				
				// Leaves three frames between the notification and the Destroy.
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				Destroy(this.gameObject);
				break;
			}
		}
	}
}
