using UnityEngine;

/// <summary>
/// Stores bools in PlayerPrefs as ints: 1 is true, anything else (or a missing key) is false.
/// </summary>
public class PlayerPrefsLib
{
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		if (value) PlayerPrefs.SetInt(key, 1);
		else PlayerPrefs.SetInt(key, 0);
	}
}
