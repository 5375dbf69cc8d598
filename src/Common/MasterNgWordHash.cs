/*
 * Plain data holding a word string and an int ver.
 */
namespace Common
{
	public class MasterNgWordHash
	{
	    public int ver;
		public string word;
	}		
}
