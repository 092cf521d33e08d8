/*
 * Passes to the hoop, with this part's partID, each non-trigger collider whose tag is listed in
 * reactTags and that enters this trigger volume; trigger colliders are skipped, so only solid
 * bodies count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasketBallPartTrigger : MonoBehaviour
{

	public BasketballHoop hoop;
	public int partID;
	public string[] reactTags = new string[0];


	void OnTriggerEnter(Collider hit)
	{
		if (hit.isTrigger)
		{
			return;
		}

		bool yep = false;
		for (int i = 0; i < reactTags.Length; i++)
		{
			if (reactTags[i] == hit.transform.tag)
			{
				yep = true;
			}
		}
		if (!yep)
		{
			return;
		}



		hoop.OnTriggerWithPart(hit.transform, partID);
	}










}
