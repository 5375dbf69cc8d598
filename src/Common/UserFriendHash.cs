/*
 * Plain data linking userId and targetUserId with a status int; UserAccessor.IsFriend matches on
 * userId.
 */
namespace Common
{
	public class UserFriendHash
	{
		public long userId;
		public long targetUserId;
		public int status;
		public uint createdAt;
		public uint updatedAt;
		
	}		
}
