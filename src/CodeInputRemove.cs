/*
 * One slot of the code entry. addBtn places a keypad button into the slot, hiding that button and
 * showing its sprite and rotation here; a click or an error returns the button to the keypad. Once
 * uiIsCorrect marks the slot done, it can no longer be emptied. A wrong result flashes the
 * background red and a correct one green, each fading back to the starting color.
 */
using UnityEngine;
using System.Collections;

public class CodeInputRemove : MonoBehaviour
{
	public bool isDone = false;
	public UnityEngine.UI.Image imageBackground;
	public bool isEmpty = true;
	public int idRequired = 0;
	private CodeInputAdd btnUsed;

	public Sprite oriSprite;
	public UnityEngine.UI.Image btnImage;

	public bool isLocked = false;
	private Color oriColor;

	void Start()
	{
		btnImage.enabled = false;
		oriSprite = btnImage.sprite;
		oriColor = imageBackground.color;
	}

	public void OnClickBtn()
	{
		if (isLocked)
		{
			return;
		}

		removeBtn();
	}



	public void addBtn(CodeInputAdd tBtn)
	{
		isEmpty = false;
		// The button is kept so clearing can reactivate it; checkCode and uiIsCorrect read it, so
		// both need a filled slot.
		btnUsed = tBtn;
		btnUsed.setBtnActive(false);
		btnImage.sprite = tBtn.oriSprite;
		btnImage.transform.rotation = tBtn.transform.rotation;
		btnImage.enabled = true;
	}

	public void removeBtn()
	{

		if (isDone)
		{
			return;
		}

		if (isEmpty)
		{
			return;
		}

		setBtnClear();
	}


	/// <summary>
	/// A wrong code empties the slot and flashes it red.
	/// </summary>
	public void removeBtnError()
	{
		if (isDone)
		{
			return;
		}
		setBtnClear();
		StartCoroutine(uiError());
	}

	/// <summary>
	/// A done slot keeps its button; otherwise the button reappears on the keypad and this slot's
	/// image is hidden.
	/// </summary>
	private void setBtnClear()
	{
		if (isDone)
		{
			return;
		}

		isEmpty = true;
		if (btnUsed)
		{
			btnUsed.setBtnActive(true);
			btnUsed = null;
		}
		btnImage.sprite = oriSprite;
		btnImage.enabled = false;
	}



	private IEnumerator uiError()
	{
		float startTime = Time.time;
		float timeDiff = 0;
		while (timeDiff < 1)
		{
			// Steps about once per frame; the factor 3 makes the fade last about a third of a
			// second, ending when the factor reaches 1.
			yield return new WaitForSeconds(Time.deltaTime);
			timeDiff = (Time.time - startTime) * 3;
			Color newColor = Color.Lerp(new Color(1, 0, 0, 1), oriColor, timeDiff);
			imageBackground.color = newColor;
		}
	}



	public void uiIsCorrect()
	{

		if (isDone)
		{
			return;
		}


		isDone = true;
		btnImage.sprite = btnUsed.imgCorrect;
		StartCoroutine(uiCorrect());
	}

	private IEnumerator uiCorrect()
	{
		float startTime = Time.time;
		float timeDiff = 0;
		while (timeDiff < 1)
		{
			yield return new WaitForSeconds(Time.deltaTime);
			timeDiff = (Time.time - startTime) * 3;
			Color newColor = Color.Lerp(new Color(0, 1, 0, 1), oriColor, timeDiff);
			imageBackground.color = newColor;
		}
	}



	public bool checkCode()
	{
		// Matches when the placed button's btnID equals the id this slot requires.
		if (idRequired == btnUsed.btnID)
		{
			return true;
		}
		else
		{
			return false;
		}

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
