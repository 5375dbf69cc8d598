/*
 * Plays the area map, the mission list, the formation and the sortie for a returning player.
 * Button presses are mixed with requests sent straight through the game's JsonResponse component.
 * Send runs frames until a request's callback fires; the helpers built on it spend EN, clear
 * missions or register friends, so a test can reach a state without playing battles. Tests then
 * read popups, labels, saved selections and the ordered scene changes that SceneChanges records.
 */
using AreaMap;
using Common;
using Organization;
using SortieScene;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The area map and its missions, the formation and the sortie, for a returning player.</summary>
public class MissionTests : GameWorld
{
	/// <summary>A request through the game's own JsonResponse (the loader's, which lives on), run until it is answered.</summary>
	static void Send(System.Action<JsonResponse, JsonResponse.CallbackFunc> request)
	{
		bool done = false;
		request(GameObject.Find("AssetLorder").GetComponent<JsonResponse>(), () => done = true);
		// Frames run one at a time until the callback sets done, capped at 600 frames so that a
		// request that never answers fails the assert instead of hanging the test.
		for (int i = 0; i < 600 && !done; i++) Engine.Frame();
		Assert.True(done);
		// One more frame lets whatever the callback started run before the test goes on.
		Engine.Frame();
	}

	static void SpendAllEn()
	{
		// Ten starts of mission 102 leave no EN for the next start, as the shortage popups in the
		// tests show.
		for (int i = 0; i < 10; i++) Send((json, done) => json.StartMission(102, done));
	}

	void OpenArea1()
	{
		Load("AreaMap");
		// Area 1 holds missions 101 and 102, which the tests below use.
		Press("TapBtnArea:1");
	}

	/// <summary>
	/// Matches a shown text exactly, for popups whose label names the tests do not look up.
	/// </summary>
	static bool Shown(string text) { return Player.Texts().Any(t => t.text == text); }

	[Fact]
	public void AreaMapListsTheReleasedMissionsAndAMissionGoesOnToTheFormation()
	{
		ReturningPlayer();
		Load("AreaMap");
		Assert.Equal("0%", GameObject.Find("Area1").GetComponent<Area>().PercentageText.text);
		Press("TapBtnArea:1");

		Assert.NotNull(GameObject.Find("101"));
		Assert.NotNull(GameObject.Find("102"));
		// Only 101 and 102 are released; 103 has no card until 102 is cleared.
		Assert.Null(GameObject.Find("103"));
		Assert.Equal("Mission1", Text("MissionNo"));
		Assert.Equal("演習空域", Text("MissionName"));
		Assert.True(Shown("180秒以内にクリア"));

		Press("TapMissionItem");
		Assert.Equal("BattleFormation", ActiveScene);
		Assert.Equal(102, SaveDataManager.SelectedMissionId);
		// Mission 102 is the second in its area, saved as SelectMissionNo 2.
		Assert.Equal(2, SaveDataManager.USD.SelectMissionNo);
	}

	[Fact]
	public void OnTheListASideSwipeTurnsTheCardsPageAndATapChoosesIt()
	{
		ReturningPlayer();
		OpenArea1();
		AreaMapScrollRect scroll = (AreaMapScrollRect)UnityEngine.Object.FindObjectOfType(typeof(AreaMapScrollRect));
		MissionItem card = GameObject.Find("102").GetComponent<MissionItem>();
		PointerEventData pointer = new PointerEventData { position = new Vector2(100f, 300f) };
		pointer.hovered.Add(card.gameObject);

		// A swipe to the right shows the previous page (round to the last).
		Input.mousePosition = new Vector3(100f, 300f, 0f);
		scroll.OnInitializePotentialDrag(pointer);
		scroll.OnBeginDrag(pointer);
		// The drag moves 40 pixels right and 2 up, and the release is 60 right of the start: a
		// sideways swipe, so the card turns from page 0 to page 1 and the map stays.
		pointer.position = new Vector2(140f, 302f);
		scroll.OnDrag(pointer);
		Input.mousePosition = new Vector3(160f, 302f, 0f);
		scroll.OnEndDrag(pointer);
		scroll.OnPointerUp(pointer);
		Assert.True(card.PagePrefab[1].activeSelf);
		Assert.False(card.PagePrefab[0].activeSelf);
		Assert.Equal("AreaMap", ActiveScene);

		// A press and release without moving is a tap.
		scroll.OnInitializePotentialDrag(pointer);
		scroll.OnPointerUp(pointer);
		Engine.RunUntilIdle();
		Assert.Equal("BattleFormation", ActiveScene);
	}

