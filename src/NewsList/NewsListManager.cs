/*
 * Builds the news list from the master news data and the saved read-id list. Start requests
 * information from the JsonResponse component, and the callback builds the ALL tab and may open a
 * pending banner popup. Tab buttons call NewsListCreate, which also sets tab sprites and unread
 * badges. The read-only toggle calls ReadCheckChange, which rebuilds the tab stored in
 * NowNewsType. Both clear the old rows and pass a filtered list to MakeNewsList, which sorts it
 * and creates one row per entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace NewsList
{
	public class NewsListManager : MonoBehaviour
	{
		public RectTransform NewsItem;
		public RectTransform content;
		public Button[] BtnTab;
		public Image[] TabBadge;
		public Sprite[] BtnSprite;
		public Toggle ReadCheckToggle;
		/// <summary>
		/// The last tab built by NewsListCreate, so ReadCheckChange rebuilds that same tab.
		/// </summary>
		public static GeneralDefine.NEWS_TYPE_ID NowNewsType;
		public GameObject BannerNewsPopup;

		// Use this for initialization
		void Start ()
		{								
			SoundManager.Instance.PlayBGM (2);
			this.GetComponent<JsonResponse> ().GetInformation (GetInformationCallBack);		
		}

		/// <summary>
		/// お知らせリストを生成する関数。
		/// </summary>
		public void NewsListCreate (GeneralDefine.NEWS_TYPE_ID TypeNo)
		{

			NewsListDelete ();

			List<MasterNewsHash> AllNewsList;
			if (TypeNo == GeneralDefine.NEWS_TYPE_ID.ALL) {
				AllNewsList = SaveDataManager.MasterData.MasterNewsList;
			} else {
				AllNewsList = SaveDataManager.MasterData.MasterNewsList.FindAll (f => f.type == (int)TypeNo);
			}
			NowNewsType = TypeNo;

			// Unread list: a copy of all master news minus entries whose id is in the read list,
			// e.g. ids 1,2,3 with read [2] leave 1 and 3; it spans every type so each tab's badge
			// can be computed.
			List<MasterNewsHash> NoReadNewsList = new List<MasterNewsHash> (SaveDataManager.MasterData.MasterNewsList);
			for (int i = 0; i < SaveDataManager.USD.NewsReadIDList.Count; i++) {
				MasterNewsHash ReadNews = NoReadNewsList.Find (f => f.id == SaveDataManager.USD.NewsReadIDList [i]);
				if (ReadNews != null) {
					NoReadNewsList.Remove (ReadNews);
				}
			}

			// Of the four tabs, the one whose index equals TypeNo gets the selected sprite; badge
			// i shows when some unread news has type i.
			for (int i = 0; i < 4; i++) {
				//選択しているタブの色を変える
				if (i == (int)TypeNo) {					
					BtnTab [i].image.sprite = BtnSprite [1];
				} else {					
					BtnTab [i].image.sprite = BtnSprite [0];
				}


				//タブのバッジの表示を切り替える
				if (NoReadNewsList.FindAll (f => f.type == i).Count > 0) {
					TabBadge [i].gameObject.SetActive (true);
				} else {
					TabBadge [i].gameObject.SetActive (false);
				}
			}

			//お知らせの全タブのバッジの表示を決める
			if (NoReadNewsList.Count > 0) {
				TabBadge [3].gameObject.SetActive (true);
			} else {
				TabBadge [3].gameObject.SetActive (false);
			}

			//チェック時は未読のお知らせのみ表示する。
			if (ReadCheckToggle.isOn) {
				MakeNewsList (NoReadNewsList.FindAll (f => TypeNo == GeneralDefine.NEWS_TYPE_ID.ALL || f.type == (int)TypeNo));
			} else {
				MakeNewsList (AllNewsList);
			}

		}

		/// <summary>
		/// NEWSリスト内のアイテムを消す
		/// </summary>
		public void NewsListDelete ()
		{
			// Destroy takes effect at the end of the frame, so the old rows stay under content
			// until then.
			foreach (Transform child in content.transform) {
				GameObject.Destroy (child.gameObject);
			}
		}

		public void ReadCheckChange ()
		{

			NewsListDelete ();

			// Rebuilds the current tab when the toggle flips; as in NewsListCreate, the unread
			// list here is filtered by the current type.
			List<MasterNewsHash> NoReadNewsList = new List<MasterNewsHash> (SaveDataManager.MasterData.MasterNewsList);
			// Turning the toggle on plays sound 0 and shows unread news, and turning it off plays
			// sound 1 and shows every item of the tab.
			if (ReadCheckToggle.isOn) {
				SoundManager.Instance.PlaySE (0);
			

				for (int i = 0; i < SaveDataManager.USD.NewsReadIDList.Count; i++) {
					MasterNewsHash ReadNews = NoReadNewsList.Find (f => f.id == SaveDataManager.USD.NewsReadIDList [i]);
					if (ReadNews != null) {
						NoReadNewsList.Remove (ReadNews);
					}
				}
				if (NowNewsType != GeneralDefine.NEWS_TYPE_ID.ALL) {
					NoReadNewsList = NoReadNewsList.FindAll (f => f.type == (int)NowNewsType);
				}

			} else {
				SoundManager.Instance.PlaySE (1);
				if (NowNewsType != GeneralDefine.NEWS_TYPE_ID.ALL) {
					NoReadNewsList = SaveDataManager.MasterData.MasterNewsList.FindAll (f => f.type == (int)NowNewsType);
				} else {
					NoReadNewsList = SaveDataManager.MasterData.MasterNewsList;
				}
			}

			MakeNewsList (NoReadNewsList);
		}

		/// <summary>
		/// NewsListを作る
		/// </summary>
		private void MakeNewsList (List<MasterNewsHash> DispNewsList)
		{
			DispNewsList.Sort ((a, b) => (int)(b.openedAt - a.openedAt));
			// Final order is higher priority first, then newer openedAt, e.g. priority 2 at time
			// 100 comes before priority 1 at time 500. The sort is in place, so for ALL the master
			// list itself is reordered.
			DispNewsList.Sort ((a, b) => b.priority != a.priority ? b.priority - a.priority : b.openedAt.CompareTo (a.openedAt));

			for (int i = 0; i < DispNewsList.Count; i++) {


				var NewItem = Instantiate (this.NewsItem);
				NewItem.SetParent (content, false);
				// Each row is named with its news id, which NewsItem parses back.
				NewItem.name = DispNewsList [i].id.ToString ();




				var Title = NewItem.Find ("NewsTitle");
				Title.GetComponent<Text> ().text = DispNewsList [i].title;

				var Day = NewItem.Find ("ReceptionDay");			
				System.DateTime CreateAt = CommonScript.FromUnixTime (DispNewsList [i].openedAt);
				// Shown as month and day, e.g. 3月5日.
				Day.GetComponent<Text> ().text = CreateAt.Month + "月" + CreateAt.Day + "日";
			}
		}

		public void TapBtnAll ()
		{
			SoundManager.Instance.PlaySE (0);
			NewsListCreate (GeneralDefine.NEWS_TYPE_ID.ALL);
		}

		public void TapBtnUpdate ()
		{
			SoundManager.Instance.PlaySE (0);
			NewsListCreate (GeneralDefine.NEWS_TYPE_ID.UPDATE);
		}

		public void TapBtnEvent ()
		{
			SoundManager.Instance.PlaySE (0);
			NewsListCreate (GeneralDefine.NEWS_TYPE_ID.EVENT);
		}

		public void TapBtnBug ()
		{
			SoundManager.Instance.PlaySE (0);
			NewsListCreate (GeneralDefine.NEWS_TYPE_ID.BUG);
		}

		public void GetInformationCallBack ()
		{
			NewsListCreate (GeneralDefine.NEWS_TYPE_ID.ALL);
			if (SaveDataManager.BannerValue != -1) {
				
				GameObject Popup = Instantiate (BannerNewsPopup);
				Popup.name = SaveDataManager.BannerValue.ToString ();
				Popup.transform.SetParent (GameObject.FindGameObjectsWithTag ("Canvas") [0].transform, false);
				SoundManager.Instance.PlaySE (0);

				// Reset to -1 so the banner popup opens only once.
				SaveDataManager.BannerValue = -1;
		
			}
		}
	}
}
