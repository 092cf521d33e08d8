/*
 * Counts frames over spans of about one second of level time and draws the latest count, scaled by
 * Time.timeScale, in the top-left corner; showFPS is static, so setShowFPS affects every instance.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour 
{
	float timeA;
	public int fps;
	public int lastFPS;
	
	public GUIStyle textStyle;

	static bool showFPS;
	
	// Use this for initialization
	void Start() 
	{
		timeA = Time.timeSinceLevelLoad;
		
		setShowFPS(true);
	}
	// Update is called once per frame
	void Update() {
	if(Time.timeSinceLevelLoad - timeA <= 1) 
	{
		fps++;
	} else
	{
		lastFPS = fps+1;
		timeA = Time.timeSinceLevelLoad;
		fps = 0;
	}
	}

	void OnGUI() 
	{
		if (showFPS)
		{
			GUI.Label(new Rect(5,5,30,30), string.Empty + lastFPS * Time.timeScale, textStyle);
		}
	}

	public void setShowFPS (bool _s)
	{
		showFPS = _s;
	}
}
