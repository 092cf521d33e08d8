// Working replacement for the PlayerPrefs extension helper the scripts call (outside code, not in
// the first commit): int arrays and Vector3 values kept on top of PlayerPrefs, written from the
// callers in mainMenu, mainSaveAndLoad, objectToPick and the savers.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    /// <summary>Stored as one string, the numbers separated by '|'.</summary>
    public static bool SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join("|", values));
        return true;
    }

    /// <summary>With no value under the key: an array of defaultSize, each element defaultValue.</summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        string text = PlayerPrefs.GetString(key);
        return text.Length == 0 ? new int[0] : text.Split('|').Select(int.Parse).ToArray();
    }

    public static bool SetVector3(string key, Vector3 value)
    {
        PlayerPrefs.SetString(key, string.Join("|", new[] { value.x, value.y, value.z }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))));
        return true;
    }

    public static Vector3 GetVector3(string key, Vector3 defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        float[] f = PlayerPrefs.GetString(key).Split('|').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        return f.Length == 3 ? new Vector3(f[0], f[1], f[2]) : defaultValue;
    }
}
