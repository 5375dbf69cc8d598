/*
 * Runs the hangar screen, where the player views and edits one airframe formation (a core part
 * plus the parts equipped to it). Start picks the tutorial, back or normal menu, logs in first if
 * the user name is unset, then HangarInit copies the main formation into the static
 * NowSettingPartsList. Tab taps, core swaps and unequipping all read or rebuild that list.
 * StoragePartsSetting writes it back into the saved formations and may send it to the server,
 * whose callback refreshes combat status. Static fields on the strengthen and evo managers carry
 * the tapped part to those scenes and reopen its tab on return. Update shows or hides a random
 * idle character line every five seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Common;
using Hangar;
using Home;

namespace Hangar
{
	//-------------------------------
	// ハンガー管理クラス
	//-------------------------------
	public class HangarManager : HangarManagerParent
	{
		/// <summary>
		/// Containers that CreateNowSettingAirFrame fills with the built airframe and the core's
		/// character.
		/// </summary>
		public GameObject AirframeParent;
		public GameObject CharaParent;

		public Image MainIcon;
		public Button BtnSetMain;
		private bool pushMainFlg = false;

		public Button BtnLock;
		public Button BtnUnLock;
		public Button BtnSell;
		public Button BtnStrength;
		public Button BtnEvo;
		public Text PartsLimitText;

		// チュートリアル用
		private string CharaSerif23;
		/// <summary>
		/// Idle lines from the "24" CSV row, split on '#'. TapChara picks one at random, so
		/// CreateNowSettingAirFrame must have loaded them before the first idle tick or tap.
		/// </summary>
		private string[] CharaSerif24;
		private string CharaSerif25;
		private string CharaSerif26;
		private string CharaSerif27;

		public GameObject SerifWindow;

		public Text SerifText;

		//メッセージ変更時間
		private float timeElapsed;
		private const float SerifTime = 5.0f;

		public GameObject SpecWindow;
		public GameObject NotforSellEquipmentPopup;
		public GameObject NotforSellPopup;
		public GameObject SellPartsPopup;

		public GameObject BackMenuObj;
		public GameObject TutorialMenuObj;
		public GameObject MenuObj;


		//パーツ選択ボタン
		public Button[] BtnChoiceOn = new Button[7];
		public Button[] BtnChoiceOff = new Button[7];
		public Image[] BtnChoiceSetIcon = new Image[7];



		
		public GoogleAnalyticsV4 googleAnalytics;

		
		/// <summary>
		/// Static working formation, shared with the static CheckChangeParts. Edits here reach the
		/// saved data only through StoragePartsSetting.
		/// </summary>
		public static List<UserPartsHash> NowSettingPartsList;

		//-------------------------------
		// パーツ情報初期化
		//-------------------------------
		public void Start()
		{
			SoundManager.Instance.PlayBGM(Common.GeneralDefine.BGM_ID.HANGAR);

			// When a tutorial is in progress, sell, strengthen and evolve are hidden. If no user
			// name is loaded yet, Login runs first and CallBack continues into HangarInit, so the
			// formation is read only after login data exists.
			if(PlayerPrefs.HasKey("TutorialProgress"))
			{
				TutorialMenuObj.SetActive(true);
				MenuObj.SetActive(false);
				
				BtnSell.gameObject.SetActive(false);
				BtnStrength.gameObject.SetActive(false);
				BtnEvo.gameObject.SetActive(false);

				if (SaveDataManager.UserGame.name == null)
				{
					GetComponent<Common.JsonResponse>().Login(CallBack);
				}
				else
				{
					//格納パーツ情報を取得する
					HangarInit();
				}

			}
			else
			{
				TutorialMenuObj.SetActive(false);

				// A stored back-target scene swaps the normal menu for the back menu; TapBtnBack
				// later consumes that value.
				if (Common.SaveDataManager.backBtnScene != string.Empty)
				{
					BackMenuObj.SetActive(true);
					MenuObj.SetActive(false);
				}
				else
				{
					BackMenuObj.SetActive(false);
					MenuObj.SetActive(true);
				}

				//格納パーツ情報を取得する
				HangarInit();
			}
		}

		public void CallBack()
		{
			HangarInit();
		}

		//-------------------------------
		// 放置時のしゃべり
		//-------------------------------
		public void Update()
		{
			// With no input, a line appears at about 5 s, hides at about 10 s and appears again at
			// about 15 s. Holding the mouse button hides the window and restarts the count every
			// frame, so no line appears while the button is held.
			timeElapsed += Time.deltaTime;
			if (timeElapsed > SerifTime)
			{
				if (SerifWindow.activeInHierarchy)
				{
					SerifWindow.SetActive(false);
				}
				else
				{
					TapChara();
				}
				
				timeElapsed = 0;
			}

			if (Input.GetMouseButton(0))
			{
				SerifWindow.SetActive(false);
				timeElapsed = 0;
			}
		}

		//-------------------------------
		// ハンガー初期化処理(情報更新後)
		//-------------------------------
		public void HangarInit()
		{
			#region 表示パーツ情報決定
			// A new list is made, so later Clear or RemoveAll calls on the working list do not
			// remove entries from the main formation's own list.
			NowSettingPartsList = new List<UserPartsHash>();

			UserPartsSettingHash tmpPartsSetting = UserAccessor.GetMainUserFormation();
			for (int i = 0; i < tmpPartsSetting.partsList.Count; ++i)
			{
				NowSettingPartsList.Add(tmpPartsSetting.partsList[i]);
			}

			ChangeBtnSortText();
			#endregion

			#region 表示要素決定
			// A part left in the strengthen or evo static means we have just come back from that
			// scene: its type tab is reopened and the static is cleared, so the next entry
			// defaults to the core tab.
			if (HangarStrengthenManager.SelectStrengthenParts != null)
			{
				TapChoiceMenu(MasterAccessor.GetPartsMaster(HangarStrengthenManager.SelectStrengthenParts.partsId).type);
				HangarStrengthenManager.SelectStrengthenParts = null;

			}
			else if (HangarEvoManager.SelectEvoParts != null)
			{
				TapChoiceMenu(MasterAccessor.GetPartsMaster(HangarEvoManager.SelectEvoParts.partsId).type);
				HangarEvoManager.SelectEvoParts = null;
			}
			else
			{
				TapChoiceMenu((int)GeneralDefine.PARTS_TYPE_ID.CORE_ID);
			}

			CreateNowSettingAirFrame();
			// Owned parts over capacity. For example, 40 parts with base 50 and adjust 10 shows
			// "40 / 60".
			PartsLimitText.text = SaveDataManager.UserPartsList.Count + " / " + (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum);

			SerifWindow.SetActive(false);
			MainIcon.gameObject.SetActive(true);
			BtnSetMain.gameObject.SetActive(false);


			#endregion

			pushMainFlg = false;
		}

		//-------------------------------
		// パーツ種類選択押下処理
		//-------------------------------
		public void TapChoiceMenu(int TapType)
		{
			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);

			// Lock, strengthen and evolve start disabled and dimmed to half grey and half alpha;
			// TapPartsCheck turns them back on once a part is tapped.
			BtnLock.interactable = false;
			BtnLock.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			BtnUnLock.gameObject.SetActive(false);
			BtnStrength.interactable = false;
			BtnStrength.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			BtnEvo.interactable = false;
			BtnEvo.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

			for (int i = 0; i < GeneralDefine.PARTS_TYPE_MAX; i++)
			{
				BtnChoiceOff[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
				BtnChoiceOff[i].transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
				// TapType is a 1-based type id and button i stands for type i+1. For example,
				// TapType 3 shows the On button at index 2 and Off buttons everywhere else.
				if (i == TapType - 1)
				{
					BtnChoiceOn[i].gameObject.SetActive(true);
					BtnChoiceOff[i].gameObject.SetActive(false);
				}
				else
				{
					BtnChoiceOn[i].gameObject.SetActive(false);
					BtnChoiceOff[i].gameObject.SetActive(true);
					// With the core tab open, every other type's button is dimmed. With any other
					// tab open, only the core button (index 0) is dimmed.
					if (TapType == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
					{
						BtnChoiceOff[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						BtnChoiceOff[i].transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					}
					else
					{
						BtnChoiceOff[0].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						BtnChoiceOff[0].transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);


					}

				}

				//パーツがあるか
				if (NowSettingPartsList.Find(f => MasterAccessor.GetPartsMaster(f.partsId).type == i + 1) != null)
				{
					BtnChoiceSetIcon[i].gameObject.SetActive(false);
				}
				else
				{
					BtnChoiceSetIcon[i].gameObject.SetActive(true);
				}
			}

			CreateSelectPartsList((GeneralDefine.PARTS_TYPE_ID)TapType);

			// Lock, strengthen, evolve, sell and unequip all read this stored type to find which
			// part they act on.
			SaveDataManager.HangarChoiceType = (GeneralDefine.PARTS_TYPE_ID)TapType;
		}

		private void CharaSerifChange(string serifText)
		{
			// Text has the form "line@facekey". Only the part before '@' is shown. A face key that
			// resolves (GetFaceId not -1) rebuilds the core character with that face.
			string[] split = serifText.Split('@');

			SerifText.text = split[0];
			if (split.Length > 1)
			{
				int faceId = CommonScript.GetFaceId(split[1]);

				if (faceId != -1)
				{
					UserPartsHash coreParts = UserAccessor.GetSelectTypePartsList(NowSettingPartsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0];
					CharaCreate.CreateCoreChara(coreParts.id, faceId, CharaParent);
				}
			}

			// This toggles the window rather than opening it, so callers that must show it, such
			// as PartsSettingCallBack, set it active afterwards.
			SerifWindow.SetActive(!SerifWindow.activeInHierarchy);
		}


		//-------------------------------
		// キャラタップ処理
		//-------------------------------
		public void TapChara()
		{
			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);
			// The integer Random.Range excludes its upper bound, so the index always falls within
			// the array.
			string tmpSerif = CharaSerif24[UnityEngine.Random.Range(0, CharaSerif24.Length)];

			CharaSerifChange(tmpSerif);
			timeElapsed = 0;
		}

		//-------------------------------
		// パーツロック処理
		//-------------------------------
		public void TapBtnLockChange(int status)
		{
			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);
			// Acts on the first part of the chosen type in the working formation. On success the
			// callback refreshes the tab, which resets the buttons.
			UserPartsHash selPartsData = UserAccessor.GetSelectTypePartsList(NowSettingPartsList,SaveDataManager.HangarChoiceType)[0];
			GetComponent<Common.JsonResponse>().PartsStatusUpdate(selPartsData.id, 1, status, PartsStatusUpdateCallBack);
		}

		/// <summary>
		/// パーツのロック完了
		/// </summary>
		public void PartsStatusUpdateCallBack()
		{
			TapChoiceMenu((int)SaveDataManager.HangarChoiceType);
		}

		//-------------------------------
		// パーツ強化画面へ遷移押下処理
		//-------------------------------
		public void TapBtnStrengthen()
		{
		   UserPartsHash selPartsData = UserAccessor.GetSelectTypePartsList(NowSettingPartsList, SaveDataManager.HangarChoiceType)[0];

			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);
			// The chosen part is handed to the next scene through a static; HangarInit clears it
			// when the hangar reloads.
			HangarStrengthenManager.SelectStrengthenParts = selPartsData;
			SceneloadManager.Instance.SceneChange("HangarStrengthen");
		}

		//-------------------------------
		// パーツ進化画面へ遷移押下処理
		//-------------------------------
		public void TapBtnEvo()
		{
			UserPartsHash selPartsData = UserAccessor.GetSelectTypePartsList(NowSettingPartsList, SaveDataManager.HangarChoiceType)[0];

			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);

			HangarEvoManager.SelectEvoParts = selPartsData;
			SceneloadManager.Instance.SceneChange("HangarEvo");

		}

		//-------------------------------
		// パーツ売却押下処理
		//-------------------------------
		public void TapBtnSell()
		{
			UserPartsHash selPartsData = UserAccessor.GetSelectTypePartsList(NowSettingPartsList, SaveDataManager.HangarChoiceType)[0];
			// Per the case comments, result 0 opens the sell popup, 1 means the part cannot be
			// sold and 2 means it is equipped and cannot be sold. Any other value does nothing.
			switch (selPartsData.CheckPartsSell())
			{
				case 0:
					//パーツ売却ポップアップ
					SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);
					// The shared selection is cleared first, so the popup sees only this one part.
					HangarSellPartsManager.SelectSellPartsList.Clear();
					HangarSellPartsManager.SelectSellPartsList.Add(selPartsData);

					GameObject sellPopup = Instantiate(SellPartsPopup);
					// The popup is attached to the first Canvas-tagged object; false keeps its
					// prefab local layout.
					sellPopup.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
					break;
				case 1:
					//売却出来ないパーツです
					Instantiate(NotforSellPopup,GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
					break;
				case 2:
					//装備中の売却出来ないパーツです
					Instantiate(NotforSellEquipmentPopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
					break;
			}
		}

		//-------------------------------
		// パーツ売却押下処理
		//-------------------------------
		public void TapBtnSellAll()
		{
			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);
			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);

			//一括売却ボタンを押したときのHangarScene の取得
			SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene().name;
			SaveDataManager.WriteUserSaveData();

			SceneloadManager.Instance.SceneChange("HangarSellParts");
		}

		//-------------------------------
		// 表示中の機体設定を保存する
		//-------------------------------
		public void TapBtnSave()
		{
			// An empty formation only plays the wrong sound; nothing is saved or sent.
			if(NowSettingPartsList.Count <= 0)
			{
				SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.WRONG);
				return;
			}


			StoragePartsSetting();

		}

		public void StoragePartsSetting()
		{
			// Each working part is searched for in every saved formation. If the match is a core,
			// that formation belongs to this core and is replaced wholesale. If it is not a core
			// and that formation's core differs from the working core, the part is removed there,
			// so a non-core part stays in one formation. Example: working list [A core, W];
			// formation of B holds W, so W is removed from B and A's formation becomes [A, W].
			for (int j = 0; j < NowSettingPartsList.Count; ++j)
			{
				for (int i = 0; i < SaveDataManager.USD.UserPartsSettingAll.Count; ++i)
				{
					UserPartsHash ptmp = SaveDataManager.USD.UserPartsSettingAll[i].partsList.Find(f => f.id == NowSettingPartsList[j].id);
					if (ptmp != null)
					{
						if (MasterAccessor.GetPartsMaster(ptmp.partsId).type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
						{
							SaveDataManager.USD.UserPartsSettingAll[i].partsList.Clear();
							// A copy is stored, so later edits to the working list leave the saved
							// formation untouched.
							SaveDataManager.USD.UserPartsSettingAll[i].partsList = new List<UserPartsHash>(NowSettingPartsList);
						}
						else if (SaveDataManager.USD.UserPartsSettingAll[i].GetCoreParts().id != UserAccessor.GetSelectTypePartsList(NowSettingPartsList,GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0].id)
						{
							SaveDataManager.USD.UserPartsSettingAll[i].partsList.Remove(ptmp);
						}
					}
				}
			}

			// The change is written locally before any server request.
			SaveDataManager.WriteUserSaveData();

			// Main push sends the working list's ids as the main formation. Otherwise a request
			// goes out only when the working core is the main core, and it sends that core's saved
			// formation, just updated above. In any other case no request is made and
			// PartsSettingCallBack does not run.
			if (pushMainFlg)
			{
				long[] tmp = new long[NowSettingPartsList.Count];
				for (int i = 0; i < NowSettingPartsList.Count; ++i)
				{
					tmp[i] = NowSettingPartsList[i].id;
				}

				GetComponent<Common.JsonResponse>().PartsSetting(SaveDataManager.UserPartsSettingMain.id, tmp, PartsSettingCallBack);
			}
			else
			{
				if (MasterAccessor.GetSelectTypePartsList(NowSettingPartsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0].id == SaveDataManager.UserPartsSettingMain.GetCoreParts().id)
				{
					UserPartsSettingHash tmpMainParts = SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == SaveDataManager.UserPartsSettingMain.GetCoreParts().id);

					long[] tmp = new long[tmpMainParts.partsList.Count];
					for (int i = 0; i < tmpMainParts.partsList.Count; ++i)
					{
						tmp[i] = tmpMainParts.partsList[i].id;
					}

					GetComponent<Common.JsonResponse>().PartsSetting(SaveDataManager.UserPartsSettingMain.id, tmp, PartsSettingCallBack);
				}
			}
		}

		public void PartsSettingCallBack()
		{
			// After the server accepts the setting, combat status is recomputed for every saved
			// formation.
			for (int i = 0; i < SaveDataManager.USD.UserPartsSettingAll.Count; ++i)
			{
				SaveDataManager.USD.UserPartsSettingAll[i].SetCombatStatus();
			}

			if (pushMainFlg)
			{
				pushMainFlg = false;
				//チュートリアルセリフ25
				CharaSerifChange(CharaSerif25);
				if (NowSettingPartsList.Count != GeneralDefine.PARTS_TYPE_MAX)
				{
					//チュートリアルセリフ27
					CharaSerifChange(CharaSerif27);
				}
				BtnSetMain.gameObject.SetActive(false);
				MainIcon.gameObject.SetActive(true);

				SerifWindow.SetActive(true);
			}
			else
			{
				if (NowSettingPartsList.Count != GeneralDefine.PARTS_TYPE_MAX)
				{
					//チュートリアルセリフ27
					CharaSerifChange(CharaSerif27);
					SerifWindow.SetActive(true);
				}
			}
			
		}

		// メイン機体へ登録押下処理
		public void TapBtnMain()
		{
			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.TAP);
			// The flag must be set before TapBtnSave, because the save branches on it.
			pushMainFlg = true;
			TapBtnSave();
		}

		/// <summary>
		/// Returns true when the working list differs from the saved formation of its core: no
		/// saved formation while the list is non-empty, a different count, or any id missing. The
		/// same ids in another order count as unchanged.
		/// </summary>
		public static bool CheckChangeParts()
		{
			UserPartsHash coreParts = UserAccessor.GetSelectTypePartsList(NowSettingPartsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0];
			UserPartsSettingHash tmpParts = SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == coreParts.id);
			if (tmpParts == null)
			{
				if (NowSettingPartsList.Count == 0)
					return false;
				return true;
			}

			if (tmpParts.partsList.Count != NowSettingPartsList.Count)
			{
				return true;
			}

			for (int i = 0; i < NowSettingPartsList.Count; ++i)
			{
				if (tmpParts.partsList.Find(f => f.id == NowSettingPartsList[i].id) == null)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 編成中の機体を生成
		/// </summary>
		public void CreateNowSettingAirFrame()
		{
			
			//全パーツ生成
			AirFrameCreate.CreateAirFrame(NowSettingPartsList, AirframeParent);

			//キャラ生成
			UserPartsHash coreParts = UserAccessor.GetSelectTypePartsList(NowSettingPartsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0];
			CharaCreate.CreateCoreChara(coreParts.id, CharaParent);
			SpecWindow.GetComponent<SpecWindow>().SetSpecCombat(NowSettingPartsList);

			//キャラのセリフ
			UserCharaHash userChara = SaveDataManager.USD.UserCharaList.Find(f => f.userPartsId == coreParts.id);
			TextAsset serifAsset = AssetBundleLoad.AssetLoadCsv("serif", "chara" + userChara.nakedId);
			string[] tmp = serifAsset.text.Split('\n');
			for (int i = 0; i < tmp.Length; ++i)
			{
				string[] tmpSerif = tmp[i].Split(',');
				switch (tmpSerif[0])
				{
					case "23":
						//配置100%
						CharaSerif23 = tmpSerif[1];
						break;
					case "24":
						//放置
						CharaSerif24 = tmpSerif[1].Split('#');
						break;
					case "25":
						//メイン機体に登録
						CharaSerif25 = tmpSerif[1];
						break;
					case "26":
						//パーツタップ
						CharaSerif26 = tmpSerif[1];
						break;
					case "27":
						//編成不可
						CharaSerif27 = tmpSerif[1];
						break;
				}
			}

			// 離脱必死フラグを確認する
			if (!AirframeParent.GetComponent<HomeAirFrame>().TranceType)
			{
				// 離脱必死フラグが本物の場合
				// エアフレームのアニメーションを開始タイミングを、最後に指定する
				// 前提条件として、ステートはPlayOnlyかつアニメーション終点＝アニメーション初期
				Animator[] aniParts = AirframeParent.GetComponentsInChildren<Animator>();
				// Every Animator in the airframe is played on "Transe" at normalized time 1 on
				// layer 0, which jumps it to the end of that state.
				for (int i = 0; i < aniParts.Length; ++i)
				{
					aniParts[i].Play("Transe", 0, 1);
				}
			}
		}
		
		//-------------------------------
		// 編成するコアを入れ替える
		//-------------------------------
		public void NowSettingCoreChange(long coreId)
		{
			// The working list is rebuilt from the saved formation of the chosen core. If none
			// exists, a new formation holding just the core is added and saved at once.
			NowSettingPartsList.Clear();
			UserPartsSettingHash tmpPartsSetting = SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == coreId);
			if (tmpPartsSetting == null)
			{
				//新規編成作成
				tmpPartsSetting = new UserPartsSettingHash();
				tmpPartsSetting.userId = SaveDataManager.USD.User.id;
				tmpPartsSetting.partsList.Add(UserAccessor.GetParts(coreId));
				SaveDataManager.USD.UserPartsSettingAll.Add(tmpPartsSetting);
				SaveDataManager.WriteUserSaveData();
			}

			for (int i = 0; i < tmpPartsSetting.partsList.Count; ++i)
			{
				NowSettingPartsList.Add(tmpPartsSetting.partsList[i]);
			}

			//対象パーツのキャラ番号探す
			int nextCharaNo = MasterAccessor.GetPartsMaster(UserAccessor.GetParts(coreId).partsId).characterId;

			//機体生成
			CreateNowSettingAirFrame();
			
			CharaSerifChange(CharaSerif23);//チュートリアルセリフ23
			if (coreId == SaveDataManager.UserPartsSettingMain.GetCoreParts().id)
			{
				MainIcon.gameObject.SetActive(true);
				BtnSetMain.gameObject.SetActive(false);
			}
			else
			{
				MainIcon.gameObject.SetActive(false);
				BtnSetMain.gameObject.SetActive(true);
			}
		}

		public void TapPartsCheck(long id)
		{
		
				// All action buttons are first enabled at full colour; the checks below then
				// disable what does not apply to this part.
				BtnLock.interactable = true;
				BtnLock.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
				BtnUnLock.gameObject.SetActive(true);
				BtnUnLock.interactable = true;
				BtnUnLock.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
				BtnStrength.interactable = true;
				BtnStrength.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
				BtnEvo.interactable = true;
				BtnEvo.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);

			UserPartsHash tmpUserParts = SaveDataManager.UserPartsList.Find(f => f.id == id);
			MasterPartsHash tmpPartsMaster = MasterAccessor.GetPartsMaster(tmpUserParts.partsId);

			// A locked or sortie part shows Unlock instead of Lock. For a sortie part, Unlock is
			// also disabled and dimmed.
			if ((tmpUserParts.status &  (int)GeneralDefine.PARTS_STATUS.LOCK) != 0
				|| (tmpUserParts.status & (int)GeneralDefine.PARTS_STATUS.SORTIE) != 0)
			{
				//ロック済み
				BtnLock.gameObject.SetActive(false);
				BtnUnLock.gameObject.SetActive(true);
				//メイン機体
				if ((tmpUserParts.status & (int)GeneralDefine.PARTS_STATUS.SORTIE) != 0)
				{
					BtnUnLock.interactable = false;
					BtnUnLock.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
			}
			else
			{
				//未ロック
				BtnLock.gameObject.SetActive(true);
				BtnUnLock.gameObject.SetActive(false);
			}

			// Below the rank's max level only strengthening is allowed. At max level strengthening
			// is disabled, and evolving is also disabled at RANK_MAX. Example: lv 30 with maxLv 50
			// allows strengthen only.
			if(tmpUserParts.lv < MasterAccessor.GetRankMaster(tmpPartsMaster.rankId).maxLv)
			{
				BtnEvo.interactable = false;
				BtnEvo.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
			else
			{
				BtnStrength.interactable = false;
				BtnStrength.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				if (tmpPartsMaster.rankId == GeneralDefine.RANK_MAX)
				{
					//Lv最大なので進化不可
					BtnEvo.interactable = false;
					BtnEvo.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
			}
		}

		//------------------------
		// 〓〓 共通ボタン操作 〓〓
		//------------------------
		public void TapBtnTutorialHome()
		{

			// Logs a tutorial-clear event whose label carries the stored progress number, then
			// advances the tutorial.
			googleAnalytics.LogEvent("チュートリアル", "クリア", "チュートリアル" + PlayerPrefs.GetInt("TutorialProgress"), 1);
			Common.TutorialManager.NextTutorial();
		}

		// もどる(仮)
		public void TapBtnBack()
		{
			SceneloadManager.Instance.SceneChange(SaveDataManager.backBtnScene);
			// The value is cleared after the scene change is requested, so the next hangar entry
			// shows the normal menu.
			SaveDataManager.backBtnScene = string.Empty;
		}

		// 離脱インターフェース
		public void TapBtnUnequip()
		{
			// 装備を一旦削除する
			NowSettingPartsList.RemoveAll(f => MasterAccessor.GetPartsMaster(f.partsId).type != (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID);

			CreateNowSettingAirFrame();

			// SEを鳴らす
			SoundManager.Instance.PlaySE((int)GeneralDefine.SE_ID.SWITCH);

			TapChoiceMenu((int)SaveDataManager.HangarChoiceType);

			// 保存する
			TapBtnSave();
		}

		// SE
		public void PlaySE(int no)
		{
			// Plays the given sound id, so UI events can trigger effects directly.
			SoundManager.Instance.PlaySE(no);
		}
	}
}
