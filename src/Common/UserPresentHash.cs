/*
 * Plain data for a present with type, objectId, num, message and an isUnlimited int.
 */
namespace Common
{
	public class UserPresentHash
	{
		public long id;
		public long userId;
		public int type;
		public int objectId;
		public int num;
		public string message;
		public int isUnlimited;
		public uint createdAt;
		public uint updatedAt;
		
	}		
}
