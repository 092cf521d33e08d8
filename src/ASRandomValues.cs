/*
 * Picks a random volume and pitch within the set ranges for each listed audio source, at Start
 * when randomOnStart is set and whenever setRandomValues is called.
 */
using UnityEngine;

public class ASRandomValues : MonoBehaviour {

public bool randomOnStart;
public float minVolume = 1f;
public float maxVolume = 1f;
public float minPitch = 1f;
public float maxPitch = 1f;
public AudioSource[] ASsound = new AudioSource[0];


void Start(){
 if(randomOnStart){
 setRandomValues();
 }
}


public void setRandomValues(){

	for (int i = 0; i < ASsound.Length; i++) {

		ASsound[i].volume = Random.Range(minVolume, maxVolume);
		ASsound[i].pitch = Random.Range(minPitch, maxPitch);
		
	}


	}

}
