/*
 * Holds an IsActive flag that starts true and is cleared when Finished is called.
 */
using UnityEngine;

namespace Battle
{
    public class DeathblowAnim : AirBaseScript
    {
        public bool IsActive = true;

        public void Finished()
        {
            IsActive = false;
        }

    }
}
