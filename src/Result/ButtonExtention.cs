using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Result
{
    /// <summary>
    /// A Button that also fires onLongPress once when held for LongPressTime.
    /// </summary>
    public class ButtonExtention : Button, IPointerDownHandler, IPointerUpHandler
    {
        // Same long-tap time as Organization.BtnCore.
        private const float LongPressTime = 0.5f;

        public UnityEvent onLongPress = new UnityEvent();

        private bool isPressed;
        private float timeElapsed = 0;

        private void Update()
        {
            if (isPressed)
            {
                timeElapsed += Time.deltaTime;

                // Fires once per press; the flag is cleared so holding on does not fire again.
                if (timeElapsed > LongPressTime)
                {
                    isPressed = false;
                    timeElapsed = 0;
                    onLongPress.Invoke();
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isPressed = false;
            timeElapsed = 0;
        }
    }
}
