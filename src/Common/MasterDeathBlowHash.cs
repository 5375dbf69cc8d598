/*
 * Plain data for a deathblow master row holding an id, a name and a detail.
 */
namespace Common
{
	public class MasterDeathBlowHash
	{
	    public int id;
		public string name;
		public string detail;
	}		
}
