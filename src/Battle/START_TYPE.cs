/*
 * Start conditions chosen by an airframe's StartId, matched to members by declaration order.
 */
namespace Battle
{
    /// <summary>
    /// MasterAirFrameBase.StartId（0:なし、1:距離、2:時間）
    /// </summary>
    public enum START_TYPE
    {
        /// <summary>
        /// Implicitly 0, so reordering members would change what each stored StartId means.
        /// </summary>
        NONE,
        KYORI,
        TIME,
    }
}
