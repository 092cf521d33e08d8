/*
 * Plays a particle system in bursts. After its start delay it plays for a random time between
 * burstTimeMin and burstTimeMax, stops, and waits out the rest, so successive plays start duration
 * seconds apart.
 */
using UnityEngine;
using System.Collections;

public class LongBursts : MonoBehaviour {

	public ParticleSystem ps;
	
	public float burstTimeMin = 0.0f;
	public float burstTimeMax;
	
	private float duration;
	private float delay;
	
	
	void Start (){
		
		duration = ps.duration;
		delay = ps.startDelay;
		
		StartCorountineEmit ();
	}
		
	public void StartCorountineEmit () {
		StartCoroutine(emit ());
	}
	
	IEnumerator emit (){	
		
		yield return new WaitForSeconds(delay);
		ps.Play();
		StartCoroutine(stopEmit());
	}
	
	IEnumerator stopEmit (){
		
		float randomTime = Random.Range(burstTimeMin, burstTimeMax);
		yield return new WaitForSeconds(randomTime);
		ps.Stop();
		yield return new WaitForSeconds(duration-delay-randomTime);
		StartCoroutine(emit ());
		
	}


}
