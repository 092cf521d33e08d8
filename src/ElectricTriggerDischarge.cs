/*
 * Fires a lightning strike at whatever enters a child trigger. It spawns a short-lived audio
 * object, then a random medium bolt aimed at the entering transform with bursts and a light, then
 * the secondary lightning. Prefabs come from an ElectricPrefabs found under the parent.
 */
using UnityEngine;

public class ElectricTriggerDischarge : MonoBehaviour {

	private TriggerColliderParent tcp;
	private ElectricPrefabs ePrefabs;

	public Transform spawnPoint;

	[SerializeField]
	private SecondaryLightning secondLightning;

	void Awake () {

		if (GetComponentInChildren<TriggerColliderParent> ()) {

			tcp = GetComponentInChildren<TriggerColliderParent> ();
			tcp.TriggerEnter += startLightning;
			
		}


		ePrefabs = transform.parent.GetComponentInChildren <ElectricPrefabs>();

		// secondLightning receives the prefabs and spawn point here, before any trigger event can
		// call creatOtherLightning.
		secondLightning.initiateValues (ePrefabs, spawnPoint);

	}

	void startLightning (Transform other) {

		Transform cutLightningAudio = Instantiate(ePrefabs.lightningAudioNormal, spawnPoint.position, Quaternion.identity) as Transform;
		Destroy (cutLightningAudio.gameObject, 1);

		Transform mainLightning = Instantiate (ePrefabs.getRandomMediumPrefab(), spawnPoint.position, Quaternion.identity) as Transform;
		LightningSv2 lmSetup = mainLightning.GetComponent<LightningSv2> ();

		lmSetup.AwakeLightning (other);
		lmSetup.setBursts (ePrefabs.electricBurst);
		
		lmSetup.creatLight (ePrefabs.LightningLight, 1);

		secondLightning.creatOtherLightning ();

	}


}
