/*
 * Runs one tile of a circuit grid. A click rotates it, moves it into an adjacent empty slot or
 * makes it part of a two-click swap, and then ToggleSystemPower recomputes energy. During a pass
 * the tile translates between its own edge numbering and the grid's by its quarter-turn count, so
 * energy leaving one tile enters the matching edge and point of its neighbour. It counts how often
 * energy reaches it and fires enter or exit messages when that count crosses
 * recuiredEnergyAmmount. Rotation, flags and grid place are saved under PlayerPrefs keys built
 * from its local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSystemBtn : MonoBehaviour {

	/// <summary>
	/// 0 rotates, 1 moves to a neighbouring empty slot, 2 selects for a two-click swap; any other
	/// value only triggers the recompute.
	/// </summary>
	public int actionType = 0;
	private BoxCollider btnCollider;
	/// <summary>
	/// Column and row in the power grid, -1 until ToggleSystemPowerMatrix assigns them; they drive
	/// neighbour lookup and are saved.
	/// </summary>
	private int btnHorizontalID = -1;
	private int btnVerticalID = -1;
	public bool isActive = true;
	public bool isLocked;
	public bool isCircuitFunctional = true; 
	public bool isEnergySource;
	public ToggleBtnMatrix btnMatrix;
	private ToggleSystemPower powerSystem;
	public int startRotation = 0;
	/// <summary>
	/// Quarter turns applied, kept in 0..3; every edge mapping below depends on it.
	/// </summary>
	private int rotation03 = 0;
	/// <summary>
	/// Arrivals of energy at an active point during the current pass; only counted when a charge
	/// trigger is assigned.
	/// </summary>
	private int isObjectCharged;
	private int tempEnergy;
	public int recuiredEnergyAmmount = 1;


	public Image imageEnergyOff;
	public Button btnComp;
	public Transform imageFunctional;
	public Transform imageNonfunctional;
	public Transform onChargeEnterT;
	public Transform onChargeExitT;

	//Custom options
	string idX = string.Empty;
	string idY = string.Empty;


	void Awake () 
	{
		btnComp = transform.GetComponentInChildren<Button>() ;
		// Position strings become part of the save keys, so the keys depend on where the tile sits
		// when Awake runs.
		idX = transform.localPosition.x.ToString();
		idY = transform.localPosition.y.ToString();
		//
		btnCollider = transform.GetComponentInChildren<BoxCollider> ();
		btnMatrix = GetComponent<ToggleBtnMatrix> ();
		btnMatrix.setTheBtn (this);
		setBtnColors ();
	}
	void fcAwake (){
		// Both the counter and the transform are rebuilt from startRotation, so after a load the
		// saved quarter turns are set outright rather than added.
		rotation03 = startRotation;
		transform.localEulerAngles = new Vector3 (0, 0, 90*startRotation);

		checkIsCircuitFuncional ();
	}
	void setBtnColors ()
	{
		ColorBlock cb = new ColorBlock ();
		cb.normalColor = Color.white; 
		cb.highlightedColor = new Color(0.8f, 0.8f, 0.8f, 8f);
		cb.pressedColor = new Color(0.65f, 0.65f, 0.65f, 1f);
		cb.disabledColor = Color.white;
		cb.colorMultiplier = 1;
		cb.fadeDuration = 0.1f;
		btnComp.colors = cb;
	}
	//ID
	public void setBtnID (int horizontalID, int verticalID)
	{
		btnHorizontalID = horizontalID;
		btnVerticalID = verticalID;
	}
	public int getBtnIDH ()
	{
		return btnHorizontalID;
	}
	public int getBtnIDV ()
	{
		return btnVerticalID;
	}
	//POWER
	public void setPowerSystemParent (ToggleSystemPower power)
	{
		powerSystem = power;
	}
	//Navigation
	public void setBtnNavigation (Selectable sUp, Selectable sRight, Selectable sDown, Selectable sLeft)
	{
		UnityEngine.UI.Navigation nv = new UnityEngine.UI.Navigation ();
		nv.mode = Navigation.Mode.Explicit;
		nv.selectOnUp = sUp;
		nv.selectOnRight = sRight;
		nv.selectOnDown = sDown;
		nv.selectOnLeft = sLeft;

		btnComp.navigation = nv;
	}
	//CLICK
	public void onClickBtn ()
	{
		//active
		if (!isActive) return;
		//unlocked
		if (isLocked)return;

		//0 ROTAE
		if (actionType == 0) 
		{
			setNewRotation();
		}
		//1 SWap
		else if (actionType == 1)
		{
			swapBtnPosition ();
		}
		//2 Select SWap
		else if (actionType == 2)
		{
			powerSystem.selectSwapBtns (this);
		}
		//
		powerSystem.connectionsChanged ();
	}
	void setNewRotation ()
	{
		rotation03 ++;
		// Wraps so four clicks return to 0, while the transform keeps turning 90 degrees each
		// time.
		if (rotation03 == 4) rotation03 = 0;
		
		transform.localEulerAngles += new Vector3 (0, 0, 90);
	}
	void swapBtnPosition ()
	{
		//find place to swap
		powerSystem.btnsMatrix.onBtnSwap (btnHorizontalID, btnVerticalID);
	}
	//______________________________________________________________STATE EVENTS
	public void resetEnergy ()
	{
		// Must clear before each pass, because setObjectCharged only counts upward.
		isObjectCharged = 0;
		btnMatrix.resetValues ();
		imageEnergyOff.gameObject.SetActive(true);

	}
	public void sendEnergy ()
	{
		if (!isCircuitFunctional) return;
		for (int i = 0; i < btnMatrix.togglePoints.Length; i++) 
		{
			for (int k = 0; k < btnMatrix.togglePoints[i].edgePoint.Length; k++) 
			{
				if (btnMatrix.togglePoints[i].edgePoint[k].isEnergySource)
				{
					btnMatrix.sendEnergy (i, k);
				}
			}
		}
	}
	public bool sendEnergy (int edge, int point)
	{
		//convert edge 

		int edgeConverted = edge + 2 - rotation03;if (edgeConverted > 3) edgeConverted -= 4; else if (edgeConverted < 0) edgeConverted += 4; 
		// Opposite edges number their points in reverse, so point p meets point 4 - p; this holds
		// for five points per edge.
		int pointConverted = 4 - point;

		return btnMatrix.sendEnergy (edgeConverted,pointConverted );
	}
	public bool setObjectCharged ()
	{
		//if is condition for triggets
		if ((onChargeEnterT) ||  (onChargeExitT)) isObjectCharged ++;

		return isObjectCharged>0? true: false ;
	}

	//_______________________________________________STATE EVENTS_____________________
	public void checkIsObjectCharged ()
	{
		// Fires only when the threshold is crossed exactly: with a requirement of 1, going from 0
		// to 1 enters and from 1 to 0 exits, while 1 to 2 fires nothing.
		if ((isObjectCharged > tempEnergy) &&  (isObjectCharged  == recuiredEnergyAmmount)) 
		{
			OnChargeEnter ();
		}
		else if ((isObjectCharged < tempEnergy) && (tempEnergy == recuiredEnergyAmmount)) 
		{
			OnChargeExit ();
		}
		tempEnergy = isObjectCharged;

		// Links lit during the pass get their images shown; resetEnergy hid them all first.
		checkImageEnergy ();
	}
	void checkImageEnergy ()
	{
		//for all edges chevk ants disable energy images
		for (int i = 0; i < btnMatrix.togglePoints.Length; i++) 
		{
			for (int k = 0; k < btnMatrix.togglePoints[i].edgePoint.Length; k++) 
			{
				for (int m = 0; m < btnMatrix.togglePoints[i].edgePoint[k].tPConnection.Length; m++)
				{
					if (btnMatrix.togglePoints[i].edgePoint[k].tPConnection[m].isEnergy)  
					{
						btnMatrix.togglePoints[i].edgePoint[k].tPConnection[m].imageEnergy.enabled  = true;
					}
				}
			}
		}
	}
	public void checkIsObjectChargedOnStart ()
	{
		if ((isObjectCharged > tempEnergy) &&  (isObjectCharged  == recuiredEnergyAmmount)) 
		{
			if (onChargeEnterT) OnChargeEnter ();
		}
		else if ((isObjectCharged == 0) && (tempEnergy == recuiredEnergyAmmount)) 
		{
			if (onChargeExitT) OnChargeExit ();
		}
		tempEnergy = isObjectCharged;
	}
	public void OnChargeEnter ()
	{
		if (onChargeEnterT) onChargeEnterT.SendMessage("fcExucuteFunctions",SendMessageOptions.DontRequireReceiver);
	}
	public void OnChargeExit ()
	{
		if (onChargeExitT) onChargeExitT.SendMessage("fcExucuteFunctions",SendMessageOptions.DontRequireReceiver);
	}

	public bool sendEnergyToNext (int edge, int point)
	{
		//edge point + 
		int edgePlace = edge + rotation03;
		if (edgePlace >3) edgePlace-=4;

		int x2 = btnHorizontalID;
		int y2 = btnVerticalID;
		// Grid edge 0 leads to the next column, 1 to the previous row, 2 to the previous column
		// and 3 to the next row.
		if (edgePlace == 0) x2 ++;
		else if (edgePlace == 1) y2 --; 
		else if (edgePlace == 2) x2 --;
		else if (edgePlace == 3) y2 ++; 

		// The power system bounds-checks these coordinates, so an edge at the grid border just
		// returns false.
		return powerSystem.sendEnergyToNext (x2,y2,edgePlace,point);
	}

	public void setActive (bool setIsActive)
	{
		isActive = setIsActive;
		btnCollider.enabled = setIsActive;
	}
	public void setIsEnergySource (int t_isEnergySource )
	{
		// Values other than 0 and 1 leave the flag unchanged; setIsCircuitFuncional below works
		// the same way.
		if (t_isEnergySource == 0) 	isEnergySource = false;
		else if (t_isEnergySource == 1) 	isEnergySource = true;
		
	}
	public void setIsCircuitFuncional (int t_isCircuitFuncional)
	{
		if (t_isCircuitFuncional == 0) 	isCircuitFunctional = false;
		else if (t_isCircuitFuncional == 1) 	isCircuitFunctional = true;

		checkIsCircuitFuncional ();
		// Recomputes the whole grid, since this tile may have opened or closed a path.
		powerSystem.fcCheckAll();
	}
	void checkIsCircuitFuncional ()
	{
		 if (imageNonfunctional) imageNonfunctional.gameObject.SetActive (!isCircuitFunctional);
		 if (imageFunctional) imageFunctional.gameObject.SetActive (isCircuitFunctional);
	}
	//__________________________________________________________________________ SAVE AND LOAD_______
	public void fcSaveGameChild (string _point)
	{
		// Keys join level name, position strings, save point and a suffix; rotation03 is read back
		// as startRotation.
		PlayerPrefs.SetInt(Application.loadedLevelName +idX +idY+_point+ "tBtn",rotation03);
		PlayerPrefs.SetInt(Application.loadedLevelName +idX +idY+_point+ "locked",  boolToInt(isLocked));
		PlayerPrefs.SetInt(Application.loadedLevelName +idX +idY+_point+ "energy",  boolToInt(isEnergySource));
		PlayerPrefs.SetInt(Application.loadedLevelName +idX +idY+_point+ "funcional",  boolToInt(isCircuitFunctional));
		PlayerPrefs.SetInt(Application.loadedLevelName +idX +idY+_point+ "horID",  btnHorizontalID);
		PlayerPrefs.SetInt(Application.loadedLevelName +idX +idY+_point+ "verID",  btnVerticalID);

	}
	public void fcLoadGameChild (string _point)
	{
		startRotation = PlayerPrefs.GetInt(Application.loadedLevelName +idX +idY+_point+ "tBtn",startRotation);
		isLocked = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName +idX +idY+_point+ "locked", boolToInt(isLocked) ));
		isEnergySource = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName +idX +idY+_point+ "energy",  boolToInt(isEnergySource)));
		isCircuitFunctional = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName +idX +idY+_point+ "funcional",  boolToInt(isCircuitFunctional)));
		// Only the IDs are restored here; ToggleSystemPower.fcLoadGame rebuilds the grid array
		// from them.
		btnHorizontalID = PlayerPrefs.GetInt(Application.loadedLevelName +idX +idY+_point+ "horID",  btnHorizontalID);
		btnVerticalID = PlayerPrefs.GetInt(Application.loadedLevelName +idX +idY+_point+ "verID",  btnVerticalID);
		fcAwake ();
	}
	int boolToInt(bool value){
		if (value) {
			return 1;
		} else {
			return 0;
		}
	}
	bool intToBool(int value){
		// Only 1 maps to true, matching boolToInt.
		if (value == 1) {
			return true;
		} else {
			return false;
		}
	}
}
