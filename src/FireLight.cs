/*
 * Runs a light through a fade-in, hold and fade-out cycle, flickering its intensity with Perlin
 * noise and jittering its local position every frame. Start reads the saved lighting quality,
 * which turns the light on or off and picks vertex or pixel rendering. enableLight begins the
 * cycle and disableLight jumps to the fade-out. Once the fade-out ends, Update switches the light
 * off and idles until enableLight is called again.
 */
using UnityEngine;

public class FireLight : MonoBehaviour
{
	public float l_multiplyer=2;
	
	private float rnd;
	private Light m_light;
	
	public float p_multiplyer=1;
	public Vector3 minPosOffset = new Vector3 ( 0, 0, 0);
	public Vector3 posOffset = new Vector3 ( 0, 1, 0);
	
	public bool noisePosOffset;
	
	public TimeStatus currStatus;
	public float startDuration=1;
	/// <summary>
	/// A middleDuration of -1 holds the Middle stage until disableLight is called.
	/// </summary>
	public float middleDuration=-1;
	public float endDuration=1;
	
	public float currTime;
	
	public bool l_intensityNoised=true;

	public int lightingQuality = 0;


	
	void Start ()
	{
		lightingQuality = PlayerPrefs.GetInt("lightingQualityData", 1);

		// A random offset into the noise field, so each light samples a different stretch of it.
		rnd = Random.value * 100;
		m_light = GetComponent<Light> ();
		if(lightingQuality==0){
			m_light.enabled=false;
		}
		if(lightingQuality>0){
			m_light.enabled=true;
		}
		if(lightingQuality==1){
			m_light.renderMode = LightRenderMode.ForceVertex;
		}
		if(lightingQuality==2){
			m_light.renderMode = LightRenderMode.ForcePixel;
		}


		if(currStatus==TimeStatus.None){
			m_light.enabled=false;
		}
	}
	
	void Update ()
	{
		
		if(currStatus==TimeStatus.None){
			return;
		}
		
		float timeMultiplyer=0;
		
		if(currStatus==TimeStatus.Start){	
			currTime=Mathf.Clamp(currTime+Time.deltaTime,0f,startDuration);
			timeMultiplyer=Mathf.Lerp(0,1,currTime/startDuration);
			// The clamp makes currTime land exactly on startDuration, so the equality test fires.
			// For example, with startDuration 1, a time of 0.98 plus a 0.05 frame clamps to 1 and
			// the stage moves to Middle.
			if(currTime==startDuration){
				currStatus=TimeStatus.Middle;	
				currTime=0;
			}
		}else if(currStatus==TimeStatus.Middle){
			if(middleDuration!=-1){
				currTime=Mathf.Clamp(currTime+Time.deltaTime,0f,middleDuration);
				if(currTime==middleDuration){
					currStatus=TimeStatus.End;	
					// End counts down from endDuration, so the fade-out starts at full brightness.
					currTime=endDuration;
				}
			}
			timeMultiplyer=1;
		}else if(currStatus==TimeStatus.End){
			currTime=Mathf.Clamp(currTime-Time.deltaTime,0f,endDuration);
			timeMultiplyer=Mathf.Lerp(0,1,currTime/endDuration);
			if(currTime==0){
				currStatus=TimeStatus.None;
				m_light.enabled=false;
			}
		}
		
		
		if(l_intensityNoised){
			m_light.intensity = l_multiplyer * Mathf.PerlinNoise (rnd+Time.time, rnd+1 + Time.time * 1 )*timeMultiplyer;
		}else{
			m_light.intensity = l_multiplyer*timeMultiplyer;
		}
		
		
		
		// Perlin noise lies roughly in 0 to 1, so subtracting 0.5 centres each offset near zero
		// before p_multiplyer scales it.
		float offsetX = Mathf.PerlinNoise(rnd+Time.time*2, rnd+1 + Time.time *2)-0.5f;
		float offsetY = Mathf.PerlinNoise(rnd+2+Time.time*2, rnd+3 + Time.time *2)-0.5f;
		float offsetZ = Mathf.PerlinNoise(rnd+4+Time.time*2, rnd+5 + Time.time *2)-0.5f;

		Vector3 tempPosOffset =posOffset;

		if(noisePosOffset){
			tempPosOffset = minPosOffset+(posOffset-minPosOffset)*Random.value;
		}
		transform.localPosition = tempPosOffset+new Vector3(offsetX,offsetY,offsetZ)*p_multiplyer;
		
	}
	
	
	
	
	public void setLightRange (float _range) {
		
		m_light.range=_range;
		
	}
	
	
	public void enableLight () {
		
		currStatus=TimeStatus.Start;
		if(!m_light){
			m_light = GetComponent<Light>();
		}
		
		if(lightingQuality>0){
			m_light.enabled=true;
		}
		
	}
	
	
	public void disableLight () {
		
		if(currStatus==TimeStatus.Middle){
			currTime=endDuration;
		}
		
		currStatus=TimeStatus.End;
		
	}
	
	
}
