/*
 * Runs the formation screen, where the player fills three slots (two wingmen around a main unit)
 * and then sends the formation out on a mission. The slot contents sit in static arrays, so they
 * persist across scene loads until a sortie clears them. Arrow buttons or a horizontal swipe
 * rotate the camera 20 degrees per step; Update finishes each step, changes the selected slot and
 * switches the list tabs. The hangar, friend and support lists are rebuilt from save data each
 * time and dim units already placed. Sortie sends the main unit's parts, then starts the mission
 * in a callback chain that ends in a scene change.
 */
namespace Organization
{
    using System.Collections.Generic;
    using Common;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

	/// 編成画面
	public class OrganizationManager : MonoBehaviour
	{
        /// <summary>
        /// Identifies a slot's occupant by owner and core part; it is a struct, so code changes
        /// array elements in place through the index.
        /// </summary>
        public struct OrganizationID
        {
            /// <summary>
            /// A value of 0 marks an empty slot; Update, SpecOFF/SpecON and the sortie check rely
            /// on it.
            /// </summary>
            public long userId;     // ユーザーID
            public long coreId;     // コアのユーザーパーツID

        }

		/// <summary>
		/// Slot indexes run left to right; rotating left lowers the index toward ORGANIZATION_SUB1,
		/// rotating right raises it toward ORGANIZATION_SUB2.
		/// </summary>
		public const int ORGANIZATION_SUB1 = 0;  //編成１
		public const int ORGANIZATION_MAIN = 1;  //編成２
		public const int ORGANIZATION_SUB2 = 2;  //編成３
		public const int ORGANIZATION_NUM = 3;   //編成数

        public Text SelectPositionText;
		/// <summary>
		/// Indexes Positions, AirFrame and OrganizationFormationID together; the arrows are hidden
		/// at 0 and 2, which keeps it within 0 to 2.
		/// </summary>
		public static int SelectPosition = 0;

		/// <summary>
		/// Static, so the chosen wingmen remain when the player leaves for the hangar and comes
		/// back; StartMissionCallback zeroes all three.
		/// </summary>
		public static OrganizationID[] OrganizationFormationID = new OrganizationID[ORGANIZATION_NUM];

		/// <summary>
		/// One model parent per slot; TapBtnRemove destroys the children of the selected one.
		/// </summary>
		public GameObject[] AirFrame = new GameObject[ORGANIZATION_NUM];

		public GameObject CameraParent;
		/// <summary>
		/// At most one of these is true at a time; each marks a 20-degree camera step that Update
		/// is still running.
		/// </summary>
		private bool LeftFlag = false;
		private bool RightFlag = false;

		/// <summary>
		/// Rotation axis handed to Transform.Rotate, so the camera turns about its own Y axis.
		/// </summary>
		public Vector3 angle = new Vector3(0f,1f,0f);
		/// <summary>
		/// Camera Y angle when the current step started, used as the base the step is measured from
		/// and snapped to.
		/// </summary>
		private float PreviousAngle = 0f;

		/// <summary>
		/// Index 0 is the left arrow and index 1 the right; tap and swipe input is ignored while
		/// the matching arrow is hidden.
		/// </summary>
		public Button[] Arrow = new Button[2];

		/// <summary>
		/// Label for each slot, indexed by SelectPosition.
		/// </summary>
		private string[] Positions = new string[] { "僚機１", "メイン機体", "僚機２" };

		public enum FormationListState
		{
			Hangar,
			Friend,
			Support,
			/// <summary>
			/// None shares Hangar's value, so the two compare equal.
			/// </summary>
			None = Hangar
		}

		/// <summary>
		/// Chooses which list TapBtnRemove rebuilds after emptying a slot.
		/// </summary>
		public static FormationListState NowListState;

		public RectTransform BtnFormationListPrefab;
		public RectTransform content;

		public Sprite TabImageON;
		public Sprite TabImageOFF;

		public Button HangarTab;
		public Button FriendTab;
		public Button SupportTab;

