using UnityEngine;

namespace Zenlalio
{
    /// <summary>
    /// Schedules and cancels local notifications through the Java notification class of the
    /// Android build, which is handed the current activity.
    /// </summary>
    public class AndroidLocalNotification : ILocalNotification
    {
        // java側の通知クラス
        private const string NotificationClassName = "zenlalio.localnotification.LocalNotification";

        AndroidJavaClass notificationClass;
        AndroidJavaObject activity;

        public void Initialize()
        {
            notificationClass = new AndroidJavaClass(NotificationClassName);
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public bool IsNotificationPermitted()
        {
            return notificationClass.CallStatic<bool>("isNotificationPermitted", activity);
        }

        public void OpenAppSetting()
        {
            notificationClass.CallStatic("openAppSetting", activity);
        }

        /// <summary>
        /// Shows the notification delayTime seconds from now.
        /// </summary>
        public void Register(int delayTime, string message, string title)
        {
            notificationClass.CallStatic("register", activity, delayTime, message, title);
        }

        public void CancelAll()
        {
            notificationClass.CallStatic("cancelAll", activity);
        }
    }
}
