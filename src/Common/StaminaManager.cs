/*
 * Derives the current EN every frame from the stored full-recovery time and shows it on a slider,
 * an "EN/Max" label and a countdown to the next point. Results are written back into
 * SaveDataManager.En, which the spend and recover methods also change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class StaminaManager : MonoBehaviour
    {
        // スクリーンスタミナの減る時間の計算時にずれが出ていたために追加。
        public const int EN_TIME_BUFFER = 10;

        public Text staminatext;
        public Text staminacounter;

        //スライダー
        public Slider staminaGauge;

        private void Start()
        {

        }

        void Update()
        {
            updateStamina();
        }

        private void updateStamina()
        {
            // EN全回復時刻
            int enRecoveryTime = SaveDataManager.UserGame.en;

            // 全回復時刻までの残り時間から現在のENを算出する
            // (the times are subtracted as ints: a float holds a Unix time only to 128 seconds)
            SaveDataManager.En = SaveDataManager.USD.MaxEn - Mathf.CeilToInt((float)(enRecoveryTime - SaveDataManager.GetNowTime()) / SaveDataManager.USD.EnRecoveryTime);

            // Once the recovery time has passed the remaining time is negative and the formula
            // gives more than MaxEn, so it is capped here.
            if (SaveDataManager.En > SaveDataManager.USD.MaxEn)
                SaveDataManager.En = SaveDataManager.USD.MaxEn;

            // overflowEn is added after the cap, so En can end up above MaxEn; the countdown below
            // is then hidden.
            SaveDataManager.En += SaveDataManager.UserGame.overflowEn;

            //スライダー設定
            staminaGauge.maxValue = SaveDataManager.USD.MaxEn;
            staminaGauge.value = SaveDataManager.En;

            //文字列設定
            staminatext.text = SaveDataManager.En.ToString() + "/" + SaveDataManager.USD.MaxEn.ToString();

            //回復までの残り時間設定
            if (SaveDataManager.En < SaveDataManager.USD.MaxEn)
            {
                staminacounter.gameObject.SetActive(true);

                // The remainder is the time left until the next single point. With 1000 seconds
                // left and a period of 300 this is 100 seconds, shown as 01:40.
                int diffSeconds = (enRecoveryTime - SaveDataManager.GetNowTime()) % SaveDataManager.USD.EnRecoveryTime;
                int min = diffSeconds / 60;
                int sec = diffSeconds % 60;

                //0埋め
                staminacounter.text = "あと" + string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", sec) + "で1回復";
            }
            else
                staminacounter.gameObject.SetActive(false);
        }

        //スタミナ消費
        public void spendStamina(int spendStaminaValue)
        {
            // A spend larger than the current EN is refused and only logged; EN is left unchanged.
            if (SaveDataManager.En < spendStaminaValue)
                Debug.Log("スタミナが足りません");
            else
                SaveDataManager.En -= spendStaminaValue;
        }

        //スタミナ回復
        public void recoverStamina(int recoverStaminaValue)
        {
            SaveDataManager.En += recoverStaminaValue;
        }

        //スタミナMAXまで回復
        public void recoverStaminaMax()
        {
            if (SaveDataManager.En >= SaveDataManager.USD.MaxEn)
                Debug.Log("スタミナMAXです");
            else
                SaveDataManager.En = SaveDataManager.USD.MaxEn;
        }
    }
}
