/*
 * When an object tagged Player enters, sends setActive to every listed object, such as an
 * ActiveRigidbody; with m_destroy set, this trigger then removes itself so it fires only once.
 */
using UnityEngine;

public class OnTriggerSetActive : MonoBehaviour
{
	public bool m_destroy = false;
	public Transform[] objectsToActive = new Transform[0];


	void OnTriggerEnter(Collider player)
	{
		if (player.transform.tag == "Player")
		{
			for (int i = 0; i < objectsToActive.Length; i++)
			{
				objectsToActive[i].SendMessage("setActive");
			}

			if (m_destroy)
			{
				Destroy(this.gameObject);
			}
		}

	}


}
