/*
 * Prepares lightning once in Awake and plays a strike on request. Awake creates an audio object
 * and, when main lightning is enabled, up to two distinct main bolt instances. Those bolts are
 * parented to the spawn point and left inactive, with bursts and lights set. It then passes the
 * prefabs and spawn point to the secondary lightning. startLightning plays every audio source and
 * fires one randomly chosen main bolt, aimed at the target or on its own settings. It then fires
 * the secondary bolts, the optional explosion and the optional camera shake.
 */
using UnityEngine;

public class LightningManager : MonoBehaviour {

	[SerializeField]
	private ElectricPrefabs ePrefabs;

	[SerializeField]
	private LightningType l_typeMain;

	[SerializeField]
	private ElectricBurstType burstType = ElectricBurstType.Medium;

	[SerializeField]
	private bool creatMainLightning = true;

	[SerializeField]
	private int lightCount = 2;

	[SerializeField]
	private Transform target;

	[SerializeField]
	private Transform spawnPoint;

	[SerializeField]
	private CameraShakeInvoke shake;

	[SerializeField]
	private MakeParticlesEmit explosion;

	[SerializeField]
	private SecondaryLightning secondLightning;



	private Transform lightningAudio;
	private LightningSv2[] MainLightning = new LightningSv2[0];
	

	void Awake () {

		// The serialized ePrefabs is replaced here by the ElectricPrefabs found under the parent,
		// so prepareLightnings has to come after this line.
		ePrefabs = transform.parent.GetComponentInChildren <ElectricPrefabs>();
		prepareLightnings ();
		secondLightning.initiateValues (ePrefabs, spawnPoint);
	}


	void prepareLightnings(){

		lightningAudio = Instantiate(ePrefabs.lightningAudioNormal, spawnPoint.position, Quaternion.identity) as Transform;
		lightningAudio.transform.parent = spawnPoint.transform;

		if(creatMainLightning){
			Transform[] mainPrefabs = null;
			if(l_typeMain == LightningType.Direction){
				// Two distinct prefabs are requested; a list with fewer than two gives fewer
				// bolts.
				mainPrefabs = ePrefabs.getRandomDirectionPrefabs (2);
			} else {
				mainPrefabs = ePrefabs.getRandomMediumPrefabs (2);
			}
			
			
			MainLightning = new LightningSv2[mainPrefabs.Length];
			for (int i = 0; i < mainPrefabs.Length; i++) {
				MainLightning[i] = Instantiate(mainPrefabs[i].GetComponent<LightningSv2>(), spawnPoint.position, Quaternion.identity) as LightningSv2;
				// Bolts start inactive and are parented to spawnPoint below, so they follow it
				// until fired.
				MainLightning[i].gameObject.SetActive(false);
				MainLightning[i].setWidthMultiplier(1.7f);
				// burst stays null for any burst type other than Medium or Small.
				Transform burst = null;
				if(burstType == ElectricBurstType.Medium){
					burst = ePrefabs.electricBurst;
				} else if(burstType == ElectricBurstType.Small){
					burst = ePrefabs.electricBurstSmall;
				}
				MainLightning[i].setStartBursts(burst, Vector3.zero);

				MainLightning[i].setBursts(burst);	
				MainLightning[i].creatLight(ePrefabs.LightningLightMaxIntensity, lightCount);
				MainLightning [i].transform.parent = spawnPoint.transform;
			}
		}


	}




	#region custom_emmission
	public void emitOneTime(){

		startLightning ();
	}


	public void startLightning(){
	
		// Nothing plays unless prepareLightnings has run and the audio object still exists.
		if (!lightningAudio)
			return;


		//Play Cut SoundAudio
		AudioSource[] lAsources = lightningAudio.GetComponents<AudioSource>();
		for (int i = 0; i < lAsources.Length; i++) {
			lAsources[i].Play();
		}



		//Creat Main and Second Lightnings
		int currentArrayNum = Mathf.RoundToInt(Random.Range (0, MainLightning.Length));
			
		// With a target the bolt aims at it; otherwise it fires on its own settings. With no main
		// bolt prepared, the rest of the strike still plays.
		if (MainLightning.Length > 0) {
			if (target) {
				MainLightning[currentArrayNum].AwakeLightning(target);
			} else {
				MainLightning[currentArrayNum].StartLightning();
			}
		}
		secondLightning.creatOtherLightning (creatMainLightning);

		if (explosion) {

			explosion.transform.position = spawnPoint.position;

			explosion.emitOneTime();
		}

		if (shake) {
			shake.invokeCameraShake();
		}
	}
	#endregion
}
