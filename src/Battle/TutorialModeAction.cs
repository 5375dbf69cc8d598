using UnityEngine;

namespace Battle
{
    public class TutorialModeAction :Action
    {
        /// <summary>
        /// Switches the battle into tutorial mode and deactivates the pause button, which must be
        /// active to be found by tag.
        /// </summary>
        public override void DoAction()
        {
            GameData.IsTutorial = true;
            PlayerScript.Instance.SetTutorialMode();
            GameObject.FindGameObjectWithTag("PauseButton").SetActive(false);
            IsFinished = true;
        }
    }
}
