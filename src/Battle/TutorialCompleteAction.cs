using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Logs the same tutorial-cleared analytics event as ToLoadNextStoryAction, then shows the
    /// tutorial-complete view on the OverlayCanvas result panel.
    /// </summary>
    public class TutorialCompleteAction : Action
    {
        public GoogleAnalyticsV4 googleAnalytics;

        public override void DoAction()
        {
            // アナリティクスにイベント送信
            googleAnalytics.LogEvent("チュートリアル", "クリア", "チュートリアル" + PlayerPrefs.GetInt("TutorialProgress"), 1);

            GameObject.FindGameObjectWithTag("OverlayCanvas").transform.Find("PnlResult").GetComponent<UiResultScript>().ShowTutorialComplete();
            IsFinished = true;
        }
    }
}
