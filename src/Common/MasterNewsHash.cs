/*
 * Plain data for a news entry with a title, detail, priority, type and a uint opening window.
 */
namespace Common
{
	public class MasterNewsHash
	{
	    public int id;
		public int deviceType;
		public int priority;
		public string title;
		public string detail;
		public uint openedAt;
		public uint closedAt;
		public int type;
	}		
}
