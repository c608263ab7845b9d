using UnityEngine;

namespace EndlessManager
{
	public class OneMoreChanceGUI : MonoBehaviour
	{
		/// <summary>
		/// The panel goes away, so play goes on.
		/// </summary>
		public void OnOneMoreChanceButtonClick()
		{
			gameObject.SetActive(false);
		}
	}
}
