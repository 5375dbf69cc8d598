/*
 * Per-user mission record. Clone is shallow through MemberwiseClone, so the int arrays are shared
 * with the copy, while numbers and strings do not affect each other.
 */
namespace Common
{
	public class UserMissionHash
	{
		public long userId;
		public int stageId;
		public int clearNum;
		public uint bestTime;
		public int highScore;
		public string clearStarIds;
		public int[] clearStarIdIntValues;
		public string clearRewardIds;
		public int[] clearRewardIdIntValues;
		public uint createdAt;
		public uint updatedAt;

		public UserMissionHash Clone()
		{
			return (UserMissionHash)this.MemberwiseClone();
		}
	}
}
