/*
 * Drives the part-strengthening screen. Start shows the target part, which arrives through the
 * static SelectStrengthenParts. ChangeMaterialPartsList recomputes the metal cost, the exp gained
 * and the resulting level every time the static SelectMaterialPartsList changes. TapBtnStrengthen
 * sends the target and material ids to the server, and CombinePartsCallBack then drops the
 * consumed parts from the saved part settings, clears the selection and loads the build-up scene.
 * The cost in totalPrice and the static TotalExp are rebuilt from zero on each refresh, so the tap
 * check uses whatever the latest refresh computed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Common;

namespace Hangar
{
	public class HangarStrengthenManager : HangarManagerParent
	{
		public Image	StrengthenPartsImage;

		public const int	PartsMaterial_MAX = 12;

		public GameObject[]		MaterialPartsIcon;

		public Sprite[]			RankFrameSprite;

		/// <summary>
		/// Set by PartsDetailPopup.TapBtnStrengthen before this scene loads; Start reads it at
		/// once, so it must not be null when the scene starts.
		/// </summary>
		public static UserPartsHash		SelectStrengthenParts;

		/// <summary>
		/// Shared static selection of materials; its count must not exceed
		/// MaterialPartsIcon.Length, because each entry fills the slot with the same index.
		/// </summary>
		public static List<UserPartsHash>	SelectMaterialPartsList = new List<UserPartsHash>();

		/// <summary>
		/// Exp the selected materials would add, summed by ChangeMaterialPartsList; being static,
		/// it is reset in Start so a value from an earlier visit never shows.
		/// </summary>
		public static int					TotalExp = 0;
		/// <summary>
		/// Metal cost of the current selection, compared with the user's normal metal both when the
		/// buttons are refreshed and when the strengthen tap is checked.
		/// </summary>
		private int							totalPrice;

		public Text	PartsLimitText;
		public Text	PartsNameText;
		public Text	BeforPartsLvText;
		public Text	AfterPartsLvText;
		public Text TotalExpText;
		public Text	NextExpText;
		public Slider ExpBar;
		public Text RequiredMetalText;
		public Text	BeforMetalText;
		public Text AfterMetalText;

		public GameObject	BtnStrengthen;
		public GameObject	BtnMetalFew;

		// GoogleAnalytics
		public GoogleAnalyticsV4 googleAnalytics;

		void Start()
		{
			totalPrice = 0;

			// Clearing the static list here keeps a selection from an earlier visit out of this
			// screen.
			SelectMaterialPartsList.Clear();

			ChangeBtnSortText();

			CreateAllPartsList();

			// Owned parts are shown against a capacity equal to the base count plus the adjusted
			// count.
			PartsLimitText.text = SaveDataManager.UserPartsList.Count.ToString() + " / " + (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum).ToString();

			MasterPartsHash partsMasterData = MasterAccessor.GetPartsMaster(SelectStrengthenParts.partsId);
			// パーツ画像
			StrengthenPartsImage.sprite = AssetBundleLoad.AssetLoadSprite("partsicon", partsMasterData.GetIconId());
			
			// 素材枠の初期化処理
			for (int i = 0; i < MaterialPartsIcon.Length; ++i)
			{
				MaterialPartsIcon[i].SetActive(false);
			}

			// パーツ名
			PartsNameText.text = partsMasterData.name + GeneralDefine.RankString[partsMasterData.rankId];

			// Lv
			BeforPartsLvText.text = "Lv." + SelectStrengthenParts.lv + "/" + MasterAccessor.GetRankMaster(partsMasterData.rankId).maxLv;
			AfterPartsLvText.text = BeforPartsLvText.text;

			// Exp
			TotalExpText.text = "0";

			// Next
			if(SelectStrengthenParts.lv >= MasterAccessor.GetRankMaster(partsMasterData.rankId).maxLv)
			{
				// At max level there is no next threshold, so the bar is drawn full on a 0 to 1
				// range.
				NextExpText.text = "-";

				ExpBar.minValue = 0;
				ExpBar.maxValue = 1;
				ExpBar.value = 1;
			}
			else
			{
				// The level row's exp is compared with the part's accumulated exp, so the
				// difference is what remains; with a threshold of 300 and exp of 250 it shows 50.
				int nextex = MasterAccessor.GetPartsLvMaster(partsMasterData.lvId, SelectStrengthenParts.lv).exp - SelectStrengthenParts.exp;
				NextExpText.text = nextex.ToString();

				ExpBar.minValue = 0;
				ExpBar.maxValue = MasterAccessor.GetPartsLvMaster(partsMasterData.lvId, SelectStrengthenParts.lv).GetRelativeValue();
				// The bar spans the level's width from GetRelativeValue, so with a width of 100
				// and 30 remaining it sits at 70.
				ExpBar.value = ExpBar.maxValue - nextex;
			}

			// Metal
			RequiredMetalText.text = totalPrice.ToString();
			BeforMetalText.text = SaveDataManager.UserGame.normalMetal.ToString();
			AfterMetalText.text = BeforMetalText.text;

			TotalExp = 0;

			BtnStrengthen.SetActive(true);
			BtnMetalFew.SetActive(false);
		}
		/// <summary>
		/// Call after every change to SelectMaterialPartsList: it hides all slots, fills one slot
		/// per selected material and re-sums the cost and exp from zero.
		/// </summary>
		public void ChangeMaterialPartsList()
		{
			// 素材枠の全非アクティブ化
			for (int i = 0; i < MaterialPartsIcon.Length; ++i)
			{
				MaterialPartsIcon[i].SetActive(false);
			}
			totalPrice = 0;
			TotalExp = 0;

			// 選択中
			for(int i = 0; i < SelectMaterialPartsList.Count; ++i)
			{
				// 素材の枠アクティブ化
				MaterialPartsIcon[i].SetActive(true);
				// Cost and exp per material are looked up by its master's combine ids together
				// with the material's own level, so the same part at a higher level can give a
				// different amount.
				MasterPartsHash partsMasterData = MasterAccessor.GetPartsMaster(SelectMaterialPartsList[i].partsId);
				// パーツ
				MaterialPartsIcon[i].transform.Find("PartsImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite("partsicon", partsMasterData.GetIconId());
				// フレーム
				MaterialPartsIcon[i].transform.Find("Frame").GetComponent<Image>().sprite = RankFrameSprite[partsMasterData.rankId];
				// キャラ
				if (partsMasterData.type == GeneralDefine.PARTS_TYPE_HEAD)
				{
					MaterialPartsIcon[i].transform.Find("CharaIcon").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite("partsicon", partsMasterData.characterId.ToString());
					MaterialPartsIcon[i].transform.Find("CharaIcon").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
				else
				{
					// Non-head materials hide the character icon with zero alpha instead of
					// deactivating it, so a sprite left in this slot by an earlier head stays
					// invisible.
					MaterialPartsIcon[i].transform.Find("CharaIcon").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}

				// price
				totalPrice += MasterAccessor.GetCombinePriceMaster(MasterAccessor.GetPartsMaster(SelectMaterialPartsList[i].partsId).combinePriceId, SelectMaterialPartsList[i].lv).value;
				// exp
				TotalExp += MasterAccessor.GetCombineExpMaster(MasterAccessor.GetPartsMaster(SelectMaterialPartsList[i].partsId).combineExpId, SelectMaterialPartsList[i].lv).value;
			}

			// Metal
			RequiredMetalText.text = totalPrice.ToString();
			BeforMetalText.text = SaveDataManager.UserGame.normalMetal.ToString();
			// Can go negative when the cost exceeds the metal held; with 500 held and a cost of
			// 800 it shows -300, and the button swap below covers that case.
			AfterMetalText.text = (SaveDataManager.UserGame.normalMetal-totalPrice).ToString();

			// Target Parts
			MasterPartsHash targetPartsMaster = MasterAccessor.GetPartsMaster(SelectStrengthenParts.partsId);
			// Exp
			TotalExpText.text = TotalExp.ToString();
			
			// Lv
			int addlv = MasterAccessor.GetPartsLv(targetPartsMaster.lvId, SelectStrengthenParts.exp + TotalExp);
			// The level after strengthening comes from the exp the part would hold, its current
			// exp plus TotalExp, looked up in the level table.
			AfterPartsLvText.text = "Lv." + addlv + "/" + MasterAccessor.GetRankMaster(targetPartsMaster.rankId).maxLv;
			
			// Next
			MasterPartsLvHash nextex = MasterAccessor.GetPartsLvMaster(targetPartsMaster.lvId, addlv);
			int nextexp;
			// A missing level row for the new level is treated as having no next threshold, giving
			// the same full-bar display Start uses at max level.
			if (nextex == null)
			{
				NextExpText.text = "-";

				nextexp = 0;

				ExpBar.minValue = 0;
				ExpBar.maxValue = 1;
				ExpBar.value = 1;
			}
			else
			{
				// Exp still needed to reach the next threshold once the materials are added.
				nextexp = nextex.exp - (SelectStrengthenParts.exp + TotalExp);
				
				NextExpText.text = nextexp.ToString();
				
				ExpBar.minValue = 0;
				ExpBar.maxValue = nextex.GetRelativeValue();
				ExpBar.value = ExpBar.maxValue - nextexp;
			}

			// ボタンの制御
			if(SaveDataManager.UserGame.normalMetal < totalPrice)
			{
				// Too little metal replaces the strengthen button with BtnMetalFew, whose tap only
				// plays a sound.
				BtnStrengthen.SetActive(false);
				BtnMetalFew.SetActive(true);
			}
			else
			{
				BtnStrengthen.SetActive(true);
				BtnMetalFew.SetActive(false);
			}
		}

		// イベント
		public void TapBtnStrengthen()
		{
			// Rejects an empty selection or too little metal again at tap time, using totalPrice
			// from the last refresh.
			if (SelectMaterialPartsList.Count <= 0 || SaveDataManager.UserGame.normalMetal < totalPrice)
			{
				SoundManager.Instance.PlaySE(1);
				return;
			}
			SoundManager.Instance.PlaySE(0);

			// Only user-part ids are sent; the request takes the target id, this array and the
			// callback that runs on the response.
			long[] partsIdList = new long[SelectMaterialPartsList.Count];
			for(int i = 0; i < SelectMaterialPartsList.Count; ++i)
			{
				partsIdList[i] = SelectMaterialPartsList[i].id;
			}

			GetComponent<JsonResponse>().CombineParts(SelectStrengthenParts.id, partsIdList, new JsonResponse.CallbackFunc(CombinePartsCallBack));
		}
		public void TapBtnMetalFew()
		{
			SoundManager.Instance.PlaySE(1);
		}

		// パーツ強化通信
		public void CombinePartsCallBack()
		{
			// Each saved setting that holds a consumed material is updated: a head part removes
			// that whole setting entry, and any other part is removed only from the setting's
			// parts list.
			for (int i = 0; i < SelectMaterialPartsList.Count; ++i)
			{
				// 素材リストから消すパーツを編成リストからも消す
				for (int j = 0; j < SaveDataManager.USD.UserPartsSettingAll.Count; ++j)
				{
					UserPartsHash deleteParts = SaveDataManager.USD.UserPartsSettingAll[j].partsList.Find(g => g.id == SelectMaterialPartsList[i].id);
					if (deleteParts != null)
					{
						if (MasterAccessor.GetPartsMaster(deleteParts.partsId).type == GeneralDefine.PARTS_TYPE_HEAD)
						{
							//頭は消さない
							SaveDataManager.USD.UserPartsSettingAll.Remove(SaveDataManager.USD.UserPartsSettingAll[j]);
						}
						else
						{
							SaveDataManager.USD.UserPartsSettingAll[j].partsList.Remove(deleteParts);
						}
					}
				}
			}
			// Logs the metal spent, using the totalPrice computed before the request.
			googleAnalytics.LogEvent("メタル", "消費", "パーツ強化", totalPrice);
			// The shared list is cleared before the scene change, so the consumed parts do not
			// come back as a selection.
			SelectMaterialPartsList.Clear();
			SceneloadManager.Instance.SceneChange("Buildup_mv");
		}
	}
}
