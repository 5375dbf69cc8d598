/*
 * Drives the tutorial gacha button. A tap snapshots the user's parts, then sends a draw request
 * through JsonResponse; the callback works out which parts are new and loads a movie scene. The
 * fixed path chains two requests, first the TUTORIAL_GACHA_ID_ETC draw and then the
 * TUTORIAL_GACHA_ID1 draw, before reaching TutorialGachaCallBack, while the other path draws
 * TUTORIAL_GACHA_ID2 directly. A flag ignores repeated taps until that callback runs, and the tap
 * clears TutorialGachaManager.isResultDisp so the lab screen shows the results when the player
 * returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;
using UnityEngine.UI;

namespace Lab
{
    public class BtnTutorialGachaStart : MonoBehaviour
    {
        public GameObject MyPrefab;

        public GoogleAnalyticsV4 googleAnalytics;

        /// <summary>
        /// ボタン連打防止用の変数.
        /// </summary>
        private bool isPushReloadButton = false;

        #region コールバック関数
        /// <summary>
        /// ガチャスタートのタップ時の処理.
        /// </summary>
        public void TapGachaStart(bool is_Fix)
        {
            // ボタン連打防止用の処理です.
            if (isPushReloadButton)
            {
                return;
            }

            // The flag stays true until TutorialGachaCallBack resets it, so every tap made before
            // the draw completes is ignored.
            isPushReloadButton = true;

            SoundManager.Instance.PlaySE(const_se.SE_ENTER);

            int fixGachaId = SaveDataManager.MasterData.MasterConstantList.Find(f => f.name == "TUTORIAL_GACHA_ID_ETC").value;

            int tutorialGachaId = SaveDataManager.MasterData.MasterConstantList.Find(f => f.name == "TUTORIAL_GACHA_ID2").value;

            // ガチャを引く前のリストを更新する
            LabManager.PrevGachaPartsList.Clear();
            // The snapshot is taken before the request so the callback can compare it with the
            // parts list after the draw.
            LabManager.PrevGachaPartsList = new List<UserPartsHash>(SaveDataManager.UserPartsList);

            if (is_Fix)
            {
                GetComponent<JsonResponse>().Gacha(fixGachaId, FixGachaCallBack);
            }
            else
            {
                GetComponent<JsonResponse>().Gacha(tutorialGachaId, TutorialGachaCallBack);
            }

            // 再度"ガチャ"に入った時に結果表示する
            TutorialGachaManager.isResultDisp = false;
        }

        /// <summary>
        /// ガチャ確定ボタンを押した時の処理.
        /// </summary>
        public void FixGachaCallBack()
        {
            int fixGachaId = SaveDataManager.MasterData.MasterConstantList.Find(f => f.name == "TUTORIAL_GACHA_ID1").value;
            googleAnalytics.LogEvent("チュートリアル", "確定ガチャ", "ユーザーID：" + SaveDataManager.USD.User.id, 1);
            // This is the second request of the fixed path, and its completion leads to the same
            // callback as the free path.
            GetComponent<JsonResponse>().Gacha(fixGachaId, TutorialGachaCallBack);
        }

        /// <summary>
        /// ガチャを引くボタンを押した時の処理.
        /// </summary>
        public void TutorialGachaCallBack()
        {
            GameObject.Find("Canvas/SafeArea/Header/RareMetalText").GetComponent<Text>().text =
                (SaveDataManager.UserGame.chargeRareMetal + SaveDataManager.UserGame.freeRareMetal).ToString();
            Destroy(MyPrefab);

            // Result画面用に取得したパーツリストを入れ替える
            LabManager.GetGachaPartsList = new List<UserPartsHash>(SaveDataManager.UserPartsList);
            // Removes every entry that the pre-draw snapshot contains, leaving only the parts this
            // draw added.
            LabManager.GetGachaPartsList.RemoveAll(LabManager.PrevGachaPartsList.Contains);

            //  ガチャで入手したパーツを記録
            for (int i = 0; i < LabManager.GetGachaPartsList.Count; i++)
            {
                googleAnalytics.LogEvent("パーツ", "獲得", "パーツID：" + LabManager.GetGachaPartsList[i].partsId, 1);
            }

            // チュートリアルガチャではレア演出を一定の確率で発生させるため、入手したパーツの中にレアリティ4以上のパーツが存在するか判定する
            bool isRarityHigh = false;
            for (int i = 0; i < LabManager.GetGachaPartsList.Count; i++)
            {
                if (MasterAccessor.GetPartsMaster(LabManager.GetGachaPartsList[i].partsId).rarity >= 4)
                {
                    isRarityHigh = true;
                    break;
                }
            }
            float rndRare = Random.Range(0.0f, 1.0f);
            // Only a draw containing a part of rarity 4 or higher can play the rare movie, and
            // only with a roll up to 0.8; for example, 0.75 loads gacha_rare_mv and 0.9 loads
            // gacha_mv.
            if (isRarityHigh && rndRare <= 0.8f)
            {
              SceneManager.LoadScene("gacha_rare_mv");
            }
            else
            {
                SceneManager.LoadScene("gacha_mv");
            }
            isPushReloadButton = false;
        }
        #endregion
    }
}
