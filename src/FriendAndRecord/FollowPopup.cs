/*
 * Shows the user found by a friend search, taken from SaveDataManager.SearchFriend, as a name, an
 * air frame model and a core character model. Start moves the created models onto the Popup3D
 * layer. TapBtnFollow sends a follow request through JsonResponse with that user's id. Its
 * callback then closes this popup and opens a completion popup on the first Canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace FriendAndRecord
{
	public class FollowPopup : MonoBehaviour
	{
		public GameObject MyPrefab;
		public GameObject FollowOKPopup;	//フォロー追加時にフォロー完了ポップアップ生成用
		
		private bool isPushReloadButton = false;	//登録ボタンの重複タップ防止用フラグ

		void Start ()
		{
			GameObject AirFrameObj = transform.Find ("PopupWindow/Contents/AirFrame").gameObject;
			GameObject AIObj = transform.Find ("PopupWindow/Contents/AI").gameObject;

			Text userNameText = transform.Find ("PopupWindow/Contents/UserNameText").GetComponent<Text> ();
			userNameText.text = "ユーザ名：" + SaveDataManager.SearchFriend.name;

			AirFrameCreate.CreateAirFrame (SaveDataManager.SearchFriend, AirFrameObj);
			CharaCreate.CreateCoreChara (SaveDataManager.SearchFriend.GetCoreParts().id, AIObj);
			// Only children and grandchildren are moved to Popup3D, so deeper objects keep their
			// own layer.
			foreach (Transform AirFrameChild in AirFrameObj.transform)
			{
				AirFrameChild.gameObject.layer = LayerMask.NameToLayer("Popup3D");
				foreach (Transform AirFrameGrandChild in AirFrameChild.gameObject.transform)
				{
					AirFrameGrandChild.gameObject.layer = LayerMask.NameToLayer("Popup3D");
				}
			}
			foreach (Transform AIChild in AIObj.transform)
			{
				AIChild.gameObject.layer = LayerMask.NameToLayer("Popup3D");
			}
		}

		public void TapBtnFollow ()
		{
			if (this.isPushReloadButton) {
				return;
			}
			this.isPushReloadButton = true;
			
			SoundManager.Instance.PlaySE (0);

			// フォロー登録処理
			gameObject.GetComponent<JsonResponse> ().FriendResist (SaveDataManager.SearchFriend.userId, FriendResistCallBack);
			// The id is cleared right after it has been passed to the request, so the search
			// result cannot be followed twice.
			SaveDataManager.SearchFriend.userId = 0;
		}
		
		public void FriendResistCallBack ()
		{
			// ポップアップを破棄
			Destroy (MyPrefab);

			//フォロー完了ポップアップを表示
			GameObject newPopup = Instantiate (FollowOKPopup);
			// The completion popup goes on the first object tagged Canvas, keeping its local
			// layout.
			newPopup.transform.SetParent (GameObject.FindGameObjectsWithTag ("Canvas") [0].transform, false);

			// Released here, after the request has completed.
			this.isPushReloadButton = false;
		}
	}
}
