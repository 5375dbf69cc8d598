/*
 * Plain data for a sub mission with a name and an int condValue.
 */
using UnityEngine;

namespace Common
{
	public class MasterSubMissionHash
	{
		public int id;
		public string name;
		public int condValue;
	}		
}
