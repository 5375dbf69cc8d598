/*
 * Shows one user's unit and stats. The user id comes from this popup's GameObject name, which
 * FriendItem sets before the popup starts. If the id is the player's own, the main part setting is
 * shown and the VS and remove buttons are hidden; otherwise the user is looked up in
 * FriendFormation. Start builds the air frame and core character models, moves them onto the
 * Popup3D layer and copies the combatStatus values into the text fields. Removing a friend sends a
 * request through JsonResponse, and the callback closes the popup and loads the FriendAndRecord
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace FriendAndRecord
{
	public class FriendDetailPopup : MonoBehaviour
	{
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
		public Button BtnVS;
		public Button BtnFollowRemove;

		private bool isPushReloadButton = false;    //フォロー削除ボタンの重複タップ防止用フラグ

		void Start ()
		{
			GameObject AirFrameObj = transform.Find ("PopupWindow/Contents/AirFrame").gameObject;
			GameObject AIObj = transform.Find ("PopupWindow/Contents/AI").gameObject;

			UserPartsSettingHash data;
			// The name must be a whole number; int.Parse throws on anything else.
			if (int.Parse (this.name) == SaveDataManager.UserGame.userId) {
				UserNameText.text = SaveDataManager.UserGame.name;
				data = SaveDataManager.UserPartsSettingMain;
				BtnVS.gameObject.SetActive (false);
				BtnFollowRemove.gameObject.SetActive (false);
			} else {
				// Assumes the id is in FriendFormation; Find gives null otherwise and the next
				// line would throw.
				UserPartsSettingHash friendData = SaveDataManager.FriendFormation.Find(f => f.userId == int.Parse(this.name));
				UserNameText.text = friendData.name;
				data = friendData;
			}

			AirFrameCreate.CreateAirFrame (data, AirFrameObj);
			CharaCreate.CreateCoreChara (data.GetCoreParts ().id, AIObj);
			// Only children and grandchildren are moved to Popup3D, so the popup camera can render
			// the models.
			foreach (Transform AirFrameChild in AirFrameObj.transform) {
				AirFrameChild.gameObject.layer = LayerMask.NameToLayer ("Popup3D");
				foreach (Transform AirFrameGrandChild in AirFrameChild.gameObject.transform) {
					AirFrameGrandChild.gameObject.layer = LayerMask.NameToLayer ("Popup3D");
				}
			}
			foreach (Transform AIChild in AIObj.transform) {
				AIChild.gameObject.layer = LayerMask.NameToLayer ("Popup3D");
			}

			//コアテキスト、キャラクターテキスト格納
			UnitNameText.text = data.combatStatus.coreName + " / " + data.combatStatus.charaName;

			//Lv echo のtotalLv;
			TotalLvText.text = data.combatStatus.totalLv.ToString ();

			//総合経験値echo TotalExp
			TotalExpText.text = data.combatStatus.totalExp.ToString ();

			//SA名前 格納
			SaNameText.text = data.combatStatus.deathBlowName.ToString ();

			//HP格納
			HpText.text = data.combatStatus.hp.ToString ();

			//EN格納
			EnText.text = data.combatStatus.en.ToString ();

			//ARMOUR格納
			ArmourText.text = data.combatStatus.armor.ToString ();

			//ROLL格納
			RollText.text = data.combatStatus.roll.ToString ();
			//AttackPower格納
			AttackText.text = data.combatStatus.attack.ToString ();
			//Speed格納
			SpeedText.text = data.combatStatus.speed.ToString ();
			
			// 現在のコマンド格納
			SaDetails.transform.Find ("Text").GetComponent<Text> ().text = data.combatStatus.deathBlowDetail;
		}

		//フォロー削除のタップ
		public void TapBtnFollowRemove()
		{
			if (this.isPushReloadButton) {
				return;
			}
			this.isPushReloadButton = true;
			
			SoundManager.Instance.PlaySE (0);
			// フォロー削除処理
			gameObject.GetComponent<JsonResponse> ().FriendRemove (int.Parse (this.name), FriendRemovetCallBack);
		}

		//フォロー削除処理完了
		public void FriendRemovetCallBack()
		{
			// The popup is destroyed and the guard released before the scene change reloads the
			// screen.
			Destroy (MyPrefab);
			this.isPushReloadButton = false;
			SceneloadManager.Instance.SceneChange("FriendAndRecord");
		}
	}
}
