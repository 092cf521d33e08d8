/*
 * Clear button of the code panel; unless interactionOff has locked it, a click asks codeManager to
 * clear every entry.
 */
using UnityEngine;

public class CodeInputClear : MonoBehaviour
{
	public PanelCodeInput codeManager;
	public bool isLocked = false;
	public void OnClickBtn()
	{
		if (isLocked)
		{
			return;
		}

		clearAll();
	}

	private void clearAll()
	{
		codeManager.clearAll();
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
