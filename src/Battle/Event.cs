/*
 * Pairs one Trigger with an ordered list of Actions and runs the actions one after another on a
 * coroutine. EventManagerScript decides when to call DoActions. Each DoAction is called only after
 * the previous action sets IsFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 処理
    /// </summary>
    public class Event : MonoBehaviour
    {
        public bool Enabled = true;
        public Trigger Trigger { get; private set; }
        Action[] actions;

        public void SetEvent(Trigger trigger, Action[] actions)
        {
            Trigger = trigger;
            this.actions = actions;
        }

        public void DoActions()
        {
            StartCoroutine(DoActionsCroutine());
        }

        private IEnumerator DoActionsCroutine()
        {
            foreach (Action action in actions)
            {
                action.DoAction();
                while (!action.IsFinished)
                {
                    yield return null;
                }
            }
        }
    }
}
