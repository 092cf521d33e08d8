/*
 * Drives two looping rotations: each phase advances in fixed time at its speed and wraps past 1,
 * and its curve value becomes a pitch of up to 90 degrees on rootX and a yaw of up to 360 degrees
 * on rootY, so with speedY 0.11 a full yaw takes about nine seconds; fcPauseLaserRotation toggles
 * pausing.
 */
using UnityEngine;

public class RotateAroundXY : MonoBehaviour 
{
	public Transform rootX;
	public Transform rootY;

	public bool paused;
	private float currTimeX;
	private float currTimeY;

	public AnimationCurve curveX = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
	public AnimationCurve curveY = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public float speedX = 0.2f;
	public float speedY = 0.11f;
	
	
	
	void FixedUpdate () 
	{
		if (paused)
		{
			return;
		}
		
		currTimeX += (speedX * Time.fixedDeltaTime);
		currTimeY += (speedY * Time.fixedDeltaTime);
		
		if (currTimeX > 1)
		{
			currTimeX--;
		}
		if (currTimeY > 1)
		{
			currTimeY--;
		}
		
		float valueX = curveX.Evaluate(currTimeX) * 90;
		float valueY = curveY.Evaluate(currTimeY) * 360;

		if (rootX)
		{
			rootX.localEulerAngles = new Vector3(valueX, 0, 0);	
		}
		if (rootY)
		{
			rootY.localEulerAngles = new Vector3(0, valueY, 0);
		}
		
	}
	
	public void fcPauseLaserRotation ()
	{
		if (!paused)
		{
			paused = true;
		}
		else
		{
			paused = false;
		}
	}
}
