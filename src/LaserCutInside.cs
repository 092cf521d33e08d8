/*
 * On fcExucuteFunctions, redraws each listed 2D line as a ring of pointCount[i] points at radius
 * lRadius[i] and then updates its mesh. The three arrays are matched by index.
 */
using UnityEngine;

public class LaserCutInside : MonoBehaviour {

public LineRenderer2D[] lines = new LineRenderer2D[0];
public int[] pointCount = new int[0];
public float[] lRadius = new float[0];

void fcExucuteFunctions(){
	

	for (int i = 0; i < lines.Length; i++) {

		if(lines[i]){
		lines[i].SetVertexCount( pointCount[i] );

			for (int u = 0; u < pointCount[i]; u++) {

				float pointAngle = ((float)u/pointCount[i]) * Mathf.PI * 2;
    					//Calculating X and Y Point for Mesh Curve
					lines[i].SetPosition(u, new Vector3(
							  					Mathf.Cos(pointAngle) * lRadius[i], 
				 								Mathf.Sin(pointAngle) * lRadius[i], 
							  					0)); 

							float segmentCount = 0.25f; 
							
							float segmentU = ((float)u/pointCount[i]) % segmentCount;
							
							
							float uv = segmentU/segmentCount;
							
							// Example: at 1/8 turn uv is 0.5 and uvSpeed is 1; at 0 and 1/4 turn
							// it is 0.
							float uvSpeed = 1-Mathf.Abs(1-uv * 2);
							lines[i].setUVs(u, new Vector2(uvSpeed, 0), new Vector2(uvSpeed, 1));
				
				}

		lines[i].UpdateMesh();
			}
	}

}


}
