/*
 * System.Serializable data holder with seven public int fields, one per element name.
 */
namespace Common
{
	[System.Serializable]
	public class Element
	{
		public int Fire;
		public int Water;
		public int Thunder;
		public int Earth;
		public int Wind;
		public int Dark;
		public int Light;
	}
}
