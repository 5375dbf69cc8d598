/*
 * Condition that is always true, so its event fires on the first check.
 */
using UnityEngine;

namespace Battle
{
    public class GameStartTrigger : Trigger
    {
        public override bool IsTriggered()
        {
            return true;
        }
    }
}
