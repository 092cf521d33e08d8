using UnityEngine;

/// <summary>
/// Platform numbers and system facts for the menus. fcGetPlatform: 0 windows, 1 mac, 2 android,
/// 3 ios, 4 windows store, 5 linux, 6 web; consoles are 8 and up and read their texts from
/// Resources instead of StreamingAssets. fcGetPlatformType: 1 standalone, 2 store or web,
/// 3 mobile, 4 console.
/// </summary>
public static class runtimePlatform {

	public static int systemMemorySize;
	public static int graphicsMemorySize;
	public static int processorCount;
	public static string processorType;
	public static string graphicsDeviceName;
	public static string deviceModel;

	public static int fcGetPlatform () {
		switch (Application.platform) {
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
			return 0;
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.OSXEditor:
			return 1;
		case RuntimePlatform.Android:
			return 2;
		case RuntimePlatform.IPhonePlayer:
			return 3;
		case RuntimePlatform.WSAPlayerX86:
		case RuntimePlatform.WSAPlayerX64:
		case RuntimePlatform.WSAPlayerARM:
			return 4;
		case RuntimePlatform.LinuxPlayer:
		case RuntimePlatform.LinuxEditor:
			return 5;
		case RuntimePlatform.WebGLPlayer:
			return 6;
		default:
			return 8;
		}
	}

	public static int fcGetPlatformType () {
		int platform = fcGetPlatform ();
		if (platform == 0 || platform == 1 || platform == 5) {
			return 1;
		} else if (platform == 4 || platform == 6) {
			return 2;
		} else if (platform == 2 || platform == 3) {
			return 3;
		}
		return 4;
	}

	/// <summary>
	/// Screen diagonal in inches from its size in pixels and its dpi; with no dpi known the
	/// diagonal counts as endless, so no small-screen rule applies.
	/// </summary>
	public static float fcGetLenghtOfDiagonalInInch () {
		if (Screen.dpi <= 0) {
			return float.PositiveInfinity;
		}
		return Mathf.Sqrt (Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
	}

	public static void fcGetSystemInfo () {
		systemMemorySize = SystemInfo.systemMemorySize;
		graphicsMemorySize = SystemInfo.graphicsMemorySize;
		processorCount = SystemInfo.processorCount;
		processorType = SystemInfo.processorType;
		graphicsDeviceName = SystemInfo.graphicsDeviceName;
		deviceModel = SystemInfo.deviceModel;
	}
}
