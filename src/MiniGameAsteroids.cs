/*
 * Runs a touch-to-shoot asteroid mini-game. Start loads the localized texts, registers this
 * instance in gameAsteroids, subscribes missileLaunch to the panel's actionPerformed and loads the
 * high scores. startGame resets the state and starts SpawnWaves, which drops asteroids from the
 * top of gameArea. Mover reports asteroids that leak past the bottom through addLeakedAsteroid,
 * and MissileHit adds points through addScore. gameOver stops play and saves the top list to
 * PlayerPrefs when the score enters it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MiniGameAsteroids : MonoBehaviour {

	public int score;
	public Text scoreText;
	public Text scoreListText;
	public Text playGameText;
	public GameObject playerScore;
	public GameObject playerScoreList;
	public int maxLeakedAsteroids = 10;
	public int currLeakedAsteroids;
	public GameObject afterExplosion;
	/// <summary>
	/// Set in Start, so the instance that runs Start last is the one that Mover, MissileHit and
	/// MiniGamePlayerHit reach.
	/// </summary>
	public static MiniGameAsteroids gameAsteroids;
	public PanelGameControlls controlls;
	public BoxCollider gameArea;
	bool isPlaying = false;
	public MissileControl missile;
	public Transform missileSpawn;
	public GameObject starGameButton;
	public GameObject playerShip;
	public Transform[] objectsToAdd = new Transform[0];
	/// <summary>
	/// The hazard multiplier climbs linearly from difficulty to twice that over
	/// difficultyChangeByTime seconds. Mathf.Lerp clamps, so after 180 s it stays at 1.5.
	/// </summary>
	float difficulty = 0.75f;
	float difficultyChangeByTime = 180f;
	float startTime = -1f;
	/// <summary>
	/// A descending top list. Its length sets how many PlayerPrefs keys are loaded and saved.
	/// </summary>
	public int[] highScore = new int[3];
	public float shootCD = 0.1f;
	/// <summary>
	/// Starting at -1 lets the first shot through at once.
	/// </summary>
	float nextShootTime = -1f;
	public string bestScoreString;
	public string yourScoreString;

    public int minHazardCount = 3;
    public int maxHazardCount = 7;
	public float spawnWait = 0.75f;
	public float startWait = 1f;
	public float waveWait = 4f;

	void Start () {
		scoreText.text = ltLoad.ltl.fcGT("score");
		bestScoreString = ltLoad.ltl.fcGT("best_score");
		yourScoreString = ltLoad.ltl.fcGT("your_score");
		playGameText.text = ltLoad.ltl.fcGT("play_game");
		gameAsteroids = this;
		controlls.actionPerformed += missileLaunch;
		loadScore();
		playerScore.SetActive(false);
		playerScoreList.SetActive(false);
	}

	void Update() {
	
	}

	void missileLaunch(Vector3 touchPos) {
		if(!isPlaying)
			return;

		// Ignores taps until shootCD seconds have passed since the last accepted shot.
		if(nextShootTime > Time.time)
			return;
		else
			nextShootTime = Time.time + shootCD;

		MissileControl mc = Instantiate(missile,missileSpawn.position,Quaternion.Euler(-90f,0,0)) as MissileControl;
		Vector3 sendTouch = Vector3.zero;
			
		// Converts the touch into the box's local space and clamps x and z to its half-size. For
		// example, with size.x = 2 a local x of -1.4 becomes -1, because Abs(x)/x gives the sign.
		// The x != 0 test keeps that from dividing by zero. y is set to 0, the box's middle plane.
		sendTouch = gameArea.transform.InverseTransformPoint(touchPos);

		float x = sendTouch.x;
		if(x != 0)
			x = Mathf.Abs(gameArea.size.x / 2) < Mathf.Abs(x) ? (gameArea.size.x/2) * (Mathf.Abs(x) / x): x;
		
		float z = sendTouch.z;
		if(z != 0)
			z = Mathf.Abs(gameArea.size.z / 2) < Mathf.Abs(z) ? (gameArea.size.z/2) * (Mathf.Abs(z) / z): z;
		
		sendTouch = new Vector3(x,0,z);
			
		sendTouch = gameArea.transform.TransformPoint(sendTouch);

		// Parents the missile to the game area so it moves with the play field.
		mc.transform.parent = gameArea.transform;
		// The path ends 1 unit above the spawn height, straight over the clamped touch point.
		mc.creatNewPath(missileSpawn.position,sendTouch,missileSpawn.position.y+1f);
	}

	public void startGame() {
		if(isPlaying)
			return;

		isPlaying = true;
		playerShip.SetActive(true);
		starGameButton.SetActive(false);
		playerScoreList.SetActive(false);
		playerScore.SetActive(true);
		startTime = Time.time;
		score = 0;
		currLeakedAsteroids = 0;
		UpdateGUIScore();


		// A wave loop left from the last game, still in its wave or its wait, ends here.
		StopAllCoroutines();
		StartCoroutine(SpawnWaves());
	}


	IEnumerator SpawnWaves() {
		yield return new WaitForSeconds(startWait);

		while(true) {
			// Random.Range on ints excludes the max, so the base count is 3 to 6. For example, a
			// base of 5 at the start gives 5 × 0.75 = 3.75, truncated to 3. After 180 s it gives
			// 7.5, truncated to 7.
			int hazardCount = (int) (Random.Range(minHazardCount,maxHazardCount) *
				Mathf.Lerp(difficulty,difficulty*2,(Time.time - startTime) / difficultyChangeByTime));

			for (int i = 0; i < hazardCount; i++){
				// The int Random.Range already returns an index from 0 to Length-1, so the
				// rounding changes nothing.
				int randomID = Mathf.RoundToInt(Random.Range(0,objectsToAdd.Length));

				Transform asteroid = Instantiate(objectsToAdd[randomID],Vector3.zero,Quaternion.Euler(90,0f,0)) as Transform;
				// Mover needs gameArea to notice when the asteroid falls below the box.
				asteroid.GetComponent<Mover>().gameArea = gameArea;
				asteroid.parent = gameArea.transform;
				// The asteroid spawns on the top face of the box, at a random x across its width
				// and at local z 0.
				asteroid.localPosition = new Vector3(Random.Range(-gameArea.size.x/2,gameArea.size.x/2),
				                                     gameArea.size.y/2,
				                                     0);

				yield return new WaitForSeconds(spawnWait);
			}
			yield return new WaitForSeconds(waveWait);
			
			
			// isPlaying is only checked here, after a full wave and its wait, so a wave under way
			// at game over still finishes spawning.
			if(!isPlaying)
				break;
		}
	}

	public void addLeakedAsteroid() {
		// Leaks after game over are ignored, so falling debris can't trigger a second gameOver.
		if(!isPlaying)
			return;

		currLeakedAsteroids++;
		if(currLeakedAsteroids >= maxLeakedAsteroids) {
			creatAfterExplosion();
			gameOver();
		}
	}

	void creatAfterExplosion() {
		// Places the effect 0.05 units above the bottom face of the game area.
		Instantiate(afterExplosion,gameArea.transform.position - new Vector3(0,(gameArea.size.y/2)-0.05f,0),playerShip.transform.rotation);
	}

	public void gameOver() {
		isPlaying = false; 
		playerShip.SetActive(false);
		starGameButton.SetActive(true);
		playerScoreList.SetActive(true);
		playerScore.SetActive(false);

		// compareScore runs even when the score is no record, because it also fills the score list
		// text.
		if(compareScore()) {
			saveScore();
		}
	}

	public void addScore(int _score) {
		score += _score;
		UpdateGUIScore();
	}

	/// <summary>
	/// Inserts the score at the first slot it beats and shifts the lower scores down. For example,
	/// [500,300,100] with a score of 400 becomes [500,400,300]. A score equal to an entry does not
	/// beat it.
	/// </summary>
	bool compareScore() {
		for(int i = 0; i < highScore.Length; i++) {
			if(highScore[i] < score) {
				for(int a = highScore.Length-1; a > i; a--) {
					highScore[a] = highScore[a-1];
				}
				highScore[i] = score;

				ShowScore();

				return true;
			}
		}
		ShowScore();

		return false;
	}

	void ShowScore() {
		scoreListText.text = yourScoreString + score + "\n"; 
		string s1 = string.Empty;
		for(int i = 0; i < highScore.Length; i++) {
			s1 = s1 + highScore[i].ToString()+"\n";
		}
		scoreListText.text = scoreListText.text + "\n" + bestScoreString+"\n" + s1;
	}

	void loadScore() {
		for(int i = 0; i < highScore.Length; i++) {
			// Missing keys read as 0, so a first run starts with an all-zero list. The keys are
			// highScore0, highScore1 and so on.
			highScore[i] = PlayerPrefs.GetInt("highScore"+i);
		}
	}

	void saveScore() {
		for(int i = 0; i < highScore.Length; i++) {
			PlayerPrefs.SetInt("highScore"+i,highScore[i]);
		}
	}

	void UpdateGUIScore() {
		// Replaces the localized label that Start set with a fixed "Score: " prefix.
		scoreText.text = "Score: " + score.ToString();
	}
}
