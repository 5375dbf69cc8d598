/*
 * Drives a status bar. InitBar writes the maximum's digits left-aligned and hides the unused
 * trailing slots. SetBar scales the bar image's x axis by current over maximum and writes the
 * current value into four slots, showing only as many rightmost slots as the value has digits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class UiStatusBarScript : MonoBehaviour
    {
        public Image imgBar;
        public Image[] NowHP;
        public Image[] MaxHP;
        public Sprite[] NumSprite;

        public void InitBar(float maxValue)
        {
            int max = (int)maxValue;
            // Example: 850 fills the slots with 8, 5 and 0 and hides the fourth. InitBar never
            // reactivates a slot it has hidden.
            if (max >= 1000)
            {
                MaxHP[0].sprite = NumSprite[max / 1000];
                MaxHP[1].sprite = NumSprite[(max % 1000) / 100];
                MaxHP[2].sprite = NumSprite[((max % 1000) % 100) / 10];
                MaxHP[3].sprite = NumSprite[((max % 1000) % 100) % 10];
            }
            else if (max >= 100)
            {
                MaxHP[0].sprite = NumSprite[max / 100];
                MaxHP[1].sprite = NumSprite[(max % 100) / 10];
                MaxHP[2].sprite = NumSprite[(max % 100) % 10];
                MaxHP[3].gameObject.SetActive(false);
            }
            else if (max >= 10)
            {
                MaxHP[0].sprite = NumSprite[max / 10];
                MaxHP[1].sprite = NumSprite[max % 10];
                MaxHP[2].gameObject.SetActive(false);
                MaxHP[3].gameObject.SetActive(false);
            }
            else
            {
                MaxHP[0].sprite = NumSprite[max];
                MaxHP[1].gameObject.SetActive(false);
                MaxHP[2].gameObject.SetActive(false);
                MaxHP[3].gameObject.SetActive(false);
            }
        }

        public void SetBar(float nowValue, float maxValue)
        {
            int now = (int)nowValue;
            int max = (int)maxValue;

            float value = 0.0f;
            // Both values are truncated to int first, and a current value of zero or less gives a
            // scale of 0. Example: 75.9 of 150.0 becomes 75/150, a scale of 0.5.
            if (0 < now)
            {
                value = (float)now / max;
            }
            imgBar.transform.localScale = new Vector3(value, 1.0f, 1.0f);

            // バーの下に表示される数字
            NowHP[0].sprite = NumSprite[now / 1000];
            NowHP[1].sprite = NumSprite[(now % 1000) / 100];
            NowHP[2].sprite = NumSprite[((now % 1000) % 100) / 10];
            NowHP[3].sprite = NumSprite[((now % 1000) % 100) % 10];

            // Example: 42 has 2 digits, so slots 3 and 2 show 4 and 2 and slots 1 and 0 are
            // hidden. This is right-aligned, unlike the maximum display.
            var digit = GetDigit(now);
            for (int i = 0; i < digit; i++)
            {
                NowHP[3 - i].gameObject.SetActive(true);
            }
            for (int i = digit; i < 4; i++)
            {
                NowHP[3 - i].gameObject.SetActive(false);
            }
        }

        private int GetDigit(int num)
        {
            // 0が入ったときは1桁であることを考慮する
            if (num <= 0)
            {
                return 1;
            }

            // Example: Log10(42) is about 1.62, plus 1 is 2.62, which floors to 2. For 1000, 3
            // plus 1 gives 4.
            return Mathf.FloorToInt(Mathf.Log10(num) + 1);
        }
    }
}
