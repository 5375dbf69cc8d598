/*
 * One unlock condition for a stage. IsCleared decides it from condType: NONE is always met and any
 * unlisted type is never met.
 */
using UnityEngine;

namespace Common
{
	public class MasterStageReleaseHash
	{
		public int id;
		public int stageId;
		public int no;
		public string detail;
		public int condType;
		public int condId;
		public int condValue;

		public bool IsCleared()
		{
			switch (this.condType) {
			case (int)GeneralDefine.STAGE_RELEASE_COND_TYPE_ID.NONE:
				return true;
			case (int)GeneralDefine.STAGE_RELEASE_COND_TYPE_ID.CLEAR_MISSION:
				{
					// GetUserMissionByMissionId returns a zero-clear record for an unplayed
					// mission, so that mission passes only when condValue is 0 or less. A
					// condValue of 3 with clearNum 2 fails.
					UserMissionHash userMission = UserAccessor.GetUserMissionByMissionId(this.condId);
					if(userMission == null)
					{
						return false;
					}
					if(userMission.clearNum < this.condValue)
					{
						return false;
					}
				}
				break;
			default:
				return false;
			}
			return true;
		}
	}
}
