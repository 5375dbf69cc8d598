/*
 * Activates a named child of the Stage-tagged object. The child is found with transform.Find
 * during SetParams, so it may start inactive.
 */
using UnityEngine;

namespace Battle
{
    public class ActivateAction : Action
    {
        private GameObject obj;

        public override void SetParams(string[] param)
        {
            var stage = GameObject.FindGameObjectWithTag("Stage");
            obj = stage.transform.Find(param[0]).gameObject;
        }

        public override void DoAction()
        {
            obj.SetActive(true);
            IsFinished = true;
        }
    }
}
