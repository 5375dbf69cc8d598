/*
 * Base for event steps: SetParams configures, DoAction starts work, IsFinished reports completion.
 */
using UnityEngine;

namespace Battle
{
    public abstract class Action : MonoBehaviour
    {
        public bool IsFinished;
        public abstract void DoAction();

        public virtual void SetParams(string[] param) { }
    }
}
