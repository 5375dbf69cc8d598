/*
 * Entry point of the result scene. Start snapshots the pre-mission user mission, parts and
 * acquired-parts list into static fields, then reports the mission end to the server with the
 * merged best score and time. Callback runs after the response and either handles a failure or
 * opens the reward panel. RewardPanel and StarReward read the static fields, so they rely on Start
 * having run first, and OnDestroy clears them when the object goes away.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;

namespace Result {
	public class ResultManager : MonoBehaviour {
        public static MasterMissionHash MasterMission;
        public static UserMissionHash BeforeUserMission;
        public static List<UserPartsHash> BeforeUserParts;
		public static List<int> BeforeAcquiredParts;

		public GameObject RewardPanel;
		public GameObject ExpPanel;
		public GameObject FailtPoupuObj;

		public GoogleAnalyticsV4 googleAnalytics;



        // Use this for initialization
        void Start () {
            MasterMission = MasterAccessor.GetSelectedMissionMaster();
            int score = Battle.GameData.Score;
            int time = (int)Battle.GameData.ElapsedTime;
            var userMission = UserAccessor.GetUserMissionByMissionId(MasterMission.id);
            if (userMission != null) {
                // Cloned so the pre-mission high score, clear count and stars stay available for
                // RewardPanel's comparisons.
                BeforeUserMission = userMission.Clone();
                // The score sent is the better of old and new, e.g. old 5000 and new 4200 sends
                // 5000.
                score = Mathf.Max(userMission.highScore, score);
                // bestTime only counts once the mission has been cleared; with clearNum 0 the new
                // time is sent as is.
                if (userMission.clearNum != 0) {
                    time = Mathf.Min((int)userMission.bestTime, time);
                }
            }
            // New lists, so later adds or removes on the save data lists do not change these
            // snapshots.
            BeforeUserParts = new List<UserPartsHash>(SaveDataManager.UserPartsList);
			BeforeAcquiredParts = new List<int> (SaveDataManager.USD.AcquiredPartsList);
			var selectingFormation = UserAccessor.GetMainUserFormation ();
			List<long> usingPartsIdList = new List<long> ();

			foreach (UserPartsHash parts in selectingFormation.partsList) {
				usingPartsIdList.Add (parts.id);
			}

			var jsonRes = this.GetComponent<JsonResponse>();
			// Sends the repair count times 30 (the amount Callback logs as rare metal spent), 1 or
			// 0 for success, the ids of the main formation's parts, time, score and cleared star
			// ids.
			jsonRes.EndMission(MasterMission.id, Battle.GameData.RepaireCount * 30, Battle.GameData.GameResult == Battle.GameResult.SUCCESS ?1 : 0 , usingPartsIdList.ToArray(), time, score,Battle.GameData.ClearStarIds.ToArray(), Callback);
        }

        private void Callback () {
			Debug.Log ("ClearRewardId: " + SaveDataManager.ClearRewardId);
			Debug.Log ("CompleteRewardId: " + SaveDataManager.CompleteRewardId);
			Debug.Log ("StarRewardIds: " + SaveDataManager.StarRewardIds);

			googleAnalytics.LogEvent ("ミッション", "復活", "ミッション" + SaveDataManager.SelectedMissionId, Battle.GameData.RepaireCount);
			googleAnalytics.LogEvent ("レアメタル", "消費", "ミッション" + SaveDataManager.SelectedMissionId, Battle.GameData.RepaireCount * 30);

			if (Battle.GameData.GameResult == Battle.GameResult.FAILURE) {
				googleAnalytics.LogEvent ("ミッション", "失敗", "ミッション" + SaveDataManager.SelectedMissionId, 1);
				// Random.Range with float arguments includes both ends, so about 30% of failures
				// show the popup and the rest return straight to the area map.
				float ran = Random.Range (0f, 1f);

				if (ran <= 0.3f) {
					FailtPoupuObj.SetActive (true);
				} else {
					SceneloadManager.Instance.SceneChange ("AreaMap");
				}

				return;
			}

			SoundManager.Instance.PlayBGM(5);
			DailyMission.DailyMissionManager.Instance.AddBattleClearCount ();
			this.RewardPanel.SetActive (true);
			this.ExpPanel.SetActive (false);
			googleAnalytics.LogEvent ("ミッション", "クリア", "ミッション" + SaveDataManager.SelectedMissionId, 1);
        }

		void OnDestroy(){
			MasterMission = null;
			BeforeUserMission = null;
			BeforeUserParts = null;
			BeforeAcquiredParts.Clear ();
		}
    }
}
