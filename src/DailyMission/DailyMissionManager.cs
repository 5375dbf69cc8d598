/*
 * Keeps daily mission progress in the user save data through one instance that survives scene
 * loads. UpdateConditions compares the calendar day of the stored last-modified Unix time with
 * today and, on a new day, wipes the cleared ids and the battle count. AddBattleClearCount and
 * IsCleared both run that check first, so the counter they use is never from an earlier day.
 * AddBattleClearCount writes the save data at once, while the reset alone leaves writing to later
 * calls.
 */
using UnityEngine;
using System;
using Common;

namespace DailyMission
{
	public class DailyMissionManager : MonoBehaviour
	{
		#region シングルトン
		protected static DailyMissionManager instance;
		public static DailyMissionManager Instance
		{
			get
			{
				// Looked up lazily on first access; if the scene holds no such component, the
				// error is logged and null is returned.
				if (instance == null)
				{
					instance = (DailyMissionManager)FindObjectOfType(typeof(DailyMissionManager));

					if (instance == null)
					{
						Debug.LogError("DailyMissionManager Instance Error");
					}
				}

				return instance;
			}
		}
		#endregion

		// Use this for initialization
		void Start()
		{
			GameObject[] obj = GameObject.FindGameObjectsWithTag("DailyMissionManager");

			// The tag search includes this object, so more than one hit means a copy already
			// exists and this newer one removes itself.
			if (obj.Length > 1)
			{
				Destroy(gameObject);
			}
			else
			{
				DontDestroyOnLoad(this.gameObject);
			}
		}

		public void UpdateConditions()
		{
			// Resets the cleared ids and the battle count once the calendar day of the last change
			// differs from today's, and starts the day there, so the ids received later today stay.
			if (false == IsUpdatedToday()) {
				SaveDataManager.USD.ClearedDailyMissionIds.Clear ();
				SaveDataManager.USD.DailyMissionBattleClearCount = 0;
				SaveDataManager.USD.DailyMissionLastModifiedTime = SaveDataManager.GetNowTime ();
			}
		}

		public void AddBattleClearCount()
		{
			UpdateConditions ();
			// Refreshing the timestamp keeps the stored day current, so the next check treats
			// today's count as valid.
			SaveDataManager.USD.DailyMissionLastModifiedTime = SaveDataManager.GetNowTime ();
			SaveDataManager.USD.DailyMissionBattleClearCount++;
			SaveDataManager.WriteUserSaveData ();
		}

		public bool IsCleared(int condType, int condId, int condValue) {
			UpdateConditions ();
			switch (condType) {
			case (int)MasterDailyMissionHash.CondType.None: //0 特に条件なし
				return true;
			case (int)MasterDailyMissionHash.CondType.BattleClearCount://2 バトルクリア
				// For example, two clears with condValue 2 pass, but one clear does not.
				if (SaveDataManager.USD.DailyMissionBattleClearCount >= condValue) {
					return true;
				}
				break;
			}
			// Condition types not listed above fall through to not cleared.
			return false;
		}

		private bool IsUpdatedToday() {
			long beforeModifiedTime = SaveDataManager.USD.DailyMissionLastModifiedTime;
			// A timestamp of zero counts as updated today, so a save that has never been stamped
			// is not reset.
			if (0 != beforeModifiedTime) {
				System.DateTime dtBefore = CommonScript.FromUnixTime (SaveDataManager.USD.DailyMissionLastModifiedTime);
				System.DateTime datetime = dtBefore.Date;

				// Only the Date parts are compared, so two times on the same day match whatever
				// the hour.
				if(datetime.CompareTo(CommonScript.FromUnixTime (SaveDataManager.GetNowTime()).Date) != 0) {
					return false;
				}
			}
			return true;
		}
	}
}
