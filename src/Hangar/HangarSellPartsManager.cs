/*
 * Runs the sell-parts screen. On start it clears the shared selection, labels the sort button,
 * lists every part through the inherited filter and sort, and shows owned parts against the limit.
 * The sell button opens a confirmation popup only when at least one part is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Common;

namespace Hangar
{
public class HangarSellPartsManager : HangarManagerParent {

	/// <summary>
	/// Being static, it outlives this component, and Start clears it so selections from an earlier
	/// visit don't carry over.
	/// </summary>
	public static List<UserPartsHash> SelectSellPartsList = new List<UserPartsHash>();

	public Text						PartsLimitText;			// パーツ所持上限表記


	//**********************************************************************
	// 初期化処理
	//**********************************************************************
	public void Start () {
		// 選択中のパーツリストを初期化する
		SelectSellPartsList.Clear();

		// ソートボタンの表記を更新
		ChangeBtnSortText();

		CreateAllPartsList();

		// パーツ所持上限の表記を更新
		PartsLimitText.text = SaveDataManager.UserPartsList.Count.ToString() + " / " + (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum).ToString();
	}

	//**********************************************************************
	// 売却するボタンが押されたら売却確認ポップアップを表示させる
	//**********************************************************************
	public void TapBtnSell(GameObject prefab)
	{
		if(SelectSellPartsList.Count > 0) {
			GameObject SellPopup = Instantiate(prefab);
			SellPopup.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

			SoundManager.Instance.PlaySE(GeneralDefine.SoundName.SE_ACCEPT);
		}
		else {
			SoundManager.Instance.PlaySE(GeneralDefine.SoundName.SE_CANCEL);
		}
	}

}

}
