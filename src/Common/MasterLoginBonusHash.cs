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

		/// <summary>
		/// Values of type; CONTINUE rows are keyed by consecutive login days (value).
		/// </summary>
		public static class LoginBonusType
		{
			public const int CONTINUE = 1;
		}
	}		
}
