using UnityEngine;

/// <summary>
/// Each frame pulls every particle toward the system's local z axis by setting velocity to cover
/// that frame's lerp step.
/// </summary>
public class FireMovement : MonoBehaviour {

	public ParticleSystem[] effects = new ParticleSystem[0];
	public float moveSpeed = 10;

	void Update () {
		// While paused the frame time is zero and the particles stand still, so their velocity is
		// left as it is.
		if(Time.deltaTime == 0)
			return;
		for(int e=0; e<effects.Length; e++){
			
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[effects [e].particleCount];
			effects [e].GetParticles (particles);
			
			for (int i=0; i < particles.Length; i++){
				Vector3 pos = Vector3.Lerp (particles [i].position, new Vector3 (0, 0, particles [i].position.z), Time.deltaTime * moveSpeed);
				// Dividing by deltaTime turns the per-frame step into a velocity.
				particles [i].velocity = (pos - particles [i].position) * (1f / Time.deltaTime);
			}
			
			effects[e].SetParticles(particles, effects [e].particleCount);
			
		}
	}


}
