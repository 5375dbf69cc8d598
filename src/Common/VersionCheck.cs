/*
 * Reads the installed app's version name from the Android package manager and compares it with a
 * version string from the store. CheckLatestVersion returns true only when the store's major
 * version is higher, and it sets the static applyFlag when the installed version is newer than the
 * store's.
 */
using System;
using UnityEngine;

namespace Common
{
    public class VersionCheck : MonoBehaviour
    {
        //バージョンチェック・アップデートの必要可否
        public static bool applyFlag;

        // Use this for initialization
        void Awake()
        {
            applyFlag = false;
        }

        //アプリのバージョン取得 Androidのみで動作を確認しています
        public static string GetAppVersionName_Android()
        {
            AndroidJavaObject info = GetPackageInfo();
            return info.Get<string>("versionName");
        }

        //Androidのパッケージ情報取得
        private static AndroidJavaObject GetPackageInfo()
        {
            // Walks from Unity's current activity to its application context, package manager and
            // package info, so this only works on Android.
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
            AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
            return packageManager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"),
                packageManager.GetStatic<int>("GET_ACTIVITIES"));
        }

        //比較用の整数に変換
        private static int ConvertCompareInteger(string bundleVersion)
        {
            char[] delimiterChars = { '.' };
            string[] versionNumbers = bundleVersion.Split(delimiterChars);

            // Turns "major.minor.patch" into one integer with three digits each for minor and
            // patch, e.g. "1.2.3" gives "1" + "002" + "003" = 1002003. Fewer than three parts
            // throw IndexOutOfRangeException, and non-digit text makes int.Parse throw
            // FormatException.
            string versionStr = versionNumbers[0] + versionNumbers[1].PadLeft(3, '0') + versionNumbers[2].PadLeft(3, '0');

            return int.Parse(versionStr);
        }

        //アプリのバージョンを返す
        public static string GetAppVersion()
        {
            string appVersion = "1.0.0";

            // The "1.0.0" default is always replaced by the Android value.
            appVersion = GetAppVersionName_Android();

            return appVersion;
        }

        //アプリのBundleVersionの文字列とストアから取得してきたバージョンとの文字列を比較
        public static bool CheckLatestVersion(string storeVersion_in)
        {
            int currentVersion = ConvertCompareInteger(GetAppVersion());
            int latestVersion = ConvertCompareInteger(storeVersion_in);

            applyFlag = false;

            if (currentVersion < latestVersion)
            {
                //メジャーバージョンが上がった時のみアップデートが必要と判定する
                if (currentVersion / 1000000 < latestVersion / 1000000)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (currentVersion > latestVersion)
            {
                applyFlag = true;
                return false;     //デバッグ時は常にfalseを返します。
            }
            else
            {
                return false;     //アップデート必要なし
            }
        }
    }
}
