/*
 * Plain data for an item master row; MasterGiftHash.GetGiftName reads its name.
 */
namespace Common
{
	public class MasterItemHash
	{
		public int ver;
	    public int id;
		public string name;
		public int type;
		public string detail;
		public int value;
	}		
}
