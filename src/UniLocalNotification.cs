using UnityEngine;
using Zenlalio;

public class UniLocalNotification
{
    static ILocalNotification notification;

    /// <summary>
    /// Always creates the Android backend. Must run before any other method, since notification is
    /// null until then and calls would throw.
    /// </summary>
    public static void Initialize()
    {
        notification = new AndroidLocalNotification();
        notification.Initialize();
    }
    
    /// <summary>
    /// ローカル通知が許可されているかを取得.
    /// </summary>
    /// <returns>The local notification permitted.</returns>
    public static bool IsLocalNotificationPermitted()
    {
        return notification.IsNotificationPermitted();
    }

    /// <summary>
    /// 通知の設定画面を開く
    /// </summary>
    public static void OpenAppSetting()
    {
        notification.OpenAppSetting();
    }

    /// <summary>
    ///  通知処理追加.
    /// </summary>
    /// <param name="delayTime">Delay time.</param>
    /// <param name="message">Message.</param>
    public static void Register(int delayTime, string message, string title = "")
    {
        // An omitted title is passed on as an empty string.
        notification.Register(delayTime, message, title);
    }

    /// <summary>
    ///  全通知処理をキャンセルする.
    /// </summary>
    public static void CancelAll()
    {
        notification.CancelAll();
    }
}
