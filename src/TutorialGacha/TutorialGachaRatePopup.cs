/*
 * Fills a popup's text with the drop rates of one tutorial gacha, choosing the fixed or free gacha
 * id from the object's clone name. It finds that gacha's master entry and gathers every lineup row
 * that shares its lineup id. It then prints one line per row, sorted by ascending weight and then
 * by object id, giving the rarity, the padded type label, the name fitted to ten full-width
 * characters, and the percentage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TutorialGacha
{
    /// <summary>
    /// チュートリアルのガチャレート表示.
    /// </summary>
    public class TutorialGachaRatePopup : MonoBehaviour
    {
        public Text RateDetaileText;

        private const int FixGachaId = 10002;
        private const int FreeGachaId = 10003;

        private int typeTextNum = 5;  //タイプの文字数　全角5文字
        private int PartsTextNum = 10;//パーツ名の最大文字数　全角10文字

        private void Start()
        {
            int gachaID;

            if (this.name == "FixGachaRatePopup(Clone)")
            {
                // 確定ガチャの時は10002
                gachaID = FixGachaId;
            }
            else
            {
                // 無料ガチャの時は10003
                gachaID = FreeGachaId;
            }

            Common.MasterGachaHash NowGacha = Common.SaveDataManager.MasterData.MasterGachaList.Find(f => f.id == gachaID);
            RateDetaileText.text = string.Empty;

            List<Common.MasterGachaLineupHash> lineupList = Common.SaveDataManager.MasterData.MasterGachaLineupList.FindAll(f => f.id == NowGacha.gachaLineupId);

            foreach (Common.MasterGachaLineupHash lineup in lineupList.OrderBy(x => x.probability).ThenBy(x => x.objectId))
            {
                Common.MasterPartsHash partsData = Common.MasterAccessor.GetPartsMaster(lineup.objectId);
                // The percentage is the row's weight over the lineup total, rounded to three
                // decimals away from zero; weights 1, 3 and 6 give 10.000%, 30.000% and 60.000%.
                float probability = ((float)lineup.probability / (float)lineupList.Sum(x => x.probability)) * 100f;
                probability =
                    (float)System.Math.Round(probability, 3, System.MidpointRounding.AwayFromZero);
                string Parts = partsData.rarity + "   ";
                Parts += Common.GeneralDefine.FilterTypeString[partsData.type].PadRight(typeTextNum, '　');
                // Padding first guarantees at least ten characters, so Substring always has enough
                // text and longer names are cut to ten.
                Parts += " " + (partsData.name.PadRight(PartsTextNum, '　').Substring(0, PartsTextNum));
                Parts += "  " + string.Format("{0:0.000}", probability) + "%";
                RateDetaileText.text += Parts + "\n";
            }
        }
    }
}
