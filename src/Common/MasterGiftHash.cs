/*
 * Gift master row. GetGiftName turns the gift type into a display name and reads parts and item
 * names through MasterAccessor.
 */
namespace Common
{
	public class MasterGiftHash
	{
		public int ver;
	    public int id;
		public int type;
		public int objectId;
		public int num;

		/// <summary>
		/// The enum values are cast to int constants here because switch case labels must be
		/// constants that match the int type field.
		/// </summary>
		public const int GIFT_TYPE_METAL = (int)GeneralDefine.GIFT_TYPE_ID.NORMA_METAL;
		public const int GIFT_TYPE_RARE_METAL = (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_CHARGE;
		public const int GIFT_TYPE_PARTS = (int)GeneralDefine.GIFT_TYPE_ID.PARTS;
		public const int GIFT_TYPE_LIMITED_RARE_METAL = (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_FREE;
		public const int GIFT_TYPE_ITEM = (int)GeneralDefine.GIFT_TYPE_ID.ITEM;

		// アイテムの名前を取得する。
		// 0の時は、name = string.Empty を返す
		public string GetGiftName()
		{
			// Both rare metal types share one label. Parts and item names come from master lookups
			// on objectId, so that row must exist. Any type not listed yields an empty string.
			switch(this.type)
			{
				case GIFT_TYPE_METAL:
					return "メタル";
				case GIFT_TYPE_RARE_METAL:
				case GIFT_TYPE_LIMITED_RARE_METAL:
					return "レアメタル";
				case GIFT_TYPE_PARTS:
					return MasterAccessor.GetPartsMaster(this.objectId).name;
				case GIFT_TYPE_ITEM:
					return MasterAccessor.GetItemMaster(this.objectId).name;
				default:
					return string.Empty;
			}
		}
	}		
}
