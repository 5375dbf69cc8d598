/*
 * Plain data for a character master row with a name, detail, deathblowId and six further int id
 * fields.
 */
namespace Common
{
	public class MasterCharaHash
	{
	    public int id;
		public string name;

		public string detail;

		public int deathblowId;

		public int hairId;
		public int costumeId;
		public int hairBangsId;
		public int accessoryId;
		public int nakedId;
		public int faceId;

	}		
}
