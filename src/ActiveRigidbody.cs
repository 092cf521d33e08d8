/*
 * On setActive, adds a Rigidbody and at once gives it localVelocity, measured along this object's
 * own axes.
 */
using UnityEngine;

public class ActiveRigidbody : MonoBehaviour
{
	private Rigidbody rig;
	public Vector3 localVelocity = Vector3.forward;

	public void setActive()
	{
		rig = this.gameObject.AddComponent<Rigidbody>();
		rig.AddRelativeForce(localVelocity, ForceMode.VelocityChange);
	}
}
