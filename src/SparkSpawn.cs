/*
 * Repeats spark bursts without end. Each cycle clones the particle template at spawnPos with a
 * random pitch of -90 to 90 degrees and yaw of 0 to 360 degrees, lets it emit for a random burst
 * time, stops it, and waits a random delay before the next cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SparkSpawn : MonoBehaviour
{
	public ParticleSystem ps;
	public Transform spawnPos;
	public float burstTimeMin;
	public float burstTimeMax;
	public float delayMin;
	public float delayMax;


	void Start()
	{
		StartCoroutine(emit());
	}


	IEnumerator emit()
	{
		float burstTime = Random.Range(burstTimeMin, burstTimeMax);
		ParticleSystem newPS = Instantiate(ps, spawnPos.position, Quaternion.Euler(Random.value * 180 - 90, Random.value * 360, 0)) as ParticleSystem;
		newPS.transform.parent = ps.transform.parent;
		newPS.gameObject.SetActive(true);
		yield return new WaitForSeconds(burstTime);
		newPS.Stop();
		// Destroy is delayed by the start lifetime so particles already emitted can finish.
		Destroy(newPS.gameObject, newPS.startLifetime);

		yield return new WaitForSeconds(Random.Range(delayMin, delayMax));
		StartCoroutine(emit());
	}


}
