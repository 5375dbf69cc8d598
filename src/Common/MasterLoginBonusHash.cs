namespace Common
{
	/// <summary>
	/// Master row for a login bonus step.
	/// </summary>
	public class MasterLoginBonusHash
	{
	    public int ver;
		public int id;
		public int type;
		public int value;
		public int giftId;
		public string message;
	}		
}
