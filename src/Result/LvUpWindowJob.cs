/*
 * Data for one queued level-up window. Its fields match the arguments ExpGauge.Init passes to
 * LvUpPanelManager.AddLvUpWindowJob, with Exp being the exp gained in the mission.
 */
using UnityEngine;
using Common;

namespace Result
{
    class LvUpWindowJob
    {
        public MasterPartsHash PartsMaster;
        public int Exp;
        public int LvBefore,
                   LvAfter;  // 加算後
        public RoboType Target;

        public LvUpWindowJob(MasterPartsHash partsMaster, int exp, int lvBefore, int lvAfter, RoboType target)
        {
            this.PartsMaster = partsMaster;
            this.Exp = exp;
            this.LvBefore = lvBefore;
            this.LvAfter = lvAfter;
            this.Target = target;
        }
    }
}
