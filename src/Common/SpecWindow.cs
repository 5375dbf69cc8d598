/*
 * Builds a CombatStatus from the given parts list and copies its unit names, level, experience,
 * special attack name and display stats into the window's Text fields. The special attack detail
 * goes into the child object named "Text" under SaDetails, and that panel is then hidden, so each
 * refresh leaves the detail panel closed until something else activates it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
	public class SpecWindow : MonoBehaviour
	{
		public Text UnitNameText;
		public Text TotalLvText;
		public Text TotalExpText;
		public Text SaNameText;
		public Text HpText;
		public Text EnText;
		public Text AttackText;
		public Text ArmourText;
		public Text RollText;
		public Text SpeedText;
		public GameObject SaDetails;

		public void SetSpecCombat(List<UserPartsHash> partsList)
		{
			CombatStatus combatStatus = new CombatStatus();
			combatStatus.SetpartsListCombat(partsList);

			UnitNameText.text = combatStatus.coreName + " / " + combatStatus.charaName;
			TotalLvText.text = combatStatus.totalLv.ToString();
			TotalExpText.text = combatStatus.totalExp.ToString();
			SaNameText.text = combatStatus.deathBlowName.ToString();
			HpText.text = combatStatus.DisplayHP.ToString();
			EnText.text = combatStatus.DisplayEN.ToString();
			ArmourText.text = combatStatus.DisplayArmor.ToString();
			RollText.text = combatStatus.DisplayRoll.ToString();
			AttackText.text = combatStatus.DisplayAttack.ToString();
			SpeedText.text = combatStatus.DisplaySpeed.ToString();
			// Transform.Find looks only at direct children by name, so SaDetails must have a child
			// called exactly "Text" holding a Text component, or this line throws.
			SaDetails.transform.Find("Text").GetComponent<Text>().text = combatStatus.deathBlowDetail;

			SaDetails.SetActive(false);
		}
	}
}
