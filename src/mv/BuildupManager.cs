/*
 * Displays the 3D model of the part being strengthened, and a tap returns to the strengthen scene.
 */
using UnityEngine;
using Common;
using Hangar;

namespace mv
{
	public class BuildupManager : MonoBehaviour
	{
		public GameObject[] PartsParent;

		void Start ()
		{
			MasterPartsHash MasterParts = MasterAccessor.GetPartsMaster(HangarStrengthenManager.SelectStrengthenParts.partsId);
			// modelIds is a comma-separated list, and each id becomes one model from the airframe
			// bundle.
			string[] ModelIds = MasterParts.modelIds.Split(',');

			Color BaseColor;
			ColorUtility.TryParseHtmlString ("#" + MasterParts.baseColor, out BaseColor);
			Color AccentColor;
			ColorUtility.TryParseHtmlString ("#" + MasterParts.accentColor, out AccentColor);


			foreach (var modelId in ModelIds) {
				GameObject Model = AssetBundleLoad.AssetMakeObj ("airframe", modelId);
				// type is 1-based, so type 1 goes under PartsParent[0].
				Model.transform.SetParent (PartsParent[MasterParts.type - 1].transform, false);

				Renderer[] MeshRenderers = Model.GetComponentsInChildren<Renderer>();

				foreach (Renderer Mesh in MeshRenderers) {
					// Materials whose name contains BaseColor or AccentColor get the parsed hex
					// colour; others keep their own.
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
						// Jumps the Transe state to normalized time 1, its end pose.
						animations [i].Play ("Transe", 0, 1.0f);
					}
				}
			}

		}

		public void TapPanel ()
		{
			// Refreshes the static selection from saved user data so the next scene sees the
			// post-strengthen values.
			HangarStrengthenManager.SelectStrengthenParts = UserAccessor.GetParts (HangarStrengthenManager.SelectStrengthenParts.id);
			SceneloadManager.Instance.SceneChange ("HangarStrengthen");
		}
	}
}
