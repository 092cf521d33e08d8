/*
 * Holds prefab lists grouped by size or kind and hands out random picks, taken only from the first
 * PrefabTypes entry. Single-pick methods return one random element. The plural methods return up
 * to count distinct elements, using the distinct indices drawn by getRandomArrayID.
 */
using UnityEngine;

public class ElectricPrefabs : MonoBehaviour {

	[System.Serializable]
	public class PrefabTypes{
		public Transform[] prefabsSmall = new Transform[0];
		public Transform[] prefabsMedium = new Transform[0];
		public Transform[] prefabsBig = new Transform[0];
		public Transform[] prefabsMoving = new Transform[0];
		public Transform[] prefabsDirection = new Transform[0];
	} 

	public Transform LightningLight;
	public Transform LightningLightMaxIntensity;


	public Transform electricBurst;
	public Transform electricBurstSmall;

	public Transform lightningAudioNormal;

	public PrefabTypes[] electricPrefabs = new PrefabTypes[0];




	public Transform getRandomSmallPrefab(){
		// Random.Range with two ints excludes the upper bound, so the index runs from 0 to Length
		// - 1; RoundToInt leaves the int unchanged.
		return electricPrefabs [0].prefabsSmall[Mathf.RoundToInt(Random.Range (0, electricPrefabs [0].prefabsSmall.Length))];
	}

	public Transform getRandomMediumPrefab(){
		return electricPrefabs [0].prefabsMedium[Mathf.RoundToInt(Random.Range (0, electricPrefabs [0].prefabsMedium.Length))];
	}

	public Transform getRandomBigPrefab(){
		return electricPrefabs [0].prefabsBig[Mathf.RoundToInt(Random.Range (0, electricPrefabs [0].prefabsBig.Length))];
	}

	public Transform getRandomMovingPrefab(){
		return electricPrefabs [0].prefabsMoving[Mathf.RoundToInt(Random.Range (0, electricPrefabs [0].prefabsMoving.Length))];
	}
	
	public Transform getRandomDirectionPrefab(){
		return electricPrefabs [0].prefabsDirection[Mathf.RoundToInt(Random.Range (0, electricPrefabs [0].prefabsDirection.Length))];
	}

	
	public Transform[] getRandomMediumPrefabs(int count){

		// The count is capped at the list length, since no more distinct prefabs than that exist:
		// asking for 5 from a list of 3 gives 3.
		int realCount = electricPrefabs [0].prefabsMedium.Length < count ? electricPrefabs [0].prefabsMedium.Length : count;
		int[] idArray = getRandomArrayID (realCount, 0, electricPrefabs [0].prefabsMedium.Length);

		Transform[] result = new Transform[realCount];

		for (int i = 0; i < result.Length; i++) {
			result[i] = electricPrefabs [0].prefabsMedium[idArray[i]];
		}

		return result;

	}

	public Transform[] getRandomDirectionPrefabs(int count){
		
		int realCount = electricPrefabs [0].prefabsDirection.Length < count ? electricPrefabs [0].prefabsDirection.Length : count;
		int[] idArray = getRandomArrayID (realCount, 0, electricPrefabs [0].prefabsDirection.Length);
		
		Transform[] result = new Transform[realCount];
		
		for (int i = 0; i < result.Length; i++) {
			result[i] = electricPrefabs [0].prefabsDirection[idArray[i]];
		}
		
		return result;
		
	}


	/// <summary>
	/// Fills count slots with distinct integers in [min, max). Each slot is redrawn until it
	/// matches no earlier slot, with -1 marking a slot that is unfilled or rejected. count must not
	/// exceed max - min, or the while loop keeps redrawing forever; both callers cap it first.
	/// </summary>
	public int[] getRandomArrayID(int count, int min, int max){
	

		int[] result = new int[count];
		for (int i = 0; i < result.Length; i++) {
			result [i] = -1;
		}

		for (int testCount = 0; testCount < count; testCount++) {

			while(result[testCount] == -1){
				result [testCount] = Mathf.RoundToInt (Random.Range (min, max));

				for (int i = 0; i < testCount; i++) {
					if(result[i] == result[testCount])
					{
						result[testCount] = -1;
					}
				}
			}
		
		}

		return result;
	}


}
