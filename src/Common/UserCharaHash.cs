/*
 * Player character data holding a userPartsId and six int ids named as in MasterCharaHash.
 */
namespace Common
{
	public class UserCharaHash
	{
		public long userPartsId;
		public int hairId;
		public int costumeId;
		public int hairBangsId;
		public int accessoryId;
		public int nakedId;
		public int faceId;		
	}		
}
