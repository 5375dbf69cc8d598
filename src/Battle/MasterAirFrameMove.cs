/*
 * Data record for a move entry, adding speed and near range to MasterAirFrameBase's shared fields.
 * Init fills all of them in one call.
 */
using UnityEngine;

namespace Battle
{
    public class MasterAirFrameMove : MasterAirFrameBase
    {
        public int Speed;
        public int NearRange;
        
        public void Init(int _id, int _startId, int _value, int _taregtId, int _Type, int _speed, int _nearRange)
        {
            this.Id = _id;
            this.StartId = _startId;
            this.StartValue = _value;
            this.TargetId = _taregtId;
            this.Type = _Type;

            this.Speed = _speed;
            this.NearRange = _nearRange;
        }
    }
}
