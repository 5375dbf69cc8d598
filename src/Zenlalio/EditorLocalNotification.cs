/*
 * Implements the notification interface with no effect: every method returns at once, and
 * IsNotificationPermitted always reports true.
 */
using UnityEngine;
using Common;

namespace Zenlalio
{
    public class EditorLocalNotification : ILocalNotification
    {
        public void Initialize()
        {}
        public bool IsNotificationPermitted()
        { return true; }
        public void OpenAppSetting()
        { }

        #region Unity
        public void Register(int delayTime, string message, string title)
        {
        }
        public void CancelAll()
        { }
        #endregion
    }
}
