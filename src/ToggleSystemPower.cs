/*
 * Coordinates a grid of ToggleSystemBtn tiles held in ToggleSystemPowerMatrix. Each tile gets a
 * back reference, and whenever connections change, all energy is cleared, every source tile pushes
 * energy through its neighbours, and then each tile checks its charge thresholds. The row array is
 * the matrix's own, so swaps made there are seen here directly. It also builds explicit UI
 * navigation between unlocked tiles, wrapping around grid edges, runs the two-click select swap,
 * and saves and restores tiles together with their grid places.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleSystemPower : MonoBehaviour {
	

	public ToggleSystemPowerMatrix btnsMatrix;
	/// <summary>
	/// Same array object as btnsMatrix.btns, indexed as btns[row].btns[column].
	/// </summary>
	private PanelBtns[] btns;

	public GraphicRaycaster raycasterUI;
	private UnityEngine.UI.Button navigationFirstSelectedBtn;
	public bool checkNavigationsOnChange = false; 
	//select Swap
	private int selectedH = -1;
	private int selectedV = -1;

	void Awake () 
	{
		// IDs and positions are assigned before the tiles get their parent, since later passes
		// rely on both.
		btnsMatrix.InicializationsAwake ();
		btns = btnsMatrix.btns;
		setBtnsPowerParent ();
	}
	public void fcCheckAll ()
	{
		connectionsChanged ();
		checkEnergyOnStart ();
		btnsMatrix.setBtnPositionAll ();
		setNavigations ();
	}

	void setBtnsPowerParent ()
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) btns[i].btns[k].setPowerSystemParent (this);
			}
		}
	}
	public void connectionsChanged ()
	{
		// Order matters: the reset clears charge counts and used markers, propagation needs them
		// empty, and the checks compare the new counts with the last pass.
		resetEnergy ();
		checkConnections ();
		checkEnergy ();
		if (checkNavigationsOnChange) setNavigations ();
	}
	void resetEnergy ()
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) btns[i].btns[k].resetEnergy ();
			}
		}
	}
	void checkConnections ()
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns [k])
				if (btns[i].btns[k].isEnergySource) btns[i].btns[k].sendEnergy ();
			}
		}
	}
	void checkEnergy ()
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) btns[i].btns[k].checkIsObjectCharged ();
			}
		}
	}
	void checkEnergyOnStart ()
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) btns[i].btns[k].checkIsObjectChargedOnStart ();
			}
		}
	}
	//
	public bool sendEnergyToNext (int x, int y, int edge, int point)
	{
		// Neighbours outside the grid and empty slots stop energy; rows may differ in length, so x
		// is checked against row y.
		if (x < 0 || y < 0 || y >= btns.Length || x >= btns[y].btns.Length) {
			return false; // No next btn 
		}
		if (btns[y].btns[x])
		return btns[y].btns[x].sendEnergy (edge, point);

		return false;
	}
	//
	public void setObjectActive (bool setIsActive)
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) btns[i].btns[k].setActive (setIsActive);
			}
		}
		raycasterUI.enabled = setIsActive;
		//
		if (setIsActive) {
			// navigationFirstSelectedBtn is set by setNavigations, which has to have run before
			// activation.
			EventSystem.current.SetSelectedGameObject (navigationFirstSelectedBtn.gameObject );
		} else {
			EventSystem.current.SetSelectedGameObject (null);
		}
	}
	//
	public void selectSwapBtns (ToggleSystemBtn btn)
	{
		//store moving indexes
		if (selectedH == -1) {
			// The first click stores the tile and tints it; the second restores that tint and
			// swaps the two, which may be the same tile and then stays put.
			selectedH = btn.getBtnIDH ();
			selectedV = btn.getBtnIDV ();
			//color btn
			btn.btnComp.image.color = new Color(176f/255f,245f/255f,229f/255f,1f);

		} else {
			//remove color
			btns[selectedV].btns[selectedH].btnComp.image.color = new Color(25f/255f,154f/255f,229f/255f,1f);
			btnsMatrix.swapBtns (selectedV, selectedH, btn.getBtnIDV (), btn.getBtnIDH ());


			// Only selectedH marks the pending state.
			selectedH = -1;
		}

	}
	//________Navigation_________________________
	void setNavigations ()
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k])
				if (!(btns[i].btns[k].isLocked))
				{
					// The first unlocked tile in row-major order becomes the default selection,
					// set once.
					if (!navigationFirstSelectedBtn) navigationFirstSelectedBtn = btns[i].btns[k].btnComp;
					Selectable[] sides = new Selectable[4];

					for (int m = 0; m < sides.Length; m++)
					{
						int gain = 0;
						// The casts cut tiny float residues to 0, so m = 0..3 gives steps (0,-1),
						// (1,0), (0,1), (-1,0): previous row, next column, next row, previous
						// column, matching setBtnNavigation's up, right, down, left order.
						int xDirection = (int) Mathf.Sin(m*Mathf.PI/2);
						int yDirection = (int) -Mathf.Cos(m*Mathf.PI/2);


						// Walks outward, wrapping past grid edges, until an unlocked tile is found
						// or the walk is back at this tile.
						while (sides[m] == null)
						{
							gain++;
							//find direction
							int btnNextY = i + gain*yDirection;
							// With 4 rows, stepping up from row 0 gives -1, which wraps to row 3.
							if (btnNextY < 0 ) btnNextY = btns.Length + btnNextY;
							else if (btnNextY >= btns.Length  ) btnNextY = btnNextY - btns.Length;

							int btnNextX = k + gain*xDirection;
							if (btnNextX < 0 ) btnNextX = btns[btnNextY].btns.Length + btnNextX;
							else if (btnNextX >= btns[btnNextY].btns.Length  ) btnNextX = btnNextX - btns[btnNextY].btns.Length;
							if ((btns[btnNextY].btns[btnNextX]) && (!btns[btnNextY].btns[btnNextX].isLocked))
							{
								
								sides[m] = btns[btnNextY].btns[btnNextX].btnComp;
							}
							else if (btnNextX == k && btnNextY == i)
							{
								break;
							} 
						}
							
					}
					btns[i].btns [k].setBtnNavigation (sides [0],sides [1],sides [2],sides [3]);
				}
			}
		}
	}
	//__________________________________________________________________________ SAVE AND LOAD_______
	/// <summary>
	/// Each tile gets back its saved grid place, and the grid is laid out again to match, so
	/// energy flows along the tiles as they stand.
	/// </summary>
	public void fcLoadGame (string _point)
	{
		System.Collections.Generic.List<ToggleSystemBtn> loaded = new System.Collections.Generic.List<ToggleSystemBtn> ();
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) 
				{
					btns[i].btns[k].fcLoadGameChild (_point);
					loaded.Add (btns[i].btns[k]);
				}
				// Every slot is emptied before any tile is placed again, so a tile put into a slot
				// is never cleared by this loop afterwards.
				btns[i].btns[k] = null;
			}
		}
		foreach (ToggleSystemBtn btn in loaded) btns[btn.getBtnIDV ()].btns[btn.getBtnIDH ()] = btn;
		fcCheckAll ();
	}
	public void fcSaveGame (string _point)
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) btns[i].btns[k].fcSaveGameChild (_point);
			}
		}
	}
}
