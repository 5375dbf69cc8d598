/*
 * Each frame, shows the player's speed times 1000, truncated to an int and capped at 99999, as
 * five digit sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class UiSpeedScript : MonoBehaviour
    {
        public Image[] Speed;
        public Sprite[] NumSprite;

        public PlayerScript Player;

        // Update is called once per frame
        void Update()
        {
            // km/t 表示
            int speed = (int)(Player.NowSpeed * 1000.0f);
            // The cap keeps the leading digit within 0-9. Example: NowSpeed 0.1234 becomes 123 and
            // shows 0,0,1,2,3.
            if (speed > 99999) { speed = 99999; }

            Speed[0].sprite = NumSprite[speed / 10000];
            Speed[1].sprite = NumSprite[(speed % 10000) / 1000];
            Speed[2].sprite = NumSprite[((speed % 10000) % 1000) / 100];
            Speed[3].sprite = NumSprite[(((speed % 10000) % 1000) % 100) / 10];
            Speed[4].sprite = NumSprite[(((speed % 10000) % 1000) % 100) % 10];
        }
    }
}
