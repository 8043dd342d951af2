using UnityEngine;

/// <summary>
/// Persistent key/value store over PlayerPrefs. Bools are kept as ints 1/0 under the same key,
/// because pet_Item reads some of these keys with PlayerPrefs.GetInt(...) == 1.
/// </summary>
public static class DataUtil
{
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		DoRecord.Add();
	}

	/// <summary>
	/// Returns "" when the key was never written.
	/// </summary>
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		DoRecord.Add();
	}
}
