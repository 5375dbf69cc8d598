/*
 * Runs JsonResponse's title-flow requests against a GameServer.Server on a local port, counting
 * how often the completion callback fires. The constructor points SaveDataManager at the server's
 * Url, starts from an empty save and initialised master data, calls LitJsonInitial and adds a
 * Canvas tagged for message dialogs. Send then drives the engine until idle, so each request has
 * finished before its asserts run.
 */
using Common;
using UnityEngine;
using Xunit;

/// <summary>The title flow's requests, made by a JsonResponse component against the server stand-in.</summary>
public class ServerTests : World
{
	/// <summary>
	/// Port 0 lets the operating system pick a free port, and the server's Url then carries the
	/// real address.
	/// </summary>
	readonly GameServer.Server server = GameServer.Server.Start("http://127.0.0.1:0");
	readonly JsonResponse json;
	int called;

	public ServerTests()
	{
		SaveDataManager.AccessURLDomain = server.Url;
		SaveDataManager.USD = new UserSaveData();
		SaveDataManager.ReadUserSaveData();
		SaveDataManager.MasterData = new MasterData();
		SaveDataManager.MasterData.Init();
		JsonResponse.LitJsonInitial();
		// Message dialogs need a tagged Canvas to open on, which the error tests read back.
		new GameObject("Canvas") { tag = "Canvas" }.AddComponent<Canvas>();
		json = new GameObject("TitleManager").AddComponent<JsonResponse>();
	}

	public override void Dispose()
	{
		server.Dispose();
		base.Dispose();
	}

	void Send(Action<JsonResponse.CallbackFunc> request)
	{
		// Each callback run raises called, so a request answered with an error leaves the count
		// unchanged.
		request(() => called++);
		Engine.RunUntilIdle();
	}

	[Fact]
	public void TitleRequestsStoreTheAnswersAndCallBack()
	{
		Send(json.ServerStatus);
		Assert.Equal(1, called);
		Assert.True(SaveDataManager.ServerTime > 0);

		Send(json.MasterGet);
		Assert.Equal(2, called);
		Assert.Equal("1", SaveDataManager.USD.DataVer);
		Assert.Contains(SaveDataManager.MasterData.MasterPartsList, p => p.id == 1005 && p.maxHpFloat == 60f);
		Assert.True(File.Exists(Path.Combine(DataPath, "MasterData.xml")));

		SaveDataManager.USD.User.id = 7;
		Send(json.Login);
		Assert.Equal(3, called);
		Assert.Equal(7, SaveDataManager.UserGame.userId);
		Assert.Equal(9, SaveDataManager.UserPartsList.Count);
		Assert.Equal(1001, SaveDataManager.UserPartsSettingMain.GetCoreParts().partsId);
		Assert.True(SaveDataManager.USD.LoginBonusCheck);
		Assert.Equal(50, SaveDataManager.USD.MaxEn);
	}

	[Fact]
	public void AClientActionAnswerShowsTheMessageAndSkipsTheCallback()
	{
		SaveDataManager.USD.User.id = 7;
		// Gacha id 12345 is answered with the not-found message, so the dialog opens and the
		// callback is skipped.
		Send(callback => json.Gacha(12345, callback));
		Assert.Equal(0, called);
		var dialog = (MessageDialog)UnityEngine.Object.FindObjectOfType(typeof(MessageDialog));
		Assert.Equal("ガチャが見つかりません。", dialog.Message.text);
	}

	[Fact]
	public void RequestsAreSignedWithThePlayersSecretKey()
	{
		Send(json.MasterGet);
		Send(callback => json.MemberRegistration("Pilot", callback));
		Assert.Equal(2, called);
		Assert.False(string.IsNullOrEmpty(SaveDataManager.USD.User.secretKey));

		Send(json.Login);
		Assert.Equal(3, called);

		// With a wrong key the signed login fails, so called stays at 3 and the authentication
		// error is shown.
		SaveDataManager.USD.User.secretKey = "not-the-key";
		Send(json.Login);
		Assert.Equal(3, called);
		Assert.Equal("認証に失敗しました。", ((MessageDialog)UnityEngine.Object.FindObjectOfType(typeof(MessageDialog))).Message.text);
	}
}
