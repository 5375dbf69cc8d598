/*
 * Plays the gacha draw animation for the parts in LabManager.GetGachaPartsList. It picks effects
 * by rarity and by draw size, and loads gacha_parts_mv once the white-out particles end or a skip
 * is requested.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;
using Lab;

namespace mv
{
	public class GachaAnimationManager : MonoBehaviour
	{
		public GameObject BiriBiriEffect;
		public GameObject BiriBiriEffectRare;
		public GameObject MetalOne;
		public GameObject MetalMany;
		public GameObject RareMetalOne;
		public GameObject RareMetalMany;

		public ParticleSystem WhiteOut;

		bool AnimeEnd = false;

		// Use this for initialization
		void Start ()
		{
			if (BiriBiriEffect != null) {
				bool RareFlag = false;
				// Uses the rare effect if any drawn part has rarity 4 or more; the loop stops at
				// the first such part.
				for (int i = 0; i < LabManager.GetGachaPartsList.Count; i++) {				
					MasterPartsHash MasterParts = MasterAccessor.GetPartsMaster (LabManager.GetGachaPartsList [i].partsId);
					if (MasterParts.rarity >= 4) {
						RareFlag = true;
						break;
					}
				}
				if (RareFlag) {
					BiriBiriEffectRare.SetActive (true);
				} else {
					BiriBiriEffect.SetActive (true);
				}
			}



			// A single draw matches the gacha entry with num 1 and a multi draw matches one with
			// another num; payType 1 picks the rare metal object.
			if (LabManager.GetGachaPartsList.Count == 1) {
				var GachaInfo = SaveDataManager.MasterData.MasterGachaList.Find (f => f.priority == LabManager.NowGachaNo && f.num == 1);
				if (GachaInfo.payType == 1) {
					RareMetalOne.SetActive (true);
				} else {
					MetalOne.SetActive (true);
				}
			} else {
				var GachaInfo = SaveDataManager.MasterData.MasterGachaList.Find (f => f.priority == LabManager.NowGachaNo && f.num != 1);
				if (GachaInfo.payType == 1) {
					RareMetalMany.SetActive (true);
				} else {
					MetalMany.SetActive (true);
				}
			
			}

		}

		void Update ()
		{
			if (!WhiteOut.IsAlive ()) {
				AnimeEnd = true;
			}



			// Clearing the flag before the load keeps one request from loading twice.
			if (AnimeEnd) {
				AnimeEnd = false;					
				SceneManager.LoadScene ("gacha_parts_mv");		
			}
		}

		public void AnimeSkip ()
		{
			AnimeEnd = true;
		}

		public void TapBtnSkip ()
		{
			if (PlayerPrefs.HasKey ("TutorialProgress")) {
				SceneManager.LoadScene ("TutorialGacha");
			} else {				
				SceneManager.LoadScene ("Lab");
			}
		}
	}

}
