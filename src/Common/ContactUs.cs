/*
 * Opens the device's mail handler with a prefilled support message. The message holds a fill-in
 * template, followed by the player name, friend code, device model, OS and app version.
 */
namespace Common {
    public class ContactUs {
        public const string TO = @"support@mail.example";
        public const string APP_NAME = @"紅蓮";
        public const string SUBJECT = @"【紅蓮】 お問い合わせ";
        public static void Show() {
            var deviceModel = UnityEngine.SystemInfo.deviceModel;
            var friendCode = SaveDataManager.USD.friendCode;

            string body = @"わかる範囲でかまいませんので、下記項目を埋めてメールを送信してください。" + System.Environment.NewLine;
            body += @"[お問合せ内容]" + System.Environment.NewLine + System.Environment.NewLine;
            body += @"[発生日時]" + System.Environment.NewLine + System.Environment.NewLine;
            body += @"[補足事項]" + System.Environment.NewLine + System.Environment.NewLine;
            //Misc Device Info
            var barrier = @"---------以下の内容は変更しないで送信して下さい---------" + System.Environment.NewLine;
            // Blank lines and the separator divide the user's free text from the diagnostic lines
            // appended below.
            body = body + System.Environment.NewLine + System.Environment.NewLine + barrier + System.Environment.NewLine;
            body += @"Name     : " + SaveDataManager.UserGame.name + System.Environment.NewLine;
            body += @"Code     : " + friendCode + System.Environment.NewLine;
            body += @"Device   : " + deviceModel + System.Environment.NewLine;
            body += @"OS       : " + UnityEngine.SystemInfo.operatingSystem + System.Environment.NewLine;
            body += @"Version  : " + VersionCheck.GetAppVersion() + System.Environment.NewLine;
            //Open unity's internal mailer
            body = System.Uri.EscapeDataString(body);
            var subjectUrl = System.Uri.EscapeDataString(SUBJECT);
            // Nothing is sent here; OpenURL only hands the mailto link to the system's mail
            // handler.
            UnityEngine.Application.OpenURL("mailto:" + TO + "?subject=" + subjectUrl + "&body=" + body);
        }
    }
}
