/*
 * Plays an impact sound on collision, choosing among impactAudio by this body's speed. Awake moves
 * every source under the object tagged playerMain, so such an object must exist. The chosen source
 * is moved to this object before it plays, and a source already playing restarts only after 0.04
 * seconds.
 */
using UnityEngine;

public class OnCollisionAudio : MonoBehaviour
{
	private Rigidbody rig;

	public float minImpactVelocity = 1.0f;
	public float maxImpactVelocity = 100.0f;
	public AnimationCurve impactCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

	public AudioSource[] impactAudio = new AudioSource[0];
	private AudioProperties[] impactAP = new AudioProperties[0];


	void Awake()
	{
		getRigidbody();
		impactAP = new AudioProperties[impactAudio.Length];

		//Parent transform of 3rd person controller.
		Transform pT = GameObject.FindGameObjectWithTag("playerMain").transform;

		for (int i = 0; i < impactAP.Length; i++)
		{
			impactAudio[i].transform.parent = pT;
			impactAP[i] = new AudioProperties();
		}


	}




	void OnCollisionEnter(Collision hit)
	{
		if (!rig)
		{
			getRigidbody();
		}

		if (!rig)
		{
			return;
		}

		if (impactAudio.Length > 0)
		{
			// Speed is mapped to 0..1 between the min and max velocity, then run through the
			// curve, and faster hits pick lower indices; with the default settings, a speed of
			// 50.5 and 3 sources give 0.5, and Lerp(2, 0, 0.5) = 1.
			float curveValue = impactCurve.Evaluate(Mathf.Lerp(0, 1, (rig.velocity.magnitude - minImpactVelocity) / (maxImpactVelocity - minImpactVelocity)));
			int audioID = (int)Mathf.Lerp(impactAudio.Length - 1, 0, curveValue);


			if (impactAudio[audioID])
			{
				if (!impactAudio[audioID].isPlaying)
				{
					impactAudio[audioID].transform.position = transform.position;
					impactAudio[audioID].Play();
					impactAP[audioID].startTime = Time.time;
				}
				else
				{
					//If already playing for more than 0.04 seconds -> Restart.
					if (Time.time - impactAP[audioID].startTime > 0.04f)
					{
						impactAudio[audioID].Play();
						impactAP[audioID].startTime = Time.time;
					}
				}
			}
		}
	}




	void getRigidbody()
	{
		rig = GetComponent<Rigidbody>();
	}
}




/// <summary>
/// Holds, for each source, the time its sound last started, which gives the 0.04-second restart
/// gap.
/// </summary>
public class AudioProperties
{
	public float startTime = -1;
}
