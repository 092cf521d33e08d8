/*
 * Plays a hyperspace jump. A coroutine stretches the particle renderer's length scale from
 * startLength to endLength along lengthByCurve over animationTime. Once progress passes swapTime -
 * 0.2 it fires the entered message a single time and fades the static stars' tint alpha, and near
 * the end it hides both renderers. hyperActivated is saved and loaded through PlayerPrefs under a
 * key built from the scene name and this object's local x and y.
 */
using UnityEngine;
using System.Collections;

public class HyperSpaceGame : MonoBehaviour {

public new ParticleSystemRenderer renderer;
public ParticleSystemRenderer rendererStarsStatic;
public float startLength = -50;
public float endLength = -100;
public float animationTime = 3;
public float currTime = 0;
public AnimationCurve lengthByCurve = new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));

public float swapTime = 0.85f;

public Transform OnHyperSpaceEnteredT;
public int hyperActivated;

/// <summary>
/// Filled in Awake; makes the save key differ between objects placed at different positions.
/// </summary>
string idX = string.Empty; 
string idY = string.Empty;

void Awake(){
	idX = transform.localPosition.x.ToString();
	idY = transform.localPosition.y.ToString();
}

void fcStart(){
	if(hyperActivated == 1 && OnHyperSpaceEnteredT){
	OnHyperSpaceEnteredT.SendMessage("emitOneTime");
	}
}

public void startHyperSpace(){

	StartCoroutine(HyperSpaceEffect());

}

IEnumerator HyperSpaceEffect(){
	
	currTime = 0;
	
	while(true){
	
	float currTime01 = currTime / animationTime;
	
	
	renderer.lengthScale = Mathf.Lerp(startLength, endLength, lengthByCurve.Evaluate(currTime01));
	currTime += Time.deltaTime;
	yield return new WaitForSeconds(Time.deltaTime);


	
	// With swapTime 0.85 this threshold is progress 0.65, which is about 1.95 s of a 3 s
	// animation.
	if(currTime01 > swapTime - 0.2f){
		
		// The hyperActivated check makes the entered message fire only once per jump.
		if(hyperActivated == 0){

			hyperActivated = 1;
			OnHyperSpaceEntered();

		}
		
		Color matColor = rendererStarsStatic.material.GetColor("_TintColor");
		
		// The rate empties full alpha over the remaining 35% of progress, in seconds of animationTime.
		float decreaseA = (1 / ((1 - (swapTime - 0.2f)) * animationTime)) * Time.deltaTime;
		float newAlpha = Mathf.Clamp((matColor.a - decreaseA),0,1);
		rendererStarsStatic.material.SetColor("_TintColor", new Color(matColor.r, matColor.g, matColor.b, newAlpha));
		
	}
	
	
	// The loop stops at 99% progress, which is about 2.97 s when animationTime is 3.
	if(currTime01 >= 0.99f){
		rendererStarsStatic.gameObject.SetActive(false);
		renderer.gameObject.SetActive(false);
		break;
	}

	
	}
}

public void OnHyperSpaceEntered(){

	if(OnHyperSpaceEnteredT){
		OnHyperSpaceEnteredT.SendMessage("fcExucuteFunctions");
	}
}

public void fcSaveGame(string _point){
	
	PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "isHypAct", hyperActivated);
	
}

public void fcLoadGame(string _point){
	
	// A missing key falls back to the current hyperActivated, and fcStart then re-emits if the
	// loaded value is 1.
	hyperActivated = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "isHypAct", hyperActivated);
	
	fcStart();
}

}
