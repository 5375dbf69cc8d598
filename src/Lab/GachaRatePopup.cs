/*
 * Fills a popup with the current gacha's title, banner, schedule, and a per-part rate table. The
 * lineup entries matching the gacha's lineup id are sorted by ascending weight and then by object
 * id. Each row shows rarity, padded type name, padded part name, and the part's weight as a
 * percentage of the lineup total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace Lab
{
    public class GachaRatePopup : MonoBehaviour
    {

        public Text GachaTitleText;
        public Image BannerImage;
        public Text ScheduleNumText;
        public Text RateDetaileText;

        /// <summary>
        /// Column widths, in full-width space padding, for the type and part name columns.
        /// </summary>
        private int typeTextNum = 5;
        private int PartsTextNum = 10;

        void Start()
        {
            MasterGachaHash NowGacha = SaveDataManager.MasterData.MasterGachaList.Find(f => f.priority == LabManager.NowGachaNo);
            GachaTitleText.text = NowGacha.name;
            BannerImage.sprite = AssetBundleLoad.AssetLoadSprite("gachaimage", "GachaButton" + NowGacha.bgId);

            DateTime openTime = CommonScript.FromUnixTime(NowGacha.openedAt);
            DateTime closeTime = CommonScript.FromUnixTime(NowGacha.closedAt);
            // Times are joined without zero padding, so 5 March 9:05 reads 3/5 9:5.
            ScheduleNumText.text = openTime.Month + "/" + openTime.Day + " " + openTime.Hour + ":" + openTime.Minute + "～" + closeTime.Month + "/" + closeTime.Day + " " + closeTime.Hour + ":" + closeTime.Minute;
            RateDetaileText.text = string.Empty;

            List<MasterGachaLineupHash> NowGachaLine = SaveDataManager.MasterData.MasterGachaLineupList.FindAll(f => f.id == NowGacha.gachaLineupId);
            IOrderedEnumerable<MasterGachaLineupHash> SortGacha = NowGachaLine.OrderBy(x => x.probability).ThenBy(x => x.objectId);

            foreach (MasterGachaLineupHash Pickup in SortGacha)
            {
                MasterPartsHash pickupMasterParts = MasterAccessor.GetPartsMaster(Pickup.objectId);
                // Percentage is weight over the lineup total, rounded to three places away from
                // zero. A weight of 3 out of 1000 gives 0.3, printed as 0.300%.
                float Rate = (((float)Pickup.probability) / NowGachaLine.Sum(x => x.probability) * 100);
                Rate = (float)(Math.Round(Rate, 3, MidpointRounding.AwayFromZero));

                // The name is padded with full-width spaces to at least ten characters and then
                // cut to exactly ten, so longer names are truncated.
                string tmpText = pickupMasterParts.rarity + "   " + GeneralDefine.FilterTypeString[pickupMasterParts.type].PadRight(typeTextNum, '　') + "  " + pickupMasterParts.name.PadRight(PartsTextNum, '　').Substring(0, PartsTextNum) + "  " + string.Format("{0:0.000}", Rate) + "%";
                RateDetaileText.text += tmpText + "\n";
            }


        }


    }
}
