/*
 * Plain data for a shop entry with type, value, payType and payValue fields.
 */
namespace Common
{
	public class MasterShopHash
	{
	    public int id;
		public string name;
		public string detail;
		public int type;
		public int value;
		public int payType;
		public int payValue;
	}		
}
