/*
 * While not stopped and the time scale is above zero, adds each frame's delta to
 * GameData.ElapsedTime and shows the total as hours, minutes and seconds digit sprites. Stop
 * permanently freezes both the counting and the display for this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Battle
{
    public class UiElapsedTimeScript : Pauser
    {
        public Image[] TimeH;
        public Image[] TimeMin;
        public Image[] TimeS;
        public Sprite[] NumSprite;

        bool isStopped;

        public void Stop()
        {
            isStopped = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (isStopped)
            {
                return;
            }
            // With a time scale of zero, neither the stored time nor the digits change.
            if (0.0f < Time.timeScale)
            {
                int s = 0;
                int min = 0;
                int h = 0;

                GameData.ElapsedTime += Time.deltaTime;

                // Example: 3725.4 s truncates to 3725, which gives min 62 and s 5. Since min is 60
                // or more, it becomes h 1 and min 2, displayed as 01:02:05. The int cast applies
                // before the division.
                if (60.0f <= GameData.ElapsedTime)
                {
                    min = (int)GameData.ElapsedTime / 60;
                    s = (int)GameData.ElapsedTime % 60;

                    if (60 <= min)
                    {
                        h = min / 60;
                        min %= 60;
                    }
                }
                else
                {
                    s = (int)GameData.ElapsedTime;
                }

                // Each pair is tens then units, with NumSprite indexed by the digit value.
                TimeH[0].sprite = NumSprite[h / 10];
                TimeH[1].sprite = NumSprite[h % 10];

                TimeMin[0].sprite = NumSprite[min / 10];
                TimeMin[1].sprite = NumSprite[min % 10];

                TimeS[0].sprite = NumSprite[s / 10];
                TimeS[1].sprite = NumSprite[s % 10];
            }
        }
    }
}
