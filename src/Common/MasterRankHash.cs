/*
 * Rank row holding nextRankId and maxLv ints; it has no behavior.
 */
namespace Common
{
	public class MasterRankHash
	{
	    public int id;
		public int nextRankId;
		public int maxLv;
	}		
}
