/*
 * Popup that offers to restore EN with rare metal. Charging calls the JsonResponse on the same
 * object, and when that request calls back, the popup hides itself and shows a completion dialog
 * on the first Canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace AreaMap
{
	public class ENRareMetalPopup : MonoBehaviour {
		void Start () {
			
		}
		
		public void OnClickCharge()
		{
			// Callback runs only when JsonResponse invokes it, so the popup stays visible until
			// the recovery request has finished.
			this.GetComponent<Common.JsonResponse>().RecoverEnByRareMetal(new Common.JsonResponse.CallbackFunc(Callback));

            
		}
		public void OnClickCancel(){
			// Only deactivates the popup; it is not destroyed and can be reactivated.
			this.gameObject.SetActive(false);
		}
		
		public void Callback(){
            this.gameObject.SetActive(false);

            // Uses the first object tagged "Canvas"; the scene must contain at least one, or the
            // index throws.
            Common.MessageDialog.ShowDialog(
                "戦艦EN回復",
                "戦艦ENが全回復しました。",
                GameObject.FindGameObjectsWithTag("Canvas")[0].GetComponent<Canvas>()
            );
		}
	}     
}
