/*
 * Sets the menu badges once at Start from save data, and opens or closes the menu window with
 * matching sound effects.
 */
using UnityEngine;
using Common;

namespace Common
{
    public class BtnMenu : MonoBehaviour
    {
        public GameObject BadgeLabo;
        public GameObject BadgeNews;
        public GameObject BadgePresentBox;

        public GameObject MenuWindow;

        void Start()
        {
            // The news badge shows whenever the read ID count differs from the master news count;
            // for example, 3 read of 5 shows it, and equal counts hide it.
            if (SaveDataManager.USD.NewsReadIDList.Count == SaveDataManager.MasterData.MasterNewsList.Count)
            {
                BadgeNews.SetActive(false);
            }
            else
            {
                BadgeNews.SetActive(true);

            }

            // Any pending present, even a single one, shows the badge.
            if (SaveDataManager.UserPresentList.Count == 0)
            {
                BadgePresentBox.SetActive(false);
            }
            else
            {
                BadgePresentBox.SetActive(true);
            }

            BadgeLabo.SetActive(false);

        }

        public void TapMenuBtn()
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
            MenuWindow.SetActive(true);
        }

        public void TapCloseMenuBtn()
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_CLOSE_BTN);
            MenuWindow.SetActive(false);
        }
    }
}
