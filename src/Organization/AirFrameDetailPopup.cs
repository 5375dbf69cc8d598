/*
 * Builds a detail popup for one unit when it starts. The popup's object name holds a numeric id,
 * and OrganizationManager.NowListState decides where that id is looked up: by core id in the
 * player's own units, or by user id in the friend or support formation. The matched settings are
 * used to copy the armour and character models under the AirFrame and AI children. Those copies
 * are moved to the Popup3D layer, and then the name, level, experience, stat and special-attack
 * texts are filled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Organization
{
    public class AirFrameDetailPopup : MonoBehaviour
    {
        //ユーザーネーム
        public Text UserNameText;
        //ユニット名
        public Text UnitNameText;
        //総合レベル
        public Text TotalLvText;
        //総合経験値
        public Text TotalExpText;
        //SA名
        public Text SaNameText;
        //HP
        public Text HpText;
        //EN
        public Text EnText;
        //攻撃力
        public Text AttackText;
        //防御力
        public Text ArmourText;
        //回避力
        public Text RollText;
        //機動力
        public Text SpeedText;
        //SAの詳細
        public GameObject SaDetails;

        void Start()
        {
            // Both paths are fixed children of the popup prefab; the copied models go under these
            // two objects.
            GameObject airFrameObject = transform.Find("PopupWindow/Contents/AirFrame").gameObject;
            GameObject charaObject = transform.Find("PopupWindow/Contents/AI").gameObject;

            Common.UserPartsSettingHash userPartsSettingHash;
            // BtnCore names the instantiated popup after its own button, so this.name is a core id
            // in the own list and a user id otherwise; a name that is not a number makes int.Parse
            // throw.
            if (OrganizationManager.NowListState == OrganizationManager.FormationListState.None)
            {
                // Only the own list shows the player's own name; the friend and support branches
                // take the name from the matched entry.
                UserNameText.text = Common.SaveDataManager.UserGame.name;
                userPartsSettingHash = Common.SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == int.Parse(this.name));
            }
            else if (OrganizationManager.NowListState == OrganizationManager.FormationListState.Friend)
            {
                userPartsSettingHash = Common.SaveDataManager.FriendFormation.Find(f => f.userId == int.Parse(this.name));
                UserNameText.text = userPartsSettingHash.name;
            }
            else
            {
                userPartsSettingHash = Common.SaveDataManager.SupportFormation.Find(f => f.userId == int.Parse(this.name));
                UserNameText.text = userPartsSettingHash.name;
            }

            //アーマーをコピー
            Common.AirFrameCreate.CreateAirFrame(userPartsSettingHash, airFrameObject);
            //キャラをコピー
            Common.CharaCreate.CreateCoreChara(userPartsSettingHash.GetCoreParts().id, charaObject);


            // The layer is set on the armour root's children and grandchildren only, so objects
            // nested deeper keep the layer they were created with.
            foreach (Transform item in airFrameObject.transform)
            {
                item.gameObject.layer = LayerMask.NameToLayer("Popup3D");

                foreach (Transform inneritem in item.gameObject.transform)
                {
                    inneritem.gameObject.layer = LayerMask.NameToLayer("Popup3D");
                }
            }

            // Character models are relayered one level down only, unlike the two levels used for
            // the armour.
            foreach (Transform item in charaObject.transform)
            {
                item.gameObject.layer = LayerMask.NameToLayer("Popup3D");
            }

            UnitNameText.text = userPartsSettingHash.combatStatus.coreName + " / " + userPartsSettingHash.combatStatus.charaName;
            TotalLvText.text = userPartsSettingHash.combatStatus.totalLv.ToString();
            TotalExpText.text = userPartsSettingHash.combatStatus.totalExp.ToString();
            SaNameText.text = userPartsSettingHash.combatStatus.deathBlowName.ToString();

            // The Display values are shown here, not the raw combat values.
            HpText.text = userPartsSettingHash.combatStatus.DisplayHP.ToString();
            EnText.text = userPartsSettingHash.combatStatus.DisplayEN.ToString();
            ArmourText.text = userPartsSettingHash.combatStatus.DisplayArmor.ToString();
            RollText.text = userPartsSettingHash.combatStatus.DisplayRoll.ToString();
            AttackText.text = userPartsSettingHash.combatStatus.DisplayAttack.ToString();
            SpeedText.text = userPartsSettingHash.combatStatus.DisplaySpeed.ToString();

            // The special-attack description goes into the child named Text under SaDetails.
            SaDetails.transform.Find("Text").GetComponent<Text>().text = userPartsSettingHash.combatStatus.deathBlowDetail;
        }

    }
}
