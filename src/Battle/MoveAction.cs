/*
 * Pushes the player's current mode with input (0, -1) every frame for a given number of seconds,
 * then sends zero input and finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    public class MoveAction : Action
    {
        private float sec;

        public override void SetParams(string[] param)
        {
            sec = float.Parse(param[0]);
        }

        public override void DoAction()
        {
            StartCoroutine(MoveCoroutine());
        }

        private IEnumerator MoveCoroutine()
        {
            float time = 0;
            // Time is checked before it is added, so the last push can run slightly past sec. A
            // sec of zero or less sends only the stop.
            while (time < sec)
            {
                time += Time.deltaTime;
                PlayerScript.Instance.CurrentMode.Move(new Vector2(0, -1));
                yield return null;
            }
            PlayerScript.Instance.CurrentMode.Move(new Vector2(0, 0));
            IsFinished = true;
        }
    }
}
