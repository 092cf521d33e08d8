using UnityEngine;

/// <summary>
/// The game's input layer: the player scripts ask it for Jump, Crouch, Use, Throw,
/// SelectHorizontal, SelectVertical and the Horizontal and Vertical axes, by their Input names.
/// </summary>
public static class PlayerInputs {

	public static bool getButtonDown (string buttonName) {
		return Input.GetButtonDown (buttonName);
	}

	public static float getAxis (string axisName) {
		return Input.GetAxis (axisName);
	}
}
