/*
 * Plain data for one combine exp row, which MasterAccessor looks up by id and baseLv.
 */
namespace Common
{
	public class MasterCombineExpHash
	{
	    public int ver;
		public int id;
		public int baseLv;
		public int value;
	}		
}
