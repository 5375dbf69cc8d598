/*
 * Plain data for a user's continueKey and continuePass with createdAt and updatedAt values.
 */
namespace Common
{
	public class UserContinueHash
	{
		public long userId;
		public string continueKey;
		public string continuePass;
		public uint createdAt;
		public uint updatedAt;
		
	}		
}
