/*
 * Plain data holder with a single public string, verNo, and no behavior.
 */
namespace Common
{
	public class DataVerHash
	{
		public string verNo;
	}		
}
