/*
 * Runs the tutorial gacha screen. On start it registers a new user under the PlayerPrefs name,
 * defaulting to ななし, when the saved id is -1, and logs in otherwise; both requests lead to
 * CallBack. CallBack moves to the next tutorial step when isResultDisp is set and the user already
 * has a record for either tutorial gacha. Otherwise it plays the lab music, shows the metal
 * counts, picks the rare metal panel and opens the result popup if the last draw added parts. The
 * static isResultDisp links this screen with BtnTutorialGachaStart, which clears it before each
 * draw.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Lab
{
    /// <summary>
    /// チュートリアルガチャ画面に配置されているTutorialGachaManagerに
    /// アタッチして使用するスクリプト
    /// </summary>
    public class TutorialGachaManager : MonoBehaviour
    {
        public Text RareMetalText;
        public Text MetalText;
        public GameObject MissingRareMetalObject;
        public GameObject RareMetalObject;
        public GameObject GachaFixPopup;
        public GameObject GachaFreePopup;
        public GameObject GachaResultPopup;
        /// <summary>
        /// This is the rare metal cost of the fixed draw; totals below it show the missing panel
        /// and send the fixed button to the shop.
        /// </summary>
        public const int FIX_RARE_METAL_NUM = 50;
        #region コールバック関数
        /// <summary>
        /// Startの時のコールバック関数
        /// </summary>
        private void Start()
        {
            if (SaveDataManager.USD.User.id == -1)
            {
                GetComponent<JsonResponse>().MemberRegistration(PlayerPrefs.GetString("UserName", "ななし"), CallBack);

            }
            else
            {
                GetComponent<JsonResponse>().Login(CallBack);
            }
        }

        /// <summary>
        /// Json通信が終了したときのコールバック関数
        /// </summary>
        public void CallBack()
        {
            // The key is removed after either request returns, although only the registration path
            // reads it.
            PlayerPrefs.DeleteKey("UserName");
            int tutorialGachaId1 = SaveDataManager.MasterData.MasterConstantList.Find(f => f.name == "TUTORIAL_GACHA_ID1").value;
            int tutorialGachaId2 = SaveDataManager.MasterData.MasterConstantList.Find(f => f.name == "TUTORIAL_GACHA_ID2").value;
            if (isResultDisp && (SaveDataManager.UserGachaList.Find(f => f.gachaId == tutorialGachaId1) != null || SaveDataManager.UserGachaList.Find(f => f.gachaId == tutorialGachaId2) != null))
            {
                TutorialManager.NextTutorial();
                return;
            }

            SoundManager.Instance.PlayBGM(const_bgm.BGM_LAB);

            // テキストに所持メタルとレアメタルを表示
            MetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.normalMetal);
            // The format {0:#,0} adds group separators and no decimals, so 12345 shows as 12,345
            // under a comma culture.
            RareMetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.GetTotalRareMetal());

            // 所持レアメタルオブジェクトを表示させるかどうか
            if (SaveDataManager.UserGame.GetTotalRareMetal() >= FIX_RARE_METAL_NUM)
            {
                MissingRareMetalObject.SetActive(false);
                RareMetalObject.SetActive(true);
            }
            else
            {
                MissingRareMetalObject.SetActive(true);
                RareMetalObject.SetActive(false);
            }

            // ガチャ結果確認ポップアップを表示させるかどうか
            if (LabManager.GetGachaPartsList.Count != 0)
            {
                GameObject newObj = Instantiate(GachaResultPopup);
                // Indexing [0] requires at least one object tagged Canvas in the scene.
                newObj.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
                // With the flag set, the next CallBack advances the tutorial instead of showing
                // this screen again, provided a tutorial gacha record exists.
                isResultDisp = true;
            }
        }
        #endregion

        #region 外部参照
        /// <summary>
        /// 確定ガチャボタンを押した時の処理
        /// </summary>
        public void TapBtnFixGachaConfirmation()
        {
            // For example, a total of 49 loads MetalShop, while a total of 50 opens the
            // confirmation popup.
            if (SaveDataManager.UserGame.GetTotalRareMetal() < FIX_RARE_METAL_NUM)
            {
                SceneloadManager.Instance.SceneChange("MetalShop");
                return;
            }
            SoundManager.Instance.PlaySE(const_se.SE_ENTER);
            GameObject newObj = Instantiate(GachaFixPopup);
            newObj.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            newObj.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text =
                  "レアメタルを" + FIX_RARE_METAL_NUM + "個消費して\nパーツを11回開発しますか？";
        }

        /// <summary>
        /// 無料ガチャボタンを押した時の処理
        /// </summary>
        public void TapBtnFreeGachaConfirmation()
        {
            SoundManager.Instance.PlaySE(const_se.SE_ENTER);
            GameObject newObj = Instantiate(GachaFreePopup);
            newObj.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            newObj.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text =
                "無料でパーツを11回開発しますか？";
        }
        #endregion 外部参照

        public static bool isResultDisp = true;
    }
}
