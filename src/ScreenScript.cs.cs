/*
 * At startup stores the screen size in static fields in landscape order, the larger side as width,
 * and uses 306 dpi when Screen.dpi reports 0.
 */
using UnityEngine;

public class ScreenScript : MonoBehaviour {

	public static int screenWidth;
	public static int screenHeight;

	public static float dpi;
	static float defaultDpi;


	void Awake()
	{		
		defaultDpi = 306;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		if (screenWidth < screenHeight)
		{
			screenWidth = Screen.height;
			screenHeight = Screen.width;
		}

		dpi = Screen.dpi;

		if (dpi == 0)
		{
			dpi = defaultDpi;
		}
	}
}
