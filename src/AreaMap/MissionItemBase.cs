/*
 * Common base that lets area-map code fill either a mission entry or a story entry from a
 * MasterMissionHash through the same call.
 */
using UnityEngine;
using Common;

namespace AreaMap
{
    public abstract class MissionItemBase : MonoBehaviour
    {
        public abstract void SetMissionMaster(MasterMissionHash master);
    }
}
