using UnityEngine;

public class MathVektors : MonoBehaviour
{
	//http://answers.unity3d.com/questions/62644/distance-between-a-ray-and-a-point.html
	
	// Given a source, destination and a third point this function returns the 
	// intersection between the source-destination ray and the normal from the 
	// third point.
	public static Vector3 intersection(Vector3 pointA, Vector3 pointB, Vector3 pointX)
	{
		// Projects pointX onto the infinite line through A and B. d is the line parameter; equal
		// points give d = 0 and return pointA.
		Vector3 A = pointB - pointA;
		Vector3 B = pointA - pointX;
		float cross = A.x * B.x + A.y * B.y + A.z * B.z;
		float d = A.x * A.x + A.y * A.y + A.z * A.z;
		  
		Vector3 returnVec = pointA;
		 
		if (d != 0.0f)
		{
			d = cross/d;
			returnVec = new Vector3 (pointA.x - A.x * d, pointA.y - A.y * d, pointA.z - A.z * d);
		}
		
		return returnVec;
	}
}
