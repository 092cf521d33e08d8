/*
 * Each frame moves pointP to the foot of the perpendicular from pointX onto the line through
 * pointA and pointB, and draws both lines as gizmos.
 */
using UnityEngine;

public class PointAtLine : MonoBehaviour
{
	public Transform pointA;
	public Transform pointB;
	public Transform pointX;
	
	public Transform pointP;
	
	void Update()
	{
		Vector3 result = MathVektors.intersection(pointA.position, pointB.position, pointX.position);
		
		pointP.transform.position = result;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawLine(pointA.position, pointB.position);
		Gizmos.DrawLine(pointP.position, pointX.position);
	}
}
