/*
 * Sets up the evolution scene. It builds the current part's models under the before parents and
 * the models of its nextPartsId entry under the after parents, tinting both from their master
 * colours. Only the before engine models are jumped to the end of Transe. Rank sprites come from
 * the current part's rank, and a tap returns to Hangar.
 */
using UnityEngine;
using Common;
using Hangar;
using UnityEngine.SceneManagement;

namespace mv
{
	public class EvolutionManager : MonoBehaviour
	{
		
		public GameObject[] BeforPartsParent;
		public GameObject[] AfterPartsParent;

		public Sprite[] RankSprite;
		public Sprite[] RankEffectSprite;

		public SpriteRenderer RankRenderer;
		public SpriteRenderer RankEffect1Renderer;
		public SpriteRenderer RankEffect2Renderer;

		// Use this for initialization
		void Start ()
		{
			//進化前のモデル作成
			MasterPartsHash MasterParts = MasterAccessor.GetPartsMaster(HangarEvoManager.SelectEvoParts.partsId);
			// Each comma-separated id is one model from the airframe bundle, parented by 1-based
			// type, e.g. type 2 goes under index 1.
			string[] ModelIds = MasterParts.modelIds.Split(',');
			Color BaseColor;
			ColorUtility.TryParseHtmlString ("#" + MasterParts.baseColor, out BaseColor);
			Color AccentColor;
			ColorUtility.TryParseHtmlString ("#" + MasterParts.accentColor, out AccentColor);
			foreach (var modelId in ModelIds) {
				GameObject Model = AssetBundleLoad.AssetMakeObj ("airframe", modelId);
				Model.transform.SetParent (BeforPartsParent[MasterParts.type - 1].transform, false);
				Renderer[] MeshRenderers = Model.GetComponentsInChildren<Renderer>();
				foreach (Renderer Mesh in MeshRenderers) {
					// Material names containing BaseColor or AccentColor get the matching colour;
					// reading materials gives this renderer its own material copies.
					foreach (Material material in Mesh.materials) {
						if (material.name.IndexOf ("BaseColor") != -1) {
							material.SetColor ("_Color", BaseColor);
						} else if (material.name.IndexOf ("AccentColor") != -1) {
							material.SetColor ("_Color", AccentColor);
						}
					}
				}
				if (MasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.ENGINE_ID) {					
					Animator[] animations = Model.GetComponentsInChildren<Animator>();
					//  アニメーションを再生
					for (int i = 0; i < animations.Length; i++) {
						animations [i].Play ("Transe", 0, 1.0f);
					}
				}
			}


			//進化後のモデル作成
			MasterPartsHash AfterMasterParts = MasterAccessor.GetPartsMaster (MasterParts.nextPartsId);
			// The after part's colours overwrite BaseColor and AccentColor, so the before colours
			// are not used past this point.
			ModelIds = AfterMasterParts.modelIds.Split (',');
			ColorUtility.TryParseHtmlString ("#" + AfterMasterParts.baseColor, out BaseColor);
			ColorUtility.TryParseHtmlString ("#" + AfterMasterParts.accentColor, out AccentColor);
			foreach (var modelId in ModelIds) {
				GameObject Model = AssetBundleLoad.AssetMakeObj ("airframe", modelId);
				Model.transform.SetParent (AfterPartsParent[AfterMasterParts.type - 1].transform, false);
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
			}




			//ランクのエフェクト出す
			RankRenderer.sprite = RankSprite [MasterParts.rankId - 1];
			// rankId is 1-based, so rank 1 uses index 0; effect 2 takes its sprite from
			// RankSprite, not RankEffectSprite.
			RankEffect1Renderer.sprite = RankEffectSprite [MasterParts.rankId - 1];
			RankEffect2Renderer.sprite = RankSprite [MasterParts.rankId - 1];


		}

		public void TapPanel ()
		{
			SceneloadManager.Instance.SceneChange ("Hangar");
		}

	}
}
