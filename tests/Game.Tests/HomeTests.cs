using Common;
using Home;
using NewsList;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The home screen, its menus, banners, status bar, energy and debug window, and the news list, as a
/// returning player runs them.</summary>
public class HomeTests : GameWorld
{
	static T One<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	static HomeManager Home { get { return One<HomeManager>(); } }

	/// <summary>A press followed by a few frames: the home screen's clock never lets the game settle.</summary>
	static void Tap(string step, int frames = 3)
	{
		Player.Perform(step);
		Engine.RunFrames(frames);
	}

	[Fact]
	public void HomeShowsThePlayerTheMainMachineAndTheCharacterWithHerLines()
	{
		ReturningPlayer("Home", "ホーム");
		Assert.Equal("ホーム", Text("UserNameText"));
		Assert.Equal("3,000", Text("MetalText"));
		Assert.Equal("ノーマル / アイリ", Text("UnitNameText"));
		// Every part of the main formation but type 6 is built, named by its user part id.
		var built = SaveDataManager.UserPartsSettingMain.partsList.Where(p => MasterAccessor.GetPartsMaster(p.partsId).type != 6).Select(p => p.id.ToString());
		Assert.Equal(built, Home.AirFrame.transform.Cast<Transform>().Select(t => t.name));
		Assert.True(GameObject.Find("AI").transform.childCount > 0);

		// A touch anywhere hides her line; a tap on her shows one of the rank 1 lines of her CSV (row 3), a second
		// tap hides it.
		Input.SetMouseButton(0, true);
		Engine.RunFrames(1);
		Input.SetMouseButton(0, false);
		Assert.False(Home.SerifWindow.activeSelf);
		Tap("TapLoli");
		Assert.Contains(Text("SerifText"), new[] { "よろしくね。", "今日もがんばろう！" });
		Assert.True(Home.SerifWindow.activeSelf);
		Tap("TapLoli");
		Assert.False(Home.SerifWindow.activeSelf);

		// A press let go before half a second opens nothing; held longer, her profile shows one detail line per rank.
		Tap("LongTapLoli", 20);
		Tap("UpLoli", 30);
		Assert.False(Home.LoliProfPopUp.activeSelf);
		Tap("LongTapLoli", 40);
		Assert.True(Home.LoliProfPopUp.activeSelf);
		Assert.Equal("アイリ", Home.LoliNameText.text);
		Assert.Equal("よろしくね。\n\n-次のランクで解放-", Home.LoliDetailText.text);
	}

	[Fact]
	public void MachineTransformsOnATapTheCameraTurnsAboutItADragTurnsItAndTheColourWindowOpensAndCloses()
	{
		ReturningPlayer("Home", "ホーム");
		HomeAirFrame machine = Home.AirFrame.GetComponent<HomeAirFrame>();
		ObservationCamera.isAutoRotate = false;
		Tap("Tap");
		Assert.False(machine.TranceType);
		Assert.True(ObservationCamera.isAutoRotate);
		// The camera then turns about the machine by itself, 10 degrees a second, looking at it.
		Transform camera = One<ObservationCamera>().transform;
		float Bearing() { Vector3 v = camera.position - machine.transform.position; return (float)(System.Math.Atan2(v.x, v.z) * 180 / System.Math.PI); }
		float before = Bearing();
		Engine.RunFrames(60);
		Assert.Equal(10f, Mathf.DeltaAngle(before, Bearing()), 1);
		Assert.Equal(0f, Vector3.Angle(camera.forward, machine.transform.position - camera.position), 1);
		Tap("Tap");
		Assert.True(machine.TranceType);

		// 50 pixels to the right turns it 5 degrees to the left; the tap that ends the drag keeps its form.
		Input.mousePosition = new Vector3(100, 300, 0);
		Tap("DragBegin");
		Input.mousePosition = new Vector3(150, 300, 0);
		Tap("Drag");
		Assert.Equal(-5f, Mathf.DeltaAngle(0, machine.transform.eulerAngles.y), 2);
		Tap("Tap");
		Assert.True(machine.TranceType);

		// The colour button opens its window on the canvas; its close button takes it away.
		One<BtnAll>().TapOpenWindow(One<BtnColorFix>().ColorFixWindowPrefab);
		ColorChangeWindow window = One<ColorChangeWindow>();
		Assert.Equal("Canvas", window.transform.parent.name);
		One<BtnAll>().TapCloseWindow(window.gameObject);
		Engine.RunFrames(1);
		Assert.Null(One<ColorChangeWindow>());
	}

