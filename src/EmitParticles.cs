/*
 * Waits for a delay, then restarts each listed particle system from time zero and plays it. The
 * parameterless overload uses waitTime as the delay.
 */
using UnityEngine;
using System.Collections;

public class EmitParticles : MonoBehaviour {
	
	public ParticleSystem[] someParticles = new ParticleSystem[0];
	
	public float waitTime = 1.55f;
	
	public void emitParticles () {		
		StartCoroutine(y_emit(waitTime));
	}

	public void emitParticles (float w) {		
		StartCoroutine(y_emit(w));
	}

	IEnumerator y_emit (float w) {		
		yield return new WaitForSeconds (w);
		for(int i =0 ; i< someParticles.Length; ++i){
			someParticles[i].Simulate(0, true, true);
			someParticles[i].Play();
		}
	}

}
