/*
 * Plain data for weapon parameters: lockOnNum, coolTime and a float coolTimeSec.
 */
namespace Common
{
	public class MasterWeaponParamHash
	{
	    public int id;
		public int lockOnNum;
		public int coolTime;
		public float coolTimeSec;
	}		
}
