/*
 * Plain data holding a userId and a num count.
 */
namespace Common
{
	public class UserStageContinueHash
	{
		public long userId;
		public int num;
	}		
}
