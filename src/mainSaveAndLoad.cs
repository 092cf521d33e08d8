/*
 * Persists and restores the player's progress through a level's save points using PlayerPrefs.
 * Awake reads the stored flags, the level index and the unlock array. One frame after Start,
 * fcMainLoad picks a point from pointsToLoad, broadcasts its name as fcLoadGame and moves the
 * player onto it. fcMainSave takes the point from the name's last digit and records unlocks and
 * the next level index per scene. It broadcasts fcSaveGame with that name, except at point 9,
 * which instead sends the game to the loading screen.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class mainSaveAndLoad : MonoBehaviour{
	
	public GameObject sceneRoot;
	/// <summary>
	/// Indexed directly by the stored point number in fcMainLoad, so it needs an entry at every
	/// index that can be saved.
	/// </summary>
	public Transform[] pointsToLoad;
	public Transform selectedPoint;
	public int selectedPointIndex;
	public string selectedPointString;
	/// <summary>
	/// Used as a 0/1 flag that picks which PlayerPrefs keys are written on save and read on load.
	/// </summary>
	public int continuePlay;
	public int levelToLoad;

	public Transform player;
	public Transform mainControll;

	public int loadSavedGamePoint;
	public int loadSavedGameLevelIndex;

	/// <summary>
	/// Filled with 20 entries (default 0); fcMainSave writes slots 1 to 19 for scenes 3 to 12.
	/// </summary>
	public int[] unlockedSavedGames;
	
	void OnDrawGizmos(){
		// Draws the save icon half a unit above the object so it is visible in the Scene view.
		Gizmos.DrawIcon(transform.position+new Vector3(0,0.5f,0), "data_save.png", false);
	}
	
	void Awake(){
		player = GameObject.FindGameObjectWithTag("playerMain").transform;
		mainControll = GameObject.FindGameObjectWithTag("mainControll").transform;
		loadSavedGamePoint = PlayerPrefs.GetInt("loadSavedGamePointData",loadSavedGamePoint);
		loadSavedGameLevelIndex = PlayerPrefs.GetInt("loadSavedGameLevelIndexData",loadSavedGameLevelIndex);
		// Whatever was saved to "savedgameArrayData" comes back here on the next scene load.
		unlockedSavedGames = PlayerPrefsX.GetIntArray("savedgameArrayData",0,20);
		levelToLoad = PlayerPrefs.GetInt("levelToLoadData");
		continuePlay = PlayerPrefs.GetInt("continuePlayData",0);
	}

	/// <summary>
	/// Every level starts from its saved point: at the end of the first frame, once every saver
	/// has run its Start, they all get their state back.
	/// </summary>
	IEnumerator Start () {
		yield return new WaitForEndOfFrame();
		fcMainLoad();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void fcMainSave(GameObject _pointToSave){
		selectedPoint = _pointToSave.transform;
		selectedPointString = selectedPoint.gameObject.name;
		// Only the name's final character counts, so indices run 0 to 9. "Point3" gives 3, while a
		// name ending in a non-digit makes int.Parse throw.
		selectedPointIndex = int.Parse (selectedPointString[selectedPointString.Length-1].ToString());

		// Switches to continue mode once the scene, offset by 3, has reached the stored level and
		// the point passes the stored one. For example, scene 5 with levelToLoad 2 gives 2 >= 2.
		if(Application.loadedLevel-3>=levelToLoad && selectedPointIndex>loadSavedGamePoint){
			continuePlay=1;
			PlayerPrefs.SetInt("continuePlayData",continuePlay);
		}

		// For scene n from 3 to 12, point 1 sets slot 2(n-3)+1 and levelToLoad n-3. Point 9 sets
		// slot 2(n-3)+2 and levelToLoad n-2. For example, scene 5 point 9 sets slot 6 and
		// levelToLoad 3.
		if(Application.loadedLevel==3 && selectedPointIndex==1){
			levelToLoad=0;
			unlockedSavedGames[1]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}

		if(Application.loadedLevel==3 && selectedPointIndex==9){
			unlockedSavedGames[2]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=1;
		}


		if(Application.loadedLevel==4 && selectedPointIndex==1){
			levelToLoad=1;
			unlockedSavedGames[3]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==4 && selectedPointIndex==9){
			unlockedSavedGames[4]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=2;
		}


		if(Application.loadedLevel==5 && selectedPointIndex==1){
			levelToLoad=2;
			unlockedSavedGames[5]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==5 && selectedPointIndex==9){
			unlockedSavedGames[6]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=3;
		}


		if(Application.loadedLevel==6 && selectedPointIndex==1){
			levelToLoad=3;
			unlockedSavedGames[7]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==6 && selectedPointIndex==9){
			unlockedSavedGames[8]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=4;
		}


		if(Application.loadedLevel==7 && selectedPointIndex==1){
			levelToLoad=4;
			unlockedSavedGames[9]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==7 && selectedPointIndex==9){
			unlockedSavedGames[10]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=5;
		}


		if(Application.loadedLevel==8 && selectedPointIndex==1){
			levelToLoad=5;
			unlockedSavedGames[11]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==8 && selectedPointIndex==9){
			unlockedSavedGames[12]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=6;
		}

		
		if(Application.loadedLevel==9 && selectedPointIndex==1){
			levelToLoad=6;
			unlockedSavedGames[13]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==9 && selectedPointIndex==9){
			unlockedSavedGames[14]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=7;
		}

		
		if(Application.loadedLevel==10 && selectedPointIndex==1){
			levelToLoad=7;
			unlockedSavedGames[15]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==10 && selectedPointIndex==9){
			unlockedSavedGames[16]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=8;
		}

		
		if(Application.loadedLevel==11 && selectedPointIndex==1){
			levelToLoad=8;
			unlockedSavedGames[17]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==11 && selectedPointIndex==9){
			unlockedSavedGames[18]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
			levelToLoad=9;
		}

		
		if(Application.loadedLevel==12 && selectedPointIndex==1){
			levelToLoad=9;
			unlockedSavedGames[19]=1;
			PlayerPrefsX.SetIntArray("savedgameArrayData",unlockedSavedGames);
		}
		
		if(Application.loadedLevel==12 && selectedPointIndex==9){
			// The last scene's final point unlocks no slot and stores -1 as the level.
			levelToLoad=-1;
		}

		// Continue mode records the exact point and level. Otherwise only the level index is
		// stored, under the key Awake reads into loadSavedGameLevelIndex.
		if(continuePlay==1){
			PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint",selectedPointIndex);
			PlayerPrefs.SetInt("levelToLoadData",levelToLoad);
		}else{
			PlayerPrefs.SetInt("loadSavedGameLevelIndexData",levelToLoad);
		}
		Analytics.CustomEvent ("savedGame", new Dictionary<string, object> {
			{ "sceneIndex", Application.loadedLevel },
			{ "savedIndex", selectedPointIndex },
			{ "savedTime", Time.timeSinceLevelLoad }
		});
		// Point 9 ends the level, so it skips the per-object save and the "saved" text;
		// fcLoadNextlevel handles it instead.
		if(selectedPointIndex!=9){
			sceneRoot.BroadcastMessage("fcSaveGame",selectedPointString);
			mainControll.SendMessage ("fcShowGameWasSavedText");
			mainControll.SendMessage ("fcSetGamePartSection");
		}

		// Runs after every save but only acts at point 9.
		StartCoroutine (fcLoadNextlevel ());
	}

	IEnumerator fcLoadNextlevel(){
		if(selectedPointIndex==9){
			// Clears the continue point so the next level starts from point 0.
			PlayerPrefs.SetInt("DataContinuePlayingLastSavedPoint",0);
			// The 0.1 second pause delays the scene switch briefly after the save writes above.
			yield return new WaitForSeconds(0.1f);
			Application.LoadLevel ("loadingScreen");
		}
	}

	void fcMainLoad(){
		// Mirrors the key choice in fcMainSave, so a save and a load in the same mode use the same
		// stored point.
		if(continuePlay==1){
			selectedPointIndex = PlayerPrefs.GetInt("DataContinuePlayingLastSavedPoint",0);
		}else{
			selectedPointIndex = PlayerPrefs.GetInt("loadSavedGamePointData",0);
		}

		Analytics.CustomEvent ("loadGame", new Dictionary<string, object> {
			{ "sceneIndex", Application.loadedLevel },
			{ "savedIndex", selectedPointIndex }
		});

		selectedPoint = pointsToLoad [selectedPointIndex];
		selectedPointString = selectedPoint.gameObject.name;
		// Objects get the same point name that fcSaveGame broadcast, so they can restore state
		// matched to that point.
		sceneRoot.BroadcastMessage("fcLoadGame",selectedPointString);
		// The player takes both the position and the rotation of the chosen point's transform.
		player.transform.position = selectedPoint.position;
		player.transform.rotation = selectedPoint.rotation;
	}
}
