using UnityEngine;

/// <summary>
/// Keeps ints in PlayerPrefs beside a hash of key, value and a constant, so a value that is unset or
/// was edited outside the game reads as the default. The value itself is stored plainly.
/// </summary>
public static class SecurePrefs
{
	const string salt = "pool.prefs";

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.SetInt (key + ".hash", Hash (key, value));
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value = PlayerPrefs.GetInt (key, 0);
		if (PlayerPrefs.GetInt (key + ".hash", 0) != Hash (key, value))
			return defaultValue;
		return value;
	}

	static int Hash(string key, int value)
	{
		int hash = 17;
		foreach (char c in key + value + salt)
			hash = hash * 31 + c;
		return hash;
	}
}
