/*
 * Player game state such as name, en, metal counts and base and adjust limits. GetTotalRareMetal
 * adds free and charged rare metal, so 30 and 70 give 100.
 */
namespace Common
{
	public class UserGameHash
	{
		public long userId;
		public string name;
		public int en;
		public int overflowEn;
		public int chargeRareMetal;
		public int freeRareMetal;
		public int normalMetal;
		public int baseFriendNum;
		public int adjustFriendNum;
		public int baseMachineNum;
		public int adjustMachineNum;
		public int basePartsNum;
		public int adjustPartsNum;
		public uint createdAt;
		public uint updatedAt;
		public string friendCode;

		public int GetTotalRareMetal()
		{
			return freeRareMetal + chargeRareMetal;
		}
	}		
}
