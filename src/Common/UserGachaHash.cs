/*
 * Plain data holding a user's drawNum for a given gachaId.
 */
namespace Common
{
	public class UserGachaHash
	{
		public long userId;
		public int gachaId;
		public int drawNum;
		public uint createdAt;
		public uint updatedAt;
		
	}		
}
