/*
 * One keypad button of the code panel. Unless the button is locked or already placed in a slot, a
 * click is passed to the PanelCodeInput given through setPanelCodeInput as addFinalBtn(this).
 * While inactive its image is hidden, and setBtnActive(true) brings back the sprite captured in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodeInputAdd : MonoBehaviour
{
	private PanelCodeInput codeInputManager;	
	public bool isActive = true;

	public int btnID;
	public Image btnImage;
	public Sprite emptySprite;
	public Sprite oriSprite;

	public bool isLocked = false;

	public Sprite imgCorrect;

	void Start()
	{
		// Overwrites any value set in the inspector, so the sprite shown at start is the one
		// restored later and copied by slots.
		oriSprite = btnImage.sprite;
	}




	public void setPanelCodeInput(PanelCodeInput panelInput)
	{
		codeInputManager = panelInput;
	}


	public void setBtnActive(bool setActive)
	{
		isActive = setActive;
		if (isActive)
		{
			setOriSprite();
		}
		else
		{
			setEmptySprite();
		}
	}


	public void OnClickBtn()
	{
		if (isLocked)
		{
			return;
		}


		if (isActive)
		{

			codeInputManager.addFinalBtn(this);
		}
	}


	public void setOriSprite()
	{
		btnImage.sprite = oriSprite;
		btnImage.enabled = true;
	}


	public void setEmptySprite()
	{
		btnImage.enabled = false;
	}


	public void turnOffAdd()
	{
		this.gameObject.SetActive(false);
	}

	public void interactionOn()
	{
		isLocked = false;
	}

	public void interactionOff()
	{
		isLocked = true;
	}

}
