using UnityEngine;

/// <summary>
/// The crosshair sits in the middle of the screen; the use ray starts from that pixel.
/// </summary>
public static class crossHair {

	public static Vector2 crosshairPos {
		get { return new Vector2 (Screen.width / 2f, Screen.height / 2f); }
	}
}
