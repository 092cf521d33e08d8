/*
 * A swappable grid tile with four edges of number labels and backgrounds, worked by a
 * RestoreDataManager. On Start the tile registers in the manager's grid, and clicks on an active,
 * unlocked tile go to the manager with the tile's column and row. During a check the manager
 * resets the tile and calls compareDataRow once per edge. Each success adds to isCorrect and to
 * per-number counters, which the tile then uses to recolour its numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DataCell : MonoBehaviour {
	
	public RestoreDataManager dataManager;
	/// <summary>
	/// Indexed by edge, going by the manager's checks: edge 0 faces the previous row, 1 the next
	/// column, 2 the next row and 3 the previous column.
	/// </summary>
	public DataRow[] data = new DataRow[0];
	/// <summary>
	/// Edges that matched in the last check; the manager adds one per matching edge, so 4 means
	/// every side fits.
	/// </summary>
	public int isCorrect = 0;
	public bool isActive = true;
	/// <summary>
	/// Grid slot to register in on Start; -1 in either keeps the existing array entry. Loading
	/// overwrites both with the saved place.
	/// </summary>
	public int btnHIDStart = -1;
	public int btnVIDStart = -1;
	private int btnHorizontalID = -1;
	private int btnVerticalID = -1;
	private BoxCollider btnCollider;
	public bool isLocked = false;
	
	private string idX = string.Empty;
	private string idY = string.Empty;
	
	// Use this for initialization
	void Awake () {
		// The local position forms part of the PlayerPrefs key, so two cells at the same position
		// on one level share their saved lock state and grid place.
		idX = transform.localPosition.x.ToString(string.Empty);
		// Both parts are read once here, so later moves by the manager don't change the tile's
		// save keys.
		idY = transform.localPosition.y.ToString(string.Empty);
		btnCollider = transform.GetComponentInChildren<BoxCollider>();
		
		for(int i = 0; i < data.Length; i++){
			data[i].myAwake(i);
		}
	}
	
	void Start(){
		// dataManager must be set by now; the manager's Awake assigns it to tiles already in its
		// grid, and Awake runs before Start.
		dataManager.setBtnInArray(this, btnVIDStart, btnHIDStart);
	}
	
	void fcAwake(){}
	
	//------------------------------------------------------
	
	public void setRestoreDataManager(RestoreDataManager manager){
		dataManager = manager;
	}
	
	public void setBtnID(int horizontalID, int verticalID){
		btnHorizontalID = horizontalID;
		btnVerticalID = verticalID;
		// Row 0 and column 0 are border slots, so a tile placed there is locked; this method never
		// clears the flag.
		if(horizontalID == 0 || verticalID == 0){
			isLocked = true;
		}
	}
	
	//------------------------------------------------------
	
	public bool compareDataRow(DataCell otherCell, int otherEdgeID){
		// Maps this tile's edge to the facing edge of the neighbour: 0 pairs with 2 and 1 with 3,
		// e.g. edge 1 compares with the neighbour's edge 3.
		int lastID = otherEdgeID;
		if(otherEdgeID > 1){
			otherEdgeID -= 2;
		}else{
			otherEdgeID += 2;
		}

		bool result = true;
		// Compares numbers position by position, skipping empty label slots; one mismatch fails
		// the edge but matches still count. The index also addresses imageNumber and the counters,
		// so those arrays run parallel to textNumber.
		for(int i = 0; i < data[lastID].textNumber.Length; i++){
			if(data[lastID].textNumber[i] && otherCell.data[otherEdgeID].textNumber[i]){
				if(data[lastID].textNumber[i].text != otherCell.data[otherEdgeID].textNumber[i].text){
					result = false;
				}else{
					data[lastID].increaseCorrectCounter(i);
				}
			}
		}
		// Side checks also test corners shared through edges 0 and 2: for edge 3, this tile's
		// first number on those edges must equal the neighbour's last, and for edge 1 the reverse.
		if(otherEdgeID == 1){
			if(otherCell.data[0].textNumber[otherCell.data[0].textNumber.Length-1].text != data[0].textNumber[0].text){
				result = false;
			}else{
				data[0].increaseCorrectCounter(0);
			}
			if(otherCell.data[2].textNumber[otherCell.data[2].textNumber.Length-1].text != data[2].textNumber[0].text){
				result = false;
			}else{
				data[2].increaseCorrectCounter(0);
			}
		}else if(otherEdgeID == 3){
			if(otherCell.data[0].textNumber[0].text != data[0].textNumber[data[0].textNumber.Length-1].text){
				result = false;
			}else{
				data[0].increaseCorrectCounter(data[0].textNumber.Length-1);
			}
			if(otherCell.data[2].textNumber[0].text != data[2].textNumber[data[2].textNumber.Length-1].text){
				result = false;
			}else{
				data[2].increaseCorrectCounter(data[2].textNumber.Length-1);
			}
		}
		return result;
	}
	
	/// <summary>
	/// True when every RGBA channel differs by at most 0.2, e.g. grey 0.5 against 0.65 matches.
	/// </summary>
	private bool compareColors(Color colorA, Color colorB){
		float customStep = 0.2f;
		if(Mathf.Abs(colorA.r - colorB.r) > customStep ||
		Mathf.Abs(colorA.g - colorB.g) > customStep ||
		Mathf.Abs(colorA.b - colorB.b) > customStep ||
		Mathf.Abs(colorA.a - colorB.a) > customStep ){
			return false;
		}
		return true;
	}
	
	public void setIsCorrectFalse(){
		isCorrect = 0;
		for(int i = 0; i < data.Length; i++){
			// Zeroes the per-number counters and restores scene colours so each check starts
			// fresh.
			data[i].prepareCorrectCounter();
			data[i].setDeffaultColors();
		}
	}
	
	public void checkCellsColors(){
		for(int i = 0; i < data.Length; i++){
			data[i].checkSquareColors();
		}
	}
	
	public bool isCellCorrect(){
		if(isCorrect == 4){
			return true;
		}else{
			return false;
		}
	}
	
	//------------------------------------------------------
	
	public void onClickBtn(){
		// Border tiles are locked, so their clicks never reach the manager; selectCell receives
		// the column first.
		if(isActive && !isLocked){
			dataManager.selectCell(btnHorizontalID, btnVerticalID);
		}
	}
	
	public void setActive(bool setIsActive){
		isActive = setIsActive;
		btnCollider.enabled = setIsActive;
	}
	
	public void fcSaveGameChild(string _point){
		// Keys combine level name, this tile's scene position, the save point and a suffix, so
		// each save point keeps its own values.
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "locked", boolToInt(isLocked));
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "btnHID", btnHorizontalID);
		PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "btnVID", btnVerticalID);
	}
	
	public void fcLoadGameChild(string _point){
		isLocked = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "locked", boolToInt(isLocked)));
		// The saved grid place becomes the slot the manager puts the cell back in.
		btnHIDStart = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "btnHID", btnHIDStart);
		btnVIDStart = PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "btnVID", btnVIDStart);
		fcAwake();
	}
	
	private int boolToInt(bool value){
		if(value)
			return 1;
		else
			return 0;
	}
	
	private bool intToBool(int value){
		if(value == 1)
			return true;
		else
			return false;
	}
	
	//------------------------------------------------------
	
	public void setColorsEdges(){
		for(int i = 0; i < data.Length; i++){
			data[i].setColors();
		}
	}
	
	public void setNumberBackgroundColor(string type, Color newColor){
		for(int i = 0; i < data.Length; i++){
			data[i].setNumberBackgroundColor(type, newColor);
		}
	}
	
	public void setTypeID(string oldTypeID, string newTypeID){
		for(int i = 0; i < data.Length; i++){
			data[i].setTypeID(oldTypeID, newTypeID);
		}
	}
	
	//------------------------------------------------------
	
	[Serializable]
	public class DataRow{
		
		public int edgeID = -1;
		public Text[] textNumber = new Text[0];
		[SerializeField]public Image[] imageNumber = new Image[0];
		[SerializeField]private Color[] oriColor = new Color[0];
		/// <summary>
		/// One counter per number, raised by each successful comparison that covers it.
		/// </summary>
		[SerializeField]private int[] isCorrect_counter = new int[0];
		
		public void myAwake(int eID){
			edgeID = eID;
			rememberColors();
			prepareCorrectCounter();
		}
		
		private void rememberColors(){
			oriColor = new Color[imageNumber.Length];
			for(int i = 0; i < oriColor.Length; i++){
				if(imageNumber[i]){
					oriColor[i] = imageNumber[i].color;
				}
			}
		}
		
		public void prepareCorrectCounter(){
			isCorrect_counter = new int[imageNumber.Length];//all values 0 now
		}
		
		public void setDeffaultColors(){
			for(int i = 0; i < imageNumber.Length; i++){
				if(imageNumber[i]){
					imageNumber[i].color = oriColor[i];
				}
			}
		}
		
		public void increaseCorrectCounter(int id){
			if(!imageNumber[id]){
				return;
			}
			isCorrect_counter[id]++;
		}
		
		public void checkSquareColors(){
			for(int i = 0; i < imageNumber.Length; i++){
				if(!imageNumber[i]){
					continue;
				}
				int max_correct = 1;
				Color newColor = Color.gray;
				
				// Ends of edges 0 and 2 are checked twice, by the vertical edge compare and the
				// side neighbour's corner check, so they need 2.
				if(edgeID == 0 || edgeID == 2){
					if(i == 0 || i == isCorrect_counter.Length-1){
						max_correct = 2;
					}
				}
				
				// A full count restores the scene colour, none gives near black, a partial count
				// such as 1 of 2 gives mid grey.
				if(isCorrect_counter[i] == max_correct){
					newColor = oriColor[i];
				}else if(isCorrect_counter[i] == 0){
					newColor = new Color(0.1f,0.1f,0.1f,1);
				}else{
					newColor = new Color(0.4f,0.4f,0.4f,1);
				}
				
				imageNumber[i].color = newColor;
			}
		}
		
		public void setColors(){
			for(int i = 0; i < imageNumber.Length; i++){
				if(imageNumber[i]){
					imageNumber[i].color = new Color(0.65f,0.65f,0.65f,1);
				}
			}
		}
		
		public void setNumberBackgroundColor(string type, Color newColor){
			for(int i = 0; i < imageNumber.Length; i++){
				if(imageNumber[i] && type == textNumber[i].text){
					imageNumber[i].color = newColor;
				}
			}
		}
		
		public void setTypeID(string oldTypeID, string newTypeID){
			for(int i = 0; i < textNumber.Length; i++){
				if(textNumber[i] && oldTypeID == textNumber[i].text){
					textNumber[i].text = newTypeID;
				}
			}
		}
	}
}
