/*
 * Sets the icon sprite from the "itemicon" asset bundle, named by an item's id or by fixed names
 * for metal and rare metal.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class ItemIcon : MonoBehaviour
    {
        public Image ItemImage;

        public void SetItemMaster(MasterItemHash itemMaster)
        {
            // For example, an item with id 15 loads the sprite named "15".
            ItemImage.sprite = AssetBundleLoad.AssetLoadSprite("itemicon", itemMaster.id.ToString());
        }

        public void SetMetalIcon()
        { 
            ItemImage.sprite = AssetBundleLoad.AssetLoadSprite("itemicon", "1");
        }
        public void SetRareMetalIcon()
        { 
            ItemImage.sprite = AssetBundleLoad.AssetLoadSprite("itemicon", "2");
        }
    }
}