		public Text TotalStatusAll;
		private Vector3 StartTapPos;
		private Vector3 EndTapPos;

		public Button BtnRemove;
		public Button BtnSort;

		/// <summary>
		/// Set on the first Sortie tap and cleared when the sortie is rejected or the mission start
		/// returns, so repeat taps send no second request.
		/// </summary>
		private bool isPushReloadButton = false; 

        //ドラッグしてるときのスペック表示ウィンドウ
        public GameObject SpecWindow;

        // グーグルアナリティクス
        public GoogleAnalyticsV4 googleAnalytics;

        private void Start()
		{
            SoundManager.Instance.PlayBGM(SoundManager.BGM_TYPE.MENU);

            NowListState = FormationListState.Hangar;
			HangarTab.image.sprite = TabImageON;
			ChangeBtnSortText ();

			FriendTab.gameObject.SetActive (false);
			SupportTab.gameObject.SetActive (false);

            //編成２固定
            SelectPosition = ORGANIZATION_MAIN;
			SelectPositionText.text = Positions [SelectPosition];

            //エラーを避ける
            if (SaveDataManager.UserPartsSettingMain.partsList.Count >= GeneralDefine.PARTS_TYPE_MAX)
            {
                // The main slot is filled from the saved main setting only when it holds at least
                // PARTS_TYPE_MAX parts; otherwise the slot is stored as empty (zeros) and the spec
                // window stays hidden.
                OrganizationFormationID[ORGANIZATION_MAIN].coreId = SaveDataManager.UserPartsSettingMain.GetCoreParts().id;
                OrganizationFormationID[ORGANIZATION_MAIN].userId = SaveDataManager.UserGame.userId;
                AirFrameCreate.CreateMainAirFrame(AirFrame[ORGANIZATION_MAIN]);
                SpecON();
            }
            else
            {
                OrganizationFormationID[ORGANIZATION_MAIN].userId = 0;
                OrganizationFormationID[ORGANIZATION_MAIN].coreId = 0;
                SpecOFF();
            }

            LeftFlag = false;
			RightFlag = false;

			// Resets the rotation axis in case it was changed in the Inspector.
			this.angle = new Vector3 (0f, 1f, 0f);

			// Asks for the support list; its callback builds the hangar list and the total strength.
			GetComponent<JsonResponse>().SupportList(SupportListCallBack);

		}

		// Update is called once per frame
		private void Update()
		{
			// Turns at 150 degrees per second until 20 degrees are covered; at 60 fps that is
			// about 2.5 degrees a frame, so roughly eight frames.
			if (LeftFlag)
			{
				CameraParent.transform.Rotate (angle, 150f * Time.deltaTime);

				// DeltaAngle gives the signed shortest difference, so wrapping past 360 still
				// counts: from 350 to 10 it returns 20.
				if (Mathf.DeltaAngle (PreviousAngle, this.CameraParent.transform.localEulerAngles.y) >= 20f)
				{
					// Snapping to exactly PreviousAngle + 20 drops the overshoot of the last frame
					// so later steps do not drift.
					this.CameraParent.transform.rotation = Quaternion.Euler (0, PreviousAngle + 20f, 0);
					LeftFlag = false;

					SelectPosition--;

					SelectPositionText.text = this.Positions[SelectPosition];

					// Hides the left arrow at slot 0; on any other stop after a left step the
					// right arrow is shown again, since it can only have been hidden at slot 2.
					if (SelectPosition == 0)
					{
						this.Arrow [0].gameObject.SetActive (false);
					}
					else
					{
						this.Arrow [1].gameObject.SetActive (true);
					}

					FriendTab.gameObject.SetActive(false);
					SupportTab.gameObject.SetActive(false);
					// Leaving slot 2 always returns to the hangar list because friend and support
					// tabs exist only on that slot.
					TapHangarTab();
					if (OrganizationFormationID[SelectPosition].userId == 0)
					{
						SpecOFF();
					}
					else
					{
						SpecON();
					}
				}
			}
			else if (RightFlag)
			{
				CameraParent.transform.Rotate (angle, -150f * Time.deltaTime);

				if (Mathf.DeltaAngle (PreviousAngle, this.CameraParent.transform.localEulerAngles.y) <= -20f)
				{
					this.CameraParent.transform.rotation = Quaternion.Euler (0, PreviousAngle - 20f, 0);
					RightFlag = false;

					SelectPosition++;

					SelectPositionText.text = this.Positions[SelectPosition];

					// Slot 2 is the only slot that shows friend and support tabs; the list on
					// screen is left as it is until a tab is tapped.
					if (SelectPosition == 2)
					{
						this.Arrow [1].gameObject.SetActive (false);
						FriendTab.gameObject.SetActive(true);
						SupportTab.gameObject.SetActive(true);
					}
					else
					{
						this.Arrow [0].gameObject.SetActive (true);
						FriendTab.gameObject.SetActive(false);
						SupportTab.gameObject.SetActive(false);
						TapHangarTab();
					}

					// Spec window follows the new slot: empty slots (userId 0) hide it, filled
					// ones show it.
					if (OrganizationFormationID[SelectPosition].userId == 0)
					{
						SpecOFF();
					}
					else
					{
						SpecON();
					}
				}
			}

		}

