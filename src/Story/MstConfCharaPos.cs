/*
 * A character id with its display X and Y position.
 */
namespace Story
{
    /// <summary>
    /// キャラクター表示対象としての座標.
    /// </summary>
    public struct MstConfCharaPos
    {
        public int   CharaID;
        public float PosX;
        public float PosY;
    }
}
