using UnityEngine;

namespace Battle
{
    public class ToHideTransformButtonAction : Action
    {
        public override void DoAction()
        {
            // Tag lookup skips inactive objects, so the button must be active here.
            GameObject.FindGameObjectWithTag("TransformButton").SetActive(false);
            IsFinished = true;
        }
    }
}
