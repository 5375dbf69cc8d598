/*
 * Shows the level-up result for the part chosen for strengthening, comparing it before and after.
 * The before values come from the static HangarStrengthenManager.SelectStrengthenParts, which
 * still holds the earlier record. The after values come from a fresh UserAccessor lookup by the
 * same id. Each stat array holds the before value at index 0 and the after value at index 1, both
 * derived from parts id and level.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using Lab;

namespace mv
{
	public class BuildupLvupPopup : MonoBehaviour
	{
		public Image PartsImage;
		public Text NameText;
		public Text RankText;
		public Text[] LvText;
		public Text ExpText;
		public Text[] HpText;
		public Text[] EnText;
		public Text[] ArmorText;
		public Text[] RollText;
		public Text[] AttackText;
		public Text[] SpeedText;
		public Text LockonText;

		/// <summary>
		/// Earlier snapshot and refreshed record; the master entry describes the after state.
		/// </summary>
		UserPartsHash BeforUserParts;
		UserPartsHash AfterUserParts;
		MasterPartsHash AfterMasterParts;

		// Use this for initialization
		void Start ()
		{
			BeforUserParts = Hangar.HangarStrengthenManager.SelectStrengthenParts;
			AfterUserParts = UserAccessor.GetParts(Hangar.HangarStrengthenManager.SelectStrengthenParts.id);
			AfterMasterParts = MasterAccessor.GetPartsMaster(AfterUserParts.partsId);

			PartsImage.sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", AfterMasterParts.GetIconId ());
			NameText.text = AfterMasterParts.name;
			// RankString is indexed directly by rankId.
			RankText.text = GeneralDefine.RankString [AfterMasterParts.rankId];
			LvText [0].text = BeforUserParts.lv.ToString ();
			LvText [1].text = AfterUserParts.lv.ToString ();
			ExpText.text = AfterUserParts.exp.ToString ();
			HpText [0].text = UserAccessor.GetDisplayPartsHp (BeforUserParts.partsId,	BeforUserParts.lv).ToString ();
			HpText [1].text = UserAccessor.GetDisplayPartsHp (AfterUserParts.partsId,	AfterUserParts.lv).ToString ();
			EnText [0].text =	UserAccessor.GetDisplayPartsEn (BeforUserParts.partsId,	BeforUserParts.lv).ToString ();
			EnText [1].text =	UserAccessor.GetDisplayPartsEn (AfterUserParts.partsId,	AfterUserParts.lv).ToString ();
			ArmorText [0].text =	UserAccessor.GetDisplayPartsArmor (BeforUserParts.partsId,	BeforUserParts.lv).ToString ();
			ArmorText [1].text =	UserAccessor.GetDisplayPartsArmor (AfterUserParts.partsId,	AfterUserParts.lv).ToString ();
			RollText [0].text =	UserAccessor.GetDisplayPartsRoll (BeforUserParts.partsId,	BeforUserParts.lv).ToString ();
			RollText [1].text =	UserAccessor.GetDisplayPartsRoll (AfterUserParts.partsId,	AfterUserParts.lv).ToString ();
			AttackText [0].text = UserAccessor.GetDisplayPartsAttack (BeforUserParts.partsId,	BeforUserParts.lv).ToString ();
			AttackText [1].text = UserAccessor.GetDisplayPartsAttack (AfterUserParts.partsId,	AfterUserParts.lv).ToString ();
			SpeedText [0].text = UserAccessor.GetDisplayPartsSpeed (BeforUserParts.partsId,	BeforUserParts.lv).ToString ();
			SpeedText [1].text = UserAccessor.GetDisplayPartsSpeed (AfterUserParts.partsId,	AfterUserParts.lv).ToString ();

			// For the lock-on count, main weapons read it from their weapon parameters and sub
			// weapons show 0; other types leave the text unchanged.
			if (AfterMasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID) {
				LockonText.text = MasterAccessor.GetWeaponParamMaster (AfterMasterParts.weaponId).lockOnNum.ToString ();
			} else if (AfterMasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID) {
				LockonText.text = "0";		
			}

		}

	}
}
