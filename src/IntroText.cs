/*
 * Types a sequence of intro parts into one label, character by character, with optional counting
 * numbers and trailing dots, playing a random beep on each step. startMainIntro shows the canvas
 * and starts the single printing coroutine. Each part goes through typing, then counting, then
 * dots, then waits its pauseTime and appends its finished line to lastText. After the last part,
 * stopIntroText hands control to the IntroFadeout, which later sets isActive false.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IntroText : MonoBehaviour {
	public bool isDisplayUI = true;
	public bool isActive = true;
	private bool textIntroOn = false;
	public Text mainLabel;
	public int maxLineCount = 21;
	
	[HideInInspector]public int currTextID = 0;
	public IntroTextPart[] textPart = new IntroTextPart[0];
	private string lastText = string.Empty;
	private string currText = string.Empty;
	private string dotText = string.Empty;
	private bool stopIntro = false;
	public AudioSource[] digitalBeep = new AudioSource[0];
	public GameObject canvasIntro;
	public IntroFadeout fadeout;
	private float currNumber = 0;

	void Start () {

	}
	
	void Update () {

	}

	public void startMainIntro () {
		if(!isActive) {
			Destroy(this.gameObject);
			return;
		}
		canvasIntro.SetActive(true);
		if(isDisplayUI) {
			// Integer division: a height of 1080 with 21 lines gives 51; the font is only ever
			// shrunk to this, never enlarged.
			int fontSizeX = ScreenScript.screenHeight/maxLineCount;
			if(fontSizeX < mainLabel.fontSize)
				mainLabel.fontSize = fontSizeX;
		}
		// Keeps repeated calls from starting a second printing coroutine.
		if(!textIntroOn) {
			textIntroOn = true;
			StartCoroutine(startPrintText());
		}
	}

	public IEnumerator startPrintText () {
		while(true) {
			if(textPart[currTextID].startTime == -1)
				textPart[currTextID].startTime = Time.time;
			
			if(!textPart[currTextID].textCompete) {
				yield return new WaitForSeconds(textPart[currTextID].charTime);
				// currText is always a prefix of the part's text, so its length indexes the next
				// character.
				currText += textPart[currTextID].text[currText.Length];
				playRandomAudio(digitalBeep);
				if(textPart[currTextID].text == currText) {
					textPart[currTextID].textCompete = true;	
					// Counting starts from the part's fromNumber once typing is done.
					currNumber = textPart[currTextID].fromNumber;
				}
			} else if(textPart[currTextID].withNumber && currNumber != textPart[currTextID].toNumber) {
				// The count still at fromNumber marks "not started", so the start delay applies once
				// per part.
				if(currNumber == textPart[currTextID].fromNumber) {
					yield return new WaitForSeconds(textPart[currTextID].startNumberDelay);
				}
				yield return new WaitForSeconds(textPart[currTextID].increaseNumberSpeed);
				// Steps by one toward toNumber; 0 to 15 at 0.05 s takes 15 steps, about 0.75 s
				// after startNumberDelay.
				if(textPart[currTextID].toNumber-textPart[currTextID].fromNumber > 0) 
					currNumber++;
				else
					currNumber--;
				playRandomAudio(digitalBeep);
			} else if(textPart[currTextID].dotCount > 0) {
				yield return new WaitForSeconds(textPart[currTextID].dotTime);
				// The count is decremented on the part itself, so its dots play only once.
				textPart[currTextID].dotCount--;
				dotText += "  .";
				playRandomAudio(digitalBeep);
			}
				
			string printText = currText;

			if(textPart[currTextID].parentedText)
				printText = "\t "+textPart[currTextID].parentedChar+" "+printText;
			if(textPart[currTextID].withNumber && textPart[currTextID].textCompete)
				printText += " "+currNumber+" "+textPart[currTextID].numberWithString;
			printText += dotText;
			mainLabel.text = lastText+printText;


			// A numbered part moves on only once its count has reached toNumber.
			if(textPart[currTextID].textCompete && textPart[currTextID].dotCount == 0 && (!textPart[currTextID].withNumber || currNumber == textPart[currTextID].toNumber)) { 
				yield return new WaitForSeconds(textPart[currTextID].pauseTime);
				if(currTextID < textPart.Length-1) {
					// Finished lines accumulate here and stay above the part being typed.
					lastText += printText+"\n";
					if(textPart[currTextID].breakLineOneMoreTime)
						lastText += "\n";
					currText = string.Empty;
					dotText = string.Empty;
					printText = string.Empty;
					currNumber = 0;
					// Skips array slots whose reference evaluates false, such as destroyed or
					// unassigned parts; when only such slots follow, the intro ends.
					do {
						currTextID++;
					} while(currTextID < textPart.Length-1 && !textPart[currTextID]);
					if(!textPart[currTextID])
						stopIntroText();
				} else {
					stopIntroText();
				}
			}

			// Once the last part has handed over to the fade, printing ends.
			if(stopIntro)
				yield break;
		}
	}

	public void playRandomAudio (AudioSource[] aArray) {
		// Random.Range with int arguments excludes the upper bound, so the index stays within
		// 0..Length-1.
		aArray[Mathf.RoundToInt(Random.Range(0, aArray.Length))].Play();
	}
	
	public void stopIntroText () {
		stopIntro = true;
		fadeout.intro = this;
		fadeout.startFadeout();
	}
}
