/*
 * Spins its object continuously about the local z axis.
 */
using UnityEngine;

namespace AreaMap
{
	public class Noland : MonoBehaviour
	{
		public float Speed = 3.0f;

		void Start ()
		{
			
		}

		void Update ()
		{
			// Transform.Rotate takes degrees, so Speed is degrees per second. Example: 3 gives one
			// full turn every 120 s.
			float angle = Time.deltaTime * this.Speed ;
			this.transform.Rotate( 0.0f , 0.0f , angle ) ;
		}
	}
}
