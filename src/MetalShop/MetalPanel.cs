/*
 * One entry in the shop list. SetBankMaster keeps the bank master for the purchase handler and
 * shows its total rare metal, price, bonus line and pack image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Common;
using mv;

namespace MetalShop
{
    /**
     * スクロールビューの個々のアイテム表示用パネル.
     */
    public class MetalPanel : MonoBehaviour
    {
        public Text RareMetalText;  //・レアメタルの個数を表示するText
        public Text PriceText;  //・価格を表示するText
        public Text OtokuText;  //・どれだけお得かを表示するText
        public Image Image; //・レアメタルの画像を表示するImage
        public Sprite[] RareMetalImages;    //・レアメタルの画像群
        public Button PurchaseButton;
        [HideInInspector]
        public MasterBankHash BankMaster;

        /**
         * パネルに表示する設定変数.
         */
        public void SetBankMaster(MasterBankHash bankMaster)
        {
            this.BankMaster = bankMaster;
            this.RareMetalText.text = bankMaster.GetTotalRareMetal().ToString();
            this.PriceText.text = bankMaster.googlePrice.ToString();
            //ボーナスレアメタルが0以上だったらボーナス分を表示する
            if (bankMaster.freeRareMetal > 0)
            {
                // Only a positive free amount shows the bonus line; for example, 5 gives
                // 5個(無償)お得！, while zero clears the text.
                this.OtokuText.text = string.Format("{0}個(無償)お得！", bankMaster.freeRareMetal);
            }
            else
            {
                this.OtokuText.text = string.Empty;
            }
            // The sprite index is id - 1, so bank id 1 uses RareMetalImages[0], and ids must stay
            // within the array.
            this.Image.sprite = this.RareMetalImages[bankMaster.id - 1];
        }
    }
}
