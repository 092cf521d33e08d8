/*
 * Stores the grid as rows of ToggleSystemBtn references and keeps each tile's grid ID, position
 * and name in step with its slot. Positions step from startPos toward endPos, one cell per
 * btnSize. Moves swap slot contents, with an adjacent empty slot or between two chosen slots.
 */
using UnityEngine;

public class ToggleSystemPowerMatrix : MonoBehaviour {

	public Transform startPos;
	public Transform endPos;
	public float btnSize;
	public PanelBtns[] btns = new PanelBtns[0];
	private Vector3 posDirection = Vector3.zero;

	public void InicializationsAwake ()
	{
		setDeffaultBtnIndex ();
		setBtnPositionAll ();
	}

	void setDeffaultBtnIndex ()
	{
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				// IDs are column k as horizontal and row i as vertical.
				if (btns[i].btns[k]) btns[i].btns[k].setBtnID (k,i);
			}
		}
	}
	void checkBtnsDirection ()
	{
		// Computed once, then cached; each axis becomes -1, 0 or 1, so an offset of (300, -200, 5)
		// gives (1, -1, 0).
		if (posDirection.magnitude == 0)
		{
			posDirection = endPos.localPosition - startPos.localPosition;
			if (posDirection.x != 0)posDirection.x /= Mathf.Abs(posDirection.x);
			if (posDirection.y != 0)posDirection.y /= Mathf.Abs(posDirection.y);
			posDirection.z = 0;
		}
	}
	public void setBtnPositionAll ()
	{
		checkBtnsDirection ();
		for (int i = 0; i < btns.Length; i++) 
		{
			for (int k = 0; k < btns[i].btns.Length; k++) 
			{
				if (btns[i].btns[k]) setBtnPosition (i,k);
			}
		}
	}
	void setBtnPosition (int i, int k)
	{
		if (btns [i].btns [k]) {

			// Cell centres sit half a cell in: with btnSize 0.1 and direction (1, -1), column 2 of
			// row 0 lands 250 right of and 50 below startPos.
			btns [i].btns [k].transform.localPosition = startPos.localPosition
				+ new Vector3 (posDirection.x * (k + 0.5f) * btnSize * 1000,
				posDirection.y * (i + 0.5f) * btnSize * 1000,
				posDirection.z * (k + 0.5f) * btnSize);
			btns [i].btns [k].transform.localScale = Vector3.one * btnSize * 10;
			btns [i].btns [k].gameObject.name = "Btn " + i + " " + k;
		}
	}
	/// <summary>
	/// Takes (column, row), while the search and the swap take (row, column).
	/// </summary>
	public void onBtnSwap (int k, int i)
	{
		//reurns new place (example found index 3,1)
		Vector2 btnAvaliableLocation = findEmptyBtnNextTo (i,k);
		//swap game object for script btn info
		if (btnAvaliableLocation.x != -1) {
			swapBtns (i, k, (int) btnAvaliableLocation.x, (int) btnAvaliableLocation.y);
		}
	}

	/// <summary>
	/// Checks column k+1, row i+1, column k-1, then row i-1, and returns the first empty slot as
	/// (row, column), or (-1, -1).
	/// </summary>
	public Vector2 findEmptyBtnNextTo (int i, int k)
	{
		//RIGHT
		if (i >= 0 && i < btns.Length)
		if (k + 1 >= 0 && k + 1 < btns [i].btns.Length)
		if (btns [i].btns [k + 1] == null) return new Vector2 (i, k + 1);

		//UP
		if (i + 1 >= 0 && i + 1 < btns.Length)
		if (k >= 0 && k < btns [i+1].btns.Length)
		if (btns [i + 1].btns [k] == null) return new Vector2 (i + 1, k);

		//LEFT
		if (i >= 0 && i < btns.Length)
		if (k - 1 >= 0 && k - 1 < btns [i].btns.Length)
		if (btns [i].btns [k - 1] == null) return new Vector2 (i, k - 1);

		//DOWN
		if (i - 1 >= 0 && i - 1 < btns.Length)
		if (k >= 0 && k < btns [i-1].btns.Length)
		if (btns [i - 1].btns [k] == null) return new Vector2 (i - 1, k);

		return new Vector2 (-1, -1);
	}
	public void swapBtns (int i1, int k1, int i2, int k2)
	{
		ToggleSystemBtn storeBtn = btns [i1].btns [k1];
		btns [i1].btns [k1] = btns [i2].btns [k2];
		btns [i2].btns [k2] = storeBtn;

		//station ID
		if (btns [i1].btns [k1]) {
			// IDs follow the swap because neighbour lookup, select swaps and saves read them.
			btns [i1].btns [k1].setBtnID (k1, i1);
			//change pos
			setBtnPosition (i1, k1);
		}
		if (btns[i2].btns[k2]) {
			btns [i2].btns [k2].setBtnID (k2,i2);
			setBtnPosition (i2, k2);
		}
	}
	
	
	
}
[System.Serializable]
public class PanelBtns
{
	public ToggleSystemBtn[] btns = new ToggleSystemBtn[3];
}
