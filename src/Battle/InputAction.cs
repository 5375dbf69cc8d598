/*
 * Sets GameMainScript.InputMode from a boolean parameter. Before that, it clears every state flag
 * on the Player-tagged robot and blocks overrides.
 */
using UnityEngine;

namespace Battle
{
    public class InputAction : Action
    {
        private bool value;
        public override void SetParams(string[] param)
        {
            // bool.Parse accepts only true or false, in any letter case.
            value = bool.Parse(param[0]);
        }

        public override void DoAction()
        {
            RobotScript player = GameObject.FindGameObjectWithTag("Player").GetComponent<RobotScript>();
            player.State.SetAllValues(false);
            player.State.CanOverride = false;
            GameMainScript.InputMode = value;
            IsFinished = true;
        }
    }
}
