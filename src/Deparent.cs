/*
 * At start, moves this object under newParent, or to the scene root when none is set.
 */
using UnityEngine;

public class Deparent : MonoBehaviour
{
	public Transform newParent;
	// Use this for initialization
	void Start()
	{
		if (newParent)
		{
			transform.parent = newParent;
		}
		else
		{
			transform.parent = null;
		}
	}


}
