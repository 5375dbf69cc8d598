using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Login bonus, story, name entry and the tutorial route, as a player reaches them.</summary>
public class StoryTests : GameWorld
{
	const string NameInput = "Canvas/NamePopup(Clone)/NameInput";
	static readonly string[] Built = { "Title", "AssetLoading", "LoginBonus", "Story", "StoryIntro", "StoryNameEntry" };

	// The scenes these jobs go on to (Home, Sortie, Battle...) are only their canvas here: their content is other tests' business.
	public StoryTests()
	{
		Engine.SceneBuilder = name =>
		{
			if (Built.Contains(name)) Scenes.Build(name);
			else new GameObject("Canvas") { tag = "Canvas" };
		};
	}

	/// <summary>A new player: title, asset loading, then the tutorial's first story.</summary>
	void NewPlayer()
	{
		Load("Title");
		Press("TapTitle");
		Press("VerCheck");
	}

	/// <summary>The title's skip: the name popup registers the player, who goes Home.</summary>
	void Registered(string name)
	{
		Load("Title");
		Press("TapSkipTutorial");
		Press("VerCheck");
		Press(NameInput + "=" + name);
		Press("TapBtnNameRegistration:" + NameInput);
	}

	/// <summary>The tutorial story of that step, as the player resumes it.</summary>
	void TutorialStory(int progress)
	{
		NewPlayer();
		PlayerPrefs.SetInt("TutorialProgress", progress);
		Load("Story");
	}

	static Story.StoryManager Story { get { return ((Story.StoryManager)Object.FindObjectOfType(typeof(Story.StoryManager))); } }
	static LoginBonus.LoginBonusManager Bonus { get { return ((LoginBonus.LoginBonusManager)Object.FindObjectOfType(typeof(LoginBonus.LoginBonusManager))); } }
	static string Today(string path) { return Bonus.TodayItem.transform.Find(path).GetComponent<Text>().text; }
	static string Bgm { get { return SoundManager.Instance.BGMSource.clip.name; } }

	[Fact]
	public void NewDaysLoginStampsTodayShowsItsGiftAndSerifThenATapGoesHome()
	{
		Registered("はなこ");
		Load("Title");
		Press("TapTitle");

		Assert.Equal("LoginBonus", ActiveScene);
		Assert.Equal("1", Today("DayText"));
		Assert.Equal("メタル", Today("ItemNameBG/ItemName"));
		Assert.Equal("×100", Today("ItemNum"));
		Assert.Contains(Text("SerifText"), new[] { "おはよう、今日も出勤ありがとう！", "今日もよろしくね。" });
		Assert.Equal(System.DateTime.Now.Month.ToString(), Text("MonthText"));
		Assert.True(Bonus.Stamp.activeSelf);
		Assert.Equal("出勤1日目報酬", Text("LoginPopupTitleText"));
		Assert.Equal("メタル ×100", Text("LoginPopupItemName"));
		Assert.True(GameObject.Find("PopupCanvas/TouchField").GetComponent<Button>().interactable);

		Press("TapLoginBonusBG");
		Assert.Equal("Home", ActiveScene);
	}