	[Fact]
	public void ClearedStarsShowAsTheAreaShareAndReleaseTheNextMission()
	{
		ReturningPlayer();
		// Records a clear of 102 with score 1200 and sub-missions 0 and 2. The 95 shows as the
		// best time 01:35, and 2 of 6 sub-missions shows as 33%.
		Send((json, done) => json.EndMission(102, 0, 1, new long[0], 95, 1200, new[] { 0, 2 }, done));
		Load("AreaMap");
		// Area 1 has 3 + 3 sub-missions (the story counts none) and 2 stars are cleared.
		Assert.Equal("33%", GameObject.Find("Area1").GetComponent<Area>().PercentageText.text);
		Assert.Equal("0%", GameObject.Find("Area2").GetComponent<Area>().PercentageText.text);

		Press("TapBtnArea:1");
		MissionItem cleared = GameObject.Find("102").GetComponent<MissionItem>();
		Assert.True(cleared.ClearIconObj.activeSelf);
		Assert.False(cleared.NewIconObj.activeSelf);
		Assert.Equal("1200", cleared.HighScoreText.text);
		Assert.Equal("01:35", cleared.BestTimeText.text);
		Assert.False(cleared.SubMissionSecretIconObjs[0].activeSelf);
		// Sub-mission 0 was cleared, so only the second keeps its secret icon.
		Assert.True(cleared.SubMissionSecretIconObjs[1].activeSelf);
		Assert.True(GameObject.Find("103").GetComponent<MissionItem>().NewIconObj.activeSelf);
	}

	[Fact]
	public void ChoosingAStoryOpensItsIntro()
	{
		ReturningPlayer();
		OpenArea1();
		Assert.Equal("第1話", GameObject.Find("101").GetComponent<StoryItem>().MissionNo.text);

		Press("TapStoryItem");
		// Reads the scene that directly followed AreaMap in the change list.
		Assert.Equal("StoryIntro", SceneChanges[SceneChanges.IndexOf("AreaMap") + 1]);
		Assert.Equal(101, SaveDataManager.SelectedMissionId);
	}

	[Fact]
	public void ShortOfEnTheMissionOffersTheItemThenRareMetalThenTheShop()
	{
		ReturningPlayer();
		SpendAllEn();
		OpenArea1();
		Press("TapMissionItem");
		Assert.Equal("AreaMap", ActiveScene);
		// Short of EN, the press stays on the map and offers one of the 2 EN items held.
		Assert.Equal("ENが不足しています。\n\n回復アイテムを使用して、回復しますか？\n\n(所持：2個)", Text("PopupText"));
		Press("TapYes");
		Assert.True(Shown("ENアイテムを使用して\n\nENが全回復しました。\n\n(所持：1個)"));
		Assert.Equal("50/50", Text("staminatext"));

		// No items left: rare metal (10 of the 100 held) refills EN.
		Send((json, done) => json.UseItem(3, done));
		SpendAllEn();
		Press("TapMissionItem");
		Press("OnClickCharge");
		Assert.True(Shown("戦艦ENが全回復しました。"));
		Assert.Equal(90, SaveDataManager.UserGame.GetTotalRareMetal());
		Assert.Equal("50/50", Text("staminatext"));

		// Too little rare metal: only the shop is offered.
		for (int i = 0; i < 9; i++) Send((json, done) => json.RecoverEnByRareMetal(done));
		SpendAllEn();
		Press("TapMissionItem");
		Press("OnClickShop");
		Assert.Equal("MetalShop", SceneChanges.Last());
	}

