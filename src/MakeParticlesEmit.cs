/*
 * Combines particle systems, legacy emitters, audio, a FireLight, a collider animation and a
 * camera shake into one effect that can fire once, loop or stop. Awake reads the saved distortion
 * setting and stops everything, then starts the loop if emitOnStart is set. isEmmittingLooped
 * makes repeated emitLoop calls return early until stopEmit clears it. Distortion systems join the
 * loop only when the setting is 1.
 */
using UnityEngine;
using System.Collections;
public class MakeParticlesEmit : MonoBehaviour
{
	private bool isEmmittingLooped = false;
	
	public ParticleEmitter[] PE = new ParticleEmitter[0];
	
	public ParticleSystem[] PS = new ParticleSystem[0];
	
	public ParticleSystem[] PS_Distortions = new ParticleSystem[0];

	public PlayAudio m_audio;

	public ParticlesColliderController p_collider;

	public FireLight fLight;

	public float lifeTime=3;

	public bool emitOnStart =false;
	public int isDistortionAllowed=0;

	public CameraShakeInvoke shake;


	void Awake(){
		// A saved distortEffect value takes precedence; the inspector value is used only when
		// nothing is saved.
		isDistortionAllowed = PlayerPrefs.GetInt("distortEffect", isDistortionAllowed);	
		setIsDistortionAllowed(isDistortionAllowed);

		stopEmit ();
		
		if(emitOnStart){
			emitLoop ();
		}
	}

	public void setIsDistortionAllowed(int status){	
		isDistortionAllowed=status;
	}
	public IEnumerator fcExucuteFunctions(){
		
		// Fires the effect once after a fixed 1.55-second wait, then destroys the object lifeTime
		// seconds later.
		yield return new WaitForSeconds (1.55f);

		emitOneTime();

		Destroy(gameObject, lifeTime);
	}


	public void emitOneTime () {

		if(m_audio){
			m_audio.enableAudio();
		}

		if(shake){
			shake.invokeCameraShake();
		}
		
		if(p_collider){
			p_collider.startAnimation();
		}

		// The one-shot burst runs as a coroutine so it can switch the legacy emitters off again at
		// the end of the frame.
		StartCoroutine(_emitOneTime());
		
		if(fLight){
			fLight.enableLight();
		}
	}

	public void emitLoop () {

		if(isEmmittingLooped){
			return;
		}

		isEmmittingLooped=true;

		if(m_audio){
			m_audio.enableAudio();
		}

		if(fLight){
			fLight.enableLight();
		}
		
		for(int i =0; i<PS.Length; ++i)
		{		
			PS[i].loop=true;		
			PS[i].Simulate(0, true, true);
			PS[i].Play();
		}

		if(isDistortionAllowed==1){
			for(int i =0; i<PS_Distortions.Length; ++i)
			{		
				PS_Distortions[i].enableEmission=true;
				PS_Distortions[i].loop=true;
				PS_Distortions[i].Simulate(0, true, true);
				PS_Distortions[i].Play();
			}
		}
		
		
		for(int i =0; i<PE.Length; ++i)
		{
			PE[i].emit = true;
		}
		
	}

	public void emitLoop (bool resimulate) {
		
		if(isEmmittingLooped){
			return;
		}
		
		isEmmittingLooped=true;
		
		if(m_audio){
			m_audio.enableAudio();
		}
		
		if(fLight){
			fLight.enableLight();
		}
		
		for(int i =0; i<PS.Length; ++i)
		{		
			PS[i].loop=true;
			// With resimulate false, systems carry on from their current state instead of being
			// reset to time zero.
			if(resimulate){
				PS[i].Simulate(0, true, true);
			}
			PS[i].Play();
		}
		
		if(isDistortionAllowed==1){
			for(int i =0; i<PS_Distortions.Length; ++i)
			{		
				PS_Distortions[i].enableEmission=true;
				PS_Distortions[i].loop=true;
				if(resimulate){
					PS_Distortions[i].Simulate(0, true, true);
				}
				PS_Distortions[i].Play();
			}
		}
		
		
		for(int i =0; i<PE.Length; ++i)
		{
			PE[i].emit = true;
		}
		
	}
	
	
	public void stopEmit () {
		
		isEmmittingLooped=false;
		
		if(m_audio){
			m_audio.disableAudio();
		}
		
		if(fLight){
			fLight.disableLight();
		}
		
		for(int i =0; i<PS.Length; ++i)
		{		
			PS[i].loop=false;
			PS[i].Stop();				
		}
		
		for(int i =0; i<PS_Distortions.Length; ++i)
		{		
			PS_Distortions[i].loop=false;
			PS_Distortions[i].Stop();				
		}
		
		for(int i =0; i<PE.Length; ++i)
		{
			PE[i].emit = false;
		}
		
	}

	IEnumerator _emitOneTime () {

		if(m_audio){
			m_audio.enableAudio();
		}
		
		for(int i =0; i<PS.Length; ++i)
		{		
			PS[i].loop=false;
			PS[i].Simulate(0, true, true);	
			PS[i].Play();	
		}

		for(int i =0; i<PE.Length; ++i)
		{
			PE[i].emit = true;			
		}

		// The emitters stay on only until the end of this frame, giving a single frame of
		// emission.
		yield return new WaitForEndOfFrame();

		for(int i =0; i<PE.Length; ++i)
		{
			PE[i].emit = false;		
		}
	}
}
