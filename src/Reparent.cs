/*
 * In Awake, moves every listed point under this object and, when changePos is set, snaps each one
 * to its local origin with no rotation.
 */
using UnityEngine;

public class Reparent : MonoBehaviour
{
	public Transform[] points = new Transform[0];
	public bool changePos = true;

	void Awake()
	{
		for (int i = 0; i < points.Length; i++)
		{
			points[i].parent = this.transform;
			if (changePos)
			{
				points[i].localRotation = Quaternion.identity;
				points[i].localPosition = Vector3.zero;
			}
		}

	}


}
