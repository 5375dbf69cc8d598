/*
 * Builds today's daily mission list and lets the player claim every cleared reward at once.
 * CreateDailyMissionList keeps the master rows whose target weekday matches the current time and
 * whose id is not yet saved as cleared, and instantiates one item under content for each.
 * TapBtnAll guards against repeat taps, checks that a reward is claimable and that the part gifts
 * fit the free part slots, then sends the cleared ids through JsonResponse. DailyMissionCallBack
 * saves those ids, rebuilds the list and releases the guard, which must also be released on every
 * early exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DailyMission;
using Common;

namespace DailyMission
{
	public class DailyMissionSceneManager : MonoBehaviour
	{
		public GameObject DailyMissionItemObj;
		public RectTransform  content;
		public GameObject PresentAllGetPrefab;
		public GameObject ClearedText;

		private bool isPushReloadButton = false;

		private List<Common.UserPresentHash> GetPresentList;
		private List<DailyMissionItem> dailyMissions = new List<DailyMissionItem>();

		public GameObject PartsOverPopup;

		private List<long> recieveDailyMissionIds = new List<long>();

		public GoogleAnalyticsV4 googleAnalytics;

		void Start ()
		{
			DailyMissionManager.Instance.UpdateConditions ();
			Common.SoundManager.Instance.PlayBGM (2);
			CreateDailyMissionList ();
		}

		public void CreateDailyMissionList ()
		{
			DateTime dt = Common.CommonScript.FromUnixTime (Common.SaveDataManager.GetNowTime ());

			// Old rows are removed first so a rebuild does not stack new items on the previous
			// ones.
			DeleteDailyMissions ();
			for (int i = 0; i < Common.SaveDataManager.MasterData.MasterDailyMission.Count; i++) {
				Common.MasterDailyMissionHash masterSample = Common.SaveDataManager.MasterData.MasterDailyMission [i];
				// targetDay is read as a DayOfWeek value, where Sunday is 0; for example, a row
				// with targetDay 1 is shown only on Mondays.
				if (dt.DayOfWeek != (DayOfWeek)masterSample.targetDay) {
					continue;
				}
				if (Common.SaveDataManager.USD.ClearedDailyMissionIds.Contains (masterSample.id)) {
					continue;
				}

				GameObject newGameObject = Instantiate(DailyMissionItemObj, content.transform);
				DailyMissionItem missionItem = newGameObject.GetComponent<DailyMissionItem> ();
				missionItem.Init (masterSample);
				dailyMissions.Add (missionItem);
			}

			// The cleared message shows only when no mission is left for today.
			if (dailyMissions.Count == 0) {
				ClearedText.SetActive (true);
			} else {
				ClearedText.SetActive (false);
			}
		}

		public void DeleteDailyMissions()
		{
			dailyMissions.Clear ();
			foreach (Transform child in content.transform) {
				Destroy (child.gameObject);
			}
		}

		public void TapBtnAll ()
		{
			if (this.isPushReloadButton) {
				return;
			}
			this.isPushReloadButton = true;

			// 消化済みのリストは既に消化済みなのでここでは処理しない
			// 消化されていないリストを配列化
			var undigestedMom = dailyMissions.Find ((v) => {
				return v.IsCleared;
			});

			if (null == undigestedMom) {
				Common.SoundManager.Instance.PlaySE (1);
				this.isPushReloadButton = false;
				return;
			}

			//パーツを盛りすぎないように
			int giftPartsNum = 0;
			// Part counts are summed over every item in the list.
			for (int cnt = 0; cnt < dailyMissions.Count; cnt++) {
				//パーツを貰うプレゼントだった時（なのでidはforで数える）
				if (dailyMissions[cnt].GiftMaster.type == (int)GeneralDefine.GIFT_TYPE_ID.PARTS) {
					giftPartsNum += dailyMissions[cnt].GiftMaster.num;
				}
			}
			// Free part slots; for example a limit of 100 with 98 owned leaves 2, so 3 part rewards
			// open the overflow popup.
			int freePartsCount = Common.SaveDataManager.UserGame.basePartsNum + Common.SaveDataManager.UserGame.adjustPartsNum - Common.SaveDataManager.UserPartsList.Count;
			if (freePartsCount < giftPartsNum) {
				Instantiate (PartsOverPopup, GameObject.FindGameObjectWithTag ("Canvas").transform);
				Common.SoundManager.Instance.PlaySE (1);
				this.isPushReloadButton = false;
				return;
			}

			// Emptied first so ids from an earlier claim are not sent again.
			recieveDailyMissionIds.Clear ();
			foreach (var mom in dailyMissions) {
				if (mom.IsCleared)
					recieveDailyMissionIds.Add(mom.Master.id);
			}

			// The guard stays set until DailyMissionCallBack runs, so taps made while the request
			// is pending are ignored.
			gameObject.GetComponent<JsonResponse>().GetDailyMissionReward(recieveDailyMissionIds.ToArray(), DailyMissionCallBack);

			Common.SoundManager.Instance.PlaySE (0);
		}

		public void DailyMissionCallBack()
		{
			Common.SoundManager.Instance.PlaySE (6);
			GameObject PresentAllGet = Instantiate (PresentAllGetPrefab);

			PresentAllGet.transform.SetParent(GameObject.FindGameObjectWithTag ("Canvas").transform, false);
			// The popup text shows how many mission rewards were received.
			PresentAllGet.transform.Find ("NewsWindow/Contents/ItemNameText").GetComponent<Text> ().text = recieveDailyMissionIds.Count.ToString() + "個のアイテム";

			// Received ids are saved and the list is built again, leaving them out until the next daily reset.
			Common.SaveDataManager.USD.ClearedDailyMissionIds.AddRange (recieveDailyMissionIds.ToArray()) ;
			Common.SaveDataManager.WriteUserSaveData ();
			CreateDailyMissionList ();

			// Released only after the list is rebuilt, so a new claim sees the updated items.
			this.isPushReloadButton = false;
		}

		// GoogleAnalyticsにメタル獲得を登録する
		public void SetEventAnalyticsGetMetal (int num)
		{
			googleAnalytics.LogEvent("メタル","獲得","プレゼント",num);
		}

		// GoogleAnalyticsにパーツを登録する
		public void SetEventAnalyticsGetParts (int id)
		{
			googleAnalytics.LogEvent("パーツ","獲得","パーツID："+id,1);
		}
	}
}
