/*
 * Each physics step turns this object toward target, or toward the main camera when isTargetCamera
 * is set, with chosen axes pinned to fixed angles.
 */
using UnityEngine;

public class RotateToObject : MonoBehaviour
{
    public Transform target;
    public bool isTargetCamera = false;
    public Vector3 globalRotation = Vector3.zero;


    void Start ()
    {
        if (isTargetCamera)
        {
            target = Camera.main.transform;
        }
	}
	
    void FixedUpdate ()
    {
        Vector3 relativePos = target.position - transform.position;
        // the second argument, upwards, defaults to Vector3.up
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        Vector3 qRotation = rotation.eulerAngles;

        // -1 keeps the look-at angle; globalRotation (0, -1, 0) keeps only the yaw toward the
        // target.
        float rotX = globalRotation.x == -1 ? qRotation.x : globalRotation.x;
        float rotY = globalRotation.y == -1 ? qRotation.y : globalRotation.y;
        float rotZ = globalRotation.z == -1 ? qRotation.z : globalRotation.z;
        transform.eulerAngles = new Vector3(rotX, rotY, rotZ);
    }
}
