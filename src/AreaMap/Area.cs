/*
 * Computes an area's completion percentage once at start. It counts the nonzero condition
 * sub-mission ids and the cleared star ids over the area's missions, then shows their floored
 * ratio as a percent.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace AreaMap
{
    public class Area : MonoBehaviour
    {
        public int AreaId;
        public Text PercentageText;

        private void Start()
        {
            var conditionMissionCount = 0;
            var clearMissionCount = 0;
            var missions = MasterAccessor.GetMissionMastersByAreaId(AreaId);
            foreach (var master in missions)
            {
                // イベント
                if (master.type == 1)
                {
                    // Missions of type 1 add to neither count.
                    continue;
                }

                if (master.condSubMissionIdIntValues != null)
                {
                    foreach (var condition in master.condSubMissionIdIntValues)
                    {
                        // Zero entries are skipped, so only filled condition slots add to the
                        // total.
                        if (condition != 0)
                        {
                            conditionMissionCount++;
                        }
                    }
                }

                var user = UserAccessor.GetUserMissionByMissionId(master.id);
                if (user != null && user.clearStarIdIntValues != null)
                {
                    clearMissionCount += user.clearStarIdIntValues.Length;
                }
            }
            // The result is floored, so 2 clears of 3 conditions gives 66%. With no conditions it
            // shows 0 instead of dividing by zero.
            var percentage = conditionMissionCount > 0 ? Mathf.FloorToInt(((float)clearMissionCount / (float)conditionMissionCount) * 100) : 0;
            PercentageText.text = percentage.ToString() + "%";
        }
    }
}
