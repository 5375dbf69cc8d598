/*
 * Parts master row. Each stat has int and float min and max fields plus a LvType field.
 * UserAccessor passes the float pair, with the LvType as the level-curve id, to
 * MasterAccessor.GetPartsStatus. GetIconId builds an icon key from modelIds and baseColor.
 */
namespace Common
{
	public class MasterPartsHash
	{
		public int ver;
		public int id;
		public string name;
		public int combineExpId;
		public int rankId;
		public int nextPartsId;
		public int type;
		public int subType;
		public int weaponId;
		public int characterId;
		public int deathblowId;
		public int minHp;
		public float minHpFloat;
		public int maxHp;
		public float maxHpFloat;
		public int hpLvType;
		public int minEn;
		public float minEnFloat;
		public int maxEn;
		public float maxEnFloat;
		public int enLvType;
		public int minArmor;
		public float minArmorFloat;
		public int maxArmor;
		public float maxArmorFloat;
		public int armorLvType;
		public int minRoll;
		public float minRollFloat;
		public int maxRoll;
		public float maxRollFloat;
		public int rollLvType;
		public int minSpeed;
		public float minSpeedFloat;
		public int maxSpeed;
		public float maxSpeedFloat;
		public int speedLvType;
		public int minAttack;
		public float minAttackFloat;
		public int maxAttack;
		public float maxAttackFloat;
		public int attackLvType;
		public string modelIds;
		public string baseColor;
		public string accentColor;
		public int isSell;
		public int sellValue;
		public string detail;
		public int lvId;
		public int combinePriceId;
		//属性  enum準備中
		public int attri;
		//属性値
		public int attriValue;
		//レア度　enum準備中
		public int rarity;

		// IconIDを取得する。
		// modelIdsの,を無しにして末尾に_とbaseColorを追加した物
		public string GetIconId()
		{
			// For modelIds "10,20,30" and baseColor "2" the result is "102030_2"; every comma is
			// removed, not only the first.
			return modelIds.Replace(",", string.Empty)+"_"+baseColor;
		}
	}		
}
