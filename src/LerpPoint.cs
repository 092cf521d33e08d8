/*
 * Moves thePoint linearly between two positions over a set time once startLerpPoint is called;
 * Update drives the motion until that time is used up. The positions lie on the segment from
 * pointA to pointB, either at its ends or on a random stretch of it.
 */
using UnityEngine;

public class LerpPoint : MonoBehaviour {

	public Transform pointA;
	public Transform pointB;
	public Transform thePoint;

	[SerializeField]
	private bool randomDirection = true;
	[SerializeField]
	private bool randomPart = true;

	private Vector3 positionA = new Vector3 ();
	private Vector3 positionB = new Vector3 ();


	private float endTime = 0;
	public float startTime = -1;

	[SerializeField]
	private Color gizmosColor = Color.blue;


	void Update () {

		if (startTime != -1) {


			float endPer = (Time.time - startTime);


			// Elapsed seconds divided by endTime gives the lerp fraction, which Vector3.Lerp
			// clamps to 1 on the final frame.
			thePoint.position = Vector3.Lerp (positionA, positionB, endPer / endTime);

			if(endPer >= endTime){
				startTime = -1;
			}

		}

	}


	public void startLerpPoint(float _endTime){

		startTime = Time.time;
		endTime = _endTime;

		if (randomPart) {
			float pathPart = 0.3f;
			// part falls in [0.3, 0.7], so a step of 0.3 either way stays on the segment: part 0.5
			// runs from the midpoint to 0.8 or to 0.2.
			float part = pathPart + (Random.value * (1 - pathPart * 2));
			
			positionA = Vector3.Lerp (pointA.position, pointB.position, part);
			
			// With randomDirection off, this branch is always taken.
			if(Random.value > 0.5f || !randomDirection){
				positionB = Vector3.Lerp (pointA.position, pointB.position, part + pathPart);
			} else {
				positionB = Vector3.Lerp (pointA.position, pointB.position, part - pathPart);
			}


		} else {
			// Without randomPart the point runs from A to B, or from B to A when randomDirection
			// picks the other way.
			if(Random.value > 0.5f || !randomDirection){
				positionA = pointA.position;
				positionB = pointB.position;
			} else {
				positionB = pointA.position;
				positionA = pointB.position;
			}
		}


	}


	private void OnDrawGizmos(){

		Gizmos.color = gizmosColor;
		Gizmos.DrawLine (pointA.position, pointB.position);

	}

}
