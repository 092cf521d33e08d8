/*
 * Once activated, this pulls the particles of every listed particle system toward the vent point
 * each frame. The pull speed ramps from zero to full over timeToMaxSpeed. Activation also turns
 * off emission, so no new particles spawn. When every system is empty in the same frame, suction
 * ends and the ventilator sound is told to fade out.
 */
using UnityEngine;

public class AirSuction : MonoBehaviour {


public ParticleSystem[] effects = new ParticleSystem[0];
public Transform ventPoint;


public float timeToMaxSpeed = 1;
public float moveSpeed = 10;
public float deadY = 2;

float startTime;
bool airSuctionActivated;


public PlayAudio soundVentilator;


void Update () {

	   if(airSuctionActivated == false){
     	return;
	}
	// Counts systems with no live particles this frame; suction only ends when the count reaches
	// effects.Length.
	int vIsNull = 0;

	for (int i = 0; i < effects.Length; i++) {
	
		var particlesArray = new ParticleSystem.Particle[effects[i].particleCount];
		
		if(particlesArray.Length == 0){
			vIsNull++;
			if(vIsNull == effects.Length){
				airSuctionActivated = false;
				soundVentilator.disableAudio();
			}
		}
		
		effects[i].GetParticles(particlesArray);

		// The vent position is converted into this system's local space before distances are
		// measured.
		var ventPos = effects[i].transform.InverseTransformPoint(ventPoint.position);
	
	for (int u = 0; u < particlesArray.Length; u++) {
	
		var dist = Vector3.Distance(particlesArray[u].position, ventPos);

		if(dist > particlesArray[u].lifetime && particlesArray[u].lifetime < particlesArray[u].startLifetime/2){ //to fix blacked angle
			particlesArray[u].lifetime += Time.deltaTime + 0.01f; //to fix blacked angle
		}else{
		}
		
		// Ramp example: with timeToMaxSpeed 1, 0.5 s after activation the factor is 0.5, so a
		// particle moves deltaTime * 0.5 * moveSpeed; Lerp clamps the factor at 1 afterwards.
		float timeSpeed = Time.deltaTime * Mathf.Lerp(0, 1, (Time.time - startTime) / timeToMaxSpeed);

		// Within one step of the vent the particle snaps onto it rather than overshooting.
		if(dist > timeSpeed * moveSpeed){
			
			var dir = ventPos - particlesArray[u].position;
			// X is quartered here, and while this horizontal distance exceeds deadY the particle
			// moves only horizontally; closer in, it heads straight at the vent, height included.
			if(new Vector3(dir.x/4,0,dir.z).magnitude > deadY){
				dir = new Vector3(dir.x/4,0,dir.z).normalized;
			}else{
				dir = dir.normalized;
			}
			
			particlesArray[u].position = particlesArray[u].position + (dir * timeSpeed * moveSpeed); 
			particlesArray[u].velocity = Vector3.zero; 
		}else{
		particlesArray[u].position = ventPos;
		}

	}

	effects[i].SetParticles(particlesArray, effects[i].particleCount);

	}	
}

public void setEnableAirSuction(){

	if(airSuctionActivated == true){ //if active true return 
		return;
	}
	
	airSuctionActivated = true;
	// Resetting startTime restarts the speed ramp from zero.
	startTime = Time.time;
	soundVentilator.enableAudio();
	
	for (int i = 0; i < effects.Length; i++) { //particle emition turn off 
		effects[i].enableEmission = false;
	}
}

void OnDrawGizmos(){
Gizmos.color = Color.red; 
	for (int i = 0; i < effects.Length; i++) {
		if(effects[i]){
Gizmos.DrawLine(transform.position, effects[i].transform.position);
		}
	}
}
}
