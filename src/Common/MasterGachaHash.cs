/*
 * Plain data for a gacha master row with uint openedAt and closedAt values and price fields; it
 * has no behavior.
 */
using UnityEngine;

namespace Common
{
	public class MasterGachaHash
	{
		public int id;
		public string name;
		public int gachaLineupId;
		public uint openedAt;
		public uint closedAt;
		public int itemId;
		public int payType;
		public int price;
		public int num;
		public int bgId;
		public int priority;
	}		
}
