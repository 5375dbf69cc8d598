/*
 * Shows the effect on the death-blow button under Canvas/SafeArea and puts the player's robot into
 * its tutorial death-blow setup.
 */
using UnityEngine;

namespace Battle
{
    public class TutorialSAButtonAction : Action
    {
        public override void DoAction()
        {
            //Canvasを取得
            GameObject canvasObj = GameObject.FindGameObjectWithTag("Canvas");
            
            //SafeAreaを取得
            Transform safeAreaTransform = canvasObj.transform.Find("SafeArea");

            //必殺技ボタンのエフェクトを表示
            Transform deathBlowButtonTransform = safeAreaTransform.transform.Find("BtnDeathblow");
            // The effect is reached with transform.Find, so it may start inactive.
            deathBlowButtonTransform.transform.Find("BtnDeathblow_effect").gameObject.SetActive(true);

            PlayerScript.Instance.RobotScript.SetTutorialDeathblow();

            IsFinished = true;
        }
    }
}
