/*
 * Provides a popup for choosing the list's sort direction, sort type and filter. Start highlights
 * the buttons for the saved settings and copies those settings into private fields. The button
 * handlers change only those copies and the button art. BtnSortOK writes the copies to save data,
 * persists them, has the current scene's manager rebuild its icon list and sort label, then
 * destroys the popup. Until then, the saved settings and the list stay unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Common;

namespace Hangar
{
public class HangarSortPopup : MonoBehaviour {

	/// <summary>
	/// Indexed by the integer value of SORT_TYPE. The slot for the saved type must hold a button,
	/// while empty slots are skipped when sprites are reset.
	/// </summary>
	public Button[]				BtnSort = new Button[10];
	/// <summary>
	/// Indexed by the integer value of FILTER_TYPE. BtnFilterType resets every slot, so each must
	/// hold a button.
	/// </summary>
	public Button[]				BtnFilter = new Button[8];
	public Button				BtnSortHigh;
	public Button				BtnSortLow;
	public Sprite				BtnOnSprite;
	public Sprite				BtnOffSprite;

	private bool				SelectHightFlag;		// 昇順or降順　既存値
	private GeneralDefine.SORT_TYPE		SelectSort;				// ソートタイプ　既存値
	private GeneralDefine.FILTER_TYPE		SelectFilter;			// フィルタータイプ　既存値


	//**********************************************************************
	// 初期化処理
	//
	//// 保存した設定状態を反映させる
	//// 設定ボタンを表示させる（昇順or降順、ソートタイプ）
	//
	//**********************************************************************
	void Start () {
		// ソートタイプ（昇順or降順）を切り替えるボタンを、現在の状態に合わせて切り替える
		if(SaveDataManager.USD.HangarSortHighFlag) {
			BtnSortHigh.gameObject.SetActive(true);
			BtnSortLow.gameObject.SetActive(false);
		}
		else {
			BtnSortHigh.gameObject.SetActive(false);
			BtnSortLow.gameObject.SetActive(true);
		}

		// ソートタイプを切り替えるボタンの背景を、現在の状態に合わせて切り替える
		BtnSort[(int)SaveDataManager.USD.HangarSortType].image.sprite = BtnOnSprite;

		// ゲームシーンが機体格納庫工場じゃなかったら、フィルタリングボタンの色を変更する
		if(SceneManager.GetActiveScene().name != "Hangar") {
			// Filter buttons are only highlighted outside the Hangar scene, whose list is built by
			// part type and ignores the filter.
			BtnFilter[(int)SaveDataManager.USD.HangarFilterType].image.sprite = BtnOnSprite;
		}

		SelectHightFlag = SaveDataManager.USD.HangarSortHighFlag;
		SelectSort = SaveDataManager.USD.HangarSortType;
		SelectFilter = SaveDataManager.USD.HangarFilterType;
	}

	//**********************************************************************
	// ソートタイプ（昇順or降順）を切り替えるボタン
	//**********************************************************************
	public void BtnHighAndLow()
	{
		SoundManager.Instance.PlaySE(GeneralDefine.SoundName.SE_ACCEPT);

		if(SelectHightFlag) {
			BtnSortHigh.gameObject.SetActive(false);
			BtnSortLow.gameObject.SetActive(true);
			SelectHightFlag = false;
		}
		else {
			BtnSortHigh.gameObject.SetActive(true);
			BtnSortLow.gameObject.SetActive(false);
			SelectHightFlag = true;
		}
	}

	//**********************************************************************
	// ソートタイプを切り替えるボタン
	//
	// ボタンを押したらボタンの背景1枚だけを白くして、他は暗いグレーにする
	//**********************************************************************
	public void BtnSortType(int type)
	{
		SoundManager.Instance.PlaySE(GeneralDefine.SoundName.SE_ACCEPT);

		// The same integer serves as the enum value and the array index, so the BtnSort order must
		// follow SORT_TYPE.
		SelectSort = (GeneralDefine.SORT_TYPE)type;

		foreach(Button x in BtnSort)
		{
			if(x != null) {
				x.image.sprite = BtnOffSprite;
			}
		}
		BtnSort[type].image.sprite = BtnOnSprite;
	}

	//**********************************************************************
	// フィルタリングを切り替えるボタン
	//
	// ボタンを押したらボタンの背景1枚だけを白くして、他は暗いグレーにする
	//**********************************************************************
	public void BtnFilterType(int type)
	{
		SoundManager.Instance.PlaySE(GeneralDefine.SoundName.SE_ACCEPT);

		SelectFilter = (GeneralDefine.FILTER_TYPE)type;

		foreach(Button x in BtnFilter)
		{
			x.image.sprite = BtnOffSprite;
		}
		BtnFilter[type].image.sprite = BtnOnSprite;
	}

	//**********************************************************************
	// ソートするボタン
	//
	// ソートイメージを閉じて、機体一覧アイコンをソートする
	//**********************************************************************
	public void BtnSortOK(GameObject closePrefab)
	{
		SoundManager.Instance.PlaySE(GeneralDefine.SoundName.SE_ACCEPT);

		SaveDataManager.USD.HangarSortHighFlag = SelectHightFlag;
		SaveDataManager.USD.HangarSortType = SelectSort;
		SaveDataManager.USD.HangarFilterType = SelectFilter;
		SaveDataManager.WriteUserSaveData();

		GameObject HangarManager;
		// The scene name picks the manager object. Hangar rebuilds only the part type in
		// SaveDataManager.HangarChoiceType, while the sell and strengthen scenes rebuild the whole
		// filtered list. Any other scene is treated as the strengthen scene.
		if(SceneManager.GetActiveScene().name == "Hangar") {
			HangarManager = GameObject.Find("HangarManager");
			HangarManager.GetComponent<HangarManagerParent>().CreateSelectPartsList(SaveDataManager.HangarChoiceType);
		}
		else if(SceneManager.GetActiveScene().name == "HangarSellParts") {
			HangarManager = GameObject.Find("HangarSellPartsManager");
			HangarManager.GetComponent<HangarManagerParent>().CreateAllPartsList();
		}
		else {
			HangarManager = GameObject.Find("HangarStrengthenManager");
			HangarManager.GetComponent<HangarManagerParent>().CreateAllPartsList();
		}
		// Reads the settings just stored in SaveDataManager.USD, so the label reflects the new
		// choice.
		HangarManager.GetComponent<HangarManagerParent>().ChangeBtnSortText();

		Destroy(closePrefab);

		SoundManager.Instance.PlaySE(GeneralDefine.SoundName.SE_CANCEL);
	}
}

}
