/*
 * Fills a level-up card for one part. Init writes the part's icon, rank letter, owning robot
 * label, name, gained experience and its level before and after. It then computes six stats at
 * both levels through MasterAccessor.GetPartsStatus, truncating each to a whole number. OnClickOk
 * plays a sound and raises IsClickedOk, a flag that a caller polls and must reset itself before
 * showing the next card, because the panel never clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Result {
	public class LvUpPanel : MonoBehaviour {

		public Text PartsName;
		public Text Rank;
		public Text Exp;
		public Image PartsIcon;
		public Text Robo;
		public Text LvBefore;
		public Text LvAfter;
		public Text HpBefore;
		public Text HpAfter;
		public Text EnBefore;
		public Text EnAfter;
		public Text ArmorBefore;
		public Text ArmorAfter;
		public Text TurnBefore;
		public Text TurnAfter;
		public Text SpeedBefore;
		public Text SpeedAfter;
		public Text AttackBefore;
		public Text AttackAfter;
		public Text LockOn;

		/// <summary>
		/// Set by OnClickOk and left true; LvUpPanelManager waits on it and sets it back to false
		/// after each card.
		/// </summary>
		public bool IsClickedOk = false;

		public LvUpPanel ()
		{
		}

		public void ShowLvUpWindow ()
		{
			StartCoroutine ("ShowLvUpWindowCoroutine");
		}

		/// <summary>
		/// Each before/after pair uses the same growth type and min/max pair and differs only in
		/// the level passed in, so a stat that does not grow prints the same number twice. The int
		/// cast truncates, e.g. 123.9 shows as 123.
		/// </summary>
		public void Init (MasterPartsHash partsMaster, int exp, int lvBefore, int lvAfter, RoboType target)
		{
			PartsIcon.sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", partsMaster.GetIconId ());
			// A RoboType with no case here, such as BLACK, leaves Robo's previous text in place.
			switch (target) {
			case RoboType.MAIN:
				Robo.text = "メイン機体";
				break;
			case RoboType.WINGMAN1:
				Robo.text = "僚機1";
				break;
			case RoboType.WINGMAN2:
				Robo.text = "僚機2";
				break;
			default:
				break;
			}
			// Rank ids outside D to S leave the previous letter showing.
			switch (partsMaster.rankId) {
			case (int)RankKind.D:
				Rank.text = "D";
				break;
			case (int)RankKind.C:
				Rank.text = "C";
				break;
			case (int)RankKind.B:
				Rank.text = "B";
				break;
			case (int)RankKind.A:
				Rank.text = "A";
				break;
			case (int)RankKind.S:
				Rank.text = "S";
				break;
			default:
				break;
			}
			PartsName.text = partsMaster.name;
			LvBefore.text = lvBefore.ToString ();
			LvAfter.text = lvAfter.ToString ();
			Exp.text = exp.ToString ();

			HpBefore.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.hpLvType, partsMaster.minHpFloat, partsMaster.maxHpFloat, lvBefore)).ToString ();
			HpAfter.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.hpLvType, partsMaster.minHpFloat, partsMaster.maxHpFloat, lvAfter)).ToString ();
			EnBefore.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.enLvType, partsMaster.minEnFloat, partsMaster.maxEnFloat, lvBefore)).ToString ();
			EnAfter.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.enLvType, partsMaster.minEnFloat, partsMaster.maxEnFloat, lvAfter)).ToString ();
			ArmorBefore.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.armorLvType, partsMaster.minArmorFloat, partsMaster.maxArmorFloat, lvBefore)).ToString ();
			ArmorAfter.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.armorLvType, partsMaster.minArmorFloat, partsMaster.maxArmorFloat, lvAfter)).ToString ();
			TurnBefore.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.rollLvType, partsMaster.minRollFloat, partsMaster.maxRollFloat, lvBefore)).ToString ();
			TurnAfter.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.rollLvType, partsMaster.minRollFloat, partsMaster.maxRollFloat, lvAfter)).ToString ();
			SpeedBefore.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.speedLvType, partsMaster.minSpeedFloat, partsMaster.maxSpeedFloat, lvBefore)).ToString ();
			SpeedAfter.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.speedLvType, partsMaster.minSpeedFloat, partsMaster.maxSpeedFloat, lvAfter)).ToString ();
			AttackBefore.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.attackLvType, partsMaster.minAttackFloat, partsMaster.maxAttackFloat, lvBefore)).ToString ();
			AttackAfter.text = ((int)MasterAccessor.GetPartsStatus (partsMaster.attackLvType, partsMaster.minAttackFloat, partsMaster.maxAttackFloat, lvAfter)).ToString ();
			// Only main weapons show a real lock-on count, read from the weapon master.
			if (partsMaster.type == (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID) {
				var weapon = Common.MasterAccessor.GetWeaponParamMaster (partsMaster.weaponId);
				LockOn.text = weapon.lockOnNum.ToString ();
			} else if (LockOn != null) {
				LockOn.text = "0";
			}
		}

		public void OnClickOk ()
		{
			// The same sound effect index the other OK and next buttons in these files play.
			Common.SoundManager.Instance.PlaySE (0);
			IsClickedOk = true;
		}
	}
}
