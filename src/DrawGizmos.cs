/*
 * Draws an editor gizmo at the object's transform in the chosen color. It draws a solid cube or
 * sphere of the given size, or, with drawCollider set, a wireframe matching the BoxCollider or
 * SphereCollider. A unit shape stands in when that collider is missing, and the Line shape draws
 * nothing.
 */
using UnityEngine;



public class DrawGizmos : MonoBehaviour {
	
	public enum Shapes {
		Cube,
		Sphere,
		Line
	}

	public Shapes shape;
	
	public bool drawCollider;
	

	public Color color = new Color(0,1,0,1);
	public float size = 0.3f;
	
	#region Unity event functions



	void OnDrawGizmos() {
		
		Gizmos.color = color;
		// With this matrix, the shapes below are drawn in local space, so Vector3.zero is the
		// pivot and the object's rotation and scale apply.
		Gizmos.matrix = transform.localToWorldMatrix;

		if (!drawCollider) {
			
			if (shape == Shapes.Cube) {
				
				Gizmos.DrawCube(Vector3.zero, new Vector3(1, 1, 1) * size);
				
			} else if (shape == Shapes.Sphere) {
				
				Gizmos.DrawSphere(Vector3.zero, size);
				
			} 
		} else {
			if (shape == Shapes.Cube) {
				
				BoxCollider bCollider = GetComponent<BoxCollider>();
				if (bCollider) {
					
					Gizmos.DrawWireCube(Vector3.zero + bCollider.center, bCollider.size);
				} else {
			
					Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
				}
				
			} else if (shape == Shapes.Sphere) {
				

				SphereCollider sCollider = GetComponent<SphereCollider>();
				if (sCollider) {
					
					Gizmos.DrawWireSphere(Vector3.zero + sCollider.center, sCollider.radius);
				} else {
					
					Gizmos.DrawWireSphere(Vector3.zero, 1);
				}
				
				
			} 

		}
		
	}
	
	#endregion
}
