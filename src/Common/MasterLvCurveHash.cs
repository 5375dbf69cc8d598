/*
 * Level curve row. GetPartsStatus uses its value as the interpolation fraction for a given id and
 * lv.
 */
namespace Common
{
	public class MasterLvCurveHash
	{
		public int ver;
	    public int id;
		public int lv;
		public float value;
	}		
}
