/*
 * Looks up a friend by the code typed into FriendCode. If the code equals the player's own friend
 * code, a tap shows the not-found popup at once. Otherwise it sends a search request, and the
 * callback reads SaveDataManager.SearchFriend to pick one of three popups, placed under the first
 * object tagged Canvas. A flag blocks further taps from the first tap until a popup has been
 * shown.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace FriendAndRecord
{
    public class SearchWindow : MonoBehaviour
    {
        public InputField FriendCode;
        public GameObject FriendSearchFollowPopup;
        public GameObject RegisteredPopup;
        public GameObject NotFoundPopup;

        //多押し対策用フラグ
        private bool isPushReloadButton;

        // Start is called before the first frame update
        void Start()
        {

        }

        //----------------------------------------
        //フレンド検索
        //----------------------------------------
        public void TapBtnFriendSearch()
        {
            // While a search is pending, extra taps return here with no sound and no second
            // request.
            if (isPushReloadButton)
            {
                return;
            }
            else
            {
                this.isPushReloadButton = true;

                //SE再生
                SoundManager.Instance.PlaySE(0);

                //自分と同じIDの場合
                if (FriendCode.text == SaveDataManager.UserGame.friendCode)
                {
                    // No request is sent for the player's own code, so the flag is cleared here
                    // instead of in the callback.
                    GameObject NotFoundPopupClone = Instantiate(NotFoundPopup);
                    NotFoundPopupClone.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

                    //防止解除
                    isPushReloadButton = false;
                }
                else
                {
                    // The flag stays set until FriendSearchCallBack runs.
                    GetComponent<JsonResponse>().FriendSearch(FriendCode.text, new JsonResponse.CallbackFunc(this.FriendSearchCallBack));
                }
                
            }
        }

        //----------------------------------------
        //フレンド検索コールバック
        //----------------------------------------
        public void FriendSearchCallBack()
        {
            // Exactly one popup is chosen: a userId of 0 in the search result means not found, a
            // userId already in FriendFormation means already registered, and anything else gets
            // the follow confirmation.
            GameObject SearchResult;
            //見つからなかった時
            if (SaveDataManager.SearchFriend.userId == 0)
            {
                //エラーダイアログ
                SearchResult = Instantiate(NotFoundPopup);
            }
            //パーティ編成に既に登録されている時
            else if (SaveDataManager.FriendFormation.Find(f => f.userId == SaveDataManager.SearchFriend.userId) != null)
            {
                //既に登録済みダイアログ
                SearchResult = Instantiate(RegisteredPopup);
                // Resets the search result's id to 0 after the registered popup is chosen.
                SaveDataManager.SearchFriend.userId = 0;
            }
            else
            {
                //確認ダイアログ
                SearchResult = Instantiate(FriendSearchFollowPopup);
                SearchResult.transform.Find("PopupWindow/Contents/UserIdText").GetComponent<Text>().text = FriendCode.text;
                // The confirmation popup carries the typed code both in its label and as its
                // object name.
                SearchResult.name = FriendCode.text;
            }
            // Passing false keeps the popup's own local layout when it is attached to the canvas.
            SearchResult.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

            //防止解除
            isPushReloadButton = false;

        }


    }
}
