/*
 * Replays all child particle systems at random intervals, enabling a FireLight and playing random
 * audio with each replay. Unless oneTimeRandom is set, the systems are made non-looping, and with
 * oneTimeRandom each coroutine replays only once. With emitOnStart, the first replay comes after a
 * random part of the first system's duration, and later ones follow every minDelay to maxDelay
 * times that duration.
 */
using UnityEngine;
using System.Collections;

public class MakeParticlesRandom : MonoBehaviour
{
	public PlayRandomAudio randomAudio;
	
	public bool emitOnStart = true;
	public float minDelay = 0.9f;
	public float maxDelay = 1.1f;

	public FireLight m_light;


	private ParticleSystem[] allShurikens = new ParticleSystem[0];
	
	public bool oneTimeRandom = false;

	void Start ()
	{
		allShurikens = transform.GetComponentsInChildren<ParticleSystem>();
		
		if(!oneTimeRandom){
			for(int i=0; i<allShurikens.Length; ++i){
				allShurikens [i].loop = false;
			}
		}
		
		if (emitOnStart){
			StartCoroutine(randomStart ());
		}
	}
	
	public void emitOneTime () {
		emitAllpraticles ();
	}

	void emitAllpraticles () {

		if(m_light){
			m_light.enableLight();
		}

		if(randomAudio){
			randomAudio.playRandomAudioNow();
		}

		for(int i=0; i<allShurikens.Length; ++i){
			allShurikens [i].Simulate(0, false, true);
			allShurikens [i].Play();
		}
	}
	
	IEnumerator randomStart () {

		if(allShurikens.Length==0){
			yield break;
		}

		yield return new WaitForSeconds(allShurikens[0].duration*Random.value*0.75f);
		StartCoroutine(randomlyRestartEffect());
	}

	
	IEnumerator randomlyRestartEffect () {
		while (allShurikens.Length!=0) {
			
			emitAllpraticles ();
			
			if(oneTimeRandom){
				break;
			}

			// For example, a duration of 2 with the default 0.9 to 1.1 range waits 1.8 to 2.2
			// seconds.
			float newTime = Random.Range(minDelay, maxDelay)*allShurikens[0].duration;
			
			yield return new WaitForSeconds(newTime);
		}
	}
	
	public void emitLoop () {
		StartCoroutine(randomlyRestartEffect());
	}
	
}
