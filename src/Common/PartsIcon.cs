/*
 * Draws one parts icon from a master row. The frame sprite is picked from five rank sprites by the
 * row's rankId, and the icon sprite is loaded from the partsicon asset bundle by the row's icon
 * id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
  public class PartsIcon : MonoBehaviour
  {
    //! パーツアイコンの枠
    public Image Frame;
    //! パーツアイコン
    public Image Parts;
    //! ランクDの枠
    public Sprite RankDFrame;
    //! ランクCの枠
    public Sprite RankCFrame;
    //! ランクBの枠
    public Sprite RankBFrame;
    //! ランクAの枠
    public Sprite RankAFrame;
    //! ランクSの枠
    public Sprite RankSFrame;

    /// <summary>
    /// マスターデータによるパーツの適用
    /// </summary>
    /// <param name="partsMaster"></param>
    public void SetParts(MasterPartsHash partsMaster)
    {
      // rankId values 1 to 5 map to the D, C, B, A and S frames; for example, rankId 3 gives
      // RankBFrame.
      switch (partsMaster.rankId)
      {
        // D帯
        case 1:
          Frame.sprite = this.RankDFrame;
          break;
        // C帯
        case 2:
          Frame.sprite = this.RankCFrame;
          break;
        // B帯
        case 3:
          Frame.sprite = this.RankBFrame;
          break;
        // A帯
        case 4:
          Frame.sprite = this.RankAFrame;
          break;
        // S帯
        case 5:
          Frame.sprite = this.RankSFrame;
          break;
        // Any other rankId leaves Frame.sprite as it was, so a reused icon keeps its previous
        // frame.
        default:
          break;
      }

      // アイコンのロード
      Parts.sprite = AssetBundleLoad.AssetLoadSprite("partsicon", partsMaster.GetIconId());
    }
  }
}
