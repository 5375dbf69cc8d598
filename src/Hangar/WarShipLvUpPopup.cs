/*
 * Warship level-up popup. The level comes from adjustPartsNum: each level adds
 * WAR_SHIP_LEVEL_PARTS_NUM to parts capacity, so the level is adjustPartsNum / 10 + 1. Start shows
 * the current and next level, the ship image and the capacity before and after. TapWarShipLvUp
 * buys the upgrade through JsonResponse.ShopBuy when any rare metal is held, and the callback
 * closes the popup and refreshes the header.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Common;

namespace Hangar
{
    public class WarShipLvUpPopup : MonoBehaviour
    {
        public GameObject WarShipPopupPrefab;
        public Image WarShipImage;
        public Text WarShipLvText;
        public Text WarShipLvUpText;
        public Text LimitText;
        public Text LimitLvUpText;

        public const int WAR_SHIP_LEVEL_PARTS_NUM = 10;     //戦艦レベル1アップごとの所持数増減値
        public const int WAR_SHIP_LEVEL_MAX = 5;        //戦艦レベルの上限

        void Start()
        {
            // The image uses the next level's number: with adjustPartsNum 20 the current level is
            // 3, so "Graphics/Ship/ship4" is loaded and the texts read 3 and 4.
            WarShipImage.sprite = Resources.Load<Sprite>("Graphics/Ship/ship" + (SaveDataManager.UserGame.adjustPartsNum / WAR_SHIP_LEVEL_PARTS_NUM + 2));
            WarShipLvText.text = (SaveDataManager.UserGame.adjustPartsNum / WAR_SHIP_LEVEL_PARTS_NUM + 1).ToString();
            WarShipLvUpText.text = (SaveDataManager.UserGame.adjustPartsNum / WAR_SHIP_LEVEL_PARTS_NUM + 2).ToString();
            // Capacity is basePartsNum plus adjustPartsNum, and the next level adds 10 more; a
            // base of 50 with an adjustment of 20 shows 70, then 80.
            LimitText.text = (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum).ToString();
            LimitLvUpText.text = (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum + WAR_SHIP_LEVEL_PARTS_NUM).ToString();
        }

        //戦艦レベルアップボタンをタップしたときの関数 
        public void TapWarShipLvUp()
        {
            // Only checks that charged plus free rare metal is not zero; the price itself is not
            // compared here.
            if (SaveDataManager.UserGame.chargeRareMetal + SaveDataManager.UserGame.freeRareMetal != 0)
            {
                GetComponent<JsonResponse>().ShopBuy((int)GeneralDefine.BUY_ID.WARSHIP_LEVEL, ShopBuyCallBack);
                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapBtnSE);
            }
            else
            {
                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
            }
        }
        /// <summary>
        /// 戦艦レベルアップポップアップを削除する処理
        /// </summary>
        public void ShopBuyCallBack()
        {
            Destroy(WarShipPopupPrefab);
            GameObject.Find("Canvas/SafeArea/Header/CapacityText").GetComponent<Text>().text = SaveDataManager.UserPartsList.Count.ToString() + "/" + (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum).ToString();
            GameObject.Find("Canvas/SafeArea/Header/WarshipLvText").GetComponent<Text>().text = (SaveDataManager.UserGame.adjustPartsNum / WAR_SHIP_LEVEL_PARTS_NUM + 1).ToString();
            //戦艦レベルが上限に達している場合は戦艦強化ボタンを非アクティブにします 
            if (SaveDataManager.UserGame.adjustPartsNum / WAR_SHIP_LEVEL_PARTS_NUM + 1 >= 5)
            {
                GameObject.Find("Canvas/SafeArea/Header/BtnWarshipLvUp").SetActive(false);
            }
        }
    }
}
