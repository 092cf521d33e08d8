/*
 * Drives the main texture of this object's material: tilingX sets horizontal repeats. A tilingY
 * above 1 shrinks the object's height, and one below 1 shrinks and centres the texture's vertical
 * scale. Tilings are clamped to static limits shared by every instance.
 */
using UnityEngine;

public class TextureTilingScale : MonoBehaviour {

	public static float minTilingX = 1.5f;
	public static float maxTilingX = 15.0f;
	public static float minTilingY = 0.6f;
	public static float maxTilingY = 2.5f;

	public float tilingX = 1.0f;
	public float tilingY = 1.0f;
	public float scaleX = 1.0f;
	public float scaleY = 1.0f;
	public float offsetX;
	public float offsetY;
	private float basicOffsetX;
	
	private Material currMaterial;
	private Vector3 oriScale = Vector3.zero;
	
	void Awake(){
		oriScale = transform.localScale;
		// Renderer.material gives this renderer its own material copy, so tint and tiling changes
		// stay local.
		currMaterial = GetComponent<MeshRenderer>().material;
		currMaterial.SetTextureOffset("_MainTex", new Vector2(offsetX%1.0f, offsetY%1.0f));
		setTiling(tilingX, tilingY);
	}
	
	public void addTiling(float tX, float tY){
		setTiling(tilingX + tX, tilingY + tY);
	}
	
	public void addOffset(float oX){
		setOffset(offsetX + oX, offsetY);
	}
	
	public void setTiling(float t_tilingX, float t_tilingY){
		tilingX = Mathf.Clamp(t_tilingX, minTilingX, maxTilingX);
		tilingY = Mathf.Clamp(t_tilingY, minTilingY, maxTilingY);
		
		float tempScaleY = oriScale.y;
		// E.g. tilingY 2 halves the height with the full texture; 0.8 keeps the height, shows 0.8
		// of the texture and offsets it by 0.1 to centre it.
		if(tilingY > 1.0f){
			tempScaleY = oriScale.y/tilingY;
			offsetY = 0.0f;
		}else{
			offsetY = (1.0f - Mathf.Abs(tilingY))/2.0f;
		}
		
		transform.localScale = new Vector3(oriScale.x, tempScaleY, oriScale.z);
		currMaterial.SetTextureScale("_MainTex", new Vector2((tilingX), (tilingY < 1.0f ? tilingY : 1)));
		
		setOffset(offsetX, offsetY);
	}
	
	public void setBasicOffset(float b_offset){
		basicOffsetX = b_offset;
		setOffset(offsetX, offsetY);
	}
	
	public void setOffset(float localOffsetX, float localOffsetY){
		offsetX = localOffsetX;
		offsetY = localOffsetY;
		// Scaling offsetX by tilingX shifts the wave by a fixed fraction of the mesh width
		// whatever the tiling.
		currMaterial.SetTextureOffset("_MainTex", new Vector2((basicOffsetX + (offsetX*tilingX))%1.0f, offsetY%1.0f));
	}
	
	//	_TintColor
	
	public Color getMaterialColor(){
		return currMaterial.GetColor("_TintColor");
	}
	
	public void setMaterialColor(Color newColor){
		currMaterial.SetColor("_TintColor", newColor);
	}
}
