/*
 * Activates TouchField when AnimeEnd is called.
 */
using UnityEngine;

namespace mv
{
	public class TranceAnimeEnd : MonoBehaviour
	{
		public GameObject TouchField;

		public void AnimeEnd ()
		{
			TouchField.SetActive (true);
		}
	}
}
