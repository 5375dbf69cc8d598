/*
 * Detail popup for a formation. SetPartsSetting builds the airframe and core character models
 * inside the popup, moves their children onto the Popup3D layer, and fills the text fields from
 * the formation's combatStatus. OnClickOk plays a sound and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Result {
	public class RoboDetailPopup : MonoBehaviour {

		public GameObject MyPrefab;

		public Text UserNameText;
		public Text UnitNameText;
		public Text TotalLvText;
		public Text TotalExpText;
		public Text SaNameText;
		public Text HpText;
		public Text EnText;
		public Text AttackText;
		public Text ArmourText;
		public Text RollText;
		public Text SpeedText;

		public GameObject SaDetails;


		public void SetPartsSetting(UserPartsSettingHash userPartsSetting)
		{
			// Both paths must exist under the popup, or Find returns null and reading .gameObject
			// throws.
			GameObject airframe = this.transform.Find ("PopupWindow/Contents/AirFrame").gameObject;
			GameObject combat = this.transform.Find ("PopupWindow/Contents/AI").gameObject;

			UserNameText.text = SaveDataManager.UserGame.name;
			AirFrameCreate.CreateAirFrame (userPartsSetting, airframe);
			CharaCreate.CreateCoreChara (userPartsSetting.GetCoreParts().id, combat);

			// Layers are set two levels deep under the airframe and one level deep under the
			// character; deeper children keep their own layer.
			foreach (Transform trans in airframe.transform) {
				trans.gameObject.layer = LayerMask.NameToLayer ("Popup3D");
				foreach (Transform a in trans.gameObject.transform) {
					a.gameObject.layer = LayerMask.NameToLayer ("Popup3D");
				}
			}
			foreach (Transform trans in combat.transform) {
				trans.gameObject.layer = LayerMask.NameToLayer ("Popup3D");
			}


			// Shown as core name, then " / ", then character name.
			UnitNameText.text = userPartsSetting.combatStatus.coreName +" / "+ userPartsSetting.combatStatus.charaName;
			TotalLvText.text = userPartsSetting.combatStatus.totalLv.ToString();
			TotalExpText.text = userPartsSetting.combatStatus.totalExp.ToString();
			SaNameText.text = userPartsSetting.combatStatus.deathBlowName.ToString();
			HpText.text = userPartsSetting.combatStatus.DisplayHP.ToString ();
			EnText.text = userPartsSetting.combatStatus.DisplayEN.ToString ();
			ArmourText.text = userPartsSetting.combatStatus.DisplayArmor.ToString ();
			RollText.text = userPartsSetting.combatStatus.DisplayRoll.ToString();
			AttackText.text = userPartsSetting.combatStatus.DisplayAttack.ToString ();
			SpeedText.text = userPartsSetting.combatStatus.DisplaySpeed.ToString ();
			// The special attack detail goes into a child named Text under SaDetails.
			SaDetails.transform.Find("Text").GetComponent<Text>().text = userPartsSetting.combatStatus.deathBlowDetail;
		}

		public void OnClickOk()
		{
			SoundManager.Instance.PlaySE(0);
			this.gameObject.SetActive (false);
		}
	}

}
