/*
 * Popup button handlers that each switch scene: to Hangar, to Lab after setting
 * Lab.LabManager.NowGachaNo to 1, or back to AreaMap.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Result
{
    public class FaildPopup : MonoBehaviour
    {
        /// <summary>
        /// 格納ボタン
        /// </summary>
        public void OnClickHangar()
        {
            SceneloadManager.Instance.SceneChange("Hangar");
        }

        /// <summary>
        /// ガチャへ移動
        /// </summary>
        public void OnClickLabo()
        {
            // Set before the scene change, so the value is already in place while Lab loads.
            Lab.LabManager.NowGachaNo = 1;
            SceneloadManager.Instance.SceneChange("Lab");
        }

        public void OnClickCancel()
        {
            SceneloadManager.Instance.SceneChange("AreaMap");
        }
    }
}
