/*
 * Data record for an avoid entry: ids, activation rate, avoid type and interval, filled by Init.
 * It does not inherit MasterAirFrameBase, so it carries its own Id.
 */
namespace Battle
{
    public class MasterAirFrameAvoid
    {
        public int Id;
        public int AvoidId;
        public int ActivationRate;
        public int AvoidType;
        public int Interval;
        
        /// <param name="_id">Identifier.</param>
        /// <param name="_avoidId">Avoid identifier.</param>
        /// <param name="_activationRate">Activation rate.</param>
        /// <param name="_avoidType">Avoid type.</param>
        /// <param name="_interval">Interval.</param>
		public void Init( int _id , int _avoidId , int _activationRate , int _avoidType , int _interval) {
			this.Id					= _id;
            this.AvoidId            = _avoidId;
            this.ActivationRate     = _activationRate;
			this.AvoidType			= _avoidType ;
			
			this.Interval			= _interval;
		}
    }
}
