/*
 * Draws a Restart button that reloads the current level when clicked.
 */
using UnityEngine;


public class restart : MonoBehaviour
{
	
	void OnGUI()
	{
		
		if ( GUI.Button( new Rect ( 400, 0, 100, 30 ), "Restart" ) ) {
			
			Application.LoadLevel ( Application.loadedLevel );
		}
		
		
		
	}
	
}
