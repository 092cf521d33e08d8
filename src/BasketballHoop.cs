/*
 * Scores balls that pass the hoop's trigger parts in the order 0, 1, 2. Part triggers and the desk
 * collider call in, each ball gets a BallPhase record in ballsInHoop, and each step's result is
 * added to score and shown in textScore. Every record removes itself 0.5 seconds after it is
 * created, through a coroutine run on the hoop, so a ball must finish the sequence within that
 * window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BasketballHoop : MonoBehaviour
{
	[System.Serializable]
	public class BallPhase
	{
		public BasketballHoop BH;
		public Transform ball;
		public int partID = 0;
		public bool isDeskCollision;
		/// <summary>
		/// Moves forward only in order: part 0 resets to 0, part 1 counts only from 0, and part 2
		/// only from 1. Returns 2 for a pass, 1 if the ball touched the desk first, and 0
		/// otherwise; for example, parts 0, 1, 2 with no desk hit return 0, 0, 2.
		/// </summary>
		public int OnTriggerPart(int t_partID)
		{
			if (t_partID == 0)
			{
				partID = 0;
			}
			else if (t_partID == 1)
			{
				if (partID == 0)
				{
					partID = 1;
				}
			}
			else if (t_partID == 2)
			{
				if (partID == 1)
				{
					partID = 2;
					if (isDeskCollision)
					{
						return 1;
					}
					else
					{
						return 2;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Sets the hoop before removeThis runs, because removal is scheduled through that hoop
		/// straight away.
		/// </summary>
		public void setBH(BasketballHoop bh)
		{
			BH = bh;
			removeThis();
		}

		public void removeThis()
		{
			BH.callStartCoroutine(this);
		}




		public IEnumerator removeThisYield()
		{
			yield return new WaitForSeconds(0.5f);
			BH.removeBallPhase(this);
		}



	}



	public int score;
	public Text textScore;

	public BallPhase[] ballsInHoop = new BallPhase[0];


	public void OnCollisionWithDesk(Transform ball)
	{
		for (int i = 0; i < ballsInHoop.Length; i++)
		{
			if (ballsInHoop[i].ball == ball)
			{
				return;
			}

		}


		// A desk hit starts a record at phase 0 that is marked as a desk collision, so a later
		// full pass scores 1 instead of 2.
		BallPhase newBP = new BallPhase();
		newBP.isDeskCollision = true;
		newBP.ball = ball;
		newBP.setBH(this);
		ballsInHoop = DynamicArray.AddItemToArray(ballsInHoop, newBP);
	}




	public void OnTriggerWithPart(Transform ball, int t_partID)
	{
		for (int i = 0; i < ballsInHoop.Length; i++)
		{
			if (ballsInHoop[i].ball == ball)
			{
				addScore(ballsInHoop[i].OnTriggerPart(t_partID));
				return;
			}
		}



		// An untracked ball is only tracked once it reaches part 0; a ball entering at part 1 or 2
		// starts nothing.
		if (t_partID == 0)
		{
			BallPhase newBP = new BallPhase();
			newBP.OnTriggerPart(t_partID);
			newBP.ball = ball;
			newBP.setBH(this);
			ballsInHoop = DynamicArray.AddItemToArray(ballsInHoop, newBP);
		}



	}







	private void addScore(int scoreToAdd)
	{
		score = score + scoreToAdd;
		updateGUIScore();
	}


	private void updateGUIScore()
	{
		textScore.text = score.ToString();
	}


	public void callStartCoroutine(BallPhase bh)
	{
		StartCoroutine(bh.removeThisYield());
	}




	private void removeBallPhase(int phID)
	{
		ballsInHoop = DynamicArray.RemoveItemInArray(ballsInHoop, phID);
	}


	private void removeBallPhase(BallPhase ph)
	{
		for (int i = 0; i < ballsInHoop.Length; i++)
		{
			if (ballsInHoop[i] == ph)
			{
				removeBallPhase(i);
			}
		}
	}















}
