/*
 * Result screen that compares this run with the mission's stored record and lists its rewards.
 * Start reads the updated user mission, formats the score and time, and shows new-record badges by
 * comparing against ResultManager.BeforeUserMission. It then finds the clear reward the server
 * granted and tells each StarReward whether its star was just cleared, already held or not held.
 * OnNextClick hands over to the experience panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using System;

namespace Result {
	public class RewardPanel : MonoBehaviour {
		public Text Score;
		public Text HighScore;
		public GameObject ScoreNewRecord;

		public Text Time;
		public Text BestTime;
		public GameObject TimeNewRecord;

		public GiftIcon StageClearRewardIcon;
		public Text StageClearRewardText;

		public StarReward[] StarRewards;

		public StarReward SubMissionCompleteReward;

		public GameObject ExpPanel;

		public GoogleAnalyticsV4 googleAnalytics;

		// Use this for initialization
		void Start () {
			var afterMission = UserAccessor.GetUserMissionByMissionId(ResultManager.MasterMission.id);
            // {0:#,0} adds group separators, e.g. 12345 shows as 12,345.
            Score.text = string.Format("{0:#,0}", Battle.GameData.Score);
            HighScore.text = string.Format("{0:#,0}", afterMission.highScore);
			Time.text = ConvertSecondToTime (Battle.GameData.ElapsedTime);
			BestTime.text = ConvertSecondToTime ((int)afterMission.bestTime);
			// No snapshot means the mission had no stored record before this run, so both records
			// count as new.
			if (ResultManager.BeforeUserMission == null) {
				ScoreNewRecord.SetActive (true);
				TimeNewRecord.SetActive (true);
			} else {
				if (Battle.GameData.Score > ResultManager.BeforeUserMission.highScore) {
					ScoreNewRecord.SetActive (true);
				} else {
					ScoreNewRecord.SetActive (false);
				}
				// A mission never cleared before counts any time as a new best.
				if (ResultManager.BeforeUserMission.clearNum == 0 || Battle.GameData.ElapsedTime < ResultManager.BeforeUserMission.bestTime) {
					TimeNewRecord.SetActive (true);
				} else {
					TimeNewRecord.SetActive (false);
				}
			}

			// Picks the master clear reward whose id matches the one stored in
			// SaveDataManager.ClearRewardId.
			ClearRewardHash clearReward = Array.Find (ResultManager.MasterMission.clearRewardData, f => f.rewardId == SaveDataManager.ClearRewardId);
			MasterGiftHash clearGift = MasterAccessor.GetGiftMaster (clearReward.rewardId);
			this.StageClearRewardIcon.SetGiftMaster (clearGift);
			StageClearRewardText.text = clearGift.GetGiftName () + " x " + clearGift.num.ToString ();
			if (clearGift.type == MasterGiftHash.GIFT_TYPE_METAL) {
				googleAnalytics.LogEvent ("メタル", "獲得", "リザルト", clearGift.num);
			} else if (clearGift.type == MasterGiftHash.GIFT_TYPE_PARTS) {
				googleAnalytics.LogEvent ("パーツ", "獲得", "パーツID：" + clearGift.objectId, clearGift.num);
			}

			for (int i = 0; i < StarRewards.Length; i++) {
				// Star i is CLEAR if its index is in the new cleared list but not the old one,
				// ACQUIRED if it was already there, otherwise NONE; e.g. before {0} and after
				// {0,1} gives star 0 ACQUIRED, star 1 CLEAR and star 2 NONE.
				if ((ResultManager.BeforeUserMission == null || Array.IndexOf (ResultManager.BeforeUserMission.clearStarIdIntValues, i) == -1) &&  Array.IndexOf(afterMission.clearStarIdIntValues, i) != -1) {
					StarRewards [i].Init (StarRewardCondition.CLEAR, googleAnalytics);
				} else if (Array.IndexOf (afterMission.clearStarIdIntValues, i) != -1) {
					StarRewards [i].Init (StarRewardCondition.ACQUIRED, googleAnalytics);
				}else{
					StarRewards [i].Init (StarRewardCondition.NONE, googleAnalytics);
				}

			}

			// -1 means no complete reward was granted this run; in that case three or more cleared
			// stars mean it was earned earlier.
			if (SaveDataManager.CompleteRewardId != -1) {
				SubMissionCompleteReward.Init (StarRewardCondition.CLEAR, googleAnalytics);
			} else if (afterMission.clearStarIdIntValues.Length >= 3) {
				SubMissionCompleteReward.Init (StarRewardCondition.ACQUIRED, googleAnalytics);
			} else {
				SubMissionCompleteReward.Init (StarRewardCondition.NONE, googleAnalytics);
			}

		}

		/// <summary>
		/// Fractions are truncated and minutes are not capped, e.g. 125.7 gives "02：05" and 3725
		/// gives "62：05".
		/// </summary>
		private string ConvertSecondToTime(float time) {
			int sec = 0;
			int min = 0;
			if (time >= 60) {
				min = (int)time / 60;
				sec = (int)time % 60;
			} else {
				sec = (int)time;
			}
			return min.ToString ("00") + "：" + sec.ToString ("00");
		}

		public void OnNextClick(){
			SoundManager.Instance.PlaySE(0);
			this.ExpPanel.SetActive (true);
			this.gameObject.SetActive(false);
		}


	}
}
