/*
 * Spawns a random moving lightning bolt across a box collider, from a random point inside the box
 * to that point mirrored through the box centre. With loop set, a new bolt follows every duration
 * seconds.
 */
using UnityEngine;

public class RandomLightningDischarge : MonoBehaviour {

	public ElectricPrefabs ePrefabs;

	public BoxCollider b_collider;

	public bool playOnAwake;
	public bool loop;
	public float duration=2;
	private float nextSpawnTime=-1;
	
	
	private void Start () {
		if(playOnAwake){
			creatLightning();
		}
	}


	private void Update () {
		if(loop && nextSpawnTime<Time.time){
			creatLightning ();
		}
	}

	public void creatLightning () {

		nextSpawnTime=Time.time+duration;

		Vector3 spawnPoint = getSpawnPoint();
		
		// The mirroring happens in the box's local space, where a local point c+d becomes c-d. For
		// example, centre (0,0,0) and spawn point (1,2,0) give the target (-1,-2,0).
		Vector3 targetPoint = b_collider.transform.TransformPoint(2 * b_collider.center - b_collider.transform.InverseTransformPoint(spawnPoint));
		
		Transform t_lightning = Instantiate( ePrefabs.getRandomMovingPrefab(), spawnPoint, Quaternion.LookRotation(targetPoint-spawnPoint)) as Transform;
		LightningSv2 lightning =t_lightning.GetComponent<LightningSv2>();
		
		lightning.AwakeLightning(targetPoint);	

	}

	private Vector3 getSpawnPoint () {

		float randomPosX = Random.Range( 0, b_collider.size.x)-b_collider.size.x/2;
		float randomPosY = Random.Range( 0, b_collider.size.y)-b_collider.size.y/2;
		float randomPosZ = Random.Range( 0, b_collider.size.z)-b_collider.size.z/2;
		
		return b_collider.transform.TransformPoint(new Vector3(randomPosX,randomPosY,randomPosZ) + b_collider.center);
	}
	
}
