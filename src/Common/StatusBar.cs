/*
 * Shows the clock and the battery level in a status bar. Start creates the Java helper object,
 * then two endless coroutines refresh the time every second and the battery every 30 seconds until
 * this component stops running them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class StatusBar : MonoBehaviour
    {
        public Text TimeText;
        public Text BatteryText;
        public Slider BatterySlider;

        // java側呼び出し
        AndroidJavaObject androidJavaObject;

        void Start()
        {
            // java側インスタンス生成
            androidJavaObject = new AndroidJavaObject("battery.yokeijyo.lib.GetBattery");

            StartCoroutine("TimeCoroutine");
            StartCoroutine("BatteryCoroutine");
        }

        int GetBattery()
        {
            // 取得 static版
            return androidJavaObject.CallStatic<int>("BatteryLevel");
        }

        IEnumerator TimeCoroutine()
        {
            while (true)
            {
                TimeText.text = System.DateTime.Now.ToString("HH:mm");

                yield return new WaitForSeconds(1.0f);
            }
        }

        IEnumerator BatteryCoroutine()
        {
            while (true)
            {
                int battery = GetBattery();

                BatterySlider.value = battery;
                BatteryText.text = battery.ToString() + "%";

                // Battery level changes slowly, so it is polled far less often than the clock.
                yield return new WaitForSeconds(30.0f);
            }
        }
    }
}
