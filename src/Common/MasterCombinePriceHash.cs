/*
 * Same shape as the combine exp row; MasterAccessor finds it by id and baseLv.
 */
namespace Common
{
	public class MasterCombinePriceHash
	{
	    public int ver;
		public int id;
		public int baseLv;
		public int value;
	}		
}
