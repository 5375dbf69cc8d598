/*
 * Popup shown when the hangar is full. One button opens the Hangar scene and remembers the current
 * scene for its back button; the other just closes the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;

namespace AreaMap
{
public class HangarOverPopup : MonoBehaviour
{
    public void TapHangar()
    {
        // Destroy takes effect at the end of the frame, so the calls below still run.
        Destroy(this.gameObject);
        SoundManager.Instance.PlaySE(0);

		// Stored before the scene change so the Hangar back button can return to the scene that
		// opened this popup.
		Common.SaveDataManager.backBtnScene = SceneManager.GetActiveScene().name ;
        Common.SceneloadManager.Instance.SceneChange("Hangar");
    }

    public void TapClose()
    {
        Destroy(this.gameObject);
        SoundManager.Instance.PlaySE(1);
    }
}
}
