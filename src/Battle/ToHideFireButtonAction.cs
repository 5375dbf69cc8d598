using UnityEngine;

namespace Battle
{
    public class ToHideFireButtonAction : Action
    {
        public override void DoAction()
        {
            // Reaches the fire button under the Canvas-tagged object's SafeArea, then sets
            // IsHidden before calling Hide.
            UiHideableScript fireButton = GameObject.FindGameObjectWithTag("Canvas").transform.Find("SafeArea/BtnFire").GetComponent<UiHideableScript>();
            fireButton.IsHidden = true;
            fireButton.Hide();
            IsFinished = true;
        }
    }
}
