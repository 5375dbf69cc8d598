/*
 * Cancels every pending local notification and then schedules new ones from save data. It adds an
 * energy-full notice only while energy is below maximum, and it always adds a one-week notice.
 */
using UnityEngine;

namespace Common
{
	public class LocalPush : MonoBehaviour
	{
		public static void SetLocalPush()
		{
			//ローカル通知キャンセル
			UniLocalNotification.CancelAll();
		
			//ENが全部溜まったらが押して来るタイミング
			int overflowEn = SaveDataManager.USD.MaxEn - 
				((SaveDataManager.UserGame.en - SaveDataManager.GetNowTime()) + StaminaManager.EN_TIME_BUFFER) / SaveDataManager.USD.EnRecoveryTime;

			// With MaxEn 10, EnRecoveryTime 300, en minus now 900 and a zero buffer, overflowEn is
			// 10 - 3 = 7, so a notice is set. The delay reduces to en - now + buffer, which is 900
			// here.
			if(overflowEn < SaveDataManager.USD.MaxEn ) {
				int totalTime = 
						(SaveDataManager.USD.MaxEn * SaveDataManager.USD.EnRecoveryTime) - 
						(SaveDataManager.USD.EnRecoveryTime * SaveDataManager.USD.MaxEn + 
							SaveDataManager.GetNowTime() - SaveDataManager.UserGame.en - StaminaManager.EN_TIME_BUFFER);
				UniLocalNotification.Register(totalTime, "エネルギーが全回復しました", "紅蓮");
			}


			//一週間(7日間)経ったら
			UniLocalNotification.Register(60 * 60 * 24 * 7, 
			                              "最終ログインから１週間が経過しました",
			                              string.Empty);

		}
	}
}
