/*
 * Shows a gift's icon by hiding both child icons on Awake and then enabling only the one that
 * SetGiftMaster picks from the gift type. Metal and both rare-metal types use fixed ItemIcon
 * sprites, while parts and items look up their master record by objectId.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class GiftIcon : MonoBehaviour
    {
        public ItemIcon ItemIcon;
        public PartsIcon PartsIcon;

        void Awake()
        {
            ItemIcon.gameObject.SetActive(false);
            PartsIcon.gameObject.SetActive(false);
        }

        public void SetGiftMaster(MasterGiftHash giftMaster)
        {
            // A type with no case leaves both icons hidden, and a second call never hides the icon
            // the first call enabled.
            switch (giftMaster.type)
            {
                case MasterGiftHash.GIFT_TYPE_METAL:
                    ItemIcon.gameObject.SetActive(true);
                    ItemIcon.SetMetalIcon();
                    break;
                case MasterGiftHash.GIFT_TYPE_RARE_METAL:
                case MasterGiftHash.GIFT_TYPE_LIMITED_RARE_METAL:
                    ItemIcon.gameObject.SetActive(true);
                    ItemIcon.SetRareMetalIcon();
                    break;
                case MasterGiftHash.GIFT_TYPE_PARTS:
                    PartsIcon.gameObject.SetActive(true);
                    PartsIcon.SetParts(Common.MasterAccessor.GetPartsMaster(giftMaster.objectId));
                    break;
                case MasterGiftHash.GIFT_TYPE_ITEM:
                    ItemIcon.gameObject.SetActive(true);
                    ItemIcon.SetItemMaster(Common.MasterAccessor.GetItemMaster(giftMaster.objectId));
                    break;
            }
        }
     
    }
}
