/*
 * Player-side stats record that adds nothing to BaseData's fields or behaviour.
 */
namespace Battle
{
    /// <summary>
    /// プレイヤー情報クラス
    /// </summary>
    public class PlayerData : BaseData
	{     
        public PlayerData()
        {

        }
    }
}
