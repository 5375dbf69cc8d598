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

		/// <summary>
		/// Refreshes every label from a CombatStatus built from the given parts list.
		/// </summary>
		public void SetSpecCombat(List<UserPartsHash> partsList)
		{
			CombatStatus temp = new CombatStatus();
			temp.SetpartsListCombat(partsList);

			UnitNameText.text = temp.coreName + " / " + temp.charaName;
			TotalLvText.text = temp.totalLv.ToString();
			TotalExpText.text = temp.totalExp.ToString();
			SaNameText.text = temp.deathBlowName.ToString();
			HpText.text = temp.DisplayHP.ToString();
			EnText.text = temp.DisplayEN.ToString();
			ArmourText.text = temp.DisplayArmor.ToString();
			RollText.text = temp.DisplayRoll.ToString();
			AttackText.text = temp.DisplayAttack.ToString();
			SpeedText.text = temp.DisplaySpeed.ToString();
			// SaDetails must have a child named "Text" holding a Text component, or this line
			// throws.
			SaDetails.transform.Find("Text").GetComponent<Text>().text = temp.deathBlowDetail;

			// The detail panel is hidden after every refresh, so it always starts closed.
			SaDetails.SetActive(false);
		}
	}
}
