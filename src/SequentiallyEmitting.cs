/*
 * Plays a chain of effects one after another. startEmit waits each entry's waitTime in turn and
 * messages its effect to emit once or to loop, and stopEmit messages each effect to stop with the
 * same pacing. fcExucuteFunctions runs one of the two, chosen by currStatus. With isLooped set,
 * Update restarts the chain after a random gap of minCD to maxCD seconds, but only while fcCanEmit
 * has set a nonzero value and stopEmit has not canceled it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SequentiallyEmitting : MonoBehaviour
{
	public bool playOnAwake = false;
	public bool isLooped = false;

	private int canEmit = 0;

	public float minCD = 2;
	public float maxCD = 3;
	public int isCanceled;

	/// <summary>
	/// Stays -1 until a looped chain first finishes, so Update does not restart a chain that has
	/// not run yet.
	/// </summary>
	private float nextEmitTime = -1;

	public TimeStatus currStatus = TimeStatus.Start;

	[System.Serializable]
	public class EffectProperties
	{
		public Transform effect;
		public bool isLooped = false;
		public float waitTime = 0;
	}
	public EffectProperties[] effects = new EffectProperties[0];

	public bool destroyThisComponent = false;

	// Use this for initialization
	void Start()
	{
		if (playOnAwake)
		{
			StartCoroutine(startEmit());
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (canEmit == 0)
		{
			return;
		}

		if (isCanceled == 1)
		{
			return;
		}






		if (isLooped && nextEmitTime < Time.time && nextEmitTime >= 0)
		{
			StartCoroutine(startEmit());
			nextEmitTime = Time.time + Random.Range(minCD, maxCD);
		}

	}



	public void fcCanEmit(int _emit)
	{
		canEmit = _emit;
	}


	public void fcExucuteFunctions()
	{
		if (currStatus == TimeStatus.Start)
		{
			StartCoroutine(startEmit());
		}
		else if (currStatus == TimeStatus.End)
		{
			StartCoroutine(stopEmit());
		}
	}




	public IEnumerator startEmit()
	{

		//Stop canceling.
		isCanceled = 0;

		// Starting clears any earlier cancel, so looping can resume.
		int counter = 0;
		while (effects.Length > counter)
		{
			// Waits add up: entries waiting 1 and 2 seconds fire 1 and 3 seconds after the start.
			yield return new WaitForSeconds(effects[counter].waitTime);

			if (counter >= effects.Length)
			{
				counter--;
			}


			if (effects[counter].isLooped)
			{
				effects[counter].effect.SendMessage("emitLoop", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				effects[counter].effect.SendMessage("emitOneTime", SendMessageOptions.DontRequireReceiver);
			}
			counter++;
		}

		if (destroyThisComponent)
		{
			// Destroying the component also ends looping, since Update no longer runs.
			Destroy(this);
		}

		if (isLooped)
		{
			nextEmitTime = Time.time + Random.Range(minCD, maxCD);
		}

	}


	public IEnumerator stopEmit()
	{
		int counter = 0;
		while (effects.Length > counter)
		{
			yield return new WaitForSeconds(effects[counter].waitTime);
			effects[counter].effect.SendMessage("stopEmit", SendMessageOptions.DontRequireReceiver);
			counter++;

			//It's canceled.
			isCanceled = 1;
		}

		if (destroyThisComponent)
		{
			Destroy(this);
		}
	}


	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i].effect)
			{
				Gizmos.DrawLine(transform.position, effects[i].effect.transform.position);
			}
		}
	}


}
