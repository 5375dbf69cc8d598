using UnityEngine;

namespace Battle
{
    public class ToShowFireButtonEffectAction : Action
    {
        public override void DoAction()
        {
            // Activates the fire button's effect child. transform.Find reaches it even while it is
            // inactive.
            GameObject safeAreaObj = GameObject.FindGameObjectWithTag("SafeArea");
            Transform fireButtonEffectTransform = safeAreaObj.transform.Find("BtnFire/Body/FireButton_effect");
            fireButtonEffectTransform.gameObject.SetActive(true);
            IsFinished = true;
        }
    }
}
