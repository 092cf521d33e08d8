/*
 * Apply button of the code panel: at start it sets its localized label, and unless locked, a click
 * asks the PanelCodeInput to check the entered code.
 */
using UnityEngine;

public class CodeInputApply : MonoBehaviour
{
	public PanelCodeInput codeManager;
	public bool isLocked = false;
	public UnityEngine.UI.Text textApply;

	void Start()
	{
		textApply.text = ltLoad.ltl.fcGT("ui_apply");
	}


	public void setPanelCodeInput(PanelCodeInput panelInput)
	{
		codeManager = panelInput;
	}


	public void OnClickBtn()
	{
		if (isLocked)
		{
			return;
		}

		checkCode();
	}

	private void checkCode()
	{
		codeManager.checkCode();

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
