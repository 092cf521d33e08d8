/*
 * Assigns a randomly chosen clip from a_clips to the audio source and plays it; a_clips needs at
 * least one clip.
 */
using UnityEngine;

public class PlayRandomAudio : MonoBehaviour {

public AudioSource a_source;

public bool playOnStart = true;

public AudioClip[] a_clips = new AudioClip[0];



void Start(){
	
	if(playOnStart == true){
		playRandomAudioNow();
	}

}

public void playRandomAudioNow(){
	
	int clipID = Mathf.RoundToInt(Random.Range(0, a_clips.Length));

	a_source.clip = a_clips[clipID];

	a_source.Play();
}

}
