using UnityEngine;

/// <summary>
/// Shakes the main camera around its resting local position. A new impulse replaces a weaker
/// one instead of adding to it, so a caller that sends it every step holds the shake; with no
/// more calls it dies away at decayPerSecond.
/// </summary>
public class CameraShake : MonoBehaviour {

	public float impulse;
	[SerializeField]
	float decayPerSecond = 1f;
	Vector3 restPosition;
	bool shaking;

	/// <summary>
	/// Puts the shaker on the main camera the first time it is needed.
	/// </summary>
	public static void setCameraShakeImpulseValue (float value) {
		Camera cam = Camera.main;
		if (cam == null) {
			return;
		}
		CameraShake shake = cam.GetComponent<CameraShake> ();
		if (shake == null) {
			shake = cam.gameObject.AddComponent<CameraShake> ();
		}
		if (!shake.shaking) {
			shake.restPosition = shake.transform.localPosition;
			shake.shaking = true;
		}
		shake.impulse = Mathf.Max (shake.impulse, value);
	}

	void LateUpdate () {
		if (!shaking) {
			return;
		}
		impulse = Mathf.Max (0f, impulse - decayPerSecond * Time.deltaTime);
		if (impulse <= 0f) {
			transform.localPosition = restPosition;
			shaking = false;
			return;
		}
		transform.localPosition = restPosition + Random.insideUnitSphere * impulse;
	}
}
