/*
 * Enables the Animator on the object named by the first parameter. GameObject.Find runs in
 * SetParams, so the object must already be active then.
 */
using UnityEngine;

namespace Battle
{
    public class AnimationPlayAction : Action
    {
        private Animator anim;

        public override void SetParams(string[] param)
        {
            GameObject obj = GameObject.Find(param[0]);
            anim = obj.GetComponent<Animator>();
        }

        public override void DoAction()
        {
            anim.enabled = true;
            IsFinished = true;
        }
    }
}
