using UnityEngine;

/// <summary>
/// Reads the saved normal-map preference on start and, when it is 0, strips the bump map from this
/// object's own material.
/// </summary>
public class normalMapsQuality : MonoBehaviour {

	public int normalMaps;
	public MeshRenderer meshRendererObject;
	
	// Use this for initialization
	void Start () {
		normalMaps = PlayerPrefs.GetInt("normalMapsData", 1);


		if(normalMaps == 0){
			fcSetMyShader();
		}
	}

	/// <summary>
	/// Also sent by qualitySettings to every renderer under its parent when normal maps are off.
	/// </summary>
	void fcSetMyShader(){

			meshRendererObject = GetComponent<MeshRenderer>();
			if (meshRendererObject != null) {

				meshRendererObject.material.SetTexture("_BumpMap",null);
				
			}
	}

	void Update () {

	}
}
