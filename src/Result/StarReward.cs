/*
 * One row of the mission reward list. Init marks a star as cleared this run, already acquired or
 * not acquired, takes its description from the sub-mission master and its reward from the gift
 * master, and logs part and metal gains to analytics. StarID 3 stands for the mission-complete
 * reward instead of a sub-mission star. The rewards of stars not acquired stay hidden behind a
 * secret icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Result {
	public class StarReward : MonoBehaviour {
		public GameObject ClearedStar;
		public GameObject AcquiredStar;

		public GiftIcon RewardIcon;
		public Text ItemText;
		public Text DescriptionText;

		public int StarID;

		// Artworksで変更しやすい様にNewとSecretのobjectにしました。
		public GameObject NewIconObj;
		public GameObject SecretIconObj;

		private void Awake ()
		{
			// Both stars start hidden, and Init turns on at most one of them.
			ClearedStar.SetActive (false);
			AcquiredStar.SetActive (false);
		}

		public void Init (StarRewardCondition condition, GoogleAnalyticsV4 googleAnalytics) {
			MasterGiftHash gift;
			MasterMissionHash master = ResultManager.MasterMission;
			// StarID 3 reads completeRewardId, where 0 means the mission has no complete reward;
			// other ids index the mission master's per-star arrays.
			if (this.StarID == 3) {
				if (master.completeRewardId != 0) {
					gift = MasterAccessor.GetGiftMaster (master.completeRewardId);
				} else {
					gift = null;
				}
				// サブミッションコンプリート報酬
				switch (condition) {
				case StarRewardCondition.ACQUIRED:
					this.AcquiredStar.SetActive (true);
					break;
				case StarRewardCondition.CLEAR:
					SoundManager.Instance.PlaySE (3);
					this.ClearedStar.SetActive (true);
					break;
				}
				// The complete reward's part and metal events are logged here, only for CLEAR; the
				// shared block below logs the other stars' rewards.
				if (gift != null) {
					if (gift.type == MasterGiftHash.GIFT_TYPE_PARTS && condition == StarRewardCondition.CLEAR) {
						googleAnalytics.LogEvent ("パーツ", "獲得", "パーツID：" + gift.objectId, gift.num);
					}
					if (gift.type == MasterGiftHash.GIFT_TYPE_METAL && condition == StarRewardCondition.CLEAR) {
						googleAnalytics.LogEvent ("メタル", "獲得", "リザルト", gift.num);
					}
				}
			} else {
				int subMissionId = master.condSubMissionIdIntValues [StarID];
				// A sub-mission id of 0 means the slot is unused, so the row returns before any
				// star or reward is set.
				if (subMissionId == 0) {
					this.ItemText.text = "なし";
					this.DescriptionText.text = string.Empty;
					return;
				}
				MasterSubMissionHash subMission = MasterAccessor.GetSubMissionMaster (subMissionId);
				// The sub-mission name is a format string whose {0} is filled with this star's
				// target value.
				string description = string.Format (subMission.name, master.condStarValueIntValues [StarID]);
				switch (condition) {
				case StarRewardCondition.ACQUIRED:
					this.AcquiredStar.SetActive (true);
					description += " 達成済み";
					break;
				case StarRewardCondition.CLEAR:
					SoundManager.Instance.PlaySE (3);
					this.ClearedStar.SetActive (true);
					description += " 達成";
					break;
				}

				this.DescriptionText.text = description;

				gift = MasterAccessor.GetGiftMaster (master.starRewardIdIntValues [StarID]);
			}


			// NONE hides the icon and shows "???" as the name; other conditions show the gift name
			// and count, e.g. a gift with num 5 reads as its name followed by " x 5".
			if (gift != null) {
				if (condition == StarRewardCondition.NONE) {
					RewardIcon.gameObject.SetActive(false);
					SecretIconObj.gameObject.SetActive (true);
					this.ItemText.text = "???";
				} else {
					RewardIcon.SetGiftMaster(gift);
					string giftText = gift.GetGiftName();
					giftText = giftText + " x " + gift.num.ToString();
					this.ItemText.text = giftText;

					if (condition == StarRewardCondition.CLEAR && gift.type == MasterGiftHash.GIFT_TYPE_PARTS) {
						// List<int>.Find returns 0 when nothing matches, so 0 means the part was
						// not owned before this mission, and it gets the New icon.
						int acquiredPartsId = ResultManager.BeforeAcquiredParts.Find(f => f == gift.objectId);
						if (acquiredPartsId == 0) {
							NewIconObj.SetActive(true);
						}

						// StarID 3 is skipped here because its events were already logged above.
						if (this.StarID != 3) googleAnalytics.LogEvent ("パーツ", "獲得", "パーツID：" + gift.objectId, gift.num);
					}
					if (gift.type == MasterGiftHash.GIFT_TYPE_METAL && condition == StarRewardCondition.CLEAR && this.StarID != 3) {
						googleAnalytics.LogEvent ("メタル", "獲得", "リザルト", gift.num);
					}

				}
			} else {
				RewardIcon.gameObject.SetActive(false);
				this.ItemText.text = string.Empty;
				this.DescriptionText.text = string.Empty;
			}
		}
	}

}
