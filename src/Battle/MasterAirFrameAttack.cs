/*
 * Data record for an attack entry, built on MasterAirFrameBase's shared id, start, target and type
 * fields. Init fills every field and zeroes the two per-attack counters.
 */
namespace Battle
{
    public class MasterAirFrameAttack : MasterAirFrameBase
	{
        public int Weapon;
        public int Interval;
        public int AttackNum;
        
        /// <summary>
        /// Counters reset to 0 by Init; they are public for code that steps through an attack
        /// sequence.
        /// </summary>
        public float OneAttackIntervalCount;
        public int OneAttackNumCount;

        /// <param name="_id">Identifier.</param>
        /// <param name="_startId">Start identifier.</param>
        /// <param name="_value">Value.</param>
        /// <param name="_taregtId">Taregt identifier.</param>
        /// <param name="_Type">Type.</param>
        /// <param name="_weapon">Weapon.</param>
        /// <param name="_interval">Interval.</param>
        /// <param name="_attackNum">Attack number.</param>
		public void Init( int _id , int _startId , int _value , int _taregtId , int _Type , int _weapon , int _interval , int _attackNum) {
			this.Id					= _id;
            this.StartId            = _startId;
            this.StartValue         = _value;
			this.TargetId			= _taregtId ;
			this.Type				= _Type;
			
			this.Weapon			    = _weapon;
            this.Interval           = _interval;
            this.AttackNum          = _attackNum;
            
            this.OneAttackIntervalCount = 0;
            this.OneAttackNumCount = 0;
		}
	}
}
