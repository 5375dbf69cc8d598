/*
 * Plain data holder with one public string array, verNo, and no behavior.
 */
namespace Common
{
	public class AppVerHash
	{
		public string[] verNo;
	}		
}