	[Fact]
	public void MissionButtonAndEveryMenuButtonReachTheirScenes()
	{
		ReturningPlayer("Home", "ホーム");
		// The welcome present waits in the box and no news has been read yet.
		BtnMenu menu = One<BtnMenu>();
		Assert.True(menu.BadgePresentBox.activeSelf);
		Assert.True(menu.BadgeNews.activeSelf);
		Assert.False(menu.BadgeLabo.activeSelf);
		Tap("TapMenuBtn");
		Assert.True(menu.MenuWindow.activeSelf);
		Tap("TapCloseMenuBtn");
		Assert.False(menu.MenuWindow.activeSelf);

		Tap("TapBtnMission");
		Assert.Equal("AreaMap", ActiveScene);
		Assert.Equal("Home", SaveDataManager.USD.PrevScene);

		var buttons = new[] {
			("TapBtnHome", "Home"), ("TapBtnAreaMap", "AreaMap"), ("TapBtnNewsList", "NewsList"), ("TapBtnPresentBox", "PresentBox"),
			("TapBtnHangar", "Hangar"), ("TapBtnLab", "Lab"), ("TapBtnFriend", "FriendAndRecord"), ("TapBtnMetalShop", "MetalShop"),
			("TapBtnOrgnization", "BattleFormation"), ("TapBtnMedal", "MedalList"), ("TapBtnOption", "Setting"), ("TapBtnTitle", "Title"),
			("TapBtnStory", "StoryIntro"), ("TapBtntutrialGacha", "TutorialGacha"), ("TapBtnDailyMission", "DailyMission"), ("TapBtnPrev", "Home") };
		foreach (var (button, scene) in buttons)
		{
			SceneManager.LoadScene("Home");
			Engine.RunFrames(3);
			Tap(button);
			Assert.Equal(scene, ActiveScene);
		}
	}

	[Fact]
	public void NameChangeRefusesNgWordsKeepsTheNameWhenEmptyAndSavesANewOne()
	{
		ReturningPlayer("Home", "ホーム");
		Tap("TapUserName");
		BtnNameChange popup = One<BtnNameChange>();
		Assert.Equal("ホーム", popup.NameIF.text);

		// A name holding an NG word is refused before any request.
		Tap("NameIF=おばかさん");
		Tap("TapBtnNameChange", 30);
		Assert.True(popup.NgWordText.gameObject.activeSelf);
		Assert.Equal("ホーム", SaveDataManager.UserGame.name);

		// An empty name falls back to the current one.
		Tap("NameIF=");
		Tap("TapBtnNameChange", 30);
		Assert.Equal("ホーム", popup.NameIF.text);
		Assert.Equal("ホーム", SaveDataManager.UserGame.name);

		Tap("TapUserName");
		Tap("NameIF=新しい名前");
		Tap("TapBtnNameChange", 30);
		Assert.Equal("新しい名前", SaveDataManager.UserGame.name);
		Assert.Equal("新しい名前", GameObject.Find("Canvas/SafeArea/HomeHeader/UserNameText").GetComponent<Text>().text);
		Assert.Null(One<BtnNameChange>());
	}

	[Fact]
	public void BannersAdvanceByThemselvesTimeAfterTimeAndATapOpensTheBannersTarget()
	{
		ReturningPlayer("Home", "ホーム");
		RectTransform content = (RectTransform)GameObject.Find("BannerList").transform.GetChild(0);
		FixedScrollRect carousel = GameObject.Find("BannerList").GetComponent<FixedScrollRect>();
		var banners = SaveDataManager.MasterData.MasterBannerList;
		Assert.Equal(3, banners.Count);

		// Each timeOut the carousel moves on one whole banner, not only the first time.
		int Slot() { return (int)System.Math.Round(-content.anchoredPosition.x / 572f); }
		int before = Slot();
		while (Slot() == before) Engine.RunFrames(1);
		Engine.RunFrames((int)(carousel.timeOut * 60) * 3 + 120);
		Assert.Equal(before + 4, Slot());
		Assert.Equal(0f, (float)System.Math.Round(content.anchoredPosition.x) % 572f);

		// The third banner opens the news item it names.
		while (Slot() % banners.Count != 2) Engine.RunFrames((int)(carousel.timeOut * 60) + 1);
		Input.mousePosition = new Vector3(300, 300, 0);
		Tap("BtnDown");
		Tap("BtnUp");
		Assert.Equal("NewsList", ActiveScene);
		Engine.RunUntilIdle();
		Assert.Equal("ログインボーナス開催中", One<NewsPopUp>().NewsHedLine.text);
		Assert.Equal(-1, SaveDataManager.BannerValue);
	}

