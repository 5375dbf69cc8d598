/*
 * Plain data for a daily mission with an int condType. The nested CondType enum names 0 as None
 * and 2 as BattleClearCount.
 */
using UnityEngine;

namespace Common
{
	public class MasterDailyMissionHash
	{
		public int id;
		public int targetDay;
		public string title;
		public int giftId;
		public int condType;
		public int condId;
		public int condValue;

		public enum CondType
		{
			None = 0,
			BattleClearCount = 2
		}
	}		
}
