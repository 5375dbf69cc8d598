namespace Common
{
	/// <summary>
	/// Master row for a gift's content and amount.
	/// </summary>
	public class MasterGiftHash
	{
		public int ver;
	    public int id;
		public int type;
		public int objectId;
		public int num;

		// アイテムの名前を取得する。
		// 0の時は、name = string.Empty を返す
		public string GetGiftName()
		{
			switch(this.type)
			{
				// Types 1, 2 and 4 use fixed names; 3 and 5 look up the master and throw if the id
				// is absent.
				case 1:
					return "メタル";
				case 2:
				case 4:
					return "レアメタル";
				case 3:
					return MasterAccessor.GetPartsMaster(this.objectId).name;
				case 5:
					return MasterAccessor.GetItemMaster(this.objectId).name;
				default:
					return string.Empty;
			}
		}
	}		
}
