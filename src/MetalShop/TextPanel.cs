/*
 * Hides the panel it is attached to when its close button is clicked.
 */
using UnityEngine;
using Common;

namespace MetalShop
{
    /**
     * 説明ボタンを押した時に出てくるテキストパネル
     */
    public class TextPanel : MonoBehaviour
    {
        /**
         * 閉じるボタンが押された時の処理
         */
        public void OnClickClose()
        {
            gameObject.SetActive(false);
        }
    }
}
