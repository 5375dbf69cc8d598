/*
 * Plain data for one gacha lineup row holding a type, an objectId and an int probability.
 */
using UnityEngine;

namespace Common
{
	public class MasterGachaLineupHash
	{
		public int id;
		public int type;
		public int objectId;
		public int probability;
	}		
}
