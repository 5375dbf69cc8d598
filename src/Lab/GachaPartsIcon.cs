/*
 * Opens a detail popup for a gacha result icon after the pointer is held on it for over half a
 * second. The icon's object name is parsed as a user part id, and Start resolves its master data.
 * Update picks the weapon or the general popup from the part type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Common;

namespace Lab
{
    public class GachaPartsIcon : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        bool PartsLongTapFlag = false;
        const float LongTapTime = 0.5f;

        float timeElapsed = 0.0f;

        public GameObject PartsDetailPopup;
        public GameObject WeaponDetailPopup;

        MasterPartsHash masterParts;
        
        void Start()
        {
            // The GameObject's name must be the integer id of an owned part, or int.Parse throws.
            UserPartsHash userParts = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));
            masterParts = MasterAccessor.GetPartsMaster(userParts.partsId);
        }
        void Update()
        {
            if (PartsLongTapFlag == true)
            {
                timeElapsed += Time.deltaTime;
                // Fires once per press: the flag and timer reset after the popup is created, and
                // releasing before 0.5 s cancels it.
                if (timeElapsed > LongTapTime)
                {
                    GameObject Prefab;
                    if (masterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID ||
                        masterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID)
                    {
                        Prefab = Instantiate(WeaponDetailPopup);
                    }
                    else {
                        Prefab = Instantiate(PartsDetailPopup);
                    }
                    // The popup carries the same id string as the icon's name.
                    Prefab.name = this.name;
                    Prefab.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

                    SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);
                    PartsLongTapFlag = false;
                    timeElapsed = 0.0f;
                }
            }
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            PartsLongTapFlag = true;
            return;
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            timeElapsed = 0.0f;
            PartsLongTapFlag = false;
        }

    }
}
