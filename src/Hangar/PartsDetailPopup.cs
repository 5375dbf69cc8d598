/*
 * Shows a detail popup for one owned part and routes its buttons to locking, selling,
 * strengthening or evolving. The popup object's name holds the user part id, and Start and every
 * tap handler parse it and look the part up again in SaveDataManager.UserPartsList. Start fills
 * the texts from the part's master data and decides which buttons are usable, and after a lock
 * status change the server callback runs Start again to redraw. Strengthen and evolve hand the
 * part to the scenes they open through static fields on those scenes' managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Common;

namespace Hangar
{
	public class PartsDetailPopup : MonoBehaviour
	{
		public Text						NameText;
		public Text						RankText;
		public Text						LvText;
		public Text						NextLvText;
		public Text						ExpText;
		public Text						HpText;
		public Text						EnText;
		public Text						ArmorText;
		public Text						RollText;
		public Text						AttackText;
		public Text						SpeedText;
		public Text						DetailText;
		public Text						AttributeText;
		public Text						LockonText;
		public Image[]					RareStar = new Image[5];
		public Image					AttributeIcon;
		public Image					PartsImage;
		public Button					BtnStrength;
		public Button					BtnSell;
		public Button					BtnUnLock;
		public Button					BtnLock;

		public Button					BtnEvo;
		/// <summary>
		/// These gray sprites also mark evolve as disabled; TapBtnEvo compares the button's sprite
		/// with GrayWindowSprite to decide whether to refuse.
		/// </summary>
		public Sprite					GrayWindowSprite;
		public Sprite					GrayTextSprite;

		public GameObject				NotForSalePopup;
		public GameObject				NotForSaleEquipmentPopup;
		public GameObject				Last1Popup;
		public GameObject				SellPartsListPopup;


		void Start()
		{
			// The object name must parse as an int that matches an owned part's id.
			UserPartsHash userPartsData = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));
			MasterPartsHash partsMasterData = MasterAccessor.GetPartsMaster(userPartsData.partsId);

			// パーツ
			PartsImage.sprite = AssetBundleLoad.AssetLoadSprite("partsicon", partsMasterData.GetIconId());

			// 名前
			NameText.text = partsMasterData.name;

			// Rank
			RankText.text = GeneralDefine.RankString[partsMasterData.rankId];

			// Lv
			LvText.text = userPartsData.lv.ToString();

			// Next
			if (userPartsData.lv < MasterAccessor.GetRankMaster(partsMasterData.rankId).maxLv)
			{
				// Exp still needed to reach the level-table threshold for the current level; at
				// max level a dash is shown.
				int nextex = MasterAccessor.GetPartsLvMaster(partsMasterData.lvId, userPartsData.lv).exp - userPartsData.exp;
				NextLvText.text = nextex.ToString();
			}
			else
			{
				NextLvText.text = "-";
			}

			// Exp
			ExpText.text = userPartsData.exp.ToString();

			// ステータス
			HpText.text = UserAccessor.GetDisplayPartsHp(userPartsData.partsId, userPartsData.lv).ToString();
			EnText.text = UserAccessor.GetDisplayPartsEn(userPartsData.partsId, userPartsData.lv).ToString();
			ArmorText.text = UserAccessor.GetDisplayPartsArmor(userPartsData.partsId, userPartsData.lv).ToString();
			RollText.text = UserAccessor.GetDisplayPartsRoll(userPartsData.partsId, userPartsData.lv).ToString();
			AttackText.text = UserAccessor.GetDisplayPartsAttack(userPartsData.partsId, userPartsData.lv).ToString();
			SpeedText.text = UserAccessor.GetDisplayPartsSpeed(userPartsData.partsId, userPartsData.lv).ToString();
			
			// 詳細
			DetailText.text = partsMasterData.detail;
	
			// A star is lit while its index is below the rarity, so rarity 3 lights the first
			// three.
			for (int i = 0; i < GeneralDefine.RARITY_MAX; ++i)
			{
				if(partsMasterData.rarity > i)
				{
					RareStar[i].gameObject.SetActive(true);
				}
				else
				{
					RareStar[i].gameObject.SetActive(false);
				}
			}

			// Parts with no attribute hide the icon; the others load a sprite named by the
			// attribute number.
			if (partsMasterData.attri == GeneralDefine.COLOR_NON)
			{
				AttributeIcon.gameObject.SetActive(false);
			}
			else
			{
				AttributeIcon.sprite = AssetBundleLoad.AssetLoadSprite("attribute", (partsMasterData.attri).ToString());
			}
			AttributeText.text = partsMasterData.attriValue.ToString();

			// The lock-on count is set only for main and sub weapons; other types keep the text's
			// existing value.
			if (partsMasterData.type == GeneralDefine.PARTS_TYPE_WEAPON)
			{
				LockonText.text = MasterAccessor.GetWeaponParamMaster(partsMasterData.weaponId).lockOnNum.ToString();
			}
			else if (partsMasterData.type == (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID)
			{
				LockonText.text = "0";
			}


			// Evolve is grayed while the part is below its rank's max level, or when its rank is
			// already at or above RANK_MAX.
			if (userPartsData.lv < MasterAccessor.GetRankMaster(partsMasterData.rankId).maxLv || partsMasterData.rankId >= GeneralDefine.RANK_MAX)
			{
				BtnEvo.image.sprite = GrayWindowSprite;
				BtnEvo.transform.Find("Image").GetComponent<Image>().sprite = GrayTextSprite;
			}

			// ボタンの制御
			if ((userPartsData.status & GeneralDefine.PARTSSTATUS_FIXATION) != 0 || (userPartsData.status & GeneralDefine.PARTSSTATUS_EQUIPMENT) != 0)
			{
				// Fixed or equipped parts can't be sold and show the unlock button; unlock is
				// disabled only when the part is fixed, so a part that is only equipped can still
				// use it.
				BtnSell.interactable = false;
				BtnSell.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

				BtnLock.gameObject.SetActive(false);

				BtnUnLock.gameObject.SetActive(true);
				if ((userPartsData.status & GeneralDefine.PARTSSTATUS_FIXATION) != 0)
				{
					BtnUnLock.interactable = false;
					BtnUnLock.transform.Find("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
			}
			else
			{
				BtnSell.interactable = true;
				BtnSell.transform.Find("Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

				BtnLock.gameObject.SetActive(true);

				BtnUnLock.gameObject.SetActive(false);

			}

			// In the Lab scene, or while a TutorialProgress key exists, sell, evolve and
			// strengthen are hidden, whatever was set above.
			if (SceneManager.GetActiveScene().name == "Lab" || PlayerPrefs.HasKey("TutorialProgress"))
			{
				BtnSell.gameObject.SetActive(false);
				BtnEvo.gameObject.SetActive(false);
				BtnStrength.gameObject.SetActive(false);
			}
		}

		public void TapBtnLockChange(int status)
		{
			UserPartsHash userPartsData = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));

			// Sends this part's chosen status; the popup is redrawn only when the callback below
			// runs.
			GetComponent<JsonResponse>().PartsStatusUpdate(userPartsData.id, 1, status, new JsonResponse.CallbackFunc(PartsStatusUpdateCallBack));
		}

		public void PartsStatusUpdateCallBack()
		{
			// In the Hangar scene the manager's current menu is reopened so its list shows the new
			// status before Start redraws this popup.
			if (SceneManager.GetActiveScene().name == "Hangar")
			{
				GameObject.Find("HangarManager").GetComponent<HangarManager>().TapChoiceMenu((int)SaveDataManager.HangarChoiceType);
			}
			//再描画
			Start();
		}

		public void TapBtnSell(GameObject MyPrefab)
		{
			UserPartsHash userPartsData = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));
			MasterPartsHash partsMasterData = MasterAccessor.GetPartsMaster(userPartsData.partsId);

			// Result 0 opens the sell list popup and 1 to 3 open the matching refusal popup; the
			// detail popup is destroyed afterwards in every case.
			switch (userPartsData.CheckPartsSell())
			{
				case 0: // 売却可能
					SoundManager.Instance.PlaySE(GeneralDefine.SE_BTN_YES);
					// The sell screen reads the static SelectSellPartsList, so it is reset to hold
					// only this part before the popup is made.
					HangarSellPartsManager.SelectSellPartsList.Clear();
					HangarSellPartsManager.SelectSellPartsList.Add(userPartsData);

					GameObject temp = Instantiate(SellPartsListPopup);
					// SetParent with false keeps the prefab's local layout under the canvas.
					temp.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
					break;
				case 1: // 売却不可：固定化
					Instantiate(NotForSalePopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
					break;
				case 2: // 売却不可：装備中
					Instantiate(NotForSaleEquipmentPopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
					break;
				case 3: // 売却不可：最後の頭
					Instantiate(Last1Popup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
					break;
			}
			Destroy(MyPrefab);
		}

		// 強化画面へ
		public void TapBtnStrengthen(GameObject MyPrefab)
		{
			UserPartsHash userPartsData = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));
			MasterPartsHash partsMasterData = MasterAccessor.GetPartsMaster(userPartsData.partsId);

			SoundManager.Instance.PlaySE(GeneralDefine.SE_BTN_YES);

			// HangarStrengthenManager.Start reads this static field, so it must be set before the
			// scene change.
			HangarStrengthenManager.SelectStrengthenParts = userPartsData;
			SceneloadManager.Instance.SceneChange("HangarStrengthen");
			Destroy(MyPrefab);
		}
		// 進化画面へ
		public void TapBtnEvo(GameObject MyPrefab)
		{
			// A grayed button still receives taps, so the refusal is made here.
			if (BtnEvo.image.sprite == GrayWindowSprite)
			{
				SoundManager.Instance.PlaySE(GeneralDefine.SE_BTN_NO);
				return;
			}

			UserPartsHash userPartsData = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));
			MasterPartsHash partsMasterData = MasterAccessor.GetPartsMaster(userPartsData.partsId);

			SoundManager.Instance.PlaySE(GeneralDefine.SE_BTN_YES);

			// As with strengthening, the evolve scene gets the part through a static field set
			// before the change.
			HangarEvoManager.SelectEvoParts = userPartsData;
			SceneloadManager.Instance.SceneChange("HangarEvo");
			Destroy(MyPrefab);
		}

		public void TapBtnBack(GameObject MyPrefab)
		{
			SoundManager.Instance.PlaySE(GeneralDefine.SE_BTN_NO);
			Destroy(MyPrefab);
		}
	}
}
