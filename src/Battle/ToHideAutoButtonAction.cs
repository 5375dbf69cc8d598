/*
 * Turns auto mode off and hides the auto button under Canvas/SafeArea, marking it hidden before
 * calling Hide.
 */
using UnityEngine;

namespace Battle
{
    public class ToHideAutoButtonAction : Action
    {
        public override void DoAction()
        {
            BtnAutoMode.AutoModeFlag = false;

            var autoButtonObj = GameObject.FindGameObjectWithTag("Canvas").transform.Find("SafeArea/BtnAutoMode").gameObject;
            var btnAuto = autoButtonObj.GetComponent<BtnAutoMode>();
            btnAuto.IsHidden = true;
            btnAuto.Hide();
            IsFinished = true;
        }
    }
}