	[Fact]
	public void AFullHangarOrNoCompleteFormationStopsTheMission()
	{
		ReturningPlayer();
		OpenArea1();
		// A base limit equal to the current part count fills the hangar.
		SaveDataManager.UserGame.basePartsNum = SaveDataManager.UserPartsList.Count;
		Press("TapMissionItem");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(HangarOverPopup)));
		Press("TapHangar");
		Assert.Equal("Hangar", SceneChanges.Last());
		// backBtnScene keeps AreaMap for the hangar's back button.
		Assert.Equal("AreaMap", SaveDataManager.backBtnScene);

		SaveDataManager.UserGame.basePartsNum = 100;
		// The limit is raised out of the way and a part is taken from the first formation, leaving
		// it incomplete.
		SaveDataManager.USD.UserPartsSettingAll[0].partsList.RemoveAt(0);
		OpenArea1();
		Press("TapMissionItem");
		Assert.Equal("AreaMap", ActiveScene);
		Assert.NotNull(GameObject.Find("NotCompletionPopup(Clone)"));
	}

	/// <summary>The formation for mission 102, reached from the area map.</summary>
	void Formation()
	{
		ReturningPlayer();
		OpenArea1();
		Press("TapMissionItem");
	}

	[Fact]
	public void FormationTakesTheMainUnitAndAFriendThenSortiesIntoBattle()
	{
		ReturningPlayer();
		// Registers 900001 as a friend so the friend tab has a unit to offer.
		Send((json, done) => json.FriendResist(900001, done));
		OpenArea1();
		Press("TapMissionItem");
		Assert.Equal("メイン機体", Text("SelectPositionText"));
		Assert.Equal("116", Text("TotalStatusAll"));
		Assert.Equal("ノーマル / アイリ", Text("UnitNameText"));

		// The main unit comes off and goes back on.
		Press("TapBtnRemove");
		Assert.Equal("0", Text("TotalStatusAll"));
		// The core button on the main slot puts coreId 1 back.
		Press("TapBtnCore");
		Assert.Equal(1, OrganizationManager.OrganizationFormationID[OrganizationManager.ORGANIZATION_MAIN].coreId);

		// The second wing slot offers the friend list.
		Press("TapBtnRight");
		Assert.Equal("僚機２", Text("SelectPositionText"));
		Press("TapFriendTab");
		Press("TapBtnCore");
		Assert.Equal(900001, OrganizationManager.OrganizationFormationID[OrganizationManager.ORGANIZATION_SUB2].userId);
		// The friend's unit raises the total from 116 to 348.
		Assert.Equal("348", Text("TotalStatusAll"));

		Press("TapBtnSortie");
		// The sortie saves the friend into Sub2FormationId and goes through Sortie into Battle;
		// afterwards the main slot's coreId reads 0.
		Assert.Equal(900001, SaveDataManager.USD.Sub2FormationId.userId);
		Assert.Equal(new[] { "BattleFormation", "Sortie", "Battle" }, SceneChanges.Skip(SceneChanges.Count - 3));
		Assert.Equal(0, OrganizationManager.OrganizationFormationID[OrganizationManager.ORGANIZATION_MAIN].coreId);
	}

	[Fact]
	public void AWingSlotKeptForAFriendSinceRemovedShowsEmpty()
	{
		ReturningPlayer();
		Send((json, done) => json.FriendResist(900001, done));
		OpenArea1();
		Press("TapMissionItem");
		Press("TapBtnRight");
		Press("TapFriendTab");
		Press("TapBtnCore");
		// The friend is removed after being placed in the second wing slot.
		Send((json, done) => json.FriendRemove(900001, done));

		OpenArea1();
		Press("TapMissionItem");
		Press("TapBtnRight");
		Assert.Equal("僚機２", Text("SelectPositionText"));
		Assert.False(GameObject.Find("OrganizationManager").GetComponent<OrganizationManager>().SpecWindow.activeSelf);
	}

	[Fact]
	public void WithoutAMainUnitTheSortieIsRefusedAndTheHangarIsOffered()
	{
		Formation();
		Press("TapBtnRemove");
		Press("TapBtnSortie");
		Assert.Equal("BattleFormation", ActiveScene);

		Press("TapBtnMoveHangar");
		Assert.Equal("Hangar", SceneChanges.Last());
		Assert.Equal("BattleFormation", SaveDataManager.backBtnScene);
	}

	[Fact]
	public void SortChoiceIsSavedAndLabelsTheSortButton()
	{
		Formation();
		// High-and-low flips the order to low first and sort type 1 is total status; both survive
		// a reread of the save data.
		Press("BtnHighAndLow");
		Press("BtnSortType:1");
		Press("BtnSortOK:OrganizationSortPopup");

		Assert.Equal("総合力", Text("SortText"));
		Assert.Null(GameObject.Find("OrganizationSortPopup"));
		SaveDataManager.ReadUserSaveData();
		Assert.Equal(GeneralDefine.SORT_TYPE.TOTAL_STATUS, SaveDataManager.USD.FormationSortType);
		Assert.False(SaveDataManager.USD.FormationSortHighFlag);
	}

	[Fact]
	public void LongPressOnAUnitOpensItsDetail()
	{
		Formation();
		BtnCore button = (BtnCore)UnityEngine.Object.FindObjectOfType(typeof(BtnCore));
		button.OnPointerDown(new PointerEventData());
		// 20 frames of holding open no detail; another 20 before release do.
		Engine.RunFrames(20);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(AirFrameDetailPopup)));
		Engine.RunFrames(20);
		button.OnPointerUp(new PointerEventData());
		Engine.RunFrames(2);

		AirFrameDetailPopup popup = (AirFrameDetailPopup)UnityEngine.Object.FindObjectOfType(typeof(AirFrameDetailPopup));
		Assert.Equal("1", popup.name);
		Assert.Equal("テスト", popup.UserNameText.text);
		Assert.Equal("ノーマル / アイリ", popup.UnitNameText.text);
		Assert.Equal("7", popup.TotalLvText.text);
		// Only one detail popup exists among live objects, so the press opened it once.
		Assert.Single(Engine.LiveObjects().SelectMany(g => g.GetComponents<AirFrameDetailPopup>()));
	}

	[Fact]
	public void TheLaunchAnimationLoadsTheBattleOnce()
	{
		ReturningPlayer();
		// Cleared so the list holds only the changes from here on.
		SceneChanges.Clear();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Sortie");
		Engine.RunFrames(2);
		Assert.False(GameObject.Find("SortieManager").GetComponent<SortieManager>().Friend1.activeSelf);
		// The animation's end event can come twice.
		AnimEvent anim = GameObject.Find("LaunchAnimation").GetComponent<AnimEvent>();
		// Two end events still give one load of Battle.
		anim.OnFinishedAnim();
		anim.OnFinishedAnim();
		Engine.RunFrames(3);
		Assert.Equal(new[] { "Sortie", "Battle" }, SceneChanges);
	}
}
