/*
 * Game-over dialog that offers a paid continue. On enable it hides the pause UI and shows the
 * rare-metal balance before and after one 30-cost repair, with the repairs already made this
 * battle deducted. Yes marks the game as continued, counts the repair, closes the dialog, restores
 * the player with three seconds of invincibility and resumes. No records FAILURE, resumes, closes
 * the dialog and shows the failure result. SetReason sets the text for the game-over cause.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class UiGameOverScript : MonoBehaviour
    {
        public GameObject CountPanel;
        public Text reasonText;
        public PlayerScript Player;
        public UiResultScript UiResultScript;
        public GameObject UiPauseObj;
        public Text BeforeRareMetalText;
        public Text AfterRareMetalText;

        void OnEnable()
        {
            UiPauseObj.SetActive(false);
            // Example: a total of 100 with RepaireCount 1 shows Before 70 and After 40.
            BeforeRareMetalText.text = (Common.SaveDataManager.UserGame.GetTotalRareMetal() - GameData.RepaireCount * 30).ToString();
            AfterRareMetalText.text = (Common.SaveDataManager.UserGame.GetTotalRareMetal() - GameData.RepaireCount * 30 - 30).ToString();
        }

        // リトライ時の処理
        public void OnYesClick()
        {
            Common.SoundManager.Instance.PlaySE(0);
            GameData.IsContinued = true;
            // Incrementing here makes every later balance display and check subtract another 30.
            GameData.RepaireCount++;
            this.gameObject.SetActive(false);
            Player.Repair();
            Player.BecomeInvincible(3.0f, true);
            Pauser.Resume();
        }

        // シーン遷移(リトライしない時の処理)
        public void OnNoClick()
        {
            Common.SoundManager.Instance.PlaySE(1);
            GameData.GameResult = GameResult.FAILURE;
            Pauser.Resume();
            this.gameObject.SetActive(false);
            UiResultScript.ShowFailed();
        }

        public void SetReason(GameOverReason reason)
        {
            // Any other reason value leaves the previous text in place.
            switch (reason)
            {
                case GameOverReason.HP:
                    reasonText.text = "HPが0になりました。";
                    break;
                case GameOverReason.EN:
                    reasonText.text = "ENが0になりました。";
                    break;
                case GameOverReason.OUT_OF_RANGE:
                    reasonText.text = "戦闘宙域から外れました。";
                    break;
            }
        }
    }
}
