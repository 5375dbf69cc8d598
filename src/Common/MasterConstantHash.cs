/*
 * A named integer constant row that MasterAccessor.GetConstantMasterByName finds by name.
 */
namespace Common
{
	public class MasterConstantHash
	{
	    public string name;
		public int value;
	}		
}
