/*
 * Transforms the player to robot form. It uses non-target mode when any parameter equals
 * NonTargetMode.
 */
using UnityEngine;

namespace Battle
{
    public class RoboTransformAction : Action
    {
        private bool isNonTargetMode;

        /// <summary>
        /// Position in the array does not matter and other parameters are ignored. Without the
        /// word, the flag stays false.
        /// </summary>
        public override void SetParams(string[] param)
        {
            //NonTargetModeを宣言していれば非ターゲットモードに
            if(System.Array.IndexOf(param, "NonTargetMode") != -1)
            {
                isNonTargetMode = true;
            }
        }

        public override void DoAction()
        {
            PlayerScript.Instance.TransformToRobo(isNonTargetMode);
            IsFinished = true;
        }
    }
}
