/*
 * Mission master row. IsReleased checks every stage-release row for this mission through
 * MasterStageReleaseHash.IsCleared. IsInPeriod compares openedAt and closedAt with
 * SaveDataManager.GetNowTime.
 */
using System.Collections.Generic;

namespace Common
{
	public class MasterMissionHash
	{
		public int id;
		public string name;
		public int startStoryId;

		public int areaId;
		//ステージ番号
		public int missionNo;
		//称号番号
		public int titleNo;

		//達成条件		
		public int condClearId;
		public int condClearValue;
		public string condSubMissionIds;
		public int[] condSubMissionIdIntValues;

		// サブ条件 ClearStageStarId Clear時に獲得する情報
		public string condStarValue;
		public int[] condStarValueIntValues;


		//背景画像
		public int bgId;
		//ステージ選択画面の優先度
		public int priority;

		//クリア報酬
		public string clearReward;
		public ClearRewardHash[] clearRewardData;

		//スターランク報酬
		public string starRewardIds;
		public int[] starRewardIdIntValues;

		//完了報酬
		public int completeRewardId;

		//公開時間
		public int openedAt;

		//終了時間
		public int closedAt;

		//AP(戦闘力)
		public int ap;

		//クエスト種類。NORMALならMissionの不具合回避用
		public int type;

		//クリア経験値
		public int clearExp;

		//ボーナス経験値
		public int bonusExp;

		//選択可能状況(全ての解放条件を満たしていたらtrue)
		public bool IsReleased()
		{
			//解放条件
			List<MasterStageReleaseHash> releaseMasters = MasterAccessor.GetStageReleaseMastersByMissionId(this.id);
			// Returns false at the first uncleared condition. A mission with no release rows has
			// nothing that can fail, so it counts as released.
			foreach(MasterStageReleaseHash releaseMaster in releaseMasters)
			{
				//クリアしていない条件があったらfalse
				if(releaseMaster.IsCleared() == false)
				{
					return false;
				}
			}
			return true;
		}

		//公開範囲内ならtrue
		public bool IsInPeriod()
		{
			// Both values zero means there is no time limit. Otherwise the window is half-open:
			// with openedAt 100 and closedAt 200, a time of 100 is inside and 200 is outside. A
			// closedAt of 0 with a nonzero openedAt matches no non-negative time.
			if(this.openedAt == 0 && this.closedAt == 0)
			{
				return true;
			}
			int nowTime = SaveDataManager.GetNowTime();
			if(nowTime >= this.openedAt && nowTime < this.closedAt)
			{
				return true;
			}
			return false;
		}
	}
}
