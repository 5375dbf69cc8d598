/*
 * Shows one banner sprite from the "banner" bundle, chosen by wrapping an item index around the
 * banner master list.
 */
using Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Item : UIBehaviour
{
    public Image BannerImage;

    public void UpdateItem(int count)
    {
        // Wraps the index into range: with 5 banners, -1 becomes 4 and 7 picks index 2.
        while (count < 0)
        {
            count += SaveDataManager.MasterData.MasterBannerList.Count;
        }
        BannerImage.sprite = AssetBundleLoad.AssetLoadSprite("banner", SaveDataManager.MasterData.MasterBannerList[Mathf.Abs(count) % SaveDataManager.MasterData.MasterBannerList.Count].fileName);
    }
}
