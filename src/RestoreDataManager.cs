/*
 * Runs the puzzle grid: dataCells holds rows of tiles, with the outer rows and columns acting as
 * fixed borders. Two clicks select two tiles and swap them, and every interior tile's edges are
 * then compared with its neighbours' and recoloured. OnDataRestored or OnDataDamaged is told when
 * the solved state changes, and solving locks the grid against further swaps. fcLoadGame reads
 * saved state back, re-places each tile and then rebuilds IDs, positions and the solved state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RestoreDataManager : MonoBehaviour {
	
	/// <summary>
	/// Rows are indexed i and columns k; interior slots are read without null checks, so they must
	/// hold tiles.
	/// </summary>
	public DataCellRow[] dataCells = new DataCellRow[0];
	public int dataCellRowNumberCount = 2;
	public bool isLocked = false;
	public Text numbers;
	public GraphicRaycaster raycasterUI;
	/// <summary>
	/// Selected row and column; (0, 0) means nothing is selected, a value clicks can't send since
	/// row 0 and column 0 tiles are locked.
	/// </summary>
	private int selectedCellH = 0;
	private int selectedCellV = 0;
	public Transform startPos;
	public Transform endPos;
	public Transform btnCoverSelectA;
	public Transform btnCoverSelectB;
	public Transform btnCoverColorControlerA;
	public Transform btnCoverColorControlerB;
	private bool dataRestored = false;
	public Transform OnDataRestored;
	public Transform OnDataDamaged;
	
	public Color[] colorIndex = new Color[0];
	public float btnSize = 0.2f;
	
	[HideInInspector]
	public string sColorID = "0";
	[HideInInspector]
	public Color cellIDColor = Color.black;
	[HideInInspector]
	public string sOldCellID = "0";
	[HideInInspector]
	public string sNewCellID = "0";
	
	private string idX = string.Empty;
	private string idY = string.Empty;
	/// <summary>
	/// Per-axis step sign from startPos towards endPos; zero until first computed.
	/// </summary>
	private Vector3 posDirection = Vector3.zero;
	
	//------------------------------------------------------
	
	void Awake(){
		idX = transform.localPosition.x.ToString(string.Empty);
		idY = transform.localPosition.y.ToString(string.Empty);
		setRestoreDataMangerToCells();
	}
	
	void fcAwake(){
		// IDs are set before positions and the connection check, so locks and click coordinates
		// match the rebuilt grid.
		setCellsID();
		recalculateAllPositions();
		checkCellsConnections();
	}
	
	public void checkCellsConnections(){
		// Messages fire only when the solved state changes; since fcLoadGame reads dataRestored
		// first, reloading a solved grid fires nothing.
		if(areAllkDataCellsConnected()){
			if(!dataRestored){
				dataRestored = true;
				// Locking here makes swapBtns refuse every later swap.
				isLocked = true;
				if(OnDataRestored){
					OnDataRestored.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
				}
			}
		}else{
			if(dataRestored){
				dataRestored = false;
				if(OnDataDamaged){
					OnDataDamaged.SendMessage("fcExucuteFunctions", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public void setBtnInArray(DataCell dataC, int vID, int hID){
		if(vID == -1 || hID == -1)return;
		dataCells[vID].cell[hID] = dataC;
	}
	
	public bool areAllkDataCellsConnected(){
		// Only interior tiles are reset and scored; border tiles serve as fixed references.
		for(int it = 1; it < dataCells.Length-1; it++){
			for(int i = 1; i < dataCells[it].cell.Length-1; i++){
				dataCells[it].cell[i].setIsCorrectFalse();
			}
		}
		
		for(int it = 1; it < dataCells.Length-1; it++){
			for(int j = 0; j < 2; j++){
				// Cos of 0 and pi truncates to dir 1 then -1: j = 0 checks edge 1 against the next
				// column, j = 1 checks edge 3 against the previous one.
				int dir = (int)Mathf.Cos(j*Mathf.PI);
				for(int i = 1; i < dataCells[it].cell.Length-1; i++){
					int id = j == 0 ? i : dataCells[it].cell.Length-1 - i;
					// Example: tile (1, 2) compares edge 1 with tile (1, 3)'s edge 3, and on the
					// second pass edge 3 with tile (1, 1)'s edge 1.
					if(dataCells[it].cell[id].compareDataRow(dataCells[it].cell[id+(1*dir)], 1+j*2)){
						dataCells[it].cell[id].isCorrect++;
					}
				}
			}
		}
		
		// The column count comes from row 1, so rows are expected to be equally long and at least
		// two rows must exist.
		for(int i = 1; i < dataCells[1].cell.Length-1; i++){
			for(int j = 0; j < 2; j++){
				int dir = (int)Mathf.Cos(j*Mathf.PI);
				for(int it = 1; it < dataCells.Length-1; it++){
					int iid = j == 0 ? it : dataCells.Length-1 - it;
					// dir is subtracted here: j = 0 compares edge 0 with the previous row, j = 1
					// compares edge 2 with the next row.
					if(dataCells[iid].cell[i].compareDataRow(dataCells[iid+(-1*dir)].cell[i], 0+j*2)){
						dataCells[iid].cell[i].isCorrect++;
					}
				}
			}
		}
		
		//color
		for(int it = 1; it < dataCells.Length-1; it++){
			// Recolouring covers every interior tile before the early return below, so partial
			// matches always show.
			for(int i = 1; i < dataCells[it].cell.Length-1; i++){
				dataCells[it].cell[i].checkCellsColors();
			}
		}
		
		for(int it = 1; it < dataCells.Length-1; it++){
			for(int i = 1; i < dataCells[it].cell.Length-1; i++){
				if(!dataCells[it].cell[i].isCellCorrect()){
					return false;
				}
			}
		}
		
		return true;
	}
	
	public void setRestoreDataMangerToCells(){
		for(int iv_other = 0; iv_other < dataCells.Length; iv_other++){
			for(int ih_other = 0; ih_other < dataCells[iv_other].cell.Length; ih_other++){
				if(dataCells[iv_other].cell[ih_other]){
					dataCells[iv_other].cell[ih_other].setRestoreDataManager(this);
				}
			}
		}
	}
	
	public void setCellsID(){
		for(int iv_other = 0; iv_other < dataCells.Length; iv_other++){
			for(int ih_other = 0; ih_other < dataCells[iv_other].cell.Length; ih_other++){
				if(dataCells[iv_other].cell[ih_other]){
					// Passes column then row; this locks every tile in row 0 or column 0.
					dataCells[iv_other].cell[ih_other].setBtnID(ih_other, iv_other);
				}
			}
		}
	}
	
	/// <summary>
	/// Clicks pass the column as v and the row as h, so selectedCellH stores a row and
	/// dataCells[h].cell[v] is the clicked tile.
	/// </summary>
	public void selectCell(int v, int h){
		if(selectedCellH == 0 && selectedCellV == 0){
			selectedCellH = h;
			selectedCellV = v;
			btnCoverSelectA.gameObject.SetActive(true);
			btnCoverColorControlerA.SendMessage("loadOriColors", SendMessageOptions.DontRequireReceiver);
			btnCoverSelectA.transform.position = dataCells[h].cell[v].transform.position;
		}else{
			if(selectedCellH == h && selectedCellV == v){
				btnCoverColorControlerA.SendMessage("startFadeOut", SendMessageOptions.DontRequireReceiver);
				selectedCellH = 0;
				selectedCellV = 0;
			}else{
				if(h != selectedCellH || v != selectedCellV){
					btnCoverSelectB.transform.position = dataCells[h].cell[v].transform.position;
					btnCoverSelectB.gameObject.SetActive(true);
					btnCoverColorControlerB.SendMessage("loadOriColors", SendMessageOptions.DontRequireReceiver);
					btnCoverColorControlerA.SendMessage("loadOriColors", SendMessageOptions.DontRequireReceiver);
					btnCoverColorControlerA.SendMessage("startFadeOut", SendMessageOptions.DontRequireReceiver);
					btnCoverColorControlerB.SendMessage("startFadeOut", SendMessageOptions.DontRequireReceiver);
					// Selection is cleared even when swapBtns refuses because the grid is locked.
					swapBtns(selectedCellH, selectedCellV, h, v);
					selectedCellH = 0;
					selectedCellV = 0;
				}
			}
		}
	}
	
	public void setObjectActive(bool setIsActive){
		for(int i = 0; i < dataCells.Length; i++){
			for(int j = 0; j < dataCells[i].cell.Length; j++){
				if(dataCells[i].cell[j]){
					dataCells[i].cell[j].setActive(setIsActive);
				}
			}
		}
		raycasterUI.enabled = setIsActive;
	}
	
	//------------------------------------------------------
	
	public void fcLoadGame(string _point){
		dataRestored = MathfX.intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "dataRestored", MathfX.boolToInt(dataRestored)));
		isLocked = MathfX.intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "isLocked", MathfX.boolToInt(isLocked)));
		
		// Tiles are collected first and re-placed afterwards, so writing a tile into a later slot
		// can't make the scan load it twice or skip the tile it replaced.
		System.Collections.Generic.List<DataCell> loaded = new System.Collections.Generic.List<DataCell>();
		for(int i = 0; i < dataCells.Length; i++){
			for(int j = 0; j < dataCells[i].cell.Length; j++){
				if(dataCells[i].cell[j]){
					dataCells[i].cell[j].fcLoadGameChild(_point);
					loaded.Add(dataCells[i].cell[j]);
				}
			}
		}
		// Each cell goes back to the grid place it was saved in.
		foreach(DataCell cell in loaded){
			setBtnInArray(cell, cell.btnVIDStart, cell.btnHIDStart);
		}
		fcAwake();
	}
	
	public void fcSaveGame(string _point){
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "dataRestored", MathfX.boolToInt(dataRestored));
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "isLocked", MathfX.boolToInt(isLocked));
		
		for(int i = 0; i < dataCells.Length; i++){
			for(int j = 0; j < dataCells[i].cell.Length; j++){
				if(dataCells[i].cell[j]){
					dataCells[i].cell[j].fcSaveGameChild(_point);
				}
			}
		}
	}
	
	//------------------------------------------------------
	
	private void checkBtnsDirection(){
		// Computed once, with x and y each reduced to -1, 0 or 1; e.g. start (0, 0) and end (2,
		// -3) give (1, -1, 0). If both points coincide it stays zero and is recomputed on each
		// call.
		if(posDirection.magnitude == 0){
			posDirection = endPos.localPosition - startPos.localPosition;
			if(posDirection.x != 0){
				posDirection.x /= Mathf.Abs(posDirection.x);
			}
			if(posDirection.y != 0){
				posDirection.y /= Mathf.Abs(posDirection.y);
			}
			posDirection.z = 0;
		}
	}
	
	public void recalculateAllPositions(){
		checkBtnsDirection();
		for(int i = 0; i < dataCells.Length; i++){
			for(int j = 0; j < dataCells[i].cell.Length; j++){
				if(dataCells[i].cell[j]){
					recalculateBtnPosition(i, j);
				}
			}
		}
	}
	
	public void recalculateBtnPosition(int i, int k){
		// Tiles are centred in slots btnSize wide along the direction signs; e.g. btnSize 0.2,
		// direction (1, -1), row 1 column 2 gives an offset of (0.5, -0.3, 0) from startPos.
		dataCells[i].cell[k].transform.localPosition = startPos.localPosition + new Vector3(posDirection.x * (k + 0.5f) * btnSize, posDirection.y * (i + 0.5f) * btnSize, posDirection.z * (k + 0.5f) * btnSize);
		dataCells[i].cell[k].gameObject.name = "Cell " + i + " "+ k;
	}
	
	public void swapBtns(int i1, int k1, int i2, int k2){
		if(isLocked)return;
		
		DataCell temp = dataCells[i1].cell[k1];
		dataCells[i1].cell[k1] = dataCells[i2].cell[k2];
		dataCells[i2].cell[k2] = temp;
		
		// Each moved tile gets its new column and row, so later clicks and saves report the new
		// slot; empty slots are skipped.
		if(dataCells[i1].cell[k1]){
			dataCells[i1].cell[k1].setBtnID(k1, i1);
			recalculateBtnPosition(i1, k1);
		}
		if(dataCells[i2].cell[k2]){
			dataCells[i2].cell[k2].setBtnID(k2, i2);
			recalculateBtnPosition(i2, k2);
		}
		
		checkCellsConnections();
	}
	
	//------------------------------------------------------
	
	public void setPreviousColors(){
	}
	
	public void setEdgeColors(){
		for(int i = 0; i < dataCells.Length; i++){
			for(int j = 0; j < dataCells[i].cell.Length; j++){
				if(i == 0 || i == dataCells.Length-1 || j == 0 || j == dataCells[i].cell.Length-1){
					if(dataCells[i].cell[j]){
						dataCells[i].cell[j].setColorsEdges();
					}
				}
			}
		}
	}
	
	public void setColorByType(string type, Color newColor){
		for(int i = 0; i < dataCells.Length; i++){
			for(int j = 0; j < dataCells[i].cell.Length; j++){
				if(dataCells[i].cell[j]){
					dataCells[i].cell[j].setNumberBackgroundColor(type, newColor);
				}
			}
		}
	}
	
	public void setTypeID(string oldTypeID, string newTypeID){
		for(int i = 0; i < dataCells.Length; i++){
			for(int j = 0; j < dataCells[i].cell.Length; j++){
				if(dataCells[i].cell[j]){
					dataCells[i].cell[j].setTypeID(oldTypeID, newTypeID);
				}
			}
		}
	}
	
	//------------------------------------------------------
	
	public void swap3_2(){
	}
	
	public void creatNumbers(){
	}
	
	//------------------------------------------------------
	
	[Serializable]
	public class DataCellRow{
		public DataCell[] cell = new DataCell[0];
	}
}