	[Fact]
	public void StatusBarShowsClockAndBatteryAndEnergyRecoversByTheMastersTime()
	{
		ReturningPlayer("Home", "ホーム");
		Assert.Equal(System.DateTime.Now.ToString("HH:mm"), Text("TimeText"));
		Assert.Equal("100%", Text("BatteryText"));
		Assert.Equal("50/50", Text("staminatext"));
		Assert.False(One<StaminaManager>().staminacounter.gameObject.activeSelf);

		// Full again 1000 s from now, one point each 180 s: 6 points short, the next in 01:40.
		SaveDataManager.UserGame.en = SaveDataManager.GetNowTime() + 1000;
		Engine.RunFrames(1);
		Assert.Equal("44/50", Text("staminatext"));
		Assert.Equal("あと01:40で1回復", Text("staminacounter"));
		Engine.RunFrames(101 * 60);
		Assert.Equal("45/50", Text("staminatext"));
		Assert.Equal("あと02:59で1回復", Text("staminacounter"));

		// Overflow EN is added past the maximum.
		SaveDataManager.UserGame.en = 0;
		SaveDataManager.UserGame.overflowEn = 5;
		Engine.RunFrames(1);
		Assert.Equal("55/50", Text("staminatext"));
	}

	[Fact]
	public void DebugWindowTogglesItsFlagsAndOpensSortieAndBattle()
	{
		ReturningPlayer("Home", "ホーム");
		DebugWindow window = One<DebugWindow>();
		Tap("SetIsReleasedAllStages:true");
		Tap("SetUseDeathblow:true");
		Tap("SetIsStoryTest:true");
		Assert.True(DebugWindow.IsReleasedAllStages && DebugWindow.UseDeathblow && DebugWindow.IsStoryTest);
		Tap("CloseDebugWindow");
		Assert.False(window.gameObject.activeSelf);
		window.OpenDebugWindow();
		Assert.True(window.gameObject.activeSelf);
		Tap("SetIsStoryTest:false");
		Assert.False(DebugWindow.IsStoryTest);

		// A window opened later shows the flags as they stand.
		SceneManager.LoadScene("Home");
		Engine.RunFrames(3);
		window = One<DebugWindow>();
		Assert.True(window.StageReleaseToggle.isOn && window.UseDeathblowToggle.isOn);
		Assert.False(window.StoryTestToggle.isOn);
		DebugWindow.IsReleasedAllStages = DebugWindow.UseDeathblow = false;

		Tap("OnClickSortie");
		Assert.Equal("Sortie", ActiveScene);
		SceneManager.LoadScene("Home");
		Engine.RunFrames(3);
		Tap("OnFinishedAnimation");
		Assert.Equal("Battle", ActiveScene);
	}

	[Fact]
	public void NewsListFiltersByTabAndReadStateAndOpeningAnItemMarksItRead()
	{
		ReturningPlayer("NewsList", "ホーム");
		NewsListManager news = One<NewsListManager>();
		string[] Listed() { return news.content.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name + ":" + t.Find("NewsTitle").GetComponent<Text>().text).ToArray(); }
		// Higher priority first.
		Assert.Equal(new[] { "2:ログインボーナス開催中", "1:サービス開始のお知らせ" }, Listed());
		Assert.Equal(new[] { true, true, false, true }, news.TabBadge.Select(b => b.gameObject.activeSelf));
		Assert.Equal("Tab2", news.BtnTab[3].image.sprite.name);

		Press("TapBtnUpdate");
		Assert.Equal(new[] { "1:サービス開始のお知らせ" }, Listed());
		Assert.Equal("Tab2", news.BtnTab[0].image.sprite.name);
		Press("TapBtnEvent");
		Assert.Equal(new[] { "2:ログインボーナス開催中" }, Listed());
		Press("TapBtnBug");
		Assert.Empty(Listed());
		Press("TapBtnAll");

		// Opening an item shows it, marks it read (saved) and rebuilds the list without its NEW icon.
		Press("TapOpenNews:NewsPopUp");
		NewsPopUp popup = One<NewsPopUp>();
		Assert.Equal("ログインボーナス開催中", popup.NewsHedLine.text);
		Assert.Equal("毎日ログインして報酬を受け取ろう。", popup.NewsContent.text);
		Assert.Equal("1月1日", popup.NewsDay.text);
		Assert.Equal(new long[] { 2 }, SaveDataManager.USD.NewsReadIDList);
		SaveDataManager.ReadUserSaveData();
		Assert.Equal(new long[] { 2 }, SaveDataManager.USD.NewsReadIDList);
		Assert.False(news.content.Find("2").GetComponent<NewsItem>().NewIcon.gameObject.activeSelf);
		Assert.True(news.content.Find("1").GetComponent<NewsItem>().NewIcon.gameObject.activeSelf);
		Assert.Equal(new[] { true, false, false, true }, news.TabBadge.Select(b => b.gameObject.activeSelf));

		// The read check shows only the unread news of the open tab.
		Press("ReadCheckToggle=true");
		Press("ReadCheckChange");
		Assert.Equal(new[] { "1:サービス開始のお知らせ" }, Listed());
		Press("TapBtnEvent");
		Assert.Empty(Listed());
	}
}
