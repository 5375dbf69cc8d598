/*
 * Builds the scrolling list of the player's part icons. A filter or part type picks which saved
 * parts appear, the saved sort settings order them, and one icon prefab per part is placed under
 * content. CreateAllPartsList and CreateSelectPartsList both clear the old icons first, then hand
 * a filtered copy to CreatePartsListSort. Sort type, direction and filter are read from
 * SaveDataManager.USD on every call, so code that writes those values and then calls one of these
 * methods changes the list. ChangeBtnSortText shows the same saved settings on the sort button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Common;
using System.Linq;

namespace Hangar
{
public class HangarManagerParent : MonoBehaviour {

	public RectTransform			PartsListIconPrefab;	// 機体一覧アイコンプレハブ
	public RectTransform			content;				// 機体一覧アイコンを格納するGameObject
	public Button					BtnSort;

	//**********************************************************************
	// パーツアイコン一覧作成
	//**********************************************************************
	public void CreateAllPartsList()
	{
		// もしリストにすでにアイコンが入っていたら、すでにあるリストの中身を削除して空にする
		DeletePartsList();

		// フィルター処理
		List<UserPartsHash> FilterPartsList;
		// Each branch copies into a new list, so the removal below never alters
		// SaveDataManager.UserPartsList. A filter value without its own case shows every part, the
		// same as ALL.
		switch(SaveDataManager.USD.HangarFilterType) {
			case GeneralDefine.FILTER_TYPE.ALL:
				FilterPartsList = new List<UserPartsHash>(SaveDataManager.UserPartsList);
				break;

			case GeneralDefine.FILTER_TYPE.CORE:
				FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID));
				break;
			case GeneralDefine.FILTER_TYPE.RIGHT_ARM:
				FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, GeneralDefine.PARTS_TYPE_ID.RIGHT_ARM_ID));
				break;
			case GeneralDefine.FILTER_TYPE.LEFT_ARM:
				FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, GeneralDefine.PARTS_TYPE_ID.LEFT_ARM_ID));
				break;
			case GeneralDefine.FILTER_TYPE.ENGINE:
				FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, GeneralDefine.PARTS_TYPE_ID.ENGINE_ID));
				break;
			case GeneralDefine.FILTER_TYPE.WING:
				FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, GeneralDefine.PARTS_TYPE_ID.WING_ID));
				break;
			case GeneralDefine.FILTER_TYPE.SUB_WEAPON:
				FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID));
				break;
			case GeneralDefine.FILTER_TYPE.MAIN_WEAPON:
				FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID));
				break;

			default:
				FilterPartsList = new List<UserPartsHash>(SaveDataManager.UserPartsList);
				break;
		}

		// ゲームシーンが武器強化シーンだった場合にはリストから素材として選択中ののパーツを削除する
		if(SceneManager.GetActiveScene().name == "HangarStrengthen") {
			// The lambda reads HangarStrengthenManager.SelectStrengthenParts.id, so that selection
			// must be set before this scene builds a non-empty list. Every entry sharing that id
			// is dropped, so the part being strengthened is not offered as its own material.
			if(FilterPartsList.Find(f => f.id == HangarStrengthenManager.SelectStrengthenParts.id) != null) {
				FilterPartsList.RemoveAll(f => f.id == HangarStrengthenManager.SelectStrengthenParts.id);
			}
		}

		CreatePartsListSort(FilterPartsList);
	}

	/// <summary>
	/// Shows only parts of the given type and ignores the saved filter type, which matches
	/// ChangeBtnSortText showing no filter label in the Hangar scene.
	/// </summary>
	public void CreateSelectPartsList(GeneralDefine.PARTS_TYPE_ID type)
	{
		// もしリストにすでにアイコンが入っていたら、すでにあるリストの中身を削除して空にする
		DeletePartsList();

		List<UserPartsHash> FilterPartsList = new List<UserPartsHash>(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, type));

		CreatePartsListSort(FilterPartsList);
	}

	public void CreatePartsListSort(List<UserPartsHash> DispPartsList)
	{
		// ソート処理
		System.Linq.IOrderedEnumerable<UserPartsHash> SortPartsList = null;

		// The default order is id descending, and a sort type outside the switch keeps it. OrderBy
		// below starts a new primary sort, but LINQ's sort is stable, so this order survives as
		// the last tie-breaker after ThenBy(partsId). For example, under LV sorting, two copies of
		// one part at the same level with ids 5 and 9 come out as 9, then 5.
		SortPartsList = DispPartsList.OrderByDescending(x => x.id);		// Defaultソート

		switch(SaveDataManager.USD.HangarSortType) {
			case GeneralDefine.SORT_TYPE.RANK:
				// HangarSortHighFlag true puts the largest key first. In every case, ties are
				// broken by partsId ascending whatever the direction.
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => MasterAccessor.GetPartsMaster(x.partsId).rankId).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => MasterAccessor.GetPartsMaster(x.partsId).rankId).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.TOTAL_STATUS:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					// The key is the sum of six stats at the part's level, e.g. HP 100 + EN 50 +
					// armor 20 + roll 10 + attack 30 + speed 40 = 250.
					SortPartsList = SortPartsList.OrderByDescending(x => (UserAccessor.GetPartsHp(x.partsId, x.lv) + UserAccessor.GetPartsEn(x.partsId, x.lv) + UserAccessor.GetPartsArmor(x.partsId, x.lv) + UserAccessor.GetPartsRoll(x.partsId, x.lv) + UserAccessor.GetPartsAttack(x.partsId, x.lv) + UserAccessor.GetPartsSpeed(x.partsId, x.lv))).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => (UserAccessor.GetPartsHp(x.partsId, x.lv) + UserAccessor.GetPartsEn(x.partsId, x.lv) + UserAccessor.GetPartsArmor(x.partsId, x.lv) + UserAccessor.GetPartsRoll(x.partsId, x.lv) + UserAccessor.GetPartsAttack(x.partsId, x.lv) + UserAccessor.GetPartsSpeed(x.partsId, x.lv))).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.LV:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => x.lv).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => x.lv).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.HP:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => UserAccessor.GetPartsHp(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => UserAccessor.GetPartsHp(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.EN:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => UserAccessor.GetPartsEn(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => UserAccessor.GetPartsEn(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.ARMOUR:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => UserAccessor.GetPartsArmor(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => UserAccessor.GetPartsArmor(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.ROLL:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => UserAccessor.GetPartsRoll(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => UserAccessor.GetPartsRoll(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.SPEED:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => UserAccessor.GetPartsSpeed(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => UserAccessor.GetPartsSpeed(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.ATTACK:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => UserAccessor.GetPartsAttack(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => UserAccessor.GetPartsAttack(x.partsId, x.lv)).ThenBy(x => x.partsId);
				}
				break;
			case GeneralDefine.SORT_TYPE.RARITY:
				if(SaveDataManager.USD.HangarSortHighFlag) {
					SortPartsList = SortPartsList.OrderByDescending(x => MasterAccessor.GetPartsMaster(x.partsId).rarity).ThenBy(x => x.partsId);
				}
				else {
					SortPartsList = SortPartsList.OrderBy(x => MasterAccessor.GetPartsMaster(x.partsId).rarity).ThenBy(x => x.partsId);
				}
				break;
		}

		// 機体一覧アイコンをパーツ数分生成して並べる
		foreach (UserPartsHash userPartsData in SortPartsList) {
			RectTransform PartsListIcon = Instantiate(PartsListIconPrefab);

			// Passing false keeps the prefab's local position, rotation and scale relative to
			// content instead of preserving its world placement.
			PartsListIcon.SetParent(content, false);
			// The icon's only link to its part is this name, the UserPartsHash id as a string.
			PartsListIcon.name = userPartsData.id.ToString();
		}
	}


	//**********************************************************************
	// パーツアイコン一覧削除
	//**********************************************************************
	public void DeletePartsList()
	{
		// Destroy is deferred to the end of the frame, so destroying while iterating the children
		// is allowed. The old icons are still under content in the same frame when the new ones
		// are added right after.
		foreach (Transform n in content.transform) {
			Destroy(n.gameObject);
		}
	}

	//**********************************************************************
	// ソートボタンの表記を更新
	//**********************************************************************
	public void ChangeBtnSortText()
	{
		if(SceneManager.GetActiveScene().name == "Hangar") {
			// Enum values index the label arrays directly, so SortTypeString and FilterTypeString
			// must follow the enum order. The Hangar scene shows only the sort label because its
			// list is built by part type, not by the saved filter.
			BtnSort.transform.Find("SortText").GetComponent<Text>().text = "ソート：" + GeneralDefine.SortTypeString[(int)SaveDataManager.USD.HangarSortType];
		}
		else {
			BtnSort.transform.Find("SortText").GetComponent<Text>().text = GeneralDefine.FilterTypeString[(int)SaveDataManager.USD.HangarFilterType] + " / " + GeneralDefine.SortTypeString[(int)SaveDataManager.USD.HangarSortType];
		}
	}

}

}
