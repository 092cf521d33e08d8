/*
 * On every trigger entry, spawns each prefab in objectToSpawn at the entering transform, parents
 * it there so it follows, and destroys it after five seconds.
 */
using UnityEngine;

[RequireComponent (typeof (TriggerColliderParent))]
public class OnTriggerSpawn : MonoBehaviour
{
	TriggerColliderParent tcp;

	public Transform[] objectToSpawn = new Transform[0];

	void Awake()
	{
		tcp = GetComponent<TriggerColliderParent>();
		tcp.TriggerEnter += TriggerEnter;
	}
	
	void TriggerEnter(Transform other)
	{
		for (int i = 0; i < objectToSpawn.Length; i++)
		{
            Transform spawnObj;
            spawnObj = Instantiate(objectToSpawn[i], other.position, Quaternion.identity) as Transform;
            spawnObj.parent = other;
            Destroy(spawnObj.gameObject, 5);
		}
	}
}
