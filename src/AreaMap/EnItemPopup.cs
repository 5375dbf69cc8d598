/*
 * Popup that offers to use recovery item 3 when EN runs short. Start shows the current count of
 * that item. TapYes asks JsonResponse to use one, and Callback then logs the use and re-reads the
 * count. It then spawns a recovery popup on the first Canvas, plays a sound, schedules a local
 * push and destroys MyPrefab. TapNo only destroys MyPrefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI ;
using LitJson ;
using Common;

namespace AreaMap
{
    public class EnItemPopup : MonoBehaviour
    {
        /// <summary>
        /// Object destroyed when the popup closes, on both the Yes and No paths.
        /// </summary>
        public GameObject MyPrefab;
        /// <summary>
        /// Prefab for the confirmation shown after a successful use; its text child is at
        /// ENRecoveryPopupWindow/Contents/Text.
        /// </summary>
        public GameObject RecoveryPrefab;
        public UnityEngine.UI.Text PopupText ;
        public GoogleAnalyticsV4 googleAnalytics ;

        void Start()
        {
            UserItemHash userItem = UserAccessor.GetUserItem(3);
            this.PopupText.text = "ENが不足しています。\n\n回復アイテムを使用して、回復しますか？\n\n(所持：" + userItem.num + "個)" ;
        }

        /// <summary>
        /// ボタン押下時の処理をしていきますよー
        /// </summary>
        public void TapYes()
        {
            UserItemHash item_hash = UserAccessor.GetUserItem(3);

            // The request is sent only when at least one item is held; with zero items nothing
            // happens and the popup stays open.
            if ( item_hash.num > 0) {
                base.GetComponent<Common.JsonResponse>().UseItem(3, new Common.JsonResponse.CallbackFunc(Callback));
            }
            else {
            }
            
        }
        
        private void Callback() {

            this.googleAnalytics.LogEvent("アイテム", "消費", "EN回復アイテム", 1);
            
            // Read again after the server call, so the count shown in the recovery popup reflects
            // the item just consumed.
            UserItemHash item_hash = UserAccessor.GetUserItem(3);
            
            GameObject reco = GameObject.Instantiate (this.RecoveryPrefab);
            reco.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            
            reco.transform.Find("ENRecoveryPopupWindow/Contents/Text").GetComponent<UnityEngine.UI.Text>().text = "ENアイテムを使用して\n\nENが全回復しました。\n\n(所持：" + item_hash.num + "個)";
            
            SoundManager.Instance.PlaySE(0);
            
            Common.LocalPush.SetLocalPush();
            
            // Destroy is deferred to the end of the frame, so the work above has all finished
            // before the popup disappears.
            Destroy(this.MyPrefab);
        }

        /// <summary>
        /// ボタン押下時の処理をしていきますよー
        /// </summary>
        public void TapNo()
        {
            Destroy(this.MyPrefab);
            SoundManager.Instance.PlaySE(1);
        }
    }
}
