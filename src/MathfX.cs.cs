/*
 * Converts between bool and int: true is 1, and only exactly 1 converts back to true.
 */
using UnityEngine;

public class MathfX : MonoBehaviour
{
	public static int boolToInt(bool value)
	{
		if (value)
		{
			return 1;
		}
		return 0;
	}
	
	public static bool intToBool(int value)
	{
		if (value == 1)
		{
			return true;
		}
		return false;
	}
}
