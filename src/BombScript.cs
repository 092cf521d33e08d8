/*
 * Runs an armable time bomb. Once setReadyToUse has marked it ready, btnTrigger toggles arming; a
 * one-second countdown coroutine then updates the timer text and ticks, and when it ends the
 * explosion handlers are messaged and the bomb root is hidden. While armed, Update repeats the
 * arming sound at an interval set by a curve. The detonated flag is saved to PlayerPrefs under a
 * key built from the level, the bomb's local position and a save point.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BombScript : MonoBehaviour
{
	public int timeToDetonation = 30;
	private float startCDTime = -1;

	//so player can't turn off the bomb while it's removing the object he wants.
	public int isReady = 0;
	private bool isLocked = false;


	private bool isTrigger = false;
	private bool isDetonated = false;
	private int currTimeToDet = 0;

	public Transform OnExplosionStart;
	public Transform OnExplosionDone;

	public Transform TBombRoot;
	public Text textTimeToExplosion;


	public PlayAudio soundArmedStart;
	public PlayAudio soundArmedLoop;
	public PlayAudio soundBombTime;
	public AnimationCurve curveArmedSound = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.1f));

	private float nextPlayTime = -1;


	private IEnumerator coroutineCountDown;





	//  -- Save - Load --
	private string idX = string.Empty;
	private string idY = string.Empty;
	void Awake()
	{
		// Local x and y form part of the save key, so two bombs at the same local x and y share
		// saved state.
		idX = this.transform.localPosition.x.ToString(string.Empty);
		idY = this.transform.localPosition.y.ToString(string.Empty);
	}






	void Start()
	{
		textTimeToExplosion.gameObject.SetActive(false);
		// The same enumerator is passed to every StartCoroutine call, so arming again continues
		// its loop from where it was stopped.
		coroutineCountDown = startCountdown();
	}



	void Update()
	{
		if (isTrigger)
		{
			if (!isDetonated)
			{
				// Elapsed armed time divided by timeToDetonation, clamped to 0..1 by Lerp, picks
				// the gap between repeats; with the default curve the gap shrinks from 1 s at
				// arming to 0.1 s at the end.
				float nextDelay = curveArmedSound.Evaluate(Mathf.Lerp(0, 1, (Time.time - startCDTime) / timeToDetonation));

				if (nextPlayTime + nextDelay < Time.time)
				{
					nextPlayTime = Time.time;
					soundArmedLoop.enableAudio();
				}
			}
		}
	}




	public void setReadyToUse(int v_isReady)
	{
		isReady = v_isReady;
		setTextTimeToExplosion(timeToDetonation);
		textTimeToExplosion.gameObject.SetActive(true);
	}

	public void interactionOn()
	{
		isLocked = false;
	}

	public void interactionOff()
	{
		isLocked = true;
	}


	public void btnTrigger()
	{
		if (isLocked)
		{
			return;
		}


		if (isReady != 0)
		{
			triggerTheBomb();
		}
	}


	//Start Bomb	(is being triggered.
	public void triggerTheBomb()
	{
		isTrigger = !isTrigger;
		if (isTrigger)
		{
			// Backdating the start by the seconds already counted keeps the sound curve continuous
			// after a pause; with 12 counted seconds, elapsed time starts at 12.
			startCDTime = Time.time - currTimeToDet;

			soundArmedStart.enableAudio();
			soundArmedLoop.enableAudio();
			StartCoroutine(coroutineCountDown);
		}
		else
		{
			StopCoroutine(coroutineCountDown);
			soundArmedLoop.disableAudio();
			currTimeToDet--;
		}
	}




	private IEnumerator startCountdown()
	{
		while (currTimeToDet < timeToDetonation)
		{
			yield return new WaitForSeconds(1);
			if (!isTrigger)
			{
				soundArmedLoop.disableAudio();
				yield break;
			}
			currTimeToDet++;
			// Remaining whole seconds, for example 30 - 7 = 23, shown with a tick each second.
			float timeSeconds = timeToDetonation - currTimeToDet;
			setTextTimeToExplosion(timeSeconds);

			soundBombTime.enableAudio();
		}

		startExplosion();
	}




	//Time to text
	private void setTextTimeToExplosion(float timeToBum)
	{
		string text = timeToBum.ToString();
		// Pads one-digit values, so 5 shows as "00:05"; values of 100 or more show three digits.
		if (text.Length == 1)
		{
			text = "0" + text;
		}

		textTimeToExplosion.text = "00:" + text;
	}




	public void startExplosion()
	{
		isDetonated = true;

		if (OnExplosionStart)
		{
			OnExplosionStart.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
		}
		fcAfterExplosion();
	}




	private void fcAfterExplosion()
	{
		// Acts only once detonated, so a load that restores false leaves the bomb visible.
		if (isDetonated)
		{
			if (OnExplosionDone)
			{
				OnExplosionDone.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
			}

			TBombRoot.gameObject.SetActive(false);

			soundArmedLoop.disableAudio();
		}
	}







	// -- Save/Load --
	public void fcSaveGame(string _point)
	{
		// Stores 1 or 0 under level name + idX + idY + save point + "isDetonated".
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "isDetonated", boolToInt(isDetonated));
	}


	public void fcLoadGame(string _point)
	{
		// The current value is the default, so a missing key leaves the bomb as it is.
		isDetonated = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "isDetonated", boolToInt(isDetonated)));
		fcAfterExplosion();

	}


	private int boolToInt(bool value)
	{
		if (value)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	private bool intToBool(int value)
	{
		if (value == 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}


}
