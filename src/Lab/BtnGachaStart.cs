/*
 * Starts a gacha draw for the currently selected gacha. TapGachaStart looks up the single-draw or
 * multi-draw entry, checks the matching currency, and either shows an insufficient-funds popup or
 * snapshots the owned parts and sends the draw request. GachaCallBack runs after the response: it
 * logs analytics, refreshes the currency texts, works out which parts are new by comparing against
 * the snapshot, and loads a rare or normal result scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;
using UnityEngine.SceneManagement;

namespace Lab
{
    public class BtnGachaStart : MonoBehaviour
    {

        public GameObject MyPrefab;
            public GameObject RareMetalMissingPrefab;
            public GameObject MetalMissingPrefab;

        /// <summary>
        /// Set on entry, it blocks further taps until GachaCallBack clears it at its end.
        /// </summary>
        bool isPushReloadButton;

        public GoogleAnalyticsV4 googleAnalytics;

        /// <summary>
        /// Shared between TapGachaStart and GachaCallBack, so the callback reports and diffs
        /// against the entry that was actually requested.
        /// </summary>
        MasterGachaHash TapGachaMast = new MasterGachaHash();
        public void TapGachaStart(int num)
        {
            // サスペンド中のガチャ押したらreturn
            if (isPushReloadButton == true)
            {
                return;
            }
            isPushReloadButton = true;

            List<MasterGachaHash> NowgachaList = SaveDataManager.MasterData.MasterGachaList.FindAll(f => f.priority == LabManager.NowGachaNo);
            // 回ガチャ
            if (num == 1)
            {
                // num 1 takes the single-draw entry of the current gacha, and any other value
                // takes the first entry whose draw count is not the single one.
                TapGachaMast = NowgachaList.Find(F => F.num == (int)GeneralDefine.Gacha.Gacha_One);
            }
            else
            {
                TapGachaMast = NowgachaList.Find(F => F.num != (int)GeneralDefine.Gacha.Gacha_One);
            }
            // お金が足りてない
            if ((TapGachaMast.payType == (int)GeneralDefine.Pay.PayType_ChargeRareMetal && SaveDataManager.UserGame.chargeRareMetal + SaveDataManager.UserGame.freeRareMetal < TapGachaMast.price) ||
                (TapGachaMast.payType == (int)GeneralDefine.Pay.PayType_Metal && SaveDataManager.UserGame.normalMetal < TapGachaMast.price))
            {
                SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Cancel);
                if (TapGachaMast.payType == (int)GeneralDefine.Pay.PayType_ChargeRareMetal)
                {
                    GameObject.Instantiate(RareMetalMissingPrefab, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
                }
                else if (TapGachaMast.payType == (int)GeneralDefine.Pay.PayType_Metal)
                {
                    GameObject.Instantiate(MetalMissingPrefab, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
                }
                Destroy(MyPrefab);

            }
            // お金が足りてる
            else
            {

                // 音楽再生
                SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);

                // 確認画面に当たった新規のパーツIDが表示できるように準備する
                LabManager.PrevGachaPartsList.Clear();
                // Copies of the parts and acquired lists taken before the request let the callback
                // and the result screen tell which entries the draw added.
                LabManager.PrevGachaPartsList = new List<UserPartsHash>(SaveDataManager.UserPartsList);
                LabManager.PrevGachaAcquiredPartsList.Clear();
                LabManager.PrevGachaAcquiredPartsList = new List<int>(SaveDataManager.USD.AcquiredPartsList);


                this.GetComponent<JsonResponse>().Gacha(TapGachaMast.id, GachaCallBack);
            }
        }

        public void GachaCallBack()
        {
            // Google Analytics
            // ガチャ開始
            googleAnalytics.LogEvent("ガチャ", "開始", "ガチャID：" + TapGachaMast.id, 1);
            // 料金によってリソース名変える
            if (TapGachaMast.payType == (int)GeneralDefine.Pay.PayType_ChargeRareMetal)
            {
                googleAnalytics.LogEvent("レアメタル", "消費", "レアメタルガチャ", TapGachaMast.price);
            }
            else
            {
                googleAnalytics.LogEvent("メタル", "消費", "メタルガチャ", TapGachaMast.price);
            }
            GameObject.Find("Canvas/SafeArea/Header/MetalText").GetComponent<Text>().text = string.Format("{0:#,0}", SaveDataManager.UserGame.normalMetal);
            GameObject.Find("Canvas/SafeArea/Header/RareMetalText").GetComponent<Text>().text = string.Format("{0:#,0}", SaveDataManager.UserGame.chargeRareMetal + SaveDataManager.UserGame.freeRareMetal);
            Destroy(MyPrefab);

            LabManager.GetGachaPartsList = new List<UserPartsHash>(SaveDataManager.UserPartsList);
            // New parts are those in the updated list that the pre-draw snapshot does not contain.
            LabManager.GetGachaPartsList.RemoveAll(LabManager.PrevGachaPartsList.Contains);

            // Google Analytics 
            // パーツ獲得
            for (int i = 0; i < LabManager.GetGachaPartsList.Count; i++)
            {
                googleAnalytics.LogEvent("パーツ", "獲得", "パーツID：" + LabManager.GetGachaPartsList[i].partsId, 1);
            }

            // レア度かレア度以上が含まれているか
            bool GachaFlag = false;
            // Marks the result as rare when any new part has rarity 4 or higher.
            for (int i = 0; i < LabManager.GetGachaPartsList.Count; i++)
            {
                if (4 <= MasterAccessor.GetPartsMaster(LabManager.GetGachaPartsList[i].partsId).rarity)
                {
                    GachaFlag = true;
                    break;
                }
            }

            // 確率でガチャ演出
            float _GachaRnd = UnityEngine.Random.Range(0.0f, 1.0f);
            // A rare result picks the rare scene with about 80% chance. A roll of 0.63 gives
            // gacha_rare_mv and 0.9 gives gacha_mv. Without a rare part the normal scene is always
            // used.
            if (GachaFlag && _GachaRnd <= 0.8)
            {
                SceneManager.LoadScene("gacha_rare_mv");
            }
            else
            {
                SceneManager.LoadScene("gacha_mv");
            }
            isPushReloadButton = false;


        }
    }
}
