/*
 * Result numbers for the main robot, two wingmen and BLACK.
 */
using UnityEngine;

namespace Result
{
    /// <summary> プレイヤーリザルト番号 </summary>
    public enum RoboType
    {
        MAIN,
        WINGMAN1,
        WINGMAN2,
        BLACK,
    }
}
