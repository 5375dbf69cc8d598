using UnityEngine;
using UnityEngine.UI;
using Common;
using Battle;

namespace AreaMap
{
    /// <summary>
    /// ドラッグの向き判定enum
    /// </summary>
    enum DragDirection
    {
        /// <summary> 垂直 </summary>
        Vertical,
        /// <summary> 水平 </summary>
        Horizontal,
        /// <summary> なし </summary>
        None,
    }
}
