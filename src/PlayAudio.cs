/*
 * Fades a group of audio sources in and out as a state machine. Start ramps volume from zero to
 * each source's volume captured in Awake over volumeChangeTime. Middle watches the sources and
 * begins fading out once none is playing. End ramps back down and then disables the sources.
 * disableAudio only switches the state, so the fade continues from the current currTime.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {

float currTime;
public AudioSource[] aSources = new AudioSource[0];
public float[] volume = new float[0];
public float volumeChangeTime = 0.2f;
public TimeStatus currStatus;
public ASRandomValues[] randomValues = new ASRandomValues[0];


void Awake () {
	getStartVolume();
}

void Update () {
	
		if(currStatus == TimeStatus.None){ //if audio off return
			return; 
		}
	
		if(currStatus == TimeStatus.Start){ 
//ON process	
			currTime += Time.deltaTime;

			if(volumeChangeTime > 0){

				// On the last fade-in frame this ratio can exceed 1, and Lerp clamps it to full
				// volume.
				setVolume(currTime/volumeChangeTime);
			}else{
				setVolume(1);
				}

			if(currTime >= volumeChangeTime){
				currStatus = TimeStatus.Middle; //ON process completed
			}
		}else if(currStatus == TimeStatus.Middle){
//CONTROL MIDDLE OPERATION IF AUDIO SOURCE NOT PLAYING TURN OFF THE AUDIO

			bool activeAudio = false;

			for (int i = 0; i < aSources.Length; i++) {
				if(aSources[i].isPlaying == true){
					activeAudio = true;
				}
			}

			if(activeAudio == false){
				disableAudio();
 
			}

		}else if(currStatus == TimeStatus.End){
//OFF PROCESS 
			currTime -= Time.deltaTime; 
			
			// currTime counts down from wherever the fade-in reached, so stopping midway fades out
			// from that partial level.
			if(volumeChangeTime > 0){
				setVolume(currTime/volumeChangeTime);
			}else{
				setVolume(0);
				}
			
			if(currTime <= 0){
			currStatus = TimeStatus.None; //OFF process completed
				for (int i = 0; i < aSources.Length; i++) {
				aSources[i].enabled = false;	
				}			
			}
		}//state 'End'.

}

void getStartVolume(){
	// Rebuilt from the sources, so any volume values set beforehand are replaced by each source's
	// current volume.
	volume = new float[aSources.Length];
	for (int i = 0; i < aSources.Length; i++) {
		volume[i] = aSources[i].volume;
	}
}

void setVolume(float _01){

	for (int i = 0; i < aSources.Length; i++) {
		    aSources[i].volume = Mathf.Lerp(0, volume[i], _01);
	}

}

public void enableAudio(){ //emit audio

	currStatus = TimeStatus.Start;

	for (int i = 0; i < aSources.Length; i++) {
		
		aSources[i].enabled = true;
	
		 // An already playing looping source keeps running, while a non-looping one restarts from
		 // the beginning.
		 if(aSources[i].isPlaying){
		 	if(aSources[i].loop == false){
		  		aSources[i].Play();
			}
		 }else{
		  	aSources[i].Play();
		}
		  
		
	}//FOR
	
	for (int i = 0; i < randomValues.Length; i++) { //setting random values
		if(randomValues[i]){
			randomValues[i].setRandomValues();	
		}
	}
	
	// Calling Update here applies the first volume step immediately rather than on the next frame.
	Update();
}

public void disableAudio(){ //emit turn off

	currStatus = TimeStatus.End;
	
}

}
