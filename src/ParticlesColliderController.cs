/*
 * Drives a push wave. startAnimation enables a sphere trigger at pointA, and FixedUpdate moves it
 * toward pointB along positionCurve while its radius grows from startRadius to endRadius over
 * animationTime. Each physics step, every body in the TriggedObjects list is pushed away from the
 * sphere's center, and with applyDamage set the Player also takes damage. When the time runs out,
 * the collider is disabled and lifted 50 units.
 */
using UnityEngine;


[RequireComponent(typeof(TriggerColliderParent))]
public class ParticlesColliderController : MonoBehaviour
{
	private TriggedObjects triggedObjects;
	public Transform tCollider;
	private SphereCollider m_Collider;

	public AnimationCurve positionCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	/// <summary>
	/// -1 means idle; any other value is the Time.time at which the wave started.
	/// </summary>
	private float startTime = -1;
	[SerializeField]
	private float animationTime = 1;

	public Transform pointA;
	public Transform pointB;


	[SerializeField]
	private float startRadius = 1;
	[SerializeField]
	private float endRadius = 1;

	[SerializeField]
	private float maxForce = 1;


	[SerializeField]
	private bool applyDamage = false;

	[SerializeField]
	private float damageMultiplier = 2.0f;


	// Use this for initialization
	void Start()
	{
		triggedObjects = GetComponent<TriggedObjects>();
		m_Collider = tCollider.GetComponent<SphereCollider>();
		m_Collider.enabled = false;


	}

	void FixedUpdate()
	{

		//Calculate the force for triggered items
		if (startTime != -1)
		{
			//Calculate time
			float t_diff = Time.time - startTime;

			//Adjust position
			float positionLerp = positionCurve.Evaluate(Mathf.Clamp(t_diff / animationTime, 0, 1));
			tCollider.position = Vector3.Lerp(pointA.position, pointB.position, positionLerp);
			// The radius grows linearly, because Mathf.Lerp clamps its factor, while the position
			// follows the curve.
			m_Collider.radius = Mathf.Lerp(startRadius, endRadius, t_diff / animationTime);

			//if the time is reached, end it yo
			if (t_diff >= animationTime)
			{
				startTime = -1;
				m_Collider.enabled = false;
				tCollider.position = tCollider.position + Vector3.up * 50;


			}



		}

		//Goes through all triggered objects
		for (int i = 0; i < triggedObjects.triggerObjects.Length; i++)
		{
			// A body destroyed inside sends no exit, so its entry is passed over.
			if (!triggedObjects.triggerObjects[i])
				continue;
			calculateApplyForce(triggedObjects.triggerObjects[i], ForceMode.VelocityChange);

		}


	}


	//Plants Collider, starts calculation of triggered Objects
	public void startAnimation()
	{
		startTime = Time.time;
		m_Collider.enabled = true;
		m_Collider.radius = startRadius;
		tCollider.position = pointA.position;
	}



	private void calculateApplyForce(Transform other, ForceMode mode)
	{
		Rigidbody other_rig = other.GetComponent<Rigidbody>();
		// Kinematic bodies are not moved by forces, so they are skipped, and so is their damage.
		if (other_rig.isKinematic)
		{
			return;
		}

		Vector3 force = (other.transform.position - tCollider.position).normalized;
		// Strength falls linearly from maxForce at the center to 0 at radius + 0.45; for example,
		// radius 1 and distance 0.725 give 0.5 × maxForce, and a distance of 1.45 or more gives 0.
		float mag = Mathf.Lerp(1, 0, (other.transform.position - tCollider.position).magnitude / (m_Collider.radius + 0.45f)) * maxForce;
		other_rig.AddForce(force * mag, mode);


		if (applyDamage)
		{
			if (other.tag == "Player")
			{
				// The damage sent is push strength times damageMultiplier, so a strength of 2 with
				// the default 2.0 sends 4.
				other.SendMessage("fcStartPlayerDamageOnce", mag * damageMultiplier);
			}
		}
	}



}
