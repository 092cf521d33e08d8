using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TriggerColliderParent))]
public class Decompression : MonoBehaviour {

	/// <summary>
	/// Tell the system whether the object can be used
	/// </summary>
	private bool isAlive;

	/// <summary>
	/// Points to draw the distance
	/// </summary>
	private float[] pointDistance;

	/// <summary>
	/// Total laser's length from start to finish
	/// </summary>
	private	float totalDistance;

	/// <summary>
	/// Link to the ray "trigerr" object
	/// </summary>
	public	Transform tCollider;

	/// <summary>
	/// A direct reference to the Collider component
	/// </summary>
	private BoxCollider m_Collider;

	/// <summary>
	/// Bridge to work with UNITY collider evenets
	/// </summary>
	private TriggedObjects triggedObjects;

	/// <summary>
	/// Position of second anchor
	/// </summary>
	private Vector3 particlePosEnd;
	
	/// <summary>
	/// Position of first anchor
	/// </summary>
	private Vector3 particlePosStart;
	
	/// <summary>
	/// The current start.
	/// </summary>
	private Vector3 currPosStart;
	
	/// <summary>
	/// The current end.
	/// </summary>
	private Vector3 currPosEnd;

	/// <summary>
	/// Z distance between start and end points along the Parent axis
	/// </summary>
	private float u;

	/// <summary>
	/// Distance of the current particle on the lase's Z axis
	/// </summary>
	private float particleD;

	/// <summary>
	/// Parent distance between point0 and the container
	/// </summary>
	private float distP0_parent;
	
	/// <summary>
	/// Laser one is alive sec.
	/// </summary>
	public float oneEmitLife = 1f;
	
	/// <summary>
	/// Points of the laser
	/// </summary>
	public Transform[] pointsR = new Transform[0];
	
	/// <summary>
	/// Scructure of Particle systems
	/// </summary>
	public ParticleClass[] effects = new ParticleClass[0];
	
	/// <summary>
	/// On emit time.
	/// </summary>
	public float onEmitTime = 0.5f;
	
	/// <summary>
	/// The start time.
	/// </summary>
	public float startTime = -1;
	
	/// <summary>
	/// The end time.
	/// </summary>
	public float endTime = -1;

	[SerializeField]
	private float maxForce = 1f;
	
	/// <summary>
	/// The camera shake distance.
	/// </summary>
	public float cameraShakeDistance = 2;
	
	/// <summary>
	/// The shake max value.
	/// </summary>
	public float shakeMaxValue = 0.5f;

	public PlayAudio d_audio;


	private TriggerColliderParent tcp;



	
	/// <summary>
	/// Particles are moving in the object coordinate system. 
	/// This class describes each particle system used.
	/// </summary>
	[System.Serializable]
	public class ParticleClass {
		
		public ParticleSystem shuriken;
		public bool manualVelocity;
		public bool isStretched;
		public Vector3 velocity = new Vector3(0, 0, 130);
		public bool simulateOnStart = true;
	}
	
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		CalculateDistances ();

		triggedObjects = GetComponent<TriggedObjects> ();
		m_Collider = tCollider.GetComponent<BoxCollider> ();
		m_Collider.enabled = false;