		/// スペックウィンドウのOFF
		public void SpecOFF()
		{
			// Alpha 0 hides the remove button's images without deactivating the button.
			BtnRemove.image.color = new Color (1f, 1f, 1f, 0f);
			BtnRemove.transform.Find ("Image").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);

            SpecWindow.SetActive(false);
		}

		/// スペックウィンドウのON
		public void SpecON()
		{
			BtnRemove.image.color = new Color (1f, 1f, 1f, 1f);
			BtnRemove.transform.Find ("Image").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);

            SpecWindow.SetActive(true);

			UserPartsSettingHash partsSetting;
			// Own units are looked up by core part id among the player's settings; other players'
			// units by userId, first among friends and then among support.
			if(OrganizationFormationID[SelectPosition].userId == SaveDataManager.UserGame.userId)
			{
				partsSetting = SaveDataManager.USD.UserPartsSettingAll.Find(f => 
					f.GetCoreParts().id == OrganizationFormationID[SelectPosition].coreId
				);
			}
			else
			{
				partsSetting = SaveDataManager.FriendFormation.Find(f => 
					f.userId == OrganizationFormationID[SelectPosition].userId
				);
				if(partsSetting == null)
				{
					partsSetting = SaveDataManager.SupportFormation.Find(f =>
						f.userId == OrganizationFormationID[SelectPosition].userId
					);
				}
			}

