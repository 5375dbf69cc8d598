// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass): a device stand-in
// that answers the calls the scripts make. The app's package info (versionName from the environment
// variable GAME_APP_VERSION, "1.0.0" unless set), the battery level, and the notification calls,
// which are accepted and answer the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public FieldType Get<FieldType>(string fieldName) => Answer<FieldType>(fieldName);

        public FieldType GetStatic<FieldType>(string fieldName) => Answer<FieldType>(fieldName);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Answer<ReturnType>(methodName);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Answer<ReturnType>(methodName);

        public void CallStatic(string methodName, params object[] args)
        {
        }

        /// <summary>What the device gives for a field or method of this object's Java class; the default for anything else.</summary>
        T Answer<T>(string member)
        {
            object value;
            switch (className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    value = new AndroidJavaObject("android.app.Activity");
                    break;
                case "android.app.Activity.getApplicationContext":
                    value = new AndroidJavaObject("android.content.Context");
                    break;
                case "android.content.Context.getPackageManager":
                    value = new AndroidJavaObject("android.content.pm.PackageManager");
                    break;
                case "android.content.Context.getPackageName":
                    value = "com.example.redLotus";
                    break;
                case "android.content.pm.PackageManager.GET_ACTIVITIES":
                    value = 1;
                    break;
                case "android.content.pm.PackageManager.getPackageInfo":
                    value = new AndroidJavaObject("android.content.pm.PackageInfo");
                    break;
                case "android.content.pm.PackageInfo.versionName":
                    string version = Environment.GetEnvironmentVariable("GAME_APP_VERSION");
                    value = string.IsNullOrEmpty(version) ? "1.0.0" : version;
                    break;
                case "battery.yokeijyo.lib.GetBattery.BatteryLevel":
                    value = 100;
                    break;
                default:
                    value = null;
                    break;
            }
            return value is T answer ? answer : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