		tcp = GetComponent<TriggerColliderParent> ();
		tcp.TriggerEnter += TriggerEnter;
		tcp.TriggerExit += TriggerExit;
	}

	void CalculateDistances () {
	
		
		// pointsR needs at least two entries: one gives a zero-length array and an index error on
		// the totalDistance line below.
		pointDistance = new float[pointsR.Length - 1];
		
		for (int i = 0; i < pointDistance.Length; i++) {

			// Each segment length is measured along this object's local Z only, so sideways
			// offsets of the points do not count toward the path length.
			pointDistance [i] = transform.InverseTransformPoint (pointsR [i + 1].position).z - transform.InverseTransformPoint (pointsR [i].position).z;

		}
		totalDistance = Vector3.Distance (pointsR [0].position, pointsR [pointsR.Length - 1].position);
		
		//Обнуляем радиус сдвига
		pointsR [0].parent.parent = transform;
		
		//Расчёт точной позиции начала и конца лазера, в зависимости от радиуса и вращения
		particlePosStart = pointsR [0].position - transform.rotation * Quaternion.Euler (0, 90, 0) * Vector3.forward * (pointsR [0].parent.localPosition.x + pointsR [0].localPosition.x);
		// Both anchors are shifted sideways by the same radius taken from point 0, so the end
		// anchor uses point 0's offset, not the last point's.
		particlePosEnd = pointsR [pointsR.Length - 1].position - transform.rotation * Quaternion.Euler (0, 90, 0) * Vector3.forward * (pointsR [0].parent.localPosition.x + pointsR [0].localPosition.x);
		
		currPosStart = particlePosStart;
		// Both current ends start at the start anchor, giving the collider zero length until an
		// emission begins.
		currPosEnd = particlePosStart;
		
		//Расстояние между первой точкой и контейнером
		distP0_parent = transform.InverseTransformPoint (pointsR [0].position).z;
	}


	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		
		// Skipping paused frames keeps the velocity shift below at zero and avoids reshaping
		// particles while time is frozen.
		if (Time.deltaTime == 0 || Time.timeScale == 0)
			return;
		
		
		//Обрабатываем каждую партиклсистему
		for (int i = 0; i < effects.Length; i++) {
			
			
			// A fresh buffer sized to the live count is needed each frame because the count
			// changes as particles spawn and die.
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[effects [i].shuriken.particleCount]; // получили все партиклы системы
			effects [i].shuriken.GetParticles (particles);
			
			//Для каждого партикла работаем по алгоритму
			for (int k = 0; k < particles.Length; k++) {
				
				
				//Pt1  local particle position
				Vector3 lastLocalParticlePos = particles [k].position + effects [i].shuriken.transform.localPosition;
				
				//Находим его D
				particleD = lastLocalParticlePos.z - distP0_parent;
				
				
				//Находим локальный угловой вектор луча после угла
				Vector3 sideVector = transform.InverseTransformPoint (getSidePoint (getNextPointID (lastLocalParticlePos)));
				
				//Получаем полярность нашего луча. 
				float rC = 1;
				// rC is +1 or -1 and keeps the particle on its side of the path; a particle
				// exactly on the axis counts as +1.
				if (lastLocalParticlePos.x != 0)
					rC = lastLocalParticlePos.x / Mathf.Abs (lastLocalParticlePos.x);
				
				//Pt2 Projection it on the Line ray coordinates
				Vector3 vecPartl2 = new Vector3 (0, 0, lastLocalParticlePos.z); 								
				//Pt3 Local degree vector
				Vector3 vecPartl3 = new Vector3 (sideVector.x * rC, lastLocalParticlePos.y, sideVector.z);
				
				
				//Projection at the particle's height
				Vector3 currPartlPos = new Vector3 (vecPartl2.x, lastLocalParticlePos.y, vecPartl2.z); 
				
				
				//Measure distance
				float dist_a = Vector3.Distance (vecPartl3, currPartlPos);
				float dist_b = Vector3.Distance (lastLocalParticlePos, vecPartl3);
				// perc is how far the particle sits between the axis and the bent path; for dist_a
				// 4 and dist_b 1 it is 0.75, and it is kept when the particle is moved. dist_a of
				// zero divides by zero.
				float perc = (dist_a - dist_b) / dist_a;
				
				Vector3 EndShift = Vector3.zero;
				
				//Двигаем нашу точку в заданном векторе если IsManual
				if (effects [i].manualVelocity) {
					// With manualVelocity the particle is moved here; otherwise the system's own
					// motion moves it and only the target point looks ahead.
					EndShift = lastLocalParticlePos + effects [i].velocity * Time.deltaTime;
					lastLocalParticlePos += effects [i].velocity * Time.deltaTime;
				} else {
					EndShift = lastLocalParticlePos + effects [i].velocity * Time.deltaTime;
				}
				
				currPartlPos += effects [i].velocity * Time.deltaTime;
				
				particleD = EndShift.z - distP0_parent;
				sideVector = transform.InverseTransformPoint (getSidePoint (getNextPointID (EndShift)));
				
				vecPartl3 = new Vector3 (sideVector.x * rC, EndShift.y, sideVector.z);
				
				//Сдвигаем на нужную дистанцию
				particles [k].position = new Vector3 (currPartlPos.x + (vecPartl3.x - currPartlPos.x) * perc, lastLocalParticlePos.y, lastLocalParticlePos.z) - effects [i].shuriken.transform.localPosition;

			}
			
			
			// The write-back count is re-read from the system, not taken from the buffer length.
			effects [i].shuriken.SetParticles (particles, effects [i].shuriken.particleCount);
		}
		
	}

	void FixedUpdate () {
		
		//The time required to cross the entire length with the speed of effects [0].velocity.magnitude
		float shiftTime = totalDistance / effects [0].velocity.magnitude;

		if (startTime != -1) {
			//Calculate size animation
			float exitPerc = (Time.time - startTime) / shiftTime;
			
			// exitPerc is not clamped here, but Vector3.Lerp clamps it to 0..1, so the front end
			// stops at the end anchor.
			currPosStart = Vector3.Lerp (particlePosStart, particlePosEnd, exitPerc);
		}
		
		if (endTime != -1) {
			//Calculate size animation
			float exitPerc = (Time.time - endTime) / shiftTime;
			
			currPosEnd = Vector3.Lerp (particlePosStart, particlePosEnd, exitPerc);
			// When the tail reaches the end, both timers reset and the collider is disabled and
			// moved 50 units up, away from bodies still touching it.
			if (exitPerc >= 1) {
				endTime = -1;
				startTime = -1;
				m_Collider.enabled = false;
				tCollider.position += Vector3.up * 50;
			}
		}
		
		if (endTime != -1 || startTime != -1) {
			tCollider.position = (currPosStart + currPosEnd) / 2;
			// Width is twice the sideways radius, height is fixed at 2, and length is the gap
			// between the moving head and tail.
			m_Collider.size = new Vector3 (Mathf.Abs (pointsR [0].parent.localPosition.x + pointsR [0].localPosition.x) * 2, 2, (currPosStart - currPosEnd).magnitude);
			
			for (int i = 0; i < triggedObjects.triggerObjects.Length; i++) {
				// Every body listed in the trigger gets force each physics step while the stream
				// runs; one destroyed inside sends no exit and is passed over.
				if (!triggedObjects.triggerObjects [i])
					continue;
				calculateApplyForce (triggedObjects.triggerObjects [i], ForceMode.Acceleration);
			}


			// A Player in the trigger sets the full shakeMaxValue; distance is not used.
			for (int i = 0; i < triggedObjects.triggerObjects.Length; i++) {
				
				if(triggedObjects.triggerObjects[i] && triggedObjects.triggerObjects[i].tag == "Player"){
					float shake = shakeMaxValue;
					CameraShake.setCameraShakeImpulseValue(shake);
					
				}
				
			}
		}
	}
	
	/// <summary>
	/// Gets the next point ID.
	/// </summary>
	/// <returns>The next point I.</returns>
	/// <param name="pPoint">P point.</param>
	int getNextPointID(Vector3 pPoint) {
		u = 0;
		for (int i = 0; i < pointDistance.Length; i++) {
			// Adds segment lengths until they pass particleD; it returns the index of the point
			// after the segment holding the particle, or pointDistance.Length past the end. A
			// particle at or behind the first point counts in the first segment.
			if (particleD > u || i == 0) {
				
				// u is left as the running sum and getSidePoint reads it, so getNextPointID must
				// run first with the same particleD.
				u += pointDistance [i];
				
			} else {
				
				return i;

			}
		}
		return pointDistance.Length;
	}
	
	/// <summary>
	/// Gets the side point.
	/// </summary>
	/// <returns>The side point.</returns>
	/// <param name="nextPointID">Next point I.</param>
	Vector3 getSidePoint(int nextPointID) {
		
		int i = nextPointID;
		
		int key1 = i - 1;
		float keyW = pointDistance [i - 1];
		float b = u - keyW;
		// Fraction along the current segment: with u 10, a segment of 4 and particleD 7, b is 6
		// and keyShift is 0.25.
		float keyShift = (particleD - b) / keyW;
		
		return pointsR [key1].position + (pointsR [i].position - pointsR [key1].position) * keyShift;
	}

	#region custom_emmission

	/// <summary>
	/// Emits the one time.
	/// </summary>
	public void emitOneTime() {
		
		StartCoroutine(yEmit(oneEmitLife));
	}

	/// <summary>
	/// Emits the one time.
	/// </summary>
	/// <param name="_time">Time.</param>
	public void emitOneTime(float _time) {
		
		StartCoroutine(yEmit(_time));
	}

	/// <summary>
	/// on time recursion yield return new.
	/// </summary>
	/// <returns>The emit.</returns>
	/// <param name="_time">Time.</param>
	IEnumerator yEmit(float _time) {
		
		emitLoop();
		
		yield return new WaitForSeconds(_time);
		
		stopEmit();
	}
	
	/// <summary>
	/// Play: laser emits are live
	/// </summary>
	public void emitLoop() {
		
		isAlive = true;
		
		
		// Moving startTime back by onEmitTime puts the front end where it would be had the stream
		// run that long, matching the pre-simulated particles.
		startTime = Time.time - onEmitTime;
		
		
		endTime = -1;
		
		
		currPosStart = particlePosStart;
		currPosEnd = particlePosStart;
		
		m_Collider.enabled = true;
		
		
		//Включаем все системы партиклов
		for (int i = 0; i < effects.Length; i++) {

			
			if (effects [i].simulateOnStart) {
				// Pre-runs the system for onEmitTime seconds so the stream appears already filled.
				effects [i].shuriken.Simulate(onEmitTime, false, true);
			}
			
			effects [i].shuriken.Play();
		}
	}
	
	/// <summary>
	/// Stopping emissions of the laser
	/// </summary>
	public void stopEmit() {
		
		//Отключаем выброс
		if (!isAlive)
			return;
		
		isAlive = false;
		
		endTime = Time.time;
		currPosEnd = particlePosStart;
		
		for (int i = 0; i < effects.Length; i++) {
			effects [i].shuriken.Stop();

			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[effects [i].shuriken.particleCount]; // получили все партиклы системы
			effects [i].shuriken.GetParticles (particles);
			
			//Для каждого партикла работаем по алгоритму
			for (int particlesC = 0; particlesC < particles.Length; particlesC++) {
				
				// Remaining particles are cut to at most 0.2 seconds so the stream clears soon
				// after stopping.
				if (particles [particlesC].lifetime > 0.2f)
					particles [particlesC].lifetime = 0.2f;
			}

			effects [i].shuriken.SetParticles (particles, effects [i].shuriken.particleCount);

		}
	}

	private void calculateApplyForce(Transform other, ForceMode mode){
		Rigidbody otherRb = other.GetComponent<Rigidbody>();
		
		// Every listed object needs a Rigidbody, or this line throws.
		if(otherRb.isKinematic) return;
		
		// Force always points from the start anchor to the end anchor, whatever the object's
		// position.
		var dir = -(particlePosStart - particlePosEnd).normalized;

		otherRb.AddForce(dir * maxForce, mode);

	}


	/// <summary>
	/// Fc the size of the set max force.
	/// </summary>
	/// <param name="_force">Force.</param>
	public void fcSetMaxForce(float _force){

		maxForce = _force;

	}


	/// <summary>
	/// Fc the size of the set shake max value.
	/// </summary>
	/// <param name="_shake">Shake.</param>
	public void fcSetShakeMaxValue(float _shake){
		shakeMaxValue = _shake;
	}

	#endregion
	

	


	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
	void OnDrawGizmos(){

		for (int i = 0; i < pointsR.Length - 1; i++) {

			Gizmos.color = new Color(0, 0.8f, 0, 1);
			Gizmos.DrawLine(pointsR[i].position, pointsR[i + 1].position);
		}



		// The red line is the local Z axis between the first and last point's depth, the line
		// particles are projected onto.
		Vector3 leftBottom = transform.TransformPoint(0, 0, transform.InverseTransformPoint(pointsR[0].position).z);
		Vector3 rightBotton = transform.TransformPoint(0, 0, transform.InverseTransformPoint(pointsR[pointsR.Length - 1].position).z);
		Gizmos.color = new Color(0.8f, 0, 0, 1);
		Gizmos.DrawLine(leftBottom, rightBotton);

	
	}


	/// <summary>
	/// Triggers the enter.
	/// </summary>
	/// <param name="other">Other.</param>
	void TriggerEnter(Transform other) {

		// Only the Player toggles the audio; other bodies in the trigger are ignored.
		if (other.tag == "Player")
			d_audio.enableAudio ();


	}

	//On player's exit turn off audioSoundRay
	void TriggerExit (Transform other) {


		if (other.tag == "Player")
			d_audio.disableAudio ();
	}

}
