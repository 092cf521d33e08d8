/*
 * Animates one lightning bolt drawn by a LineRenderer. While the bolt is alive, each frame
 * stretches a straight line from the object's origin to an end point, fades its colour through
 * alphaCurve and steps through a tiltX by tiltY texture atlas. StartLightning resets the run and
 * switches on the attached FireLights; once animationTime passes lifeTime the bolt is destroyed or
 * deactivated, and a looped one restarts after a random delay. The AwakeLightning overloads aim
 * the bolt at a transform or a position, while setBursts and creatLight attach particle bursts and
 * lights that follow it.
 */
using UnityEngine;

public class LightningSv2 : MonoBehaviour
{
	private bool isAlive = false;
	private bool isLight = false;
	public bool isLooped = true;
	public bool destroyOnEnd=true;
	public bool deactivateOnEnd=true;
	private float nextDelay = 1;
	public float minDelayTime = 1;
	public float maxDelayTime = 1;
	public bool playerOnAwake;
	public Transform endPoint;
	public Transform endPointEndPosition;
	public AnimationCurve animationCurveEndPosition = new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));
	private Transform targetPointPosition;
	private Vector3 currEndPosition = Vector3.zero;

	[SerializeField]
	private Vector3[] points = new Vector3[0];
	
	//For texture animation
	public int tiltX = 1;
	public int tiltY = 4;
	
	//General settings
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));
	public int vertexCount = 2;
	public float lifeTime = 0.3f;
	public float animationSpeed = 1;
	private float widthMultiplier=1;
	public float maxAnimationWidth = 0.2f;
	public LineRenderer line;
	private int totalVertexCount = 2;
	
	public float animationTime = 0;
	
	public Color lineColorStart;
	public Color lineColorEnd;
	
	//Alpha is gradually increasing and decreasing in time.
	private float alpha = 0;
	public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(0,1),new Keyframe(1,0));
	public float alphaSpeed;
	
	//Opacity multiplier at the end of the line
	public float endAlpha = 1;
	
	// for burst
	public ParticleSystem[] particles = new ParticleSystem[0];
	private bool bumEmitted = false;
	
	//for light
	public FireLight m_lightNear;
	public FireLight m_lightFar;

	public float l_width = 1;
	
	void Start ()
	{
		totalVertexCount = 2;
		line.SetVertexCount (totalVertexCount);
		
		if(playerOnAwake){
			StartLightning();
		}
	}
	


	void Update ()
	{
		if(isAlive==true){
			//Adding time increment in Update function for line animation
			animationTime += Time.deltaTime * animationSpeed;

			UpdateLength();
			UpdateFrame();

			// Bursts fire once per run, on the first frame that animationTime reaches 0.01;
			// StartLightning clears bumEmitted.
			if(!bumEmitted && animationTime>=0.01f){
				emitBum();
			}

		}else if(isLooped && animationTime > lifeTime){
			// A looped bolt left alive after its run keeps counting through its delay.
			animationTime += Time.deltaTime * animationSpeed;
		}else{
			return;
		}
		
		//When time ends, the line is destroyed or deactivated, or restarted when looped.
		if (animationTime > lifeTime) {

			// Past lifeTime the run ends: destroyOnEnd destroys the object and deactivateOnEnd
			// hides it. A looped bolt restarts only once animationTime also exceeds lifeTime plus
			// nextDelay; for example, 0.3 plus 1 waits until animationTime is past 1.3.
			isAlive = false;
			if(destroyOnEnd){
				Destroy(transform.gameObject);
			}
			if(deactivateOnEnd){
				gameObject.SetActive(false);
			}

			if ( animationTime > (lifeTime+nextDelay) && isLooped){
				StartLightning ();
			}

		}

		// Once per run, disableLight starts each light's fade-out rather than cutting it off.
		if(isLight && animationTime>lifeTime){
			isLight=false;
			if(m_lightFar){
				m_lightFar.disableLight();
			}
			if(m_lightNear){
				m_lightNear.disableLight();
			}
		}
	}

	
	public void UpdateLength ()
	{

		if(targetPointPosition){
			endPoint.position=targetPointPosition.position;
		}

		
		currEndPosition = endPoint.position;
		if(endPointEndPosition){
			// animationTime/lifeTime runs from 0 to 1, sliding the drawn end from endPoint towards
			// endPointEndPosition along animationCurveEndPosition.
			currEndPosition = Vector3.Lerp (endPoint.position,endPointEndPosition.position,animationCurveEndPosition.Evaluate (animationTime/lifeTime));
		}
		
		// Lights are placed from the end point's local offset, the far one up to 0.9 of it and the
		// near one up to a quarter of it. Each light's range is twice the bolt length, kept within
		// 2 to 100.
		if(m_lightFar){
			m_lightFar.posOffset = endPoint.localPosition*0.9f;
			m_lightFar.minPosOffset = endPoint.localPosition/2;
			m_lightFar.setLightRange( Mathf.Clamp( endPoint.localPosition.magnitude*2, 2, 100) );
		}
		if(m_lightNear){
			m_lightNear.posOffset = endPoint.localPosition/4;
			m_lightNear.minPosOffset = Vector3.zero;
			m_lightNear.setLightRange(  Mathf.Clamp( endPoint.localPosition.magnitude*2, 2, 100) );
		}


		//Getting points along the line towards the end position
		getStartPoints (totalVertexCount);
		
		// Width is half the end point's local distance times widthMultiplier; a 4-unit bolt at a
		// multiplier of 0.85 is 1.7 wide.
		l_width = endPoint.localPosition.magnitude/2;

		line.SetWidth (l_width*widthMultiplier, l_width*widthMultiplier);

		for (int i = 0; i < totalVertexCount; i++) {
			line.SetPosition (i, points [i]);
		}
	}
	
	//Function used for texture animation, with attention to timing
	private void UpdateFrame ()
	{
		
		//Alpha gradual increase and decrease in time
		alpha = alphaCurve.Evaluate(Mathf.Lerp(0f,1,animationTime/lifeTime));
		
		Color tmpStartColor = Color.Lerp (lineColorStart, lineColorEnd, (animationTime/lifeTime));
		Color startColor = new Color(tmpStartColor.r,tmpStartColor.g,tmpStartColor.b,alpha);
		
		
		float alphaEnd = alpha*endAlpha;
		Color tmpEndColor = Color.Lerp (lineColorStart, lineColorEnd, (animationTime/lifeTime));
		
		Color endColor = new Color(tmpEndColor.r,tmpEndColor.g,tmpEndColor.b,alphaEnd);
		
		line.SetColors (startColor, endColor);
		
		float textureLerp = animationCurve.Evaluate(Mathf.Lerp(0f,1,animationTime/lifeTime));
		// The curve value picks one of tiltX*tiltY atlas frames, which is then split into a row
		// and a column. For example, tiltX 1, tiltY 4 and a value of 0.5 give frame round(1.5)=2,
		// row 2, column 0.
		int textureFrame = Mathf.RoundToInt(textureLerp * (tiltX * tiltY - 1));
		int verticalIndex = textureFrame / tiltX;
		int horizonzalIndex = verticalIndex == 0?textureFrame: textureFrame % (verticalIndex*tiltX);
		
		// Rows are read from the top: the vertical offset starts at 0.75 and falls by 1/tiltY per
		// row, so with tiltY 4 the rows map to 0.75, 0.5, 0.25 and 0.
		line.material.mainTextureOffset = new Vector2(1.0f/ tiltX * horizonzalIndex + 0.0001f, 0.75f - (1.0f / tiltY)*verticalIndex);
		line.material.mainTextureScale = new Vector2(1.0f/ tiltX, 1.0f / tiltY);
		
		
	}
	
	
	//Getting points of lightning bolt
	private void getStartPoints (int count) {
		// Points lie in the line's local space, evenly spaced from its origin to currEndPosition.
		// count must be at least 2, because i/(count-1) divides by count-1.
		points = new Vector3[count];
		
		for(int i = 0; i < count; i++){
			points[i] = Vector3.Lerp(Vector3.zero,line.transform.InverseTransformPoint(currEndPosition),(float)i / (count - 1) );
		}		
	}

	public void AwakeLightning(Transform target) {
		// A target with a Rigidbody gets an impulse of 6 to 8 away from the bolt's origin, and a
		// Player-tagged target is also sent fcStartPlayerDamageOnce with 150.
		if(target.GetComponent<Rigidbody>()){
			target.GetComponent<Rigidbody>().AddForce( (target.position-transform.position).normalized * Random.Range(6f,8f), ForceMode.Impulse);
			if(target.CompareTag("Player")){
				target.SendMessage("fcStartPlayerDamageOnce",150f);
			}
		}
		targetPointPosition = target;
		fcDetectCollision(target);

		StartLightning();
	}

	private void fcDetectCollision(Transform _target) {
		Vector3             dir = _target.position - transform.position;
        RaycastHit          hit;
		
		// A sphere of radius 0.5 is swept from the origin to the target, and the same message goes
		// to the first object it hits if that object is tagged Player.
		if( Physics.SphereCast(transform.position, 0.5f, dir.normalized, out hit, dir.magnitude) ){
			if(hit.transform.CompareTag("Player")){
				hit.transform.SendMessage("fcStartPlayerDamageOnce",150f);
			}			
		}
	}
	
	
	public void AwakeLightning(Vector3 targetPos)
    {
		endPoint.position = targetPos;
		StartLightning();
    }
	
	public void StartLightning ()
	{
		gameObject.SetActive(true);
		isAlive =true;
		animationTime =0;
		bumEmitted= false;
		isLight= true;
		nextDelay = Random.Range(minDelayTime,maxDelayTime);
		enableLights();
		UpdateFrame ();
		UpdateLength ();
	}


	public void setStartBursts(Transform p_effects, Vector3 direction){
		Transform startBurst = (Transform) Instantiate(p_effects, transform.position+direction*0.1f, Quaternion.identity);
		particles = startBurst.GetComponentsInChildren<ParticleSystem>();
	}
	
	public void setBursts(Transform p_effects){
		Transform burst = (Transform) Instantiate(p_effects, endPoint.position, Quaternion.identity);
		particles = DynamicArray.AddArrayToArray<ParticleSystem>(particles, burst.GetComponentsInChildren<ParticleSystem>());

		burst.parent=endPoint.transform;
		burst.localPosition=Vector3.zero;

	}

	private void emitBum(){

		bumEmitted=true;

		for(int i=0; i<particles.Length; ++i){
			particles[i].transform.LookAt(line.transform.position);
			particles[i].Simulate(0, true, true);
			particles[i].Play();
		}

	}
	
	public void creatLight(Transform l_prefab, int l_count){
		// An l_count of 0 adds no light, 1 adds only the near light, and 2 or more adds both.
		if(l_count==0){
			return;
		}

		Transform lightNear = (Transform) Instantiate(l_prefab, transform.position, Quaternion.identity);
		lightNear.parent=transform;
		m_lightNear = lightNear.GetComponent<FireLight>();

		if(l_count==1){
			return;
		}

		Transform lightFar = (Transform) Instantiate(l_prefab, transform.position, Quaternion.identity);
		lightFar.parent=transform;
		m_lightFar=lightFar.GetComponent<FireLight>();
		
		enableLights();
	}
	
	
	private void enableLights(){
		if(m_lightNear){
			m_lightNear.enableLight();
		}
		if(m_lightFar){
			m_lightFar.enableLight();
		}
	}

	public void setWidthMultiplier(float newM){
		widthMultiplier=newM;
	}
	
}
