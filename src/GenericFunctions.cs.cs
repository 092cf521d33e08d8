/*
 * Climbs from a transform through its parents to the first one carrying component T, or returns
 * null when the root lacks it.
 */
using UnityEngine;

public class GenericFunctions : MonoBehaviour
{
	public static Transform getTopParent<T>(Transform lowerObject)
	{
		Transform currTransform = lowerObject;
		while (!currTransform.GetComponent(typeof(T)))
		{
			if (currTransform.parent != null)
			{
				currTransform = currTransform.parent;
			}
			else
			{
				return null;
			}
		}
		
		return currTransform;
	}
}
