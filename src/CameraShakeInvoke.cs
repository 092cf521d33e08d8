/*
 * Scales a fixed shake strength by the camera's distance from the epicenter through a curve, then
 * sends the result to CameraShake as one impulse.
 */
using UnityEngine;

public class CameraShakeInvoke : MonoBehaviour
{

	[SerializeField]
	private Transform epicenter;
	[SerializeField]
	private float shakeValue = 0.3f;
	[SerializeField]
	private AnimationCurve shakeByDistance = new AnimationCurve (new Keyframe (0f, 1f), new Keyframe (1f, 0f));
	[SerializeField]
	private float maxDistance = 10.0f;


	public void invokeCameraShake ()
	{

		float currDist = Vector3.Distance (epicenter.position, Camera.main.transform.position);
		float currValue = (currDist / maxDistance);
		// With the default curve, a camera 5 units away and maxDistance 10 gives 0.3 × 0.5 = 0.15;
		// beyond maxDistance the ratio exceeds 1.
		float shakeToMake = shakeValue * shakeByDistance.Evaluate (currValue);

		CameraShake.setCameraShakeImpulseValue (shakeToMake);
	}
}
