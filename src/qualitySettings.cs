/*
 * Reads saved graphics options from PlayerPrefs and applies them to the camera, its three effect
 * behaviours and the scene's lights and renderers. Awake stores the options and turns all three
 * effects off, then Start runs setQuality, which enables each effect only when its option is 1.
 * The static qs points at the instance whose Awake ran last. Normal maps are removed by a message
 * broadcast to the renderers under meshRenderersParent.
 */
using UnityEngine;
using System.Collections;

public class qualitySettings : MonoBehaviour {
	
	public GameObject lightingParent;
	public GameObject meshRenderersParent;
	public MonoBehaviour		myCamMotBlur;
	public MonoBehaviour		myBloom;
	public MonoBehaviour		myAO;
	public int cameraMotionBlur;
	public int bloom;
	public int ssao;
	public int softParticles;
	public Camera mainCamera;
	public int renderingPath;
	public int lightingQuality;
	public Color ambientColor;
	public int shadowQuality;
	public int normalMaps;
	public Shader myStandardShader;
	public Shader myStandardShaderSpecular;
	public static qualitySettings qs;
	public int hdrQuality;
	public Light[] sceneLights;
	public MeshRenderer[] sceneMeshRenderers;
	
	void Awake(){

		qs = this;
		myCamMotBlur.enabled = false;
		myBloom.enabled = false;
		myAO.enabled = false;
		cameraMotionBlur = PlayerPrefs.GetInt("cameraMotionData", 0);
		ssao = PlayerPrefs.GetInt("ssaoData", 0);
		bloom = PlayerPrefs.GetInt("bloomData", 0);
		softParticles = PlayerPrefs.GetInt("softParticlesData", 0);
		renderingPath = PlayerPrefs.GetInt("renderingPathData", 1);
		lightingQuality = PlayerPrefs.GetInt("lightingQualityData", 1);
		shadowQuality = PlayerPrefs.GetInt("shadowQualityData", 0);
		normalMaps = PlayerPrefs.GetInt("normalMapsData", 1);
		hdrQuality = PlayerPrefs.GetInt("hdrData", 0);

		// The saved SSAO value is overwritten here, so setQuality always leaves myAO disabled.
		ssao = 0;

	}
	

	void Start(){		
		StartCoroutine(setQuality());	
		RenderSettings.ambientLight = ambientColor; 

	}

	IEnumerator setQuality(){
		// Suspends once, so the rest of the setup runs after Start has returned.
		yield return new WaitForSeconds(0);

		// Passing true also collects lights and renderers on inactive objects.
		sceneLights = lightingParent.GetComponentsInChildren<Light>(true);
		sceneMeshRenderers = meshRenderersParent.GetComponentsInChildren<MeshRenderer>(true);

		if(cameraMotionBlur ==1 ){
			myCamMotBlur.enabled = true;
		}
		else{
			myCamMotBlur.enabled = false;
		}      


		if(bloom ==1 ){
			
			myBloom.enabled = true;
		}
		else{
			myBloom.enabled = false;
		}


		// Soft particles need a camera depth texture; with normal maps on, normals are rendered
		// into it as well.
		if(softParticles == 1){
			if(normalMaps == 1){
				
				mainCamera.depthTextureMode = DepthTextureMode.DepthNormals;						
			}
			else{					
				mainCamera.depthTextureMode = DepthTextureMode.Depth;
			}
		}
		else{
			
			mainCamera.depthTextureMode = DepthTextureMode.None;

		}
		
		if(normalMaps == 0){
			fcTurnOffNormalMaps();
		}
				
		if(hdrQuality == 1){
			mainCamera.hdr = true;
		}
		else{
			mainCamera.hdr = false;
		}


		if(ssao==1){				
			myAO.enabled = true;
		}
		else{				
			myAO.enabled = false;
		}

		
		// Values outside 0 to 3 leave the camera's rendering path as it was.
		if(renderingPath == 0){
			mainCamera.renderingPath=RenderingPath.VertexLit;
			
		}
		
		if(renderingPath == 1){
			mainCamera.renderingPath = RenderingPath.Forward;
		}
		
		if(renderingPath == 2){
			mainCamera.renderingPath=RenderingPath.DeferredLighting;
		}

		if(renderingPath == 3){
			mainCamera.renderingPath=RenderingPath.DeferredShading;
		}

		
		foreach (Light light in sceneLights)
		{
			
			// Negative values leave lights untouched; 1 forces per-vertex and 2 per-pixel lighting.
			if (lightingQuality == 0) {
				
				light.enabled = false;
				
			} else if(lightingQuality > 0){
			
				light.enabled = true;

				if (lightingQuality == 1){ 
					light.renderMode =  LightRenderMode.ForceVertex;
				}
				
				if (lightingQuality == 2){ 
					light.renderMode =  LightRenderMode.ForcePixel;
				}

				// Shadow values outside 0 to 2 keep each light's current shadow type.
				if(shadowQuality ==0){
					light.shadows = LightShadows.None;
				}

				if(shadowQuality ==1){
					light.shadows = LightShadows.Hard;
				}

				if(shadowQuality ==2){
					light.shadows = LightShadows.Soft;
				}
				
			}
		}

		if(shadowQuality > 0){

		}
	}


	/// <summary>
	/// Each light is replaced by a copy at the same position and rotation, and the original's
	/// object is destroyed. For every light, the renderer loop turns off shadow casting on all
	/// renderers not tagged DynamicObject, so only tagged objects keep casting shadows.
	/// </summary>
	void fcDublicateLightsForDynamicShadows(){
		
		foreach (Light light in sceneLights){			

			Light lightDublicate = Instantiate(light, light.transform.position, light.transform.rotation) as Light;
			Destroy(light.gameObject);

			foreach(MeshRenderer meshRenderer in sceneMeshRenderers){

				if(!meshRenderer.gameObject.CompareTag("DynamicObject")){
				meshRenderer.shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
				}

			}
		}

	}

	
	void fcTurnOffNormalMaps(){
		
		// Calls fcSetMyShader on the scripts of the parent and its children; normalMapsQuality
		// handles it by clearing the material's _BumpMap texture.
		meshRenderersParent.BroadcastMessage("fcSetMyShader");
	}



		
	void Update () {
		
		
	}

}
