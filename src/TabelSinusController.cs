/*
 * Runs a signal-matching panel: buttons move sinUser in 0.1 tiling steps towards sinRequired, and
 * a shared offset scrolls both waves. When the user's tilings and height match the target within
 * 0.02, the status shows adjusted and onAdjusted is messaged. Any further adjustment breaks the
 * match and messages onWrongSignal. fcWrongFrequency detunes the user wave, and
 * fcFrequencyAdjusted picks a new random target that starts out matched.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabelSinusController : MonoBehaviour {
	
	public bool isLocked = false;
	
	public bool isMatch = false;
	
	public TextureTilingScale sinRequired;
	public TextureTilingScale sinUser;
	
	public Text textHertz;
	public Text textSignalStrength;
	public Text textStatus;
	
	public Text hertzTitle;
	public Text signalStrengthTitle;
	
	public Color colorSignalMatch;
	private Color oriColor;
	
	public Transform onWrongSignal;
	public Transform onAdjusted;
	
	public float offsetSpeed = 1.0f;
	
	void Start () {
		hertzTitle.text = ltLoad.ltl.fcGT("ui_hertz_title");
		signalStrengthTitle.text = ltLoad.ltl.fcGT("ui_signal_strenght_title");
		// Read before fcFrequencyAdjusted applies the match colour, so oriColor keeps the
		// material's starting tint.
		oriColor = sinUser.getMaterialColor();
		fcFrequencyAdjusted();
		updateHertzText();
		updateSignalStrengthText();
	}
	
	void Update () {
		// Both waves share one offset in [0, 1), e.g. time 2.3 at speed 1 gives 0.3, so they stay
		// in phase.
		float baseOffset = Time.time * offsetSpeed % 1;
		sinRequired.setBasicOffset(baseOffset);
		sinUser.setBasicOffset(baseOffset);
	}
	
	public void IncreaseHertz(){
		if(!isLocked){
			sinUser.addTiling(0.1f, 0);
			updateHertzText();
			checkSignal();
		}
	}
	
	public void DecreaseHertz(){
		if(!isLocked){
			sinUser.addTiling(-0.1f, 0);
			updateHertzText();
			checkSignal();
		}
	}
	
	public void IncreaseSize(){
		if(!isLocked){
			// Size grows as tilingY falls, since above 1 the wave's height is its original scale
			// divided by tilingY.
			sinUser.addTiling(0, -0.1f);
			updateSignalStrengthText();
			checkSignal();
		}
	}
	
	public void DecreaseSize(){
		if(!isLocked){
			sinUser.addTiling(0, 0.1f);
			updateSignalStrengthText();
			checkSignal();
		}
	}
	
	public void interactionOn(){
		isLocked = false;
	}
	
	public void interactionOff(){
		isLocked = true;
	}
	
	//----------------------------------------------------------------------
	
	public void fcWrongFrequency(Vector2 _XY){
		//set new wrong signal
		isMatch = false;
		textStatus.text = ltLoad.ltl.fcGT("ui_wrong_signal");
		textStatus.color = Color.red;
		// Rounded to one decimal so the 0.1 steps can land on the target again.
		sinUser.setTiling(round1DP(_XY.x), round1DP(_XY.y));
		sinUser.setMaterialColor(oriColor);
		updateHertzText();
		updateSignalStrengthText();
		onWrongSignal.SendMessage("fcExucuteFunctions");
	}
	
	public void fcFrequencyAdjusted(){
		//set frequency the same as required
		
		float _tilingX = round1DP(Random.Range(3.0f, 7.0f));
		// Targets are one-decimal values with X in 3 to 7 and Y in 1 to 2, inside
		// TextureTilingScale's clamps.
		float _tilingY = round1DP(Random.Range(1.0f, 2.0f));
		
		isMatch = true;
		textStatus.text = ltLoad.ltl.fcGT("ui_signal_adjusted");
		textStatus.color = Color.white;
		sinUser.setTiling(_tilingX, _tilingY);
		sinRequired.setTiling(_tilingX, _tilingY);
		sinUser.setMaterialColor(colorSignalMatch);
	}
	
	private void updateHertzText(){
		textHertz.text = (Mathf.Round(sinUser.tilingX * 100.0f)/100.0f).ToString("");
	}
	
	private void updateSignalStrengthText(){
		// Shows height plus headroom below maxTilingY; e.g. original height 1 and tilingY 2 give
		// 0.5 + 0.5 = 1, and tilingY 1.5 gives 0.67 + 1 = 1.67.
		textSignalStrength.text = (Mathf.Round((sinUser.transform.localScale.y + (TextureTilingScale.maxTilingY - sinUser.tilingY)) * 100.0f)/100.0f).ToString("");//inverse up and down
	}
	
	private void checkSignal(){
		if(!isMatch){
			// Rounding to two decimals and a 0.02 tolerance absorb float drift from repeated 0.1
			// steps; a 0.1 difference never matches.
			if(compareValues(round2DP(sinUser.tilingX), round2DP(sinRequired.tilingX)) && compareValues(round2DP(sinUser.tilingY), round2DP(sinRequired.tilingY))){
				if(compareValues(round2DP(sinUser.transform.localScale.y), round2DP(sinRequired.transform.localScale.y))){
					//match
					isMatch = true;
					textStatus.text = ltLoad.ltl.fcGT("ui_signal_adjusted");
					textStatus.color = Color.white;
					sinUser.setMaterialColor(colorSignalMatch);
					if(onAdjusted != null){
						onAdjusted.SendMessage("fcExucuteFunctions");
					}
					return;
				}
			}
		}else{
			// While matched, any adjustment unmatches straight away without comparing values.
			isMatch = false;
			sinUser.setMaterialColor(oriColor);
			textStatus.text = ltLoad.ltl.fcGT("ui_wrong_signal");
			textStatus.color = Color.red;
			if(onWrongSignal != null){
				onWrongSignal.SendMessage("fcExucuteFunctions");
			}
		}
	}
	
	private float round1DP(float number){
		return (Mathf.Round(number * 10.0f)/10.0f);
	}
	
	private float round2DP(float number){
		return (Mathf.Round(number * 100.0f)/100.0f);
	}
	
	private bool compareValues(float value1, float value2){
		float customStep = 0.02f;
		float comparer = value2 - value1;
		if(Mathf.Abs(comparer) < customStep){
			return true;
		}
		return false;
	}
}
