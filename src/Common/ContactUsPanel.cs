/*
 * Confirm panel buttons: OK plays a sound and opens the support mail, and No plays a sound and
 * destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class ContactUsPanel : MonoBehaviour {

		public void OnClickOk() {
			SoundManager.Instance.PlaySE(SoundManager.SE_TYPE.OPTION_DETERMINATION);

			ContactUs.Show();
		}

		public void OnClickNo() {
			SoundManager.Instance.PlaySE(SoundManager.SE_TYPE.ITEM_BUTTON_CLICK);

			Destroy(gameObject);
		}
	}
}
