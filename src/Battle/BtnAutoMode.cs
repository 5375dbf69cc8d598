/*
 * UI button that flips the shared static AutoModeFlag and swaps its Image sprite to match. The
 * flag is reset to true whenever a button starts. Show does nothing while IsHidden is true, while
 * Hide always deactivates the button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class BtnAutoMode : MonoBehaviour
    {
        public Sprite AutoModeImage;
        public Sprite ManualModeImage;
        public static bool AutoModeFlag;
        public bool IsHidden;

        void Start()
        {
            AutoModeFlag = true;
        }

        public void Show()
        {
            if (IsHidden)
            {
                return;
            }
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void TapBtnAutoMode()
        {
            // The sprite is set only on a tap, so the first image shown comes from the inspector
            // and not from the flag.
            AutoModeFlag = !AutoModeFlag;

            if (AutoModeFlag)
            {
                GetComponent<Image>().sprite = AutoModeImage;
            }
            else
            {
                GetComponent<Image>().sprite = ManualModeImage;
            }
        }
    }
}
