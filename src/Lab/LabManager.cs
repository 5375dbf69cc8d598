/*
 * Drives the lab screen, where the player picks one of up to three lotteries and starts a draw.
 * Static fields hold state shared with GachaResultPopup: the selected lottery priority, the part
 * ids already seen and the parts of the last draw. Start applies a pending banner selection and
 * opens the result popup if a draw left parts to show. It then calls GachaUpDate, which every
 * selection change reruns to redraw prices, currency icons, art and banner buttons from the master
 * lottery entries. Swipes and banner taps change the selection, and TapBtnGachaConfirmation opens
 * the purchase confirmation.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Lab
{
    public class LabManager : MonoBehaviour
    {
        /// <summary>
        /// Priority of the selected lottery, from 1 to 3; the master entries with this priority
        /// make up the lottery shown.
        /// </summary>
        public static int NowGachaNo = 1;
        public static List<UserPartsHash> PrevGachaPartsList = new List<UserPartsHash>();
        /// <summary>
        /// Part ids already seen; GachaResultPopup hides the new marker for any id found here.
        /// </summary>
        public static List<int> PrevGachaAcquiredPartsList = new List<int>();
        /// <summary>
        /// Parts from the latest draw. If this list is non-empty when Start runs, Start opens the
        /// result popup, which then clears it.
        /// </summary>
        public static List<UserPartsHash> GetGachaPartsList = new List<UserPartsHash>();

        public Button[] BtnGachaOff;
        public Button[] BtnGachaOn;
        public Image GachaTitle;

        public Image GachaBG;
        public Text RareMetalText;
        public Text MetalText;
        public Text ManyBtnNumText;

        public Text OncepriceText;
        public Text ManypriceText;
        public GameObject OnceRareMetalIcon;
        public GameObject OnceMetalIcon;
        public GameObject ManyRareMetalIcon;
        public GameObject ManyMetalIcon;

        public Button BtnOnce;
        public Button BtnMany;

        public Sprite RareMetalBtnSprite;
        public Sprite MetalBtnSprite;

        public GameObject Note;
        public GameObject MetalGachaNote;

        public GameObject GachaOncePopup;
        public GameObject GachaManyPopup;
        public GameObject HangarOverPopup;
        public GameObject GachaResultPopup;

        /// <summary>
        /// Pointer positions at press and release, compared in BtnUp to detect a horizontal swipe.
        /// </summary>
        private Vector3 StartTapPos;
        private Vector3 EndTapPos;

        // Use this for initialization
        void Start()
        {
            SoundManager.Instance.PlayBGM(const_bgm.BGM_LAB);

            // A BannerValue other than -1 selects that lottery once; resetting it to -1 keeps
            // later visits from reapplying it.
            if (SaveDataManager.BannerValue != -1)
            {
                NowGachaNo = SaveDataManager.BannerValue;
                SaveDataManager.BannerValue = -1;
            }

            if (GetGachaPartsList.Count != 0)
            {
                GameObject ResultWindow = Instantiate(GachaResultPopup);
                ResultWindow.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            }

            GachaUpDate();
        }

        /// <summary>
        /// ガチャの表示の更新
        /// </summary>
        public void GachaUpDate()
        {
            // Requires both a num 1 entry and another entry for this lottery. If either is
            // missing, Find returns null and the property reads below throw.
            List<MasterGachaHash> MasterGachaHashFirst = SaveDataManager.MasterData.MasterGachaList.FindAll(f => f.priority == NowGachaNo);

            OncepriceText.text = MasterGachaHashFirst.Find(F => F.num == 1).price.ToString();
            // For example, a multi entry with num 10 labels the button 10回開発.
            ManyBtnNumText.text = MasterGachaHashFirst.Find(F => F.num != 1).num.ToString() + "回開発";
            ManypriceText.text = MasterGachaHashFirst.Find(F => F.num != 1).price.ToString();

            // The single-draw entry's payType sets both buttons. A value of 1 gives the rare metal
            // icons, sprites and Note; any other value gives the metal versions and
            // MetalGachaNote.
            if (MasterGachaHashFirst.Find(F => F.num == 1).payType == 1)
            {
                OnceRareMetalIcon.SetActive(true);
                ManyRareMetalIcon.SetActive(true);
                OnceMetalIcon.SetActive(false);
                ManyMetalIcon.SetActive(false);
                BtnOnce.image.sprite = RareMetalBtnSprite;
                BtnMany.image.sprite = RareMetalBtnSprite;

                Note.SetActive(true);
                MetalGachaNote.SetActive(false);
            }
            else
            {
                OnceRareMetalIcon.SetActive(false);
                ManyRareMetalIcon.SetActive(false);
                OnceMetalIcon.SetActive(true);
                ManyMetalIcon.SetActive(true);
                BtnOnce.image.sprite = MetalBtnSprite;
                BtnMany.image.sprite = MetalBtnSprite;

                Note.SetActive(false);
                MetalGachaNote.SetActive(true);
            }

            // 背景画像セット
            int bgIndex = MasterGachaHashFirst.Find(F => F.num == 1).bgId;
            // The single entry's bgId picks both sprites, e.g. bgId 2 loads GachaBG2 and
            // GachaTitle2.
            GachaBG.sprite = AssetBundleLoad.AssetLoadSprite("gachaimage", "GachaBG" + bgIndex);
            GachaTitle.sprite = AssetBundleLoad.AssetLoadSprite("gachaimage", "GachaTitle" + bgIndex);

            // 所持しているメタル,レアメタルの更新
            MetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.normalMetal);
            RareMetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.chargeRareMetal + SaveDataManager.UserGame.freeRareMetal);

            // ガチャボタン
            for (int i = 0; i < 3; i++)
            {
                // Button i covers priority i+1, and a priority with no master entry hides both its
                // buttons. Otherwise the first entry's bgId picks the off and on sprites, and only
                // the selected lottery shows its on button.
                if (SaveDataManager.MasterData.MasterGachaList.Find(f => f.priority == i + 1) != null)
                {
                    BtnGachaOff[i].image.sprite = AssetBundleLoad.AssetLoadSprite("gachaimage", "GachaButton" + SaveDataManager.MasterData.MasterGachaList.Find(f => f.priority == i + 1).bgId);
                    BtnGachaOn[i].image.sprite = AssetBundleLoad.AssetLoadSprite("gachaimage", "GachaButtonOn" + SaveDataManager.MasterData.MasterGachaList.Find(f => f.priority == i + 1).bgId);
                    if (i + 1 == NowGachaNo)
                    {
                        BtnGachaOn[i].gameObject.SetActive(true);
                        BtnGachaOff[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        BtnGachaOn[i].gameObject.SetActive(false);
                        BtnGachaOff[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    BtnGachaOff[i].gameObject.SetActive(false);
                    BtnGachaOn[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// ガチャの切り替えが押された時の処理
        /// </summary>
        public void TapBtnGachaBanner(int priority)
        {
            SoundManager.Instance.PlaySE(0);

            // The swipe handler also takes this path, so a swipe plays the same sound and redraws
            // even when the selection did not change.
            NowGachaNo = priority;
            GachaUpDate();
        }

        public void BtnDown()
        {
            StartTapPos = Input.mousePosition;
        }

        public void BtnUp()
        {
            EndTapPos = Input.mousePosition;

            float distance_x = EndTapPos.x - StartTapPos.x;
            float distance_y = EndTapPos.y - StartTapPos.y;

            // A swipe counts only when horizontal movement beats vertical movement and exceeds 50
            // pixels. For example, moving from x 300 to x 420 with 20 vertical is a rightward
            // swipe of 120 and selects the previous lottery.
            if (Mathf.Abs(distance_y) < Mathf.Abs(distance_x))
            {
                float judge = 50;
                if (Mathf.Abs(distance_x) > judge)
                {
                    if (distance_x > 0.0f)
                    {
                        NowGachaNo--;
                        // Stays within 1 to 3; going on to the next one stops at the last lottery the master defines.
                        if (NowGachaNo <= 0)
                        {
                            NowGachaNo = 1;
                        }
                        TapBtnGachaBanner(NowGachaNo);
                    }
                    else
                    {
                        NowGachaNo++;
                        if (NowGachaNo >= 4 || SaveDataManager.MasterData.MasterGachaList.Find(f => f.priority == NowGachaNo) == null)
                        {
                            NowGachaNo--;
                        }
                        TapBtnGachaBanner(NowGachaNo);
                    }
                }
            }
        }

        /// <summary>
        /// 押されたボタンのガチャのプレハブを生成
        /// </summary>
        public void TapBtnGachaConfirmation(int num)
        {
            SoundManager.Instance.PlaySE(0);

            // Uses the same hangar limit as the repeat button: owned parts at or above base plus
            // adjusted capacity open the hangar-full popup and stop here.
            if (SaveDataManager.UserPartsList.Count >= SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum)
            {
                Instantiate(HangarOverPopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
                return;
            }

            List<MasterGachaHash> MasterGachaHashFirst = SaveDataManager.MasterData.MasterGachaList.FindAll(f => f.priority == NowGachaNo);
            // num 1 opens the single-draw confirmation; any other value opens the multi-draw one.
            if (num == 1)
            {
                MasterGachaHash master_gacha = MasterGachaHashFirst.Find(F => F.num == 1);

                GameObject AlertWindow = Instantiate(GachaOncePopup);
                AlertWindow.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

                // Only payType 1 and 3 set the message; any other value leaves the text the prefab
                // carries.
                if (master_gacha.payType == 1)
                {
                    AlertWindow.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text = "レアメタルを" + master_gacha.price + "個消費して\nパーツを1回開発しますか？";
                }
                else if(master_gacha.payType == 3)
                {
                    AlertWindow.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text = "メタルを" + master_gacha.price + "個消費して\nパーツを1回開発しますか？";
                }
            }
            else
            {
                MasterGachaHash master_gacha = MasterGachaHashFirst.Find(F => F.num != 1);

                GameObject AlertWindow = Instantiate(GachaManyPopup);
                AlertWindow.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

                if (master_gacha.payType == 1)
                {
                    AlertWindow.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text =
                        "レアメタルを" + master_gacha.price + "個消費して\nパーツを" + master_gacha.num + "回開発しますか？";
                }
                else if(master_gacha.payType == 3)
                {
                    AlertWindow.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text =
                        "メタルを" + master_gacha.price + "個消費して\nパーツを" + master_gacha.num + "回開発しますか？";   
                }
            }
        }
    }
}
