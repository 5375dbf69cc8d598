/*
 * Handles in-app purchases of consumable items through Unity IAP. Awake collects distinct store
 * product IDs from the master bank list, and a product's position in that array is the index used
 * by the purchase callbacks. Init registers the products and UnityPurchasing then calls
 * OnInitialized, which keeps the store controller in a static field shared by every instance. A
 * purchase is sent to the server by ProcessPurchase, left pending, and is confirmed only after the
 * server callback, which then reports the bank row's price through OnSucceeded; failures are
 * reported through OnFailed with a ShopErrorReason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Common
{
    [System.Serializable]
    public class PurchaseSucceededEvent : UnityEvent<int>
    {
    }

    [System.Serializable]
    public class PurchaseFailedEvent : UnityEvent<ShopErrorReason>
    {
    }

    public class StoreListenerAccounting : MonoBehaviour, IStoreListener
    {
        public Canvas Canvas;
        public GameObject LoadingPrefab;
        public GameObject BlackPanelPrefab;

        private string[] productIds;
        private static IStoreController m_StoreController;
        private GameObject LoadingPanel;
        public Text ReText;
        public PurchaseSucceededEvent OnSucceeded = new PurchaseSucceededEvent();
        public PurchaseFailedEvent OnFailed = new PurchaseFailedEvent();
        /// <summary>
        /// Set while a purchase is running so a second tap is ignored; cleared on failure or in the
        /// server callback.
        /// </summary>
        bool isPushReloadButton;

        private void Awake()
        {
            var temp = new List<string>();
            foreach (var bank in SaveDataManager.MasterData.MasterBankList)
            {
                temp.Add(bank.googleShopId);
            }
            // Distinct collapses bank rows sharing one shop ID into a single product, so
            // productIds can be shorter than MasterBankList and its indices do not match the
            // list's.
            productIds = temp.Distinct().ToArray();
        }

        //ボタンを押してInit開始
        public void Init()
        {
            // The loading panel stays on screen until OnInitialized destroys it.
            LoadingPanel = Instantiate(LoadingPrefab, Canvas.transform) as GameObject;
            var module = StandardPurchasingModule.Instance();
            var builder = ConfigurationBuilder.Instance(module);

            builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

            foreach (var productId in productIds)
            {
                // Each product uses the same ID on both Google Play and the Apple App Store.
                builder.AddProduct(productId, ProductType.Consumable, new IDs
                {
                    {productId, GooglePlay.Name},
                    {productId, AppleAppStore.Name}
                });
            }

            UnityPurchasing.Initialize(this, builder);
        }

        //購入開始
        public void BuyConsumable(string productId)
        {
            //もしリロード中だったらリターン
            if (isPushReloadButton)
            {
                return;
            }
            //リロードボタンを押した
            isPushReloadButton = true;

            //色つきのパネル
            LoadingPanel = Instantiate(BlackPanelPrefab, Canvas.transform) as GameObject;
            BuyProductID(productId);
        }

        //購入確定
        public void ConfirmPendingPurchase(int productNo)
        {
            // productNo is an index into productIds, not into MasterBankList.
            var product = m_StoreController.products.WithID(this.productIds[productNo]);
            if (product != null)
            {
                Debug.Log("ConfirmPendingPurchase()");
                m_StoreController.ConfirmPendingPurchase(product);
            }
        }

        //各メソッドのキック
        void BuyProductID(string productId)
        {
            if (m_StoreController == null)
            {
                Debug.LogError("Not Initialize !!!");
                return;
            }

            try
            {
                foreach (var item in m_StoreController.products.all)
                {
                    Debug.Log("availableToPurchase:" + item.availableToPurchase);
                    Debug.Log("id:" + item.definition.id);
                    Debug.Log("type:" + item.definition.type);
                    Debug.Log("storeSpecificId:" + item.definition.storeSpecificId);

                    Debug.Log("transactionID:" + item.transactionID);
                    Debug.Log("isoCurrencyCode:" + item.metadata.isoCurrencyCode);
                    Debug.Log("localizedTitle:" + item.metadata.localizedTitle);
                    Debug.Log("localizedDescription:" + item.metadata.localizedDescription);
                    Debug.Log("localizedPrice:" + item.metadata.localizedPrice);
                }

                var product = m_StoreController.products.WithID(productId);

                // A product that is missing or not available for purchase is reported as
                // NO_PURCHASING_PRODUCT_ERROR, and the busy flag is cleared so the player can try
                // again.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    isPushReloadButton = false;
                    OnFailed.Invoke(ShopErrorReason.NO_PURCHASING_PRODUCT_ERROR);
                }
            }
            catch (Exception e)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
                isPushReloadButton = false;
                OnFailed.Invoke(ShopErrorReason.UNKNOWN);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            if (LoadingPanel != null)
            {
                Destroy(LoadingPanel);
            }
            m_StoreController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
            OnFailed.Invoke(ShopErrorReason.INITIALIZE_ERROR);
        }

        //レシートをサーバーへ送信
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (LoadingPanel != null)
            {
                Destroy(LoadingPanel);
            }
            bool validPurchase = false;

            for (int i = 0; i < productIds.Length; i++)
            {
                // 有効な商品IDか検証
                if (String.Equals(args.purchasedProduct.definition.id, productIds[i], StringComparison.Ordinal))
                {
                    Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                    if (args.purchasedProduct.hasReceipt)
                    {
                        Debug.Log("receipt received");
                        // A C# for-loop variable is shared by every closure made in the loop, so
                        // the callback would otherwise see the final value of i; the local copy
                        // keeps this iteration's index.
                        var index = i; //PurcaseBankCallBackで毎回コピーしないと正常に動かない
                        // The receipt is sent to the server, and the purchase is confirmed only
                        // when the server calls back.
                        GetComponent<JsonResponse>().PurcaseBank(args.purchasedProduct.receipt, () =>
                        {
                            PurcaseBankCallBack(index);
                        });
                        validPurchase = true;
                    }
                }
            }
            if (!validPurchase)
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // まだ処理することがあるので保留に変更
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            if (LoadingPanel != null)
            {
                Destroy(LoadingPanel);
            }
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                                            product.definition.storeSpecificId, failureReason));
            isPushReloadButton = false;
            // Cancellations and duplicate transactions get their own reasons so listeners can
            // handle them apart from other purchase errors.
            if (failureReason == PurchaseFailureReason.UserCancelled)
            {
                 OnFailed.Invoke(ShopErrorReason.USER_CANCELLED);
            }
            else if (failureReason == PurchaseFailureReason.DuplicateTransaction)
            {
                 OnFailed.Invoke(ShopErrorReason.DUPLICATE_TRANSACTION);
            }
            else
            {
                 OnFailed.Invoke(ShopErrorReason.PURCHASE_ERROR);
            }
        }

        public void PurcaseBankCallBack(int index)
        {
            //リロードボタン解除
            isPushReloadButton = false;
            ConfirmPendingPurchase(index);
            var bankValue = 0;
            var productId = productIds[index];
            // Find returns the first bank row with this shop ID, so when several rows share an ID
            // the price reported is the first row's. If no row matches, Find returns null and
            // reading googlePrice throws.
            bankValue = SaveDataManager.MasterData.MasterBankList.Find((MasterBankHash f) => f.googleShopId == productId).googlePrice;

            Debug.Log("PurcaseBankCallBack");
            OnSucceeded.Invoke(bankValue);
        }
    }
}
