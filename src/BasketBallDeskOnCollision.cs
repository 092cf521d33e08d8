/*
 * Passes to the hoop each collision with this desk made by an object whose tag is listed in
 * reactTags; other collisions are ignored, and an empty list ignores all of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasketBallDeskOnCollision : MonoBehaviour
{
	public BasketballHoop hoop;
	public string[] reactTags = new string[0];


	void OnCollisionEnter(Collision hit)
	{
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


		hoop.OnCollisionWithDesk(hit.transform);
	}






}
