/*
 * The pause button pauses through Pauser and opens the pause panel, unless the panel's CanPause is
 * false, which UiResultScript sets once a result screen starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;

namespace Battle
{
    public class UiButtonScript : MonoBehaviour
    {
        public UiPauseScript PnlPause;

        // ポーズボタンクリック時の処理
        public void OnClickBtnPause() 
        {
            if (PnlPause.CanPause == false)
            {
                return;
            }
            Pauser.Pause();
            PnlPause.gameObject.SetActive(true);
        }

        public void OnClickBtnReplay()
        {
        }
    }
}
