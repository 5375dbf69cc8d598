/*
 * Confirmation popup for selling the parts in HangarSellPartsManager.SelectSellPartsList. Start
 * sorts that list by partsId, adds one icon per entry and shows the selected count against all
 * owned parts, plus the metal balance after the sale. TapBtnSellYes sends the ids through
 * JsonResponse.SellParts. Its callback removes the sold parts from saved settings, logs analytics,
 * clears the selection, shows the sold popup and re-runs the scene manager's Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Common;

namespace Hangar
{
    public class SellPartsListPopup : MonoBehaviour
    {
        public RectTransform PartsListIconPrefab;
        public RectTransform content;
        public Text SellNumText;
        public Text SellMetalText;

        public GameObject Myprefab;
        public GameObject SoldPopup;

        /// <summary>
        /// Sum of sellValue over the selection; Start computes it and the callback reuses it for
        /// the metal analytics event.
        /// </summary>
        private int allPrice;

        public GoogleAnalyticsV4 googleAnalytics;

        void Start()
        {
            allPrice = 0;
            //パーツ一覧を表示
            //パーツステータスで並び替え
            HangarSellPartsManager.SelectSellPartsList.Sort((a, b) => a.partsId - b.partsId);
            for (int i = 0; i < HangarSellPartsManager.SelectSellPartsList.Count; i++)
            {
                RectTransform myRect = Instantiate(PartsListIconPrefab);
                myRect.SetParent(this.content, false);
                // Icons are named with the user part id because PartsIcon parses its own name to
                // find the part.
                myRect.name = HangarSellPartsManager.SelectSellPartsList[i].id.ToString();
                allPrice += MasterAccessor.GetPartsMaster(HangarSellPartsManager.SelectSellPartsList[i].partsId).sellValue;
            }
            SellNumText.text = HangarSellPartsManager.SelectSellPartsList.Count.ToString() + " / " + SaveDataManager.UserPartsList.Count.ToString();
            // Shows the projected balance followed by the gain inside a rich-text color tag; 1000
            // metal with allPrice 250 reads "1250( +250 )".
            SellMetalText.text = (SaveDataManager.UserGame.normalMetal + allPrice).ToString() + "( <color=#59ffb3>+" + allPrice.ToString() + "</color> )";
        }

        public void TapBtnSellYes()
        {
            SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapBtnSE);

            // The id array copies the selection's count and order at the moment of the tap.
            long[] sellPartsIdList = new long[HangarSellPartsManager.SelectSellPartsList.Count];

            for (int i = 0; i < HangarSellPartsManager.SelectSellPartsList.Count; i++)
            {
                sellPartsIdList[i] = HangarSellPartsManager.SelectSellPartsList[i].id;
            }

            GetComponent<JsonResponse>().SellParts(sellPartsIdList, SellPartsCallBack);
        }

        public void SellPartsCallBack()
        {
            // Each sold part is searched for in every saved setting. Selling a setting's core
            // removes the whole setting, while selling any other part only removes it from that
            // setting's list.
            for (int i =0; i < HangarSellPartsManager.SelectSellPartsList.Count; i++)
            {

                googleAnalytics.LogEvent("パーツ", "売却", "パーツID：" + HangarSellPartsManager.SelectSellPartsList[i].partsId, 1);

                for (int j = 0; j < SaveDataManager.USD.UserPartsSettingAll.Count; j++)
                {
                    UserPartsHash parts = SaveDataManager.USD.UserPartsSettingAll[j].partsList.Find(f => f.id == HangarSellPartsManager.SelectSellPartsList[i].id);
                    //編成中かチェック
                    if (parts != null)
                    {
                        if (MasterAccessor.GetPartsMaster(parts.partsId).type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
                        {
                            SaveDataManager.USD.UserPartsSettingAll.Remove(SaveDataManager.USD.UserPartsSettingAll[j]);
                        }
                        else
                        {
                            SaveDataManager.USD.UserPartsSettingAll[j].partsList.Remove(parts);
                        }

                    }
                }
            }

            googleAnalytics.LogEvent("メタル", "獲得", "パーツ売却", allPrice);

            // Cleared only after the loops and analytics above have read it.
            HangarSellPartsManager.SelectSellPartsList.Clear();

            SoundManager.Instance.PlaySE((int)GeneralDefine.SE.PartsSellSE);

            Destroy(Myprefab);
            GameObject popup = Instantiate(SoldPopup);
            popup.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            popup.transform.Find("PopupWindow/Contents/MetalBG/MetalNum").GetComponent<Text>().text = SaveDataManager.UserGame.normalMetal.ToString();
            if (SceneManager.GetActiveScene().name == "Hangar")
            {
                // Calls the manager's Start directly so its view is rebuilt from the updated data.
                GameObject.Find("HangarManager").GetComponent<HangarManager>().Start();
            }
            else
            {
                GameObject.Find("HangarSellPartsManager").GetComponent<HangarSellPartsManager>().Start();
            }
        }
    }
}
