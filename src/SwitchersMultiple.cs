using UnityEngine;
 
/// <summary>
/// Tracks an ordered run of switchers; OnSwitchersOn fires once the whole requiredSwitcherID
/// sequence has been switched on in order.
/// </summary>
public class SwitchersMultiple : MonoBehaviour 
{
	public Transform OnSwitchersOff; 
	public Transform OnSwitchersOn; 
	public Transform OnPowerDown; 
	//Switchers will trigger event If activated in this order 
	public int[] requiredSwitcherID = new int[0];
	//counter for switchers that are on
	private int switcherCounter = 0; 

		//Custom options
	string idX = string.Empty;
	string idY = string.Empty;

	void Awake () 
	{
		idX = transform.localPosition.x.ToString(string.Empty);
		idY = transform.localPosition.y.ToString(string.Empty);
	}	
	/// <summary>
	/// Called after loading so a restored full count fires OnSwitchersOn again; with an empty
	/// requiredSwitcherID the count 0 already matches and it fires.
	/// </summary>
	void fcAwake (){
		//check is restoring of last save
		if (switcherCounter == requiredSwitcherID.Length) //all switchers are on
		{
			OnSwitchersOn.SendMessage ("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Once the sequence is complete, further switchers change nothing until it is reset.
	/// </summary>
	public void switcherOn (int switcherID)
	{
		if (switcherCounter == requiredSwitcherID.Length)
			return;

		//check if in right order
		if (requiredSwitcherID[switcherCounter] == switcherID)
		{
			//add one switcher
			switcherCounter++;

			if (switcherCounter == requiredSwitcherID.Length) //all switchers are on
			{
				OnSwitchersOn.SendMessage ("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
			}
		}
		else //wrong order, switch everything off
		{
			// A wrong ID resets progress to zero, so the whole sequence has to be entered again
			// from the first ID.
			setAllSwitchersOff ();
		}
	}

	/// <summary>
	/// OnPowerDown fires only if the sequence was complete before this reset; OnSwitchersOff fires
	/// on every call.
	/// </summary>
	public void setAllSwitchersOff ()
	{
		//generic switchers can trigger powerdowns on this system
		if (switcherCounter == requiredSwitcherID.Length) 	OnPowerDown.SendMessage ("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);

		switcherCounter = 0;
		OnSwitchersOff.SendMessage ("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
	}

	//__________________________________________________________________________ SAVE AND LOAD_______
	public void fcLoadGame (string _point)
	{
		// The key is level name + idX + idY + save point.
		switcherCounter = PlayerPrefs.GetInt(Application.loadedLevelName +idX +idY+_point+ "switcherCounter", switcherCounter);

		fcAwake ();
	}
	public void fcSaveGame (string _point)
	{
		PlayerPrefs.SetInt(Application.loadedLevelName +idX +idY +_point+ "switcherCounter", switcherCounter);
	}
}
