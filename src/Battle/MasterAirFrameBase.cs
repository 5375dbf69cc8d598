/*
 * Fields shared by the attack and move entries: id, start condition and value, target id and type,
 * plus a scene object reference.
 */
using UnityEngine;

namespace Battle
{    
	public class MasterAirFrameBase
	{
        public int Id;
        public int StartId;
        public int StartValue;
        public int TargetId;
        public int Type;
        
        /// <summary>
        /// Not set by either Init method; it has to be assigned separately.
        /// </summary>
        public GameObject TargetObject;
	}
}
