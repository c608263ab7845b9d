using System;
using System.Linq;
using UnityEngine;


public static class PlayerPrefsExtend
{
	/// <summary>
	/// The array stored under key, or defaultSize copies of defaultValue when none is.
	/// </summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
		}
		return PlayerPrefs.GetString(key).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
	}
}
