/*
 * Confirmation view for one rare metal pack. SetBankMaster stores the pack and shows its total,
 * price and image; the buy button passes its googleShopId to MetalShopManager.Purchase, and cancel
 * hides the view.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace MetalShop
{
    /**
     * 購入画面
     */
    public class PurchasePanel : MonoBehaviour
    {
        public MetalShopManager MetalShopManager;
        public Text RareMetalText;  //・レアメタル数を表示するText
        public Text PriceText;  //・値段を表示するText
        public Image Image; //・レアメタルの画像を表示するImage
        public Button PurcahseButton;
        public Button CancelButton;
        public Canvas Canvas;
        public Sprite[] RareMetalImages;    //・レアメタルの画像

        private MasterBankHash bankMaster;

        /**
         * パネルを初期化する
         */
        public void SetBankMaster(MasterBankHash bankMaster)
        {
            this.bankMaster = bankMaster;
            this.RareMetalText.text = bankMaster.GetTotalRareMetal().ToString();
            this.PriceText.text = bankMaster.googlePrice.ToString();
            // The image index is id - 1, so ids must start at 1 and not exceed
            // RareMetalImages.Length.
            this.Image.sprite = this.RareMetalImages[bankMaster.id - 1];
        }

        /**
         * 購入するボタンがクリックされた時の処理
         */
        public void OnClickPurchase()
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_NAME.TYPE_TAP_BTN);
            // Requires SetBankMaster to have run first, because bankMaster stays null until then.
            this.MetalShopManager.Purchase(this.bankMaster.googleShopId);
        }

        /**
         * キャンセルボタンがクリックされた時の処理
         */
        public void OnClickCancel()
        {
            SoundManager.Instance.PlaySE((int)SoundManager.SE_TYPE.CANCEL);
            gameObject.SetActive(false);
        }
    }
}
