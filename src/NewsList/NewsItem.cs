/*
 * A news list row: it hides its unread icon once its id, taken from the object name, is in the
 * saved read list, and tapping opens a detail popup carrying that id.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace NewsList
{
	public class NewsItem : MonoBehaviour
	{
		public Image NewIcon;

		// Use this for initialization
		void Start ()
		{
			long Id = 0;
			// Find returns 0 when nothing matches, so a nonzero result means this id has been
			// read.
			Id = SaveDataManager.USD.NewsReadIDList.Find (f => f == int.Parse(this.name));
			if (Id != 0) {
				NewIcon.gameObject.SetActive (false);
			} 
		}


		public void TapOpenNews (GameObject prefab) {
			GameObject MainScene;
			MainScene = GameObject.FindGameObjectsWithTag ("Canvas") [0];				
			GameObject Popup = Instantiate (prefab);
			Popup.name = this.name;
			Popup.transform.SetParent (MainScene.transform, false);
			SoundManager.Instance.PlaySE (0);
		}

	}
}
