/*
 * Drives the rare metal shop screen. Start builds one MetalPanel per bank master entry, shows the
 * owned count, starts the menu music, waits for network access and only then initializes the
 * store. Tapping a panel hands its bank master to PurchasePanel, whose buy button calls Purchase
 * with the product id, and Purchase forwards to the StoreListenerAccounting on this object.
 * OnPurchaseSucceeded refreshes the display, while OnPurchaseFailed may clear master data and show
 * a return-to-title dialog. The other handlers play a tap sound and switch the legal, guideline
 * and box panels on or off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Common;

namespace MetalShop
{
    /**
     * レアメタル購入画面のマネージャー.
     */
    public class MetalShopManager : MonoBehaviour
    {
        public Text RareMetalText;  //・レアメタル数を表示するText
        public StoreListenerAccounting Store;
        public GameObject RareMetalPanelObj;
        public GameObject MonthlyPremiumBoxPanelObj;
        public GameObject ShikinPanelObj;
        public GameObject GuidelinePanelObj;
        public GameObject ShoutoriPanelObj;
        public PurchasePanel PurchasePanel;
        public RectTransform RareMetalPanelPrefab;
        public RectTransform RareMetalPanelRootObj;
        public GameObject TutorialMenuObj;
        public Canvas Canvas;
        public GoogleAnalyticsV4 googleAnalytics;       // GoogleAnalytics送信用スクリプト

        /**
         * 初期化する
         */
        IEnumerator Start()
        {
            // The tutorial menu is shown whenever a TutorialProgress key exists, whatever its
            // value.
            if (PlayerPrefs.HasKey("TutorialProgress"))
            {
                TutorialMenuObj.SetActive(true);
            }

            for (int i = 0; i < SaveDataManager.MasterData.MasterBankList.Count; i++)
            {
                MasterBankHash bank = SaveDataManager.MasterData.MasterBankList[i];
                // script is declared inside the loop body, so each button's listener captures its
                // own panel and opens the purchase view for that bank entry.
                RectTransform obj = Instantiate(RareMetalPanelPrefab);
                MetalPanel script = obj.GetComponent<MetalPanel>();
                script.SetBankMaster(bank);
                script.PurchaseButton.onClick.AddListener(() =>
                {
                    OnClickPurchase(script);
                });
                // Passing false keeps the prefab's local layout under the root container.
                obj.SetParent(RareMetalPanelRootObj, false);
            }

            UpdateRareMetalText();

            //ストア画面のBGMを再生
            SoundManager.Instance.PlayBGM((int)SoundManager.BGM_TYPE.MENU);

            // Store initialization waits here while no network is reachable. Each pass waits for
            // the retry dialog coroutine and checks again, so Store.Init runs only once
            // reachability is back.
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return MessageDialog.ShowRetryDialog(Canvas);
            }

            //ショップの初期化
            Store.Init();
        }

        /**
         * 資金決済法の表示ボタンをクリックした時の処理
         */
        public void OnClickShikin()
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_NAME.TYPE_TAP_BTN);
            ShikinPanelObj.SetActive(true);
        }

        /**
         * 「購入案内」をクリックした時の処理
         */
        public void OnClickGuideline()
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_NAME.TYPE_TAP_BTN);
            GuidelinePanelObj.SetActive(true);
        }

        /**
         * 特定商取引法の表示ボタンをクリックした時の処理
         */
        public void OnClickShoutori()
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_NAME.TYPE_TAP_BTN);
            ShoutoriPanelObj.SetActive(true);
        }

        /**
         * レアメタルを見るをクリックした時の処理
         */
        public void OnClickRareMetal()
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_NAME.TYPE_TAP_BTN);
            RareMetalPanelObj.SetActive(true);
            MonthlyPremiumBoxPanelObj.SetActive(false);
        }

        /**
         * 月間プレミアレアメタルボックスを見るをクリックした時の処理
         */
        public void OnClickMonthlyPremiumBox()
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_NAME.TYPE_TAP_BTN);
            RareMetalPanelObj.SetActive(false);
            MonthlyPremiumBoxPanelObj.SetActive(true);
        }

        /**
         * 購入すると指定したレアメタルの購入画面を表示する
         */
        public void OnClickPurchase(MetalPanel metalPanel)
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_NAME.TYPE_TAP_BTN);
            // PurchasePanel must receive the bank master before it is shown, since its buy button
            // reads the product id from it.
            this.PurchasePanel.SetBankMaster(metalPanel.BankMaster);
            this.PurchasePanel.gameObject.SetActive(true);
        }

        /**
         * 購入処理
         */
        public void Purchase(string productId)
        {
            // Looks up StoreListenerAccounting on this same GameObject instead of using the Store
            // field, so that component must be attached here.
            StoreListenerAccounting store = GetComponent<StoreListenerAccounting>();
            store.BuyConsumable(productId);
        }

        /**
         * 持っているレアメタル数を表示する
         */
        public void UpdateRareMetalText()
        {
            // The format "#,0" groups thousands and always prints at least one digit, so 12345
            // shows as 12,345 and 0 as 0. The separator follows the current culture.
            this.RareMetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.GetTotalRareMetal());
        }

        /// <summary>
        /// Sends the user id and price to analytics, closes the purchase view, refreshes the owned
        /// count and shows a completion dialog.
        /// </summary>
        public void OnPurchaseSucceeded(int price)
        {
            Debug.Log("OnPurchaseSucceeded");
            googleAnalytics.LogEvent("レアメタル", "購入", "ユーザーID：" + SaveDataManager.USD.User.id, price);       // GoogleAnalyticsにレアメタル購入の記録を送信
            this.PurchasePanel.gameObject.SetActive(false);
            UpdateRareMetalText();
            MessageDialog.ShowDialog("購入完了", "アイテムの購入が完了しました。", Canvas);
        }

        /**
         * 購入失敗時のリスナー.
         */
        public void OnPurchaseFailed(ShopErrorReason reason)
        {
            Debug.Log("OnPurchaseFailed: " + reason);
            // Cancellation and an already running transaction are only logged. Every other reason
            // removes the stored master data and shows a dialog saying the game returns to the
            // title.
            switch (reason)
            {
                case ShopErrorReason.USER_CANCELLED: // ユーザがキャンセルした場合
                    break;
                case ShopErrorReason.DUPLICATE_TRANSACTION: // すでに処理中のトランザクションがある場合
                    break;
                case ShopErrorReason.INITIALIZE_ERROR: // 初期化エラーが発生
                    SaveDataManager.RemoveMasterData();
                    MessageDialog.ShowDialogReturnToTitle("ショップの初期化エラー", "ショップの初期化に失敗しました。再度お試しください。\nもし直らない場合はお手数ですがサポートまでご連絡ください。\n\nタイトルに戻ります。", Canvas);
                    break;
                case ShopErrorReason.PURCHASE_ERROR: // 購入エラーが発生
                    SaveDataManager.RemoveMasterData();
                    MessageDialog.ShowDialogReturnToTitle("購入エラー", "アイテムの購入中にエラーが発生しました。\n再度ショップ画面にアクセスすると購入を再開します。\nもし直らない場合はお手数ですがサポートまでご連絡ください。\n\nタイトルに戻ります。", Canvas);
                    break;
                case ShopErrorReason.NO_PURCHASING_PRODUCT_ERROR: // 購入しようとしたアイテムが見つからないエラーが発生
                    SaveDataManager.RemoveMasterData();
                    MessageDialog.ShowDialogReturnToTitle("購入エラー", "内部エラーが発生しました。お手数ですがタイトルからやり直してください。\nもし直らない場合はお手数ですがサポートまでご連絡ください。\n\nタイトルに戻ります。", Canvas);
                    break;
                default: // 不明なエラー
                    SaveDataManager.RemoveMasterData();
                    MessageDialog.ShowDialogReturnToTitle("エラー", "エラーが発生しました。お手数ですがタイトルからやり直してください。\nもし直らない場合はお手数ですがサポートまでご連絡ください。\n\nタイトルに戻ります。", Canvas);
                    break;
            }
        }

        /**
         * チュートリアルに戻るボタンを押した時の処理
         */
        public void OnClickBackToTutorial()
        {
            // Loads the TutorialGacha scene.
            Common.SceneloadManager.Instance.SceneChange("TutorialGacha");
        }
    }
}
