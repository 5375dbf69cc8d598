/*
 * Each frame, compares HP and energy against Percentage of their maximums and toggles a separate
 * warning image for each. A shared alert panel shows whenever either one is low.
 */
using UnityEngine;

namespace Battle
{
    public class UiHpEnAlertScript : MonoBehaviour
    {
        public PlayerScript Player;
        public GameObject AlertPanel;
        public GameObject HpAlertImg;
        public GameObject EnAlertImg;
        public float Percentage = 0.2f;

        // Use this for initialization
        void Start()
        {
            AlertPanel.SetActive(false);
            HpAlertImg.SetActive(false);
            EnAlertImg.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            bool alert = false;
            

            // The comparison is strict. Example: MaxHp 500 with Percentage 0.2 gives a threshold
            // of 100, so NowHp 99 raises the alert and 100 does not.
            if ((Player.MaxHp * Percentage) > Player.NowHp)
            {
                HpAlertImg.SetActive(true);
                alert = true;
            }
            else
            {
                HpAlertImg.SetActive(false);
            }

            if ((Player.MaxEnergy * Percentage) > Player.NowEnergy)
            {
                EnAlertImg.SetActive(true);
                alert = true;
            }
            else
            {
                EnAlertImg.SetActive(false);
            }
            // alert combines both checks, so the panel stays visible if either value is low.
            if (alert)
            {
                AlertPanel.SetActive(true);
            }
            else
            {
                AlertPanel.SetActive(false);
            }
        }
    }
}
