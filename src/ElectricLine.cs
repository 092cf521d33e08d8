/*
 * Redraws a jittery electric line every frame from the line's position to endPoint. The vertex
 * count grows with distance, and inner vertices get random sideways offsets while both ends stay
 * fixed. A glow line gets a random texture and width each frame. UpdateLength must run before
 * UpdatePositions, because it sets the vertex count that the positions loop fills.
 */
using UnityEngine;

public class ElectricLine : MonoBehaviour {

	public int vertexCount = 2;
	public float scale = 1;
	public float scaleGlow = 20;
	
	public Transform endPoint;
	public LineRenderer line;
	public LineRenderer lineGlow;
	private float dist;
	private int totalVertexCount;
	
	public Texture2D[] glowTextures = new Texture2D[0];
	public float tiltX = 1;
	public float minGlowSize = 1.5f;
	public float maxGlowSize = 2.5f;
	
	void Start() {
		UpdateLength();
		UpdatePositions();
	}
	
	void Update() {
		UpdateLength();
		UpdatePositions();
	}

	public void UpdateLength () {
		dist = Vector3.Distance(line.transform.position, endPoint.position);
		// vertexCount means vertices per unit of length: 3.2 units with vertexCount 2 gives
		// round(6.4) + 1 = 7 vertices.
		totalVertexCount = Mathf.RoundToInt(dist * vertexCount) + 1;
		line.material.mainTextureScale = new Vector2 (dist * tiltX, line.material.mainTextureScale.y);
		line.SetVertexCount(totalVertexCount);
		line.transform.LookAt(endPoint.position);
		endPoint.localPosition = new Vector3(0, 0, endPoint.localPosition.z);	

	}

	void UpdatePositions() {
		
		line.material.mainTextureOffset = new Vector2 (Random.value, 0);
		
		for (int i = 0; i < totalVertexCount; i++) {
			
			float rnd = Random.Range(-scale, scale);
			float rnd2 = Random.Range(-scale, scale);
			
			if (i == 0 || i == totalVertexCount - 1) {
				rnd2 = 0;
				rnd = 0;
			}
			
			line.SetPosition(i, Vector3.Lerp(Vector3.zero, endPoint.localPosition, (float)i / (totalVertexCount - 1)) + new Vector3 (rnd2, rnd, 0));
		}
		
		
		lineGlow.SetPosition (1, endPoint.localPosition);
		
		// Random.Range with int arguments excludes the upper bound, so glowID stays below
		// glowTextures.Length.
		int glowID = Mathf.RoundToInt(Random.Range (0, glowTextures.Length));
		lineGlow.material.mainTexture = glowTextures [glowID];
		float rand = Random.Range (minGlowSize, maxGlowSize);
		lineGlow.SetWidth (rand, rand);
 
	}
}
