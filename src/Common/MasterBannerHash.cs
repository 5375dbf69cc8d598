/*
 * Plain data for a banner entry, with uint openedAt and closedAt values and a nextScene string.
 */
namespace Common
{
	public class MasterBannerHash
	{
	    public int id;
		public int deviceType;
		public int priority;
		public string fileName;
		public string detail;
		public string nextScene;
		public int value;
		public uint openedAt;
		public uint closedAt;
	}		
}
