/*
 * These tests drive the title and settings scenes through Load, Press and Text, and assert on the
 * scene order in SceneChanges, on the files under DataPath and on the static SaveDataManager
 * state. Some tests first give the device a returning player's save data, master data and tutorial
 * step, and then load the scene. The JSON client-action test calls JsonResponse.ClientAction
 * directly with a hand-built response. Dispose clears the version override first, because
 * environment variables belong to the whole process and would otherwise carry into later tests.
 */
using Common;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The title screen, the server's client actions, the options' transfer code and the error log.</summary>
public class TitleTests : GameWorld
{
	/// <summary>
	/// The tests check whether this file exists to tell whether master data was written or wiped.
	/// </summary>
	string MasterFile { get { return Path.Combine(DataPath, "MasterData.xml"); } }

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_APP_VERSION", null);
		base.Dispose();
	}

	/// <summary>A player of the server's who played here before: save data, master data and tutorial step on the device.</summary>
	void SaveReturningPlayer(string dataVer = "1")
	{
		// The record is created and then read, so only the id, friend code and DataVer set below
		// differ from what the read loads.
		SaveDataManager.USD = new UserSaveData();
		SaveDataManager.ReadUserSaveData();
		SaveDataManager.USD.User.id = 900001;
		SaveDataManager.USD.friendCode = "900001";
		// DataVer defaults to "1". The data-version test passes "0" so that the title treats the
		// stored master data as out of date.
		SaveDataManager.USD.DataVer = dataVer;
		SaveDataManager.WriteUserSaveData();
		SaveDataManager.WriteMasterData();
		// A tutorial step of 3 marks the tutorial as done; the save-reset test checks that this
		// key is deleted.
		PlayerPrefs.SetInt("TutorialProgress", 3);
	}

	/// <summary>
	/// Refused input plays "SE1" and accepted input plays "SE0", so tests read the last clip's name
	/// instead of inspecting UI.
	/// </summary>
	static string LastSE { get { return SoundManager.Instance.SESource.clip.name; } }

	/// <summary>
	/// Only active objects count, so a panel that was closed or hidden comes back null.
	/// </summary>
	static GameObject Find(string name) { return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

	[Fact]
	public void TransferWithKeyAndPasswordLogsInAsThatPlayerAndTheNextTapGoesHome()
	{
		Load("Title");
		Press("KeyField=VETERAN001");
		Press("PassField=pass1234");
		Press("TapBtnContinueExecute");

		Assert.Equal(new[] { "Title", "AssetLoading", "LoginBonus" }, SceneChanges);
		Assert.Equal(900001, SaveDataManager.USD.User.id);
		Assert.Equal("900001", SaveDataManager.USD.friendCode);

		// Back at the title the player's code shows, and a tap runs through the local master data and the loader to Home.
		Load("Title");
		Assert.Equal("プレイヤーID:900001", Text("FriendCodeText"));
		Press("TapTitle");
		Assert.Equal(new[] { "Title", "AssetLoading", "LoginBonus", "Title", "Home" }, SceneChanges);
	}

	[Fact]
	public void TransferRefusesAnEmptyFieldAndAWrongPassword()
	{
		Load("Title");
		Press("KeyField=VETERAN001");
		Press("TapBtnContinueExecute");
		Assert.Equal("SE1", LastSE);
		// An empty password is refused before anything is fetched, so no master data file appears.
		Assert.False(File.Exists(MasterFile));

		Press("PassField=wrong");
		Press("TapBtnContinueExecute");
		Assert.Equal("引継ぎコードかパスワードが違います。", Text("Message"));
		// -1 is the id that a fresh record with no player holds.
		Assert.Equal(-1, SaveDataManager.USD.User.id);
		Assert.Equal(new[] { "Title" }, SceneChanges);
	}

	[Fact]
	public void ContactPanelOpensTheMailWithThePlayersCodeAndNoClosesIt()
	{
		SaveReturningPlayer();
		Load("Title");
		var logs = new List<string>();
		// The mail client opens through OpenURL, which the tests can only observe as a log line.
		Application.logMessageReceived += (condition, stack, type) => logs.Add(condition);

		Press("TapBtnContact");
		Press("OnClickOk");
		string mail = logs.Single(l => l.StartsWith("OpenURL: mailto:support@mail.example?subject="));
		// The mail text is percent-encoded inside the URL, so it is unescaped before the code is
		// searched for.
		Assert.Contains("Code     : 900001", Uri.UnescapeDataString(mail));
		Assert.NotNull(Find("ContactUsPanel(Clone)"));

		Press("OnClickNo");
		Assert.Null(Find("ContactUsPanel(Clone)"));
	}

	[Fact]
	public void ClearCacheNoKeepsTheMasterDataAndYesRemovesIt()
	{
		SaveReturningPlayer();
		Load("Title");
		// The panel reference is kept because Find skips inactive objects and could not see the
		// panel after it hides.
		GameObject panel = GameObject.Find("TitleManager").GetComponent<Title.TitleManager>().CacheClearPanelObj;

		Press("TapBtnClearCache");
		Assert.True(panel.activeSelf);
		Press("OnClickNo");
		Assert.False(panel.activeSelf);
		Assert.True(File.Exists(MasterFile));

		Press("TapBtnClearCache");
		Press("OnClickYes");
		Assert.False(panel.activeSelf);
		Assert.False(File.Exists(MasterFile));
	}

	[Fact]
	public void SaveResetForgetsThePlayerAndSkipTutorialGoesToTheNamePopup()
	{
		SaveReturningPlayer();
		Load("Title");
		Assert.Equal("Ver.1.0.0", Text("VerText"));
		Assert.Equal("プレイヤーID:900001", Text("FriendCodeText"));

		Press("TapSaveDataClear");
		// Text returns null once the code line is no longer shown.
		Assert.Null(Text("FriendCodeText"));
		Assert.Equal(-1, SaveDataManager.USD.User.id);
		Assert.False(File.Exists(Path.Combine(DataPath, "UserSaveData.xml")));
		Assert.False(File.Exists(MasterFile));
		Assert.False(PlayerPrefs.HasKey("TutorialProgress"));

		// Now a new player: the agreement comes first, then the master data and the assets, then the name popup.
		Press("TapSkipTutorial");
		Assert.NotNull(Find("FirstAgreementPanel"));
		Press("VerCheck");
		Assert.Equal(new[] { "Title", "AssetLoading" }, SceneChanges);
		Assert.NotNull(Find("NamePopup(Clone)"));
		// Skipping the tutorial must not write a tutorial step for the new player.
		Assert.False(PlayerPrefs.HasKey("TutorialProgress"));
	}

	[Fact]
	public void AChangedDataVerWipesTheMasterDataAndTheDialogReturnsToTheTitle()
	{
		SaveReturningPlayer("0");
		Load("Title");
		Press("TapTitle");
		Assert.Equal("データバージョンが更新されたためタイトルに戻ります。", Text("Message"));
		Assert.False(File.Exists(MasterFile));

		Press("TapBtnTitle");
		// The dialog's button reloads Title, and SceneChanges records that reload as a second
		// "Title".
		Assert.Equal(new[] { "Title", "Title" }, SceneChanges);
		SaveDataManager.ReadUserSaveData();
		// Reading from disk again shows that the return rewrote DataVer to "1".
		Assert.Equal("1", SaveDataManager.USD.DataVer);
	}

	[Fact]
	public void AnOlderBuildGetsTheUpdatePopupAndANewerOneIsSwitchedToTheServerItNames()
	{
		// An app version below the server's brings up the update popup; above it, the version
		// check switches the connection instead.
		Environment.SetEnvironmentVariable("GAME_APP_VERSION", "0.9.0");
		Load("Title");
		Press("TapTitle");
		Press("VerCheck");
		Assert.NotNull(Find("UpdatePopup(Clone)"));

		// The review server the stand-in names is itself, on 127.0.0.1.
		Environment.SetEnvironmentVariable("GAME_APP_VERSION", "1.0.1");
		Press("VerCheck");
		Assert.Equal("接続先切り替え", Text("Title"));
		Assert.Equal(Server.Url, SaveDataManager.AccessURLDomain);
		Assert.Equal("app/", SaveDataManager.AccessURLFolder);
		// Switching the server changes no scene.
		Assert.Equal(new[] { "Title" }, SceneChanges);
	}

	[Fact]
	public void ClientActionsReturnToTheTitleOrOnlyShowTheMessage()
	{
		SaveReturningPlayer();
		Load("Title");
		JsonResponse json = GameObject.Find("TitleManager").GetComponent<JsonResponse>();
		// This builds the smallest response.update.error shape. For example, code 20 gives the
		// title "T20" and clientAction 20.
		Action<int, string> answer = (code, message) => json.ClientAction(JsonMapper.ToObject(
			"{\"response\":{\"update\":{\"error\":{\"title\":\"T" + code + "\",\"message\":\"" + message + "\",\"clientAction\":" + code + "}}}}"));

		answer(20, "次へ");
		Assert.Equal("次へ", Text("Message"));
		Assert.Null(Find("ErrorDialogTitle(Clone)"));
		// Code 20 only shows the message and leaves the master data in place.
		Assert.True(File.Exists(MasterFile));

		answer(1, "メンテナンス中");
		Assert.Equal("メンテナンス中", Text("Message"));
		Assert.NotNull(Find("ErrorDialogTitle(Clone)"));
		// Code 1 opens the error dialog and deletes the master data.
		Assert.False(File.Exists(MasterFile));

		answer(40, "https://127.0.0.1:8443/review/");
		// The message URL is split after the host and port: the domain keeps its trailing slash,
		// and the rest becomes the folder.
		Assert.Equal("https://127.0.0.1:8443/", SaveDataManager.AccessURLDomain);
		Assert.Equal("review/", SaveDataManager.AccessURLFolder);
	}

	[Fact]
	public void OptionsIssueATransferCodeOnlyForALetterAndDigitPassword()
	{
		SaveDataManager.USD = new UserSaveData();
		SaveDataManager.ReadUserSaveData();
		SaveDataManager.USD.User.id = 7;
		JsonResponse.LitJsonInitial();
		Load("Setting");

		// The space makes the password fail the letter-and-digit check, so SE1 plays and no code
		// is issued.
		Press("PassInput=pass 12");
		Press("TapBtnContinueCodeIssue:PassInput");
		Assert.Equal("SE1", LastSE);
		Assert.Null(Text("CodeText"));

		Press("PassInput=pass12");
		Press("TapBtnContinueCodeIssue:PassInput");
		Assert.Equal("SE0", LastSE);
		// The issued code has 10 characters and matches the key stored in UserContinue.
		Assert.Equal(10, Text("CodeText").Length);
		Assert.Equal(SaveDataManager.UserContinue.continueKey, Text("CodeText"));
		Assert.Equal("pass12", Text("PassText"));
		Assert.NotNull(Find("ContinueCodeDispPopup"));
	}

	[Fact]
	public void AnExceptionIsSentToTheServerOnceAndOtherLogsAreNot()
	{
		// A one-byte master file makes reading it fail with EndOfStreamException.
		File.WriteAllBytes(MasterFile, new byte[] { 1 });
		Load("Title");
		var console = new StringWriter();
		TextWriter original = Console.Out;
		// Console output is captured to see what is sent; finally restores it even if a press
		// throws.
		Console.SetOut(console);
		try
		{
			Press("TapTitle");
			Press("VerCheck");
			// VerCheck is pressed twice and an error is logged, yet only one line may appear, so
			// the exception is sent once and plain errors are not sent.
			Press("VerCheck");
			Debug.LogError("an error");
			Engine.RunUntilIdle();
		}
		finally { Console.SetOut(original); }

		string[] sent = console.ToString().Split('\n').Where(l => l.StartsWith("client exception: ")).ToArray();
		Assert.Equal(new[] { "client exception: EndOfStreamException: Unable to read beyond the end of the stream." }, sent);
	}
}
