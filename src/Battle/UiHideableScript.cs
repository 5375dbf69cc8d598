/*
 * Base for HUD elements with a Body object. Show does nothing while IsHidden is set, while Hide
 * always deactivates Body.
 */
using UnityEngine;

namespace Battle
{
    public class UiHideableScript : MonoBehaviour
    {
        public bool IsHidden; // 表示しないならtrue
        public GameObject Body;

        public void Show()
        {
            if (IsHidden)
            {
                return;
            }
            Body.SetActive(true);
        }

        public void Hide()
        {
            Body.SetActive(false);
        }
    }
}
