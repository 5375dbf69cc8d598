/*
 * Plain data holder for a title, a message and an integer clientAction.
 */
namespace Common
{
	public class ErrorHash
	{
		public string title;
		public string message;
		public int clientAction;
	}		
}
