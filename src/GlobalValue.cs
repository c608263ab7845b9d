/*
 * Shared values: Coin reads and writes PlayerPrefs on each access; the other fields live only in
 * memory.
 */
using UnityEngine;


public static class GlobalValue
{
	public static int Coin
	{
		get { return PlayerPrefs.GetInt("Coin"); }
		set { PlayerPrefs.SetInt("Coin", value); }
	}

	public static int CommentAppear;
	public static int VideoAppear;
	public static int HutuiAppear;
	public static int GetNoTest_BL;
	public static int GetShowAdsLevel;

	public static int[] TheRecordNumber;
}
