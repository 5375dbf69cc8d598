/*
 * Logs a tutorial-cleared analytics event carrying the current TutorialProgress value, then
 * advances to the next tutorial.
 */
using UnityEngine;

namespace Battle
{
    public class ToLoadNextStoryAction : Action
    {
        public override void DoAction()
        {
            // googleアナリティクスに送信
            googleAnalytics.LogEvent("チュートリアル", "クリア", "チュートリアル" + PlayerPrefs.GetInt("TutorialProgress"), 1);

            Common.TutorialManager.NextTutorial();
            IsFinished = true;
        }

        /// <summary>
        /// Assigned by EventManagerScript when it creates this action.
        /// </summary>
        public GoogleAnalyticsV4 googleAnalytics;
    }
}
