using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 発火条件
    /// </summary>
    public abstract class Trigger : MonoBehaviour
    {
        /// <summary>
        /// Abstract condition for an event; SetParams ignores parameters unless overridden.
        /// </summary>
        public abstract bool IsTriggered();
        public virtual void SetParams(string[] param) { }
    }
}
