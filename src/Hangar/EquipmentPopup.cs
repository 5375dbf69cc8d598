/*
 * Confirms equipping a part in the hangar. On yes, the part whose id is the popup's object name
 * replaces any part of the same master type in HangarManager.NowSettingPartsList. The
 * HangarManager object then redraws the airframe, reopens that type's menu and saves. On no, only
 * a sound plays.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hangar
{
    public class EquipmentPopup : MonoBehaviour
    {

        public void TapYes()
        {
            //タップしたParts
            UserPartsHash TapParts = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));
            // The popup's name must parse as an int part id that exists in UserPartsList;
            // int.Parse throws on anything else.
            MasterPartsHash MP = MasterAccessor.GetPartsMaster(TapParts.partsId);

            //もし設定中にフォーカスしているパーツと同じものが既に設定中になっていたら削除
            UserPartsHash AlreadyEquippedParts = HangarManager.NowSettingPartsList.Find(f => MasterAccessor.GetPartsMaster(f.partsId).type == MasterAccessor.GetPartsMaster(TapParts.partsId).type);
            // Removing the old part before adding the new one keeps a single part per master type
            // in the current setting.
            if (AlreadyEquippedParts != null)
                HangarManager.NowSettingPartsList.Remove(AlreadyEquippedParts);

            //装備を整えて追加
            HangarManager.NowSettingPartsList.Add(TapParts);
            GameObject.Find("HangarManager").GetComponent<HangarManager>().CreateNowSettingAirFrame();
            SoundManager.Instance.PlaySE(7);

            // The airframe is redrawn before the choice menu for the part's type is reopened and
            // the setting is saved.
            GameObject.Find("HangarManager").GetComponent<HangarManager>().TapChoiceMenu(MP.type);
            GameObject.Find("HangarManager").GetComponent<HangarManager>().TapBtnSave();
        }

        public void TapNo()
        {
            SoundManager.Instance.PlaySE(1);
        }
    }
}
