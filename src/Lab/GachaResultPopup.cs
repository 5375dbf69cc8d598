/*
 * Shows the outcome of a parts draw and offers the next step. Awake reads the parts in
 * LabManager.GetGachaPartsList and fills either the single-result window or the multi-result
 * window. Each part gets its icon, rank frame, rarity stars and new marker, and the list is then
 * emptied. The tutorial key in PlayerPrefs decides whether the window offers a priced repeat
 * button or only the next-tutorial button. TapBtnAgain opens a purchase confirmation for the
 * lottery in LabManager.NowGachaNo and destroys the result. TapBtnBack only destroys it, and
 * TapBtnNext logs progress and advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using System.Collections.Generic;

namespace Lab
{
    public class GachaResultPopup : MonoBehaviour
    {
        /// <summary>
        /// Root object of this popup; the tap handlers destroy it to close the whole result view.
        /// </summary>
        public GameObject MyPrefab;

        public Text RareMetalText;
        public Text MetalText;

        public GameObject OnceResultWindow;
        public GameObject ElevenceResultWindow;

        /// <summary>
        /// Frame sprites indexed directly by a part's rankId, so there must be an entry for every
        /// rank the master data uses.
        /// </summary>
        public Sprite[] RankFrameSprite;

        public GameObject GachaOncePopup;
        public GameObject GachaManyPopup;
        public GameObject HangarOverPopup;

        public GameObject BtnBack;

        public GoogleAnalyticsV4 googleAnalytics;

        void Awake()
        {
            // Totals are formatted with thousands separators, e.g. 12345 shows as 12,345; rare
            // metal is the sum of the charged and free amounts.
            MetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.normalMetal);
            RareMetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.chargeRareMetal + SaveDataManager.UserGame.freeRareMetal);

            // The header texts are found by hierarchy path and given the same values, so both
            // displays agree after the draw.
            GameObject.Find("Canvas/SafeArea/Header/MetalText").GetComponent<Text>().text = MetalText.text;
            GameObject.Find("Canvas/SafeArea/Header/RareMetalText").GetComponent<Text>().text = RareMetalText.text;
            // Exactly one drawn part uses the single window. Any other count, including eleven,
            // uses the multi window, whose slots are named PartsIcon1, PartsIcon2 and so on.
            if (LabManager.GetGachaPartsList.Count == 1)
            {
                OnceResultWindow.SetActive(true);
                ElevenceResultWindow.SetActive(false);
                MasterPartsHash master_parts = MasterAccessor.GetPartsMaster(LabManager.GetGachaPartsList[0].partsId);

                OnceResultWindow.transform.Find("PartsIcon/PartsImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite("partsicon", master_parts.GetIconId());
                OnceResultWindow.transform.Find("PartsIcon/Frame").GetComponent<Image>().sprite = RankFrameSprite[master_parts.rankId];
                // Rarities below 4 hide the rare background; 4 and above keep whatever state the
                // prefab gives it.
                if (master_parts.rarity < 4)
                {
                    OnceResultWindow.transform.Find("PartsIcon/RareBG").gameObject.SetActive(false);
                }
                // Star n (counting from 1) is shown when rarity is at least n, e.g. rarity 3 shows
                // stars 1 to 3 and hides the rest up to RARITY_MAX.
                for (int star = 0; star < GeneralDefine.RARITY_MAX; star++)
                {
                    if (master_parts.rarity > star)
                    {
                        OnceResultWindow.transform.Find("PartsIcon/Star/" + (star + 1).ToString()).gameObject.SetActive(true);
                    }
                    else
                    {
                        OnceResultWindow.transform.Find("PartsIcon/Star/" + (star + 1).ToString()).gameObject.SetActive(false);
                    }
                }
                // Head parts also show a character image loaded by characterId; other types hide
                // that slot.
                if (master_parts.type == GeneralDefine.PARTS_TYPE_HEAD)
                {
                    OnceResultWindow.transform.Find("PartsIcon/Image").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite("partsicon", master_parts.characterId.ToString());
                }
                else
                {
                    OnceResultWindow.transform.Find("PartsIcon/Image").gameObject.SetActive(false);
                }

                // A part id already in PrevGachaAcquiredPartsList loses its new marker. Unlike the
                // multi path, this single path does not add the id to that list.
                List<int> prevAcquired = LabManager.PrevGachaAcquiredPartsList.FindAll(f => f == master_parts.id);
                if (prevAcquired.Count > 0)
                {
                    OnceResultWindow.transform.Find("PartsIcon/NewIcon").gameObject.SetActive(false);
                }

                // Renames the icon object to the user part id. This comes after every lookup
                // through the PartsIcon path above, which would no longer match once renamed.
                OnceResultWindow.transform.Find("PartsIcon").name = LabManager.GetGachaPartsList[0].id.ToString();

                // チュートリアル
                if (!PlayerPrefs.HasKey("TutorialProgress"))
                {
                    // Without the TutorialProgress key, the repeat button shows the single-draw
                    // price of the current lottery and the next-tutorial button is hidden. A
                    // payType of 1 selects the rare metal icon and any other value the metal icon.
                    MasterGachaHash master_gacha = SaveDataManager.MasterData.MasterGachaList.Find(f => f.priority == LabManager.NowGachaNo && f.num == 1);

                    OnceResultWindow.transform.Find("BtnAgain/Text").GetComponent<Text>().text = master_gacha.price.ToString();
                    if (master_gacha.payType == 1)
                    {
                        OnceResultWindow.transform.Find("BtnAgain/IconRareMetal").gameObject.SetActive(true);
                        OnceResultWindow.transform.Find("BtnAgain/IconMetal").gameObject.SetActive(false);
                    }
                    else
                    {
                        OnceResultWindow.transform.Find("BtnAgain/IconRareMetal").gameObject.SetActive(false);
                        OnceResultWindow.transform.Find("BtnAgain/IconMetal").gameObject.SetActive(true);
                    }
                    OnceResultWindow.transform.Find("BtnNext").gameObject.SetActive(false);
                }
                else
                {
                    // With the key present, the repeat button, back button and metal display are
                    // hidden, so BtnNext, handled by TapBtnNext, is the way forward.
                    OnceResultWindow.transform.Find("BtnAgain").gameObject.SetActive(false);
                    BtnBack.SetActive(false);
                    MetalText.gameObject.SetActive(false);
                }
            }
            else
            {
                OnceResultWindow.SetActive(false);
                ElevenceResultWindow.SetActive(true);

                for (int i = 0; i < LabManager.GetGachaPartsList.Count; i++)
                {
                    // Slot i+1 receives part i, so the prefab must hold a PartsIcon slot for each
                    // drawn part.
                    MasterPartsHash master_parts = MasterAccessor.GetPartsMaster(LabManager.GetGachaPartsList[i].partsId);

                    ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/PartsImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite("partsicon", master_parts.GetIconId());
                    ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/Frame").GetComponent<Image>().sprite = RankFrameSprite[master_parts.rankId];
                    if (master_parts.rarity < 4)
                    {
                        ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/RareBG").gameObject.SetActive(false);
                    }
                    for (int star = 0; star < GeneralDefine.RARITY_MAX; star++)
                    {
                        if (master_parts.rarity > star)
                        {
                            ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/Star/" + (star + 1).ToString()).gameObject.SetActive(true);
                        }
                        else
                        {
                            ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/Star/" + (star + 1).ToString()).gameObject.SetActive(false);
                        }
                    }
                    if (master_parts.type == GeneralDefine.PARTS_TYPE_HEAD)
                    {
                        ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/Image").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite("partsicon", master_parts.characterId.ToString());
                    }
                    else
                    {
                        ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/Image").gameObject.SetActive(false);
                    }

                    // Ids not yet seen are appended as they are shown, so a part drawn twice in
                    // one batch keeps the new marker only on its first slot.
                    List<int> prevAcquired = LabManager.PrevGachaAcquiredPartsList.FindAll(f => f == master_parts.id);
                    if (prevAcquired.Count > 0)
                    {
                        ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1) + "/NewIcon").gameObject.SetActive(false);
                    }
                    else
                    {
                        LabManager.PrevGachaAcquiredPartsList.Add(master_parts.id);
                    }

                    // As in the single path, renaming comes last because the slot lookups above
                    // depend on the original name.
                    ElevenceResultWindow.transform.Find("PartsIcon" + (i + 1)).name = LabManager.GetGachaPartsList[i].id.ToString();
                }

                // チュートリアル
                if (!PlayerPrefs.HasKey("TutorialProgress"))
                {
                    // The multi-draw entry is the first one for the current lottery whose num is
                    // not 1.
                    MasterGachaHash master_gacha = SaveDataManager.MasterData.MasterGachaList.Find(f => f.priority == LabManager.NowGachaNo && f.num != 1);

                    ElevenceResultWindow.transform.Find("BtnAgain/Text").GetComponent<Text>().text = master_gacha.price.ToString();
                    if (master_gacha.payType == 1)
                    {
                        ElevenceResultWindow.transform.Find("BtnAgain/IconRareMetal").gameObject.SetActive(true);
                        ElevenceResultWindow.transform.Find("BtnAgain/IconMetal").gameObject.SetActive(false);
                    }
                    else
                    {
                        ElevenceResultWindow.transform.Find("BtnAgain/IconRareMetal").gameObject.SetActive(false);
                        ElevenceResultWindow.transform.Find("BtnAgain/IconMetal").gameObject.SetActive(true);
                    }
                    ElevenceResultWindow.transform.Find("BtnNext").gameObject.SetActive(false);
                }
                else
                {
                    ElevenceResultWindow.transform.Find("BtnAgain").gameObject.SetActive(false);
                    BtnBack.SetActive(false);
                    MetalText.gameObject.SetActive(false);
                }
            }

            // Emptying the list after display keeps LabManager.Start from opening another result
            // popup, since it opens one whenever this list is non-empty.
            LabManager.GetGachaPartsList.Clear();
        }

        /// <summary>
        /// num 1 asks for a single draw; any other value asks for the multi draw of the current
        /// lottery.
        /// </summary>
        public void TapBtnAgain(int num)
        {
            SoundManager.Instance.PlaySE(0);

            // A full hangar, where owned parts reach the limit, blocks the draw and shows the
            // hangar-full popup instead.
            if (SaveDataManager.UserPartsList.Count >= SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum)
            {
                // The popup goes under the first Canvas-tagged object, and returning here leaves
                // this result popup open.
                Instantiate(HangarOverPopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
                return;
            }

            // Master entries sharing the current priority form one lottery: the entry with num 1
            // is its single draw and another entry its multi draw.
            List<MasterGachaHash> MasterGachaHashFirst = SaveDataManager.MasterData.MasterGachaList.FindAll(f => f.priority == LabManager.NowGachaNo);

            if (num == 1)
            {
                MasterGachaHash master_gacha = MasterGachaHashFirst.Find(F => F.num == 1);
                // The currency text follows payType: 1 means rare metal, any other value means
                // metal.
                string currencyText = master_gacha.payType == 1 ? "レアメタルを" : "メタルを";

                GameObject AlertWindow = Instantiate(GachaOncePopup);
                AlertWindow.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

                AlertWindow.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text = currencyText + master_gacha.price + "個消費して\nパーツを1回開発しますか？";
            }
            else
            {
                MasterGachaHash master_gacha = MasterGachaHashFirst.Find(F => F.num != 1);
                string currencyText = master_gacha.payType == 1 ? "レアメタルを" : "メタルを";

                GameObject AlertWindow = Instantiate(GachaManyPopup);
                AlertWindow.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

                // For example, a multi entry with price 3000 and num 10 produces a message asking
                // to spend 3000 of that currency for 10 developments.
                AlertWindow.transform.Find("GachaPopupWindow/Contents/Text").GetComponent<Text>().text = currencyText + master_gacha.price + "個消費して\nパーツを" + master_gacha.num + "回開発しますか？";
            }
            // The result popup is destroyed only after the confirmation popup exists, which hands
            // control to that popup.
            Destroy(MyPrefab);
        }

        public void TapBtnBack()
        {
            SoundManager.Instance.PlaySE(1);

            Destroy(MyPrefab);
        }

        public void TapBtnNext()
        {
            // Logs a tutorial-clear event labelled with the current TutorialProgress value before
            // moving to the next tutorial step.
            googleAnalytics.LogEvent("チュートリアル", "クリア", "チュートリアル" + PlayerPrefs.GetInt("TutorialProgress"), 1);
            TutorialManager.NextTutorial();
        }
    }
}
