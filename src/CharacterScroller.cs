/*
 * Copies the coin count stored under ONEFALL_COINS into the bound text.
 */
using UnityEngine;
using UnityEngine.UI;


public class CharacterScroller : MonoBehaviour
{
	public Text totalCoinsText;

	public void UpdateTotalCoins()
	{
		totalCoinsText.text = PlayerPrefs.GetInt("ONEFALL_COINS").ToString();
	}
}
