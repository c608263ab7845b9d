/*
 * Exposes the most recently awoken instance and its specialPoints through instance.
 */
using UnityEngine;

namespace EndlessManager
{
	public class ScoreHandler : MonoBehaviour
	{
		public static ScoreHandler instance;

		public int specialPoints;

		void Awake()
		{
			instance = this;
		}
	}
}
