/*
 * Plain data for a user's login counts, totalCnt and seqCnt.
 */
namespace Common
{
	public class UserLoginHash
	{
		public long userId;
		public int totalCnt;
		public int seqCnt;
		public uint createdAt;
		public uint updatedAt;
		
	}		
}
