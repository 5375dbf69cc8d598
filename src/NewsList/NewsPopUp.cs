/*
 * Fills a news detail popup from the master entry whose id is the object name, marks that entry
 * read, and updates the main menu news badge.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace NewsList
{
	public class NewsPopUp : MonoBehaviour
	{

		public Text NewsDay;
		public Text NewsHedLine;
		public Text NewsContent;

		// Use this for initialization
		void Start ()
		{
			MasterNewsHash TapNewsData;
			TapNewsData = SaveDataManager.MasterData.MasterNewsList.Find (f => f.id == long.Parse(this.name));

			if (TapNewsData != null) {
				
				System.DateTime CreateAt = CommonScript.FromUnixTime (TapNewsData.openedAt);
				NewsDay.text = CreateAt.Month + "月" + CreateAt.Day + "日";
				NewsHedLine.text = TapNewsData.title;
				NewsContent.text = TapNewsData.detail;

				// Only on first view: add the id, save, and rebuild the list on the ALL tab so
				// badges and unread icons refresh.
				if (SaveDataManager.USD.NewsReadIDList.Find (f => f == TapNewsData.id) == 0) {				
					SaveDataManager.USD.NewsReadIDList.Add (TapNewsData.id);				

					SaveDataManager.WriteUserSaveData ();
					GameObject.Find ("NewsListManager").GetComponent<NewsListManager> ().TapBtnAll ();
				}
			}

			GameObject Badge = GameObject.Find ("Canvas/SafeArea/Menu/BtnNews/Badge");
			// The badge hides only when the read count equals the master news count.
			if (SaveDataManager.USD.NewsReadIDList.Count == SaveDataManager.MasterData.MasterNewsList.Count) {
				Badge.SetActive (false);
			} else {
				Badge.SetActive (true);
			}
		}




	}
}
