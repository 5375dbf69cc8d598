/*
 * Checks LocalPush against a recording device set into UniLocalNotification's private static field
 * by reflection. The energy reminder is scheduled only while en lies in the future, and the
 * one-week reminder is scheduled in both cases.
 */
using System.Reflection;
using Common;
using Xunit;
using Zenlalio;

public class SignatureAndPushTests : World
{
	/// <summary>The device's notification list.</summary>
	class Device : ILocalNotification
	{
		public readonly List<string> Scheduled = new List<string>();
		public void Initialize() { }
		public bool IsNotificationPermitted() { return true; }
		public void OpenAppSetting() { }
		public void Register(int delayTime, string message, string title) { Scheduled.Add(message); }
		public void CancelAll() { Scheduled.Clear(); }
	}

	[Fact]
	public void TheEnergyReminderIsRegisteredOnlyWhileEnergyIsBelowTheMaximum()
	{
		Device device = new Device();
		typeof(UniLocalNotification).GetField("notification", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, device);
		SaveDataManager.USD = new UserSaveData { MaxEn = 10, EnRecoveryTime = 300 };

		// en 600 seconds past now leaves energy still recovering, so its reminder comes first; set
		// to now, only the weekly one stays.
		SaveDataManager.UserGame.en = SaveDataManager.GetNowTime() + 600;
		LocalPush.SetLocalPush();
		Assert.Equal(new[] { "エネルギーが全回復しました", "最終ログインから１週間が経過しました" }, device.Scheduled);

		SaveDataManager.UserGame.en = SaveDataManager.GetNowTime();
		LocalPush.SetLocalPush();
		Assert.Equal(new[] { "最終ログインから１週間が経過しました" }, device.Scheduled);
	}
}
