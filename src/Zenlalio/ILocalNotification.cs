/*
 * Defines the local notification operations: setup, permission check, settings screen, scheduling
 * and cancelling all notifications.
 */
namespace Zenlalio
{
    public interface ILocalNotification
    {
        void Initialize();
        bool IsNotificationPermitted();
        void OpenAppSetting();
        void Register(int delayTime, string message, string title);
        void CancelAll();
    }
}
