/*
 * Reads saved preferences in Awake to choose a scene index, then Start begins loading that scene
 * asynchronously with activation held back, and Update turns activation on once the load operation
 * exists. Alongside this, a call repeated every second refreshes two clock labels, using localized
 * prefixes that Start caches. Awake runs before Start, so levelToLoad is settled before the load
 * begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class loadingScreen : MonoBehaviour {


	
	
    public	Text loadingText;
	public GameObject startButtonGame;
	public int levelToLoad;
	public string languageIndexString;

	private AsyncOperation async;
	
	public int continuePlay;
	public int loadSavedGamePoint;
	public int loadSavedGameLevelIndex;
	public int fromGameToMainMenu;
	public int levelToLoadRestart;
	public int isRestartScene;

    public Text localTimeText;
    public Text earthTimeText;
    public Text starDateText;

    private string localTimeTextTemp;
    private string earthTimeTextTemp;

    public System.DateTime earthTime;

    void Awake () {
		
        Cursor.lockState =  CursorLockMode.Locked;
		Cursor.visible = false;
		
		levelToLoad=  PlayerPrefs.GetInt("levelToLoadData");
		continuePlay=  PlayerPrefs.GetInt("continuePlayData",0);
		
		languageIndexString=  PlayerPrefs.GetString("languageIndexStringData","ENG");
		fromGameToMainMenu=  PlayerPrefs.GetInt("fromGameToMainMenuData",0);

		isRestartScene=  PlayerPrefs.GetInt("isRestartSceneData",0);
		levelToLoadRestart=  PlayerPrefs.GetInt("levelToLoadRestartData");
		
		loadSavedGamePoint= PlayerPrefs.GetInt ("loadSavedGamePointData",loadSavedGamePoint);
		loadSavedGameLevelIndex= PlayerPrefs.GetInt ("loadSavedGameLevelIndexData",loadSavedGameLevelIndex);
		
		// Restart wins over returning to the menu, which wins over continuePlay; for example,
		// continuePlay 0 with a saved level index of 1 loads scene 4.
		if(isRestartScene==1)
		{
			// Resetting the flag makes the restart branch apply to one load only.
			PlayerPrefs.SetInt("isRestartSceneData",0);
			levelToLoad=levelToLoadRestart;
		}
		else if(fromGameToMainMenu==1)
		{
			levelToLoad=2;
			
		}
		else if(continuePlay==0)
		{
		    levelToLoad=loadSavedGameLevelIndex+3;
		}
		else
		{
		    levelToLoad=levelToLoad+3;
		}
		
	
	}
		
	void Start () {

        InvokeRepeating("fcGetSystemTime", 0.0f, 1.0f);

        startButtonGame.SetActive(false);
		Time.timeScale=1;
        // These prefixes are cached once and prepended on every clock refresh.
        localTimeTextTemp = ltLoad.ltl.fcGT("ui_time_loc");
        earthTimeTextTemp = ltLoad.ltl.fcGT("ui_time_ear");
        starDateText.text = ltLoad.ltl.fcGT("ui_stardate");
        loadingText.text = ltLoad.ltl.fcGT("ui_loading");
		StartCoroutine(fcLoadScrene());
	
		
	}

	IEnumerator fcLoadScrene() {
		   async = Application.LoadLevelAsync(levelToLoad);
			async.allowSceneActivation = false;
			yield return async;

	}
	
	void Update () {
		if (async!=null)
		{
	        fcStartGame();
		}
	}

	void fcStartGame() {
	 	async.allowSceneActivation =true;

	}

	public void fcGetSystemTime()
	{
        localTimeText.text = localTimeTextTemp + System.DateTime.Now.ToString("HH:mm:ss");

        // Rebuilding from whole fields drops the sub-second part; the label then shows local time
        // moved forward 18h25m17s and wrapped past midnight, so 10:00:00 shows 04:25:17.
        earthTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        earthTime = earthTime.AddHours(18);
        earthTime = earthTime.AddMinutes(25);
        earthTime = earthTime.AddSeconds(17);

        earthTimeText.text = earthTimeTextTemp + earthTime.ToString("HH:mm:ss");
	}
}
