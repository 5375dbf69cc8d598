/*
 * Plain data for a maintenance notice with uint startedAt and endedAt values and a device int.
 */
namespace Common
{
	public class MasterMaintenanceHash
	{
	    public int id;
		public string message;
		public uint startedAt;
		public uint endedAt;
		public int device;
		
	}		
}