            // A slot kept from an earlier visit may name a unit no longer listed (a friend since
            // removed): it shows as an empty slot.
            if (partsSetting == null)
                SpecOFF();
            else
                SpecWindow.GetComponent<SpecWindow>().SetSpecCombat(partsSetting.partsList);
        }

		/// 格納庫リストの作成
		public void CreateHangarList()
		{
			// Old buttons are cleared first so the rebuilt list does not stack on the previous
			// one.
			OrganizationListClear ();

			this.BtnSort.gameObject.SetActive (true);

			// Only settings with exactly PARTS_TYPE_MAX parts are listed, so incomplete units
			// never appear.
			List<UserPartsSettingHash> HangarList = SaveDataManager.USD.UserPartsSettingAll.FindAll (f => 
				f.partsList.Count == GeneralDefine.PARTS_TYPE_MAX
			);

			// Orders by core id first, which stays as the order when the saved sort type matches
			// none of the cases below.
			HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
				return (int)a.GetCoreParts().id - (int)b.GetCoreParts().id;
			});
			switch (SaveDataManager.USD.FormationSortType) 
			{
			case GeneralDefine.SORT_TYPE.RANK:

				// FormationSortHighFlag false sorts ascending; true swaps the operands for
				// descending, for example ranks 3, 1, 2 become 3, 2, 1.
				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return a.combatStatus.coreRank - b.combatStatus.coreRank;
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return b.combatStatus.coreRank - a.combatStatus.coreRank;
					});
				}
				break;

			case GeneralDefine.SORT_TYPE.TOTAL_STATUS:
				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return a.combatStatus.totalStatus - b.combatStatus.totalStatus;
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return b.combatStatus.totalStatus - a.combatStatus.totalStatus;
					});
				}
				break;
			case GeneralDefine.SORT_TYPE.LV:

				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return a.combatStatus.totalLv - b.combatStatus.totalLv;
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return b.combatStatus.totalLv - a.combatStatus.totalLv;
					});
				}
				break;
			case GeneralDefine.SORT_TYPE.HP:

				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return a.combatStatus.hp.CompareTo (b.combatStatus.hp);
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {
						return b.combatStatus.hp.CompareTo (a.combatStatus.hp);
					});
				}
				break;
			case GeneralDefine.SORT_TYPE.EN:

				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return a.combatStatus.en.CompareTo (b.combatStatus.en);
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return b.combatStatus.en.CompareTo (a.combatStatus.en);
					});
				}
				break;
			case GeneralDefine.SORT_TYPE.ARMOUR:

				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return a.combatStatus.armor.CompareTo (b.combatStatus.armor);
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return b.combatStatus.armor.CompareTo (a.combatStatus.armor);
					});
				}
				break;
			case GeneralDefine.SORT_TYPE.ROLL:

				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return a.combatStatus.roll.CompareTo (b.combatStatus.roll);
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return b.combatStatus.roll.CompareTo (a.combatStatus.roll);
					});
				}
				break;
			case GeneralDefine.SORT_TYPE.SPEED:

				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return a.combatStatus.speed.CompareTo (b.combatStatus.speed);
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return b.combatStatus.speed.CompareTo (a.combatStatus.speed);
					});
				}
				break;
			case GeneralDefine.SORT_TYPE.ATTACK:

				if (!SaveDataManager.USD.FormationSortHighFlag) {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return a.combatStatus.attack.CompareTo (b.combatStatus.attack);
					});
				} else {
					HangarList.Sort (delegate(UserPartsSettingHash a, UserPartsSettingHash b) {

						return b.combatStatus.attack.CompareTo (a.combatStatus.attack);
					});
				}
				break;

			default:
				break;
			}

			for(int i = 0; i < HangarList.Count; i++)
			{
				RectTransform BtnClone = Instantiate (BtnFormationListPrefab);

				BtnClone.SetParent (content, false);

				// The button's name carries the core part id as text.
				BtnClone.name = HangarList [i].GetCoreParts().id.ToString();

				var CoreData = MasterAccessor.GetPartsMaster (HangarList [i].GetCoreParts().partsId);

				BtnClone.Find("aiImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", CoreData.characterId.ToString());
				BtnClone.Find("coreImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", CoreData.GetIconId());

				// Tints every image of the button to half grey when its core already sits in any
				// of the three slots.
				if (OrganizationFormationID [0].coreId == (HangarList [i].GetCoreParts().id) || 
					OrganizationFormationID [1].coreId == (HangarList [i].GetCoreParts().id) || 
					OrganizationFormationID [2].coreId == (HangarList [i].GetCoreParts().id)) {
					
					var images = BtnClone.GetComponentsInChildren<Image> ();

					for (int d = 0; d < images.Length; d++) {
						images [d].color = new Color (0.5f, 0.5f, 0.5f, 1f);
					}

				}

			}
		}

		/// フレンドリストの作成
		public void CreateFriendList()
		{
			OrganizationListClear ();

			this.BtnSort.gameObject.SetActive (false);

			// Friend and support lists have no sort button and keep the save data order.
			int num = SaveDataManager.FriendFormation.Count;

			for(int i = 0; i < num; i++)
			{
				RectTransform BtnClone = Instantiate (BtnFormationListPrefab);

				BtnClone.SetParent (content, false);
				// Friend buttons are named by userId rather than core id, matching how other
				// players' slots are stored.
				BtnClone.name = SaveDataManager.FriendFormation [i].userId.ToString();

				var CoreData = MasterAccessor.GetPartsMaster (SaveDataManager.FriendFormation [i].GetCoreParts().partsId);

				BtnClone.Find("aiImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", CoreData.characterId.ToString());
				BtnClone.Find("coreImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", CoreData.GetIconId());

				if (OrganizationFormationID [1].userId == (SaveDataManager.FriendFormation [i].userId) || 
					OrganizationFormationID [0].userId == (SaveDataManager.FriendFormation [i].userId) || 
					OrganizationFormationID [2].userId == (SaveDataManager.FriendFormation [i].userId)) {
					
					var images = BtnClone.GetComponentsInChildren<Image> ();

					for (int d = 0; d < images.Length; d++) {
						images [d].color = new Color (0.5f, 0.5f, 0.5f, 1f);
					}

				}
			}
		}

		/// サポートリストの作成
		public void CreateSupportList()
		{
			OrganizationListClear ();

			this.BtnSort.gameObject.SetActive (false);

			int num = SaveDataManager.SupportFormation.Count;

			for(int i = 0; i < num; i++)
			{
				RectTransform BtnClone = Instantiate (BtnFormationListPrefab);

				BtnClone.SetParent (content, false);
				BtnClone.name = SaveDataManager.SupportFormation [i].userId.ToString();

				var CoreData = MasterAccessor.GetPartsMaster (SaveDataManager.SupportFormation [i].GetCoreParts().partsId);

				BtnClone.Find("aiImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", CoreData.characterId.ToString());
				BtnClone.Find("coreImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", CoreData.GetIconId());

				if (OrganizationFormationID [1].userId == (SaveDataManager.SupportFormation [i].userId) || 
					OrganizationFormationID [0].userId == (SaveDataManager.SupportFormation [i].userId) || 
					OrganizationFormationID [2].userId == (SaveDataManager.SupportFormation [i].userId)) {
					
					var images = BtnClone.GetComponentsInChildren<Image> ();

					for (int d = 0; d < images.Length; d++) {
						images [d].color = new Color (0.5f, 0.5f, 0.5f, 1f);
					}

				}
			}

		}

		/// 編成リストをクリア
		public void OrganizationListClear()
		{
			// Destroy takes effect at the end of the frame, so the old buttons stay under content
			// while new ones are added in the same frame.
			for (int z = 0; z < 3; ++z)
			{
				foreach (Transform child in this.content.transform)
				{
					GameObject.Destroy (child.gameObject);
				}
			}
		}

		/// 機体の削除
		public void TapBtnRemove()
		{
            SoundManager.Instance.PlaySE(SoundManager.SE_TYPE.CANCEL);

			// Removes the slot's displayed model; the slot's ids are zeroed right after.
			foreach (Transform child in this.AirFrame[SelectPosition].transform)
			{
				GameObject.Destroy (child.gameObject);
			}

			OrganizationFormationID [SelectPosition].userId = 0;
			OrganizationFormationID [SelectPosition].coreId = 0;

			SpecOFF();

            // Rebuilds whichever list is showing so the removed unit's button loses its grey tint.
            if (NowListState == FormationListState.Hangar)
			{
				this.CreateHangarList ();
			}
			else if (NowListState == FormationListState.Friend)
			{
				this.CreateFriendList ();
			}
			else if (NowListState == FormationListState.Support)
			{
				this.CreateSupportList ();
			}

			this.TotalStatusAllCalculate ();
		}


		/// 左ボタンを押した時
		public void TapBtnLeft()
		{
			// Ignored when the arrow is hidden, which stops SelectPosition going below 0.
			if (Arrow[0].IsActive() == false)
				return;

			// A step already running must finish first; otherwise PreviousAngle would be
			// overwritten mid-turn.
			if (LeftFlag || RightFlag)
				return;

			LeftFlag = true;

			// Base angle that Update measures the 20-degree step from.
			PreviousAngle = this.CameraParent.transform.localEulerAngles.y;
		}

		/// 右ボタンを押した時
		public void TapBtnRight()
		{
			if (Arrow[1].IsActive() == false)
				return;

			if (LeftFlag || RightFlag)
				return;
			
			RightFlag = true;

			PreviousAngle = this.CameraParent.transform.localEulerAngles.y;
		}

		/// ボタンを押したとき
		public void BtnDown()
		{
			StartTapPos = Input.mousePosition;
		}

		/// ボタンを離した時
		public void BtnUp()
		{
			EndTapPos = Input.mousePosition;

			float x = EndTapPos.x - StartTapPos.x;
			float y = EndTapPos.y - StartTapPos.y;

			// A swipe counts only when mostly horizontal and over 30 pixels: from (100, 200) to
			// (160, 210) gives x = 60, y = 10, so it calls TapBtnLeft.
			if (Mathf.Abs(y) < Mathf.Abs(x))
			{
				if (Mathf.Abs(x) > 30f)
				{
					if (x > 0) 
					{
						//左
						TapBtnLeft ();
					} 
					else 
					{
						//右
						TapBtnRight ();
					}
				}
			}
		}

		/// 格納庫をタップ時
		public void TapBtnMoveHangar()
		{
            // Records this scene so the hangar's back button can return here.
            SaveDataManager.backBtnScene = SceneManager.GetActiveScene().name;
			SceneloadManager.Instance.SceneChange("Hangar");
		}

		/// 格納庫タブ押した時
		public void TapHangarTab()
		{
			this.CreateHangarList ();

			NowListState = FormationListState.Hangar;

			HangarTab.image.sprite = TabImageON;
			FriendTab.image.sprite = TabImageOFF;
			SupportTab.image.sprite = TabImageOFF;

		}

		/// フレンドタブ押した時
		public void TapFriendTab()
		{
			this.CreateFriendList ();

			NowListState = FormationListState.Friend;
			FriendTab.image.sprite = TabImageON;
			HangarTab.image.sprite = TabImageOFF;
			SupportTab.image.sprite = TabImageOFF;

		}

		/// サポートタブ押した時
		public void TapSupportTab()
		{
			this.CreateSupportList ();

			NowListState = FormationListState.Support;
			SupportTab.image.sprite = TabImageON;
			HangarTab.image.sprite = TabImageOFF;
			FriendTab.image.sprite = TabImageOFF;
		}

		/// 出撃ボタン
		public void TapBtnSortie()
		{
			//ここからはAPI通信が始まるので、出来る限りの初見のチェックは入れておく

			if (isPushReloadButton == true)
				return;

			// Set before any check so a second tap during the request returns at once.
			isPushReloadButton = true;

			//メイン機体が空だと出撃できない
			if (OrganizationFormationID [ORGANIZATION_MAIN].coreId == 0)
			{
				isPushReloadButton = false;
                SoundManager.Instance.PlaySE(SoundManager.SE_TYPE.CANCEL);
                return;
			}

            SoundManager.Instance.PlaySE(SoundManager.SE_TYPE.START);

			//ユーザーの編成の部品リストを取得ー＞送信しやすいように変数も用意
			var partsList = SaveDataManager.USD.UserPartsSettingAll.Find (f => 
				f.GetCoreParts().id == OrganizationFormationID [ORGANIZATION_MAIN].coreId).partsList;
			
			// Copies each part's id into a plain array for the request.
			var idList = new long[partsList.Count];
			for(int i = 0;i < partsList.Count;i++)
			{
				idList [i] = partsList [i].id;
			}

			//APIを送ります。 送信部分は汎用性を持たせるためにUserPartsSettingIdを引数に持たせています。
			GetComponent<JsonResponse> ().PartsSetting (SaveDataManager.UserPartsSettingMain.id, idList, PartsSettingCallBack);

			//僚機の編成を保存
			SaveDataManager.USD.Sub1FormationId.userId = OrganizationFormationID [ORGANIZATION_SUB1].userId;
			SaveDataManager.USD.Sub1FormationId.coreId = OrganizationFormationID [ORGANIZATION_SUB1].coreId;
			SaveDataManager.USD.Sub2FormationId.userId = OrganizationFormationID [ORGANIZATION_SUB2].userId;
			SaveDataManager.USD.Sub2FormationId.coreId = OrganizationFormationID [ORGANIZATION_SUB2].coreId;

			// Saves the two wingman slots to disk; the main slot is sent to the server through
			// PartsSetting instead.
			SaveDataManager.WriteUserSaveData ();
		}
       
		/// パーツセットのコールバック(ミッションスタートを10/6追加)
		public void PartsSettingCallBack()
		{
			// Starts the mission only after the parts setting request has returned, keeping the
			// two calls in order.
			GetComponent<JsonResponse> ().StartMission (SaveDataManager.SelectedMissionId, StartMissionCallback);
		}

		//ミッションスタートコールバック
		void StartMissionCallback()
		{
			//googleアナリティクスでイベント情報送信
            googleAnalytics.LogEvent("ミッション", "開始", "ミッション" + SaveDataManager.SelectedMissionId, 1);

            //ローカルプッシュの情報を上書き保存
            LocalPush.SetLocalPush ();

			//出撃機体と僚機の出撃機体以外のユーザーIDを燃やす
			for (int m = 0; m < ORGANIZATION_NUM; m++) 
			{
				// The slots are static, so zeroing them here means the next visit starts empty
				// except for what Start puts in the main slot.
				OrganizationFormationID [m].userId = 0L;
				OrganizationFormationID [m].coreId = 0L;
			}

			isPushReloadButton = false;
            SortieScene.SortieManager.ShouldShowFriend1 = false;
            SortieScene.SortieManager.ShouldShowFriend2 = false;
            //出撃画面に飛ばす
            SceneloadManager.Instance.SceneChange("Sortie");
        }

		//ソートの文字を変更
		public void ChangeBtnSortText()
		{
			// The sort type's integer value indexes the label table, so the table's order must
			// follow the enum.
			BtnSort.transform.Find ("SortText").GetComponent<Text> ().text = GeneralDefine.SortTypeString[(int)SaveDataManager.USD.FormationSortType];
		}

		//サポートリスト更新時のコールバック
        public void SupportListCallBack()
		{
			//このままでは出撃機体の強さがフレンドなどに変更すると反映されないので、格納庫を呼び直している
			CreateHangarList();
			// Hangar list and total are built only after the support list returns, since totals
			// read friend and support data.
			TotalStatusAllCalculate ();
		}

		//一応作ったトータル値
		public void TotalStatusAllCalculate()
		{
			int sum = 0;
			for (int no = 0; no < ORGANIZATION_NUM; no ++) 
			{
				// Sums totalStatus over the three slots using the same lookup order as SpecON;
				// slots holding 1200 and 900 plus one empty slot give 2100, as an empty or
				// unmatched slot adds nothing.
				if (OrganizationFormationID [no].userId == SaveDataManager.UserGame.userId) {

					var data = SaveDataManager.USD.UserPartsSettingAll.Find (f => f.GetCoreParts ().id == OrganizationFormationID [no].coreId);

					if (data != null) {
						sum += data.combatStatus.totalStatus;
					}

				} else {

					var data = SaveDataManager.FriendFormation.Find (f => f.userId == OrganizationFormationID [no].userId);
					if (data != null) {
						sum += data.combatStatus.totalStatus;
					} 
					else 
					{
						data = SaveDataManager.SupportFormation.Find (f => f.userId == OrganizationFormationID [no].userId);

						if (data != null) {
							sum += data.combatStatus.totalStatus;
						}
					}
				}
			}

			TotalStatusAll.text = sum.ToString ();
		}

    }
}
