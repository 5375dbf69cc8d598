/*
 * Plain data for a user row with secretKey, userAgent and an isDel int.
 */
namespace Common
{
	public class UserHash
	{
		public long id;
		public string secretKey;
		public string userAgent;
		public int isDel;
		public uint createdAt;
		public uint updatedAt;
	}		
}
