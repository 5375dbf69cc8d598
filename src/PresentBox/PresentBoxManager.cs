/*
 * Fills a scrolling list with rows for either the pending presents or the already received ones,
 * and claims all pending presents at once. Start plays the BGM and asks JsonResponse for the
 * present list, and its callback builds the pending view. Both views clear content and instantiate
 * a PresentItem row per entry, naming the row after the present id so the row's own PresentItem
 * script can find the present again. The bulk claim checks free parts slots, snapshots the pending
 * list into GetPresentList and sends every id. On callback it appends the snapshot to the received
 * list and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using System;
using System.Linq;
using Common;

namespace PresentBox
{
	public class PresentBoxManager : MonoBehaviour
	{
		public RectTransform PresentItem;
		public RectTransform content;
		public GameObject PresentAllGetPrefab;	//受け取り完了ポップアップ

		public Button[] BtnTab;
		public Sprite[] BtnSprite;
		/// <summary>
		/// Guards TapBtnPresentAllGet against repeated taps; it is set before the checks and
		/// cleared on every early return and in PresentCallBack.
		/// </summary>
		bool isPushReloadButton = false;

		/// <summary>
		/// Snapshot of the pending presents taken before the claim request and read by
		/// PresentCallBack after the response arrives.
		/// </summary>
		private List<UserPresentHash> GetPresentList;

		public GameObject PartsOverPopup;

		public GoogleAnalyticsV4 googleAnalytics;

		// Use this for initialization
		void Start()
		{
				SoundManager.Instance.PlayBGM(2);

			GetComponent<JsonResponse> ().GetPresentList (GetPresentListCallBack);
		}

		public void GetPresentListCallBack ()
		{
			PresentBoxCreate ();
		}


		/// <summary>
		/// プレゼントボックス生成
		/// </summary>
		public void PresentBoxCreate()
		{
			// Old rows are removed first. UserPresentList is then sorted in place by createdAt,
			// newest first, and that order stays on the shared list for any later reader.
			PresentBoxtDelete ();

			//取得順で並び替える
			SaveDataManager.UserPresentList.Sort ((a, b) => (int)(b.createdAt - a.createdAt));

			for (int i=0;i<SaveDataManager.UserPresentList.Count;i++)
			{
				RectTransform item = Instantiate (PresentItem);
				item.SetParent (content, false);
				// PresentItem.TapGetPresent parses this name back with int.Parse to find the
				// present, so the name must stay the bare id.
				item.name = SaveDataManager.UserPresentList[i].id.ToString();
				item.Find ("PresentTitle").GetComponent<Text> ().text = SaveDataManager.UserPresentList[i].message;

				// A gift type outside these four branches leaves PresentItemName showing the
				// prefab's own text.
				if(SaveDataManager.UserPresentList[i].type == (int)GeneralDefine.GIFT_TYPE_ID.NORMA_METAL)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text = "メタル　" + SaveDataManager.UserPresentList[i].num + "個";
				}else if(SaveDataManager.UserPresentList[i].type == (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_CHARGE || SaveDataManager.UserPresentList[i].type == (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_FREE)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text = "レアメタル　" + SaveDataManager.UserPresentList[i].num + "個";
				}else if(SaveDataManager.UserPresentList[i].type == (int)GeneralDefine.GIFT_TYPE_ID.ITEM)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text = SaveDataManager.MasterData.MasterItemList.Find (f => f.id == SaveDataManager.UserPresentList[i].objectId).name +  "　" + SaveDataManager.UserPresentList[i].num + "個";
				}else if(SaveDataManager.UserPresentList[i].type == (int)GeneralDefine.GIFT_TYPE_ID.PARTS)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text =  SaveDataManager.MasterData.MasterPartsList.Find (f => f.id == SaveDataManager.UserPresentList[i].objectId).name + "　" + SaveDataManager.UserPresentList[i].num + "個" ;
				}

				DateTime createdDateTime = CommonScript.FromUnixTime (SaveDataManager.UserPresentList[i].createdAt);	
				item.Find ("ReceptionDay").GetComponent<Text> ().text = createdDateTime.Month + "月" + createdDateTime.Day + "日";
				item.Find ("ReceptionTime").GetComponent<Text> ().text = createdDateTime.Hour.ToString("00") + ":" + createdDateTime.Minute.ToString("00");

				// An isUnlimited of 1 hides the limit. Otherwise the days count down from 30 by
				// whole elapsed days, e.g. a present created 3 days 5 hours ago shows 27日.
				if (SaveDataManager.UserPresentList[i].isUnlimited == 1)
				{
					item.Find ("PresentLimit").gameObject.SetActive (false);
				} else
				{
					System.TimeSpan elapsedTime = DateTime.Now - createdDateTime;
					item.Find ("PresentLimit/LimitDay").GetComponent<Text> ().text = (30 - elapsedTime.Days).ToString () + "日";
				}
			}

			// The active tab gets BtnSprite[1] and the other tab gets BtnSprite[0];
			// PresentLogCreate swaps them.
			BtnTab [0].image.sprite = BtnSprite [1];
			BtnTab [1].image.sprite = BtnSprite [0];
		}

		/// <summary>
		///受け取り履歴
		/// </summary>
		public void PresentLogCreate()
		{
			PresentBoxtDelete ();


			// ReceivedPresentList is appended in receipt order, so reversing it lists the newest
			// first. It is reversed back after the loop so the stored order stays as it was saved.
			SaveDataManager.USD.ReceivedPresentList.Reverse ();

			for (int i=0;i<SaveDataManager.USD.ReceivedPresentList.Count;i++)
			{
				RectTransform item = Instantiate (PresentItem);
				item.SetParent (content, false);
				item.name = SaveDataManager.USD.ReceivedPresentList [i].id.ToString ();
				item.Find ("PresentTitle").GetComponent<Text> ().text = SaveDataManager.USD.ReceivedPresentList[i].message;

				if (SaveDataManager.USD.ReceivedPresentList [i].type == (int)GeneralDefine.GIFT_TYPE_ID.NORMA_METAL)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text = "メタル　" + SaveDataManager.USD.ReceivedPresentList[i].num + "個";
				} else if (SaveDataManager.USD.ReceivedPresentList [i].type == (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_CHARGE || SaveDataManager.USD.ReceivedPresentList [i].type == (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_FREE)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text = "レアメタル　" + SaveDataManager.USD.ReceivedPresentList[i].num + "個";
				} else if (SaveDataManager.USD.ReceivedPresentList [i].type == (int)GeneralDefine.GIFT_TYPE_ID.ITEM)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text = SaveDataManager.MasterData.MasterItemList.Find (f => f.id == SaveDataManager.USD.ReceivedPresentList [i].objectId).name + "　" + SaveDataManager.USD.ReceivedPresentList[i].num + "個";
				} else if (SaveDataManager.USD.ReceivedPresentList [i].type == (int)GeneralDefine.GIFT_TYPE_ID.PARTS)
				{
					item.Find ("PresentItemName").GetComponent<Text> ().text = SaveDataManager.MasterData.MasterPartsList.Find (f => f.id == SaveDataManager.USD.ReceivedPresentList [i].objectId).name + "　" + SaveDataManager.USD.ReceivedPresentList[i].num + "個" ;
				}

				DateTime createdDateTime = CommonScript.FromUnixTime (SaveDataManager.USD.ReceivedPresentList [i].createdAt);	
				item.Find ("ReceptionDay").GetComponent<Text> ().text = createdDateTime.Month + "月" + createdDateTime.Day + "日";
				item.Find ("ReceptionTime").GetComponent<Text> ().text = createdDateTime.Hour.ToString("00") + ":" + createdDateTime.Minute.ToString("00");

				// Received rows have no deadline and no claim button, so they cannot be claimed
				// again from the log.
				item.Find ("PresentLimit").gameObject.SetActive (false);
				item.Find ("BtnGet").gameObject.SetActive (false);
			}

			SaveDataManager.USD.ReceivedPresentList.Reverse ();

			BtnTab [0].image.sprite = BtnSprite [0];
			BtnTab [1].image.sprite = BtnSprite [1];
		}


		/// <summary>
		/// プレゼントを削除
		/// </summary>
		public void PresentBoxtDelete()
		{
			// Destroy is deferred to the end of the frame, so the children can still be enumerated
			// while this loop runs.
			foreach (Transform n in content.transform)
			{
				GameObject.Destroy (n.gameObject);
			}
		}

		//---------------タブ------------------

		public void TapBtnPresent()
		{
				SoundManager.Instance.PlaySE(0);

			PresentBoxCreate ();
		}

		public void TapBtnLog()
		{
				SoundManager.Instance.PlaySE(0);

			PresentLogCreate ();
		}

		//---------------一括回収-----------------
		public void TapBtnPresentAllGet()
		{
						if (isPushReloadButton) {
				return;
			}
			isPushReloadButton = true;

			// With nothing pending, play SE 1, release the guard and stop.
			if (SaveDataManager.UserPresentList.Count <= 0) {

				SoundManager.Instance.PlaySE (1);
				isPushReloadButton = false;
				return;
			}


			// The parts check counts units, not entries: the num of every PARTS present is summed.
			int PartsCnt = 0;
			//まずはパーツを何個受け取るのかカウント
			for (int i = 0; i < SaveDataManager.UserPresentList.Count; i++) {
				if (SaveDataManager.UserPresentList [i].type == (int)GeneralDefine.GIFT_TYPE_ID.PARTS) {
					PartsCnt += SaveDataManager.UserPresentList [i].num;
				}
			}

			// Free parts slots are base plus adjust capacity minus the parts already owned, e.g.
			// 100 + 20 - 115 = 5 free. Six incoming parts then opens PartsOverPopup and nothing is
			// claimed.
			int BaseItemCnt = SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum - SaveDataManager.UserPartsList.Count;

			if (PartsCnt > BaseItemCnt) {

				Instantiate (PartsOverPopup, GameObject.Find ("Canvas").transform);
				SoundManager.Instance.PlaySE (1);
				isPushReloadButton = false;
				return;
			}


			//ここで既プレゼント一覧を保存しておく(プレゼントを受け取るために参照する内容を消去するため)
			GetPresentList = new List<UserPresentHash> ();

			// The ids are taken in the same order as the snapshot and sent together in one
			// PresentGet request.
			long[] Id = new long[SaveDataManager.UserPresentList.Count];

			for(int i=0;i<SaveDataManager.UserPresentList.Count;i++)
			{
				GetPresentList.Add(SaveDataManager.UserPresentList [i]);

				Id [i] = SaveDataManager.UserPresentList[i].id;
			}

			GetComponent<JsonResponse> ().PresentGet (Id, PresentCallBack);
						SoundManager.Instance.PlaySE (0);

		}

		/// <summary>
		/// Runs after the server accepts the bulk claim. The popup counts entries, not units: three
		/// presents of 5 metal each show 3個のアイテム. Only NORMA_METAL entries are logged to analytics
		/// here; then the received list is saved and the guard is released.
		/// </summary>
		public void PresentCallBack ()
		{
						SoundManager.Instance.PlaySE (6);
			GameObject presentAllGetPopup = Instantiate (PresentAllGetPrefab);
			// Attaches to the first object tagged Canvas and keeps the prefab's local layout.
			presentAllGetPopup.transform.SetParent (GameObject.FindGameObjectsWithTag ("Canvas") [0].transform, false);
			presentAllGetPopup.transform.Find ("NewsWindow/Contents/ItemNameText").GetComponent<Text> ().text = GetPresentList.Count.ToString () + "個のアイテム";

			for(int i=0;i<GetPresentList.Count;i++)
			{
				SaveDataManager.USD.ReceivedPresentList.Add (GetPresentList [i]);


				if (GetPresentList [i].type == (int)GeneralDefine.GIFT_TYPE_ID.NORMA_METAL) {

					googleAnalytics.LogEvent ("メタル", "獲得", "プレゼント", GetPresentList [i].num);
				}
			}

			SaveDataManager.WriteUserSaveData ();
			isPushReloadButton = false;
		}

		/// <summary>
		/// メタルの獲得
		/// </summary>
		public void SetEventAnalyticsGetMetal(int num)
		{
			// Called by PresentItem when a single metal present is claimed.
			googleAnalytics.LogEvent ("メタル", "獲得", "プレゼント", num);
		}


		public void SetEventAnalyticsGetParts(int id)
		{
			// Called by PresentItem for a claimed parts present and logs one event per present,
			// whatever its num.
			googleAnalytics.LogEvent ("パーツ", "獲得", "パーツID：" + id, 1);
		}
	}
}
