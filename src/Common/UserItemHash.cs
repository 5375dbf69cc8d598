/*
 * Plain data for how many of one item a user holds; UserAccessor.GetUserItem builds one with num 0
 * when none exists.
 */
namespace Common
{
	public class UserItemHash
	{
		public long userId;
		public long itemId;
		public int num;		
	}		
}
