/*
 * Handles the end of the evolution animation. EnginAnime jumps the engine animators to the end of
 * Transe. AnimeEnd enables the touch panel and opens a detail popup for the evolved part.
 */
using UnityEngine;
using Common;
using Hangar;

namespace mv
{
	public class EvolutionAnimeEnd : MonoBehaviour
	{
		public GameObject TouchPanel;
		public GameObject PartsDetailPopup;
		public GameObject WeaponDetailPopup;
		public  GameObject   EnginObject;

		public void  EnginAnime()
		{
			Animator[] animations = EnginObject.GetComponentsInChildren<Animator>();
			//  アニメーションを再生
			for (int i = 0; i < animations.Length; i++) {
				animations [i].Play ("Transe", 0, 1.0f);
			}
		}

		public void AnimeEnd ()
		{
			TouchPanel.SetActive (true);



			MasterPartsHash MasterParts = MasterAccessor.GetPartsMaster (HangarEvoManager.SelectEvoParts.partsId);
			GameObject Popup;
			// Main and sub weapons get the weapon popup and every other type gets the parts popup;
			// the popup is named with the user part id.
			if (MasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID || MasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID) {
				Popup = Instantiate (WeaponDetailPopup);
			} else {
				Popup = Instantiate (PartsDetailPopup);
			}
			Popup.name = HangarEvoManager.SelectEvoParts.id.ToString ();
			Popup.transform.SetParent (GameObject.FindGameObjectsWithTag ("Canvas") [0].transform, false);
		}
	
	}
}
