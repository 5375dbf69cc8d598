/*
 * Lets a loader tell which button closed the error popup: both buttons hide it, and only the title
 * button sets IsClickedTitle true until the popup is enabled again.
 */
using UnityEngine;

namespace Loading
{
    public class ErrorPopup : MonoBehaviour
    {
        public bool IsClickedTitle { get; private set; }

        private void OnEnable()
        {
            IsClickedTitle = false;
        }

        public void OnClickRetry()
        {
            gameObject.SetActive(false);
        }

        public void OnClickTitle()
        {
            IsClickedTitle = true;
            gameObject.SetActive(false);
        }
    }
}