	[Fact]
	public void EachGiftTypeOfTheContinuousLoginShowsItsIconNameAndCount()
	{
		Registered("はなこ");
		Load("Title");
		Press("TapTitle");
		// A row of another type for the same day is not the continuous login's.
		SaveDataManager.MasterData.MasterLoginBonusList.Add(new MasterLoginBonusHash { type = 2, value = 2, giftId = 1 });
		var days = new[]
		{
			(2, "3", "ENドリンク", "ENドリンク ×1"),
			(3, "2", "レアメタル", "レアメタル ×3"),
			(5, "2", "レアメタル", "レアメタル ×10"),
			(20, "4051_FF3333", "ヴァンガードレッグ\nランクB", "ヴァンガードレッグ / ランクB ×1"),
		};
		foreach (var (day, icon, name, popup) in days)
		{
			SaveDataManager.UserLogin.seqCnt = day;
			Load("LoginBonus");
			Assert.Equal(icon, Bonus.TodayItem.transform.Find("ItemImage").GetComponent<Image>().sprite.name);
			Assert.Equal(name, Today("ItemNameBG/ItemName"));
			Assert.Equal("出勤" + day + "日目報酬", Text("LoginPopupTitleText"));
			Assert.Equal(popup, Text("LoginPopupItemName"));
		}
		// Day 20: the 19 days before are greyed, and the stamp moved to the last box (row 4, column 5).
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), Bonus.DayItems[18].transform.Find("ItemImage").GetComponent<Image>().color);
		Assert.Equal(new Color(0f, 0f, 0f, 0f), Bonus.DayItems[18].transform.Find("Next").GetComponent<Image>().color);
		Assert.Equal("×1", Bonus.DayItems[19].transform.Find("ItemNum").GetComponent<Text>().text);
		Assert.Equal(new Vector3(4 * 1.3f, 3 * -1.4f, 0f), Bonus.Stamp.transform.localPosition);
	}

	[Fact]
	public void TutorialStoryPlaysLineByLineWithCharactersMusicAndFadeThenGoesToTheNextStep()
	{
		NewPlayer();
		Assert.Equal("Story", ActiveScene);
		Assert.Equal("アイリ", Text("NameText"));
		Assert.Equal("ようこそ、新人パイロットさん。", Text("SerifText"));
		Assert.Equal("BGM4", Bgm);
		// StoryCharaPosition: character 1 sits 20 below its slot, character 2 10 to the right.
		Assert.True(Story.CharaCenter.activeSelf);
		Assert.Equal(new Vector3(0f, -20f, 0f), Story.CharaCenter.transform.localPosition);

		Press("TapBtnChatWindow");
		Assert.Equal("ミナ", Text("NameText"));
		Assert.Equal("まずは<color=#ff0000>出撃</color>してみよう。", Text("SerifText"));
		Assert.Equal(new Vector3(10f, 0f, 0f), Story.CharaLeft.transform.localPosition);

		// A tap while the narration is typing completes it and stays on it.
		Player.Perform("TapBtnChatWindow");
		for (int i = 0; i < 600 && Text("SerifText") != "ナ"; i++) Engine.Frame();
		Press("TapBtnChatWindow");
		Assert.Equal("ナレーション: 格納庫へ向かった。", Text("SerifText"));
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialProgress"));
		Assert.False(Story.FadePanel.activeSelf);

		Press("TapBtnChatWindow");
		Assert.Equal(2, PlayerPrefs.GetInt("TutorialProgress"));
		Assert.Equal(10002, SaveDataManager.SelectedMissionId);
		Assert.Equal("Sortie", SceneChanges.Last());
	}

	[Fact]
	public void MissionStoryFromItsIntroEndsThroughMissionResultAndGoesWhereTheScriptSays()
	{
		Registered("はなこ");
		SaveDataManager.SelectedMissionId = 101;
		Load("StoryIntro");
		Assert.Equal("1", Text("StoryNo"));
		Assert.Equal("はじまりの空", Text("StoryTitle"));

		Press("StoryIntroEnd");
		Assert.Equal("Story", ActiveScene);
		Assert.Equal("ユウ", Text("NameText"));
		Assert.Equal(new Vector3(-10f, 5f, 0f), Story.CharaRight.transform.localPosition);
		Assert.Equal("BGM5", Bgm);
		Press("TapBtnChatWindow");
		Assert.Equal("はなこ", Text("NameText"));
		Press("TapBtnChatWindow");
		Assert.False(SoundManager.Instance.BGMSource.isPlaying);
		Assert.Equal("出撃するよ！", Text("SerifText"));

		Press("TapBtnChatWindow");
		Assert.Equal(1, SaveDataManager.UserMissionList.Find(m => m.stageId == 101).clearNum);
		Assert.Equal("Story", SaveDataManager.USD.PrevScene);
		Assert.Equal("AreaMap", SceneChanges.Last());
	}

	[Fact]
	public void FastAndAutoPlayTheStoryThroughAndALongTapTogglesAuto()
	{
		NewPlayer();
		Press("TapBtnFast");
		Assert.Equal(2, PlayerPrefs.GetInt("TutorialProgress"));

		TutorialStory(1);
		Press("TapBtnAuto");
		Assert.Equal(2, PlayerPrefs.GetInt("TutorialProgress"));

		// A drag of more than 10 pixels scrolls the chat and is not a tap.
		TutorialStory(1);
		Player.Perform("LongTapStart");
		Input.mousePosition = new Vector3(0f, 30f, 0f);
		Player.Perform("LongTapEnd");
		Input.mousePosition = Vector3.zero;
		Press("TapBtnChatWindow");
		Assert.Equal("ようこそ、新人パイロットさん。", Text("SerifText"));

		// Held for a second: auto starts and shows the next line; letting go stops it before the story's end.
		Player.Perform("LongTapStart");
		Engine.RunFrames(70);
		Assert.Equal("ミナ", Text("NameText"));
		Player.Perform("LongTapEnd");
		Engine.RunUntilIdle();
		Assert.Equal("Story", ActiveScene);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialProgress"));
	}

	[Fact]
	public void NameEntryAddedToTheStoryResumesItWithTheNameAndASkipWithoutANameGoesToIt()
	{
		TutorialStory(3);
		Press("TapBtnChatWindow");
		Press("TapBtnChatWindow");
		Assert.Equal("StoryNameEntry", ActiveScene);
		Assert.False(Story.CanvasObj.activeSelf);
		Assert.False(SoundManager.Instance.BGMSource.isPlaying);

		Press("NameInput=たろう");
		Press("TapBtnNameRegistration:NameInput");
		Assert.Equal("Story", ActiveScene);
		Assert.True(Story.CanvasObj.activeSelf);
		Assert.Equal("BGM3", Bgm);
		// Only the portrait shown before the name entry comes back.
		Assert.True(Story.CharaCenter.activeSelf);
		Assert.False(Story.CharaLeft.activeSelf || Story.CharaRight.activeSelf);
		Assert.Equal("たろう", PlayerPrefs.GetString("UserName", ""));
		Assert.Equal("よろしくね、<color=#01f0dc>た</color><color=#01f0dc>ろ</color><color=#01f0dc>う</color>。", Text("SerifText"));

		// Skipping with a name saved ends the story at once; without one it goes to name entry first.
		Press("TapBtnSkip");
		Assert.Equal(4, PlayerPrefs.GetInt("TutorialProgress"));
		Assert.Equal("Battle", SceneChanges.Last());

		TutorialStory(3);
		PlayerPrefs.DeleteKey("UserName");
		Press("TapBtnSkip");
		Assert.Equal("StoryNameEntry", ActiveScene);
		Press("NameInput=じろう");
		Press("TapBtnNameRegistration:NameInput");
		Assert.Equal(4, PlayerPrefs.GetInt("TutorialProgress"));
		Assert.Equal("Battle", SceneChanges.Last());
	}

	[Fact]
	public void TitleSkipRegistersTheNamedPlayerAndGoesHome()
	{
		Registered("はなこ");
		Assert.Equal("Home", ActiveScene);
		Assert.True(SaveDataManager.USD.User.id > 0);
		Assert.Equal("はなこ", SaveDataManager.UserGame.name);
	}

	[Fact]
	public void NgWordsAreRefusedAndAnEmptyNameTakesTheDefault()
	{
		Load("Title");
		Press("TapSkipTutorial");
		Press("VerCheck");
		Press(NameInput + "=おまえはばかだ");
		Press("TapBtnNameRegistration:" + NameInput);
		Assert.Equal("AssetLoading", ActiveScene);
		Assert.Equal(-1, SaveDataManager.USD.User.id);
		Assert.True(((BtnNameRegistration)Object.FindObjectOfType(typeof(BtnNameRegistration))).NgWordText.gameObject.activeSelf);
		Press(NameInput + "=");
		Press("TapBtnNameRegistration:" + NameInput);
		Assert.Equal("ななしさん", SaveDataManager.UserGame.name);

		// The story's name entry: the same words refused; an empty name saved as its default.
		TutorialStory(3);
		Press("TapBtnSkip");
		Press("NameInput=あほ");
		Press("TapBtnNameRegistration:NameInput");
		Assert.True(((Story.NamePopup)Object.FindObjectOfType(typeof(Story.NamePopup))).NgWordText.gameObject.activeSelf);
		Assert.False(PlayerPrefs.HasKey("UserName"));
		// Characters outside the BMP are dropped as they are typed.
		Press("NameInput=たろう\U0001F600");
		Assert.Equal("たろう", GameObject.Find("NameInput").GetComponent<InputField>().text);
		Press("NameInput=");
		Press("TapBtnNameRegistration:NameInput");
		Assert.Equal("ようけいた", PlayerPrefs.GetString("UserName", ""));
	}

	[Fact]
	public void EachTutorialStepLeadsToItsSceneAndFinishingClearsTheStep()
	{
		NewPlayer();
		// Only the scene each step asks for is recorded here; its content is the other scenes' business.
		Engine.SceneBuilder = name => new GameObject("Canvas") { tag = "Canvas" };
		string[] scenes = { "Story", "Sortie", "Story", "Battle", "Story", "Battle", "Story", "TutorialGacha", "Story", "Hangar", "Story" };
		for (int step = 1; step <= 11; step++)
		{
			PlayerPrefs.SetInt("TutorialProgress", step - 1);
			SceneChanges.Clear();
			Assert.True(TutorialManager.NextTutorial());
			Engine.RunUntilIdle();
			Assert.Equal(new[] { scenes[step - 1] }, SceneChanges);
		}
		Assert.Equal(10006, SaveDataManager.SelectedMissionId);
		Assert.Empty(SaveDataManager.UserPartsList);
		Assert.False(TutorialManager.NextTutorial());
		Assert.False(PlayerPrefs.HasKey("TutorialProgress"));
	}

	[Fact]
	public void TheLastTutorialStoryLogsInFirstWhenTheUserIsNotLoadedAndItsEndClearsTheTutorial()
	{
		Registered("はなこ");
		SaveDataManager.UserGame = new UserGameHash();
		PlayerPrefs.SetInt("TutorialProgress", 11);
		Load("Story");
		Assert.Equal("はなこ", SaveDataManager.UserGame.name);
		Assert.Equal("チュートリアル11、おつかれさま。", Text("SerifText"));

		Press("TapBtnChatWindow");
		Assert.False(PlayerPrefs.HasKey("TutorialProgress"));
		Assert.Equal("LoginBonus", ActiveScene);
	}

	[Fact]
	public void TheResetAndTheTutorialsEndAreWhatTheNextStartReads()
	{
		// A reset during the tutorial, then a quit: the next start shows the agreement first.
		NewPlayer();
		Load("Title");
		Press("TapSaveDataClear");
		Engine.Quit();
		Load("Title");
		Press("TapTitle");
		Assert.Contains(Engine.LiveObjects(), g => g.name == "FirstAgreementPanel" && g.activeInHierarchy);

		// The tutorial's last story, then a quit: the next start logs in (today's bonus already taken).
		Registered("はなこ");
		PlayerPrefs.SetInt("TutorialProgress", 11);
		PlayerPrefs.Save();
		Load("Story");
		Press("TapBtnChatWindow");
		Engine.Quit();
		Load("Title");
		Press("TapTitle");
		Assert.Equal("Home", ActiveScene);
	}
}
