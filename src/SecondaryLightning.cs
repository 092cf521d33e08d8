/*
 * Fires secondary bolts at random LerpPoint children from a pool of LightningSv2 instances.
 * initiateValues must run first: it collects the points and builds the pool of inactive bolts,
 * each with a burst and lights, parented to the spawn point. creatOtherLightning then picks
 * distinct points and skips any whose startTime is not -1. It wakes a random inactive bolt at each
 * remaining point and passes the bolt's lifetime to that point.
 */
using UnityEngine;

public class SecondaryLightning : MonoBehaviour {
	
 	private Transform spawnPoint;
	private ElectricPrefabs ePrefabs;	
	
	LightningSv2[] shocks;
	
	[SerializeField]
	private LightningType l_typeSecondary  = LightningType.Strike;
	[SerializeField]
	private ElectricBurstType burstType  = ElectricBurstType.Medium;
	
	LerpPoint[] points = new LerpPoint[0];
	
	[SerializeField]
	private int otherLightningCountMin  = 1;
	[SerializeField]
	private int otherLightningCountMax  = 1;

	[SerializeField]
	private int lightCount  = 2;

	
	public void initiateValues ( ElectricPrefabs ePrefs, Transform _spawnPoint) {	
		
		points = transform.GetComponentsInChildren<LerpPoint>();
		ePrefabs=ePrefs;
		spawnPoint= _spawnPoint;
		
		prepareLightnings();
	}

	private void prepareLightnings () {

		Transform[] lightningPrefabs=null;
		if(l_typeSecondary==LightningType.Direction){
			lightningPrefabs = ePrefabs.getRandomDirectionPrefabs(3);
		}else{
			lightningPrefabs = ePrefabs.getRandomMediumPrefabs(3);
		}
		
		shocks =  new LightningSv2[lightningPrefabs.Length];

		for (int i=0; i<shocks.Length; ++i){
			shocks[i] = Instantiate(lightningPrefabs[i].GetComponent<LightningSv2>(), spawnPoint.position, Quaternion.identity) as LightningSv2;
			shocks[i].gameObject.SetActive(false);
			shocks[i].setWidthMultiplier(0.85f);

			Transform burst_pref=null;

			if(burstType==ElectricBurstType.Medium)
				burst_pref = ePrefabs.electricBurst;
			else if(burstType==ElectricBurstType.Small)
				burst_pref = ePrefabs.electricBurstSmall;

			shocks[i].setBursts(burst_pref);	

			// lightCount decides whether creatLight adds no light, the near light only, or both
			// lights.
			shocks[i].creatLight(ePrefabs.LightningLightMaxIntensity, lightCount);
			
			shocks[i].transform.parent = spawnPoint.transform;
		}

	}

	public void creatOtherLightning () {
		creatOtherLightning (true);
	}

	public void creatOtherLightning (bool creatMainLightning) {
		// Integer Random.Range excludes its upper bound, so the +1 makes otherLightningCountMax
		// reachable; the count is then capped at the number of points.
		int randomRange = Mathf.RoundToInt( Random.Range(otherLightningCountMin, otherLightningCountMax+1) );
		
		if(randomRange>points.Length){
			randomRange= points.Length;
		}
		
		int[] selectionsArray = new int[randomRange];
		for(int i=0; i<randomRange; ++i){
			selectionsArray[i]=-1;
		}
		for(int j =0; j<randomRange; j++){
			// Redraws until the index differs from every earlier pick, so the chosen points are
			// distinct. For example, with 3 points and 2 picks, a second draw equal to the first
			// is reset to -1 and tried again.
			while(selectionsArray[j]==-1){
				selectionsArray[j]=Mathf.Clamp( Mathf.RoundToInt( Random.Range(0,points.Length) ),0, points.Length-1);
				for(int i=0; i<j; ++i){
					if(selectionsArray[i]==selectionsArray[j]){
						selectionsArray[j]=-1;
					}
				}
			}
		}

		for(int i=0; i<randomRange; ++i){
			if(points[selectionsArray[i]].startTime!=-1){
				continue;
			}
			bool anyShockFree = false;
			// anyShockFree is true when at least one bolt is free; with none free the whole call
			// returns early.
			for(int p=0; p<shocks.Length; ++p){
				if(!shocks[p].gameObject.activeInHierarchy){
					anyShockFree=true;
				}
			}
			
			if(!anyShockFree){
				return;
			}
			
			int randomShock=-1;
			// Keeps drawing random indices until one lands on an inactive bolt; the check above
			// guarantees that one exists.
			while(randomShock==-1){
				randomShock=Mathf.RoundToInt(Random.Range(0,shocks.Length));
				if( shocks[randomShock].gameObject.activeInHierarchy ){
					randomShock=-1;
				}
			}

			shocks[randomShock].AwakeLightning(points[selectionsArray[i]].thePoint);
			
			points[selectionsArray[i]].startLerpPoint(shocks[randomShock].lifeTime);
		}
	}
	
}
