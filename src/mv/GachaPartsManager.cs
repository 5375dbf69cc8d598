/*
 * Shows one drawn gacha part per scene load, indexed by the static NowPartsNo into
 * LabManager.GetGachaPartsList. Start picks the rarity-4 or rarity-3 layout and builds and tints
 * the part's models. It shows the character sprite for cores and sets sparkle alpha and star count
 * by rarity. The first tap fast-forwards the reveal and the next tap advances. TapPanel2 reloads
 * this scene for the next part. After the last part, or on skip, the index resets and the scene
 * changes to TutorialGacha or Lab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;
using Lab;

namespace mv
{
	public class GachaPartsManager : MonoBehaviour
	{

		public GameObject ParentStar4;
		public GameObject ParentStar3;

		public GameObject[] PartsParentStar4;
		public SpriteRenderer CharaSpriteStar4;

		public GameObject[] PartsParentStar3;
		public SpriteRenderer CharaSpriteStar3;


		public GameObject KirakiraEfect;
		public ParticleSystem LightEfectStar3;
		public GameObject GachaPartsAnime;

		/// <summary>
		/// NowPartsNo must stay below the drawn-list count. TapPanel2 resets it to 0 after the last
		/// part, and TapBtnSkip when the rest is skipped.
		/// </summary>
		public static int NowPartsNo = 0;
		public GameObject[] StarObject = new GameObject[4];

		bool oneTapFlag;


		// Use this for initialization
		void Start ()
		{
			MasterPartsHash MasterParts = MasterAccessor.GetPartsMaster (LabManager.GetGachaPartsList[NowPartsNo].partsId);

			GameObject[] PartsParent;
			SpriteRenderer CharaSprite;
			// Only rarity exactly 4 uses the star-4 layout; every other rarity uses star-3.
			if (MasterParts.rarity == 4) {
				ParentStar4.SetActive (true);
				ParentStar3.SetActive (false);
				PartsParent = PartsParentStar4;
				CharaSprite = CharaSpriteStar4;
			} else {
				ParentStar4.SetActive (false);
				ParentStar3.SetActive (true);
				PartsParent = PartsParentStar3;
				CharaSprite = CharaSpriteStar3;
			}



			string[] ModelIds = MasterParts.modelIds.Split (',');

			Color BaseColor;
			ColorUtility.TryParseHtmlString ("#" + MasterParts.baseColor, out BaseColor);
			Color AccentColor;
			ColorUtility.TryParseHtmlString ("#" + MasterParts.accentColor, out AccentColor);


			foreach (var modelId in ModelIds) {
				GameObject Model = AssetBundleLoad.AssetMakeObj ("airframe", modelId);
				// type is 1-based into the chosen layout's parent array.
				Model.transform.SetParent (PartsParent[MasterParts.type - 1].transform, false);



				Renderer[] MeshRenderers = Model.GetComponentsInChildren<Renderer>();

				foreach (Renderer Mesh in MeshRenderers) {
					foreach (Material material in Mesh.materials) {
						if (material.name.IndexOf ("BaseColor") != -1) {
							material.SetColor ("_Color", BaseColor);
						} else if (material.name.IndexOf ("AccentColor") != -1) {
							material.SetColor ("_Color", AccentColor);
						}
					}
				}



				// Checked per model: core parts load the character sprite from partsicon by
				// characterId, and other types hide it.
				if (MasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID) {
					CharaSprite.sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", MasterParts.characterId.ToString());
				} else {
					CharaSprite.gameObject.SetActive (false);
				}

				if (MasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.ENGINE_ID) {					
					Animator[] animations = Model.GetComponentsInChildren<Animator>();
					//  アニメーションを再生
					for (int i = 0; i < animations.Length; i++) {
						animations [i].Play ("Transe", 0, 1.0f);
					}
				}
			}
			// Sparkle alpha is 1 for rarity 4 or more and 0 otherwise; rarity 2 or less also stops
			// the light emission.
			Color KirakiraColor = KirakiraEfect.GetComponent<ParticleSystem> ().startColor;
			if (MasterParts.rarity >= 4) {
				KirakiraEfect.GetComponent<ParticleSystem> ().startColor = new Color (KirakiraColor.r, KirakiraColor.g, KirakiraColor.b, 1.0f);
			} else if (MasterParts.rarity == 3) {
				KirakiraEfect.GetComponent<ParticleSystem> ().startColor = new Color (KirakiraColor.r, KirakiraColor.g, KirakiraColor.b, 0.0f);
			} else if (MasterParts.rarity <= 2) {
				KirakiraEfect.GetComponent<ParticleSystem> ().startColor = new Color (KirakiraColor.r, KirakiraColor.g, KirakiraColor.b, 0.0f);
				var LightEffectEmission = LightEfectStar3.GetComponent<ParticleSystem> ().emission;
				LightEffectEmission.rateOverTime = 0.0f;
			}



			// The first rarity stars are shown, e.g. rarity 3 turns on stars 0 to 2 and turns off
			// star 3.
			for(int i=0;i<4;i++){
				if (i < MasterParts.rarity) {
					StarObject [i].SetActive (true);
				} else {
					StarObject [i].SetActive (false);
				}
			}

			oneTapFlag = false;
		}


		public void TapPanel ()
		{
			// Once the reveal has played past its end, a tap advances instead of fast-forwarding.
			if (GachaPartsAnime.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f) {
				oneTapFlag = true;
			}
			if (oneTapFlag) {
				TapPanel2 ();
			} else {
				TapPanel1 ();
			}
		}

		public void TapPanel1 ()
		{
			Animator[] animations = GachaPartsAnime.GetComponentsInChildren<Animator>();
			//  アニメーションを再生
			for (int i = 0; i < animations.Length; i++) {
				// At 100x speed the reveal finishes almost at once, and the flag makes the next
				// tap advance.
				animations [i].speed = 100.0f;
			}
			oneTapFlag = true;
		}

		public void TapPanel2 ()
		{				
			// With 3 parts, 0 to 1 and 1 to 2 reload the scene, and 2 to 3 resets to 0 and leaves.
			NowPartsNo++;
			if (NowPartsNo >= LabManager.GetGachaPartsList.Count) {
				NowPartsNo = 0;
				TapBtnSkip ();
			} else {
				SceneManager.LoadScene ("gacha_parts_mv");
			}	
			oneTapFlag = false;
		}

		public void TapBtnSkip ()
		{
			NowPartsNo = 0;
			// If the TutorialProgress key exists the scene changes to TutorialGacha, otherwise to
			// Lab.
			if (PlayerPrefs.HasKey ("TutorialProgress")) {
				SceneManager.LoadScene ("TutorialGacha");
			} else {
				SceneManager.LoadScene ("Lab");
			}
		}
	}
}
