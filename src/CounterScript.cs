/*
 * Adds and subtracts from a running total and sends fcExucuteFunctions to OnCounted whenever an
 * increase lands exactly on requiredCount.
 */
using UnityEngine;

public class CounterScript : MonoBehaviour {

	public int counter = 0; 
	public Transform OnCounted; 
	public int requiredCount = 1;
	
	public void increase (int add)
	{
		counter += add;
		if (counter == requiredCount) 
		{
			OnCounted.SendMessage ("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	public void decrease (int remove)
	{
		counter -= remove;
	}
}
