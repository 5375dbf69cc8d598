/*
 * Resets GameData.KillCnt to 0 when the battle HUD starts and shows it as four digit sprites.
 * Increment adds one kill and redraws the digits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Battle
{
    public class UiKillsCountScript : MonoBehaviour
    {
        public Image[] KILLS;
        public Sprite[] NumSprite;

        // Use this for initialization
        void Start()
        {
            GameData.KillCnt = 0;

            // Example: 1234 splits into 1, 2, 3 and 4. (x % 1000) % 100 equals x % 100.
            KILLS[0].sprite = NumSprite[GameData.KillCnt / 1000];
            KILLS[1].sprite = NumSprite[(GameData.KillCnt % 1000) / 100];
            KILLS[2].sprite = NumSprite[((GameData.KillCnt % 1000) % 100) / 10];
            KILLS[3].sprite = NumSprite[((GameData.KillCnt % 1000) % 100) % 10];
        }

        public void Increment()
        {
            GameData.KillCnt++;
            KILLS[0].sprite = NumSprite[GameData.KillCnt / 1000];
            KILLS[1].sprite = NumSprite[(GameData.KillCnt % 1000) / 100];
            KILLS[2].sprite = NumSprite[((GameData.KillCnt % 1000) % 100) / 10];
            KILLS[3].sprite = NumSprite[((GameData.KillCnt % 1000) % 100) % 10];
        }
    }
}
