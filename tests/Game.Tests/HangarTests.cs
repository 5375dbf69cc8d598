/*
 * Drives the hangar scenes through GameWorld as a returning player: each test logs in, opens a
 * hangar scene, presses named steps, and checks the saved player data and the texts shown. User
 * parts and their icons and popups are named by user part id, so steps such as "8.TapPartsIcon"
 * act on the object named after that part. Small helpers read state back or act as the player
 * would: finding a saved part, listing a list's icons in display order, holding an icon until its
 * detail popup opens, and sending a game request and waiting for its answer. Checks that follow a
 * request or a scene change rely on Engine.RunUntilIdle having let the server answer first.
 */
using Common;
using Hangar;
using UnityEngine;
using Xunit;

/// <summary>The hangar's jobs as a returning player runs them: the parts list, equipping, locking,
/// strengthening, evolving, selling and the warship level. A new player holds parts 1 to 7 (1001 to 7001)
/// in the main formation and spares 8 (2001) and 9 (3001).</summary>
public class HangarTests : GameWorld
{
	/// <summary>
	/// Returns null once a part is gone, which is how the tests detect parts consumed by
	/// strengthening, evolving or selling.
	/// </summary>
	static UserPartsHash Part(long id) { return SaveDataManager.UserPartsList.Find(p => p.id == id); }

	static string[] Icons(string manager)
	{
		// Child transforms come back in display order, so an array such as { "8", "2" } also
		// checks the sort.
		return GameObject.Find(manager).GetComponent<HangarManagerParent>().content.Cast<Transform>().Select(t => t.name).ToArray();
	}

	/// <summary>Holds a finger on a part's icon past the long-tap time: its detail popup opens, named after the part.</summary>
	static PartsDetailPopup LongPress(string manager, string id)
	{
		// The icon is the content child named after the user part id.
		Hangar.PartsIcon icon = GameObject.Find(manager).GetComponent<HangarManagerParent>().content.Find(id).GetComponent<Hangar.PartsIcon>();
		icon.OnPointerDown(null);
		// Runs frames for 0.6 s, for example 0.6 / (1/60) gives about 36 frames, before the finger
		// is lifted.
		Engine.RunFrames((int)(0.6f / Time.deltaTime));
		icon.OnPointerUp(null);
		Engine.RunUntilIdle();
		// Returns null when no popup named after the part is live.
		return Named<PartsDetailPopup>(id);
	}

	/// <summary>
	/// Returns null when no live object of that name has a T; it throws if more than one does.
	/// </summary>
	static T Named<T>(string name) { return Engine.LiveObjects().Where(g => g.name == name).SelectMany(g => g.GetComponents<T>()).SingleOrDefault(); }

	/// <summary>Sends a request of the game's own as a callback-taking call, and waits for its answer.</summary>
	static void Send(Action<JsonResponse.CallbackFunc> request)
	{
		// The callback is empty; the answer is waited for by running frames until idle.
		request(() => { });
		Engine.RunUntilIdle();
	}

	[Fact]
	public void HangarShowsATabsPartsEquipsATappedPartAndLocksIt()
	{
		ReturningPlayer("Hangar", "ハンガー");
		// Nine parts are held against a limit of 100.
		Assert.Equal("9 / 100", Text("PartsLimitText"));
		Assert.Equal(new[] { "1" }, Icons("HangarManager"));

		Press("TapChoiceMenu:2");
		Assert.Equal(new[] { "8", "2" }, Icons("HangarManager"));
		// Part 8 takes the place of part 2 in the main formation, so the formation keeps 7 parts.
		Press("8.TapPartsIcon");
		Assert.Contains(SaveDataManager.UserPartsSettingMain.partsList, p => p.id == 8);
		Assert.DoesNotContain(SaveDataManager.UserPartsSettingMain.partsList, p => p.id == 2);
		Assert.Equal(7, SaveDataManager.UserPartsSettingMain.partsList.Count);

		HangarManager hangar = GameObject.Find("HangarManager").GetComponent<HangarManager>();
		// The argument 1 locks the part just equipped; 0 unlocks it again.
		Press("TapBtnLockChange:1");
		Assert.Equal(1, Part(8).status);
		Assert.False(hangar.BtnLock.gameObject.activeSelf);
		Assert.True(hangar.BtnUnLock.interactable);
		Press("TapBtnLockChange:0");
		Assert.Equal(0, Part(8).status);
		Assert.True(hangar.BtnLock.gameObject.activeSelf);
	}

	[Fact]
	public void TheSerifCsvGivesTheIdleLinesAndAShortFormationTheLine27()
	{
		ReturningPlayer("Hangar", "ハンガー");
		HangarManager hangar = GameObject.Find("HangarManager").GetComponent<HangarManager>();
		// Left alone, she speaks within five seconds.
		for (float t = 0; t < 5.5f && !hangar.SerifWindow.activeSelf; t += Time.deltaTime)
			Engine.RunFrames(1);
		Assert.True(hangar.SerifWindow.activeSelf);
		Assert.Contains(Text("SerifText"), new[] { "ひまだなあ……", "パーツを見てみようよ。", "整備は大事だよ。" });

		// Tapping the equipped arm takes it off: the formation is saved short of a part.
		Press("TapChoiceMenu:2");
		// Tapping a part that is already equipped removes it, leaving 6 parts.
		Press("2.TapPartsIcon");
		Assert.Equal(6, SaveDataManager.UserPartsSettingMain.partsList.Count);
		Assert.Equal("パーツが足りないと出撃できないよ。", Text("SerifText"));
		Assert.True(hangar.SerifWindow.activeSelf);
	}

	[Fact]
	public void SortAndFilterAreSavedAndRebuildTheList()
	{
		ReturningPlayer("HangarSellParts", "ハンガー");
		Assert.Equal("全パーツ / Rank", Text("SortText"));
		// Equal ranks keep the newest part first.
		Assert.Equal(new[] { "1", "8", "2", "9", "3", "4", "5", "6", "7" }, Icons("HangarSellPartsManager"));

		Press("BtnFilterType:2");
		Press("BtnSortType:2");
		Press("BtnHighAndLow");
		// The argument names the popup that OK closes, which is checked at the end.
		Press("BtnSortOK:HangarSortPopup");
		Assert.Equal("右腕 / Lv", Text("SortText"));
		// The right-arm filter leaves only parts 8 and 2, now sorted by level in the order set.
		Assert.Equal(new[] { "8", "2" }, Icons("HangarSellPartsManager"));
		Assert.Equal(GeneralDefine.FILTER_TYPE.RIGHT_ARM, SaveDataManager.USD.HangarFilterType);
		Assert.Equal(GeneralDefine.SORT_TYPE.LV, SaveDataManager.USD.HangarSortType);
		Assert.False(SaveDataManager.USD.HangarSortHighFlag);
		Assert.Null(GameObject.Find("HangarSortPopup"));
	}

	[Fact]
	public void StrengthenCombinesTheMaterialAndTheBuildupShowsTheLevelUp()
	{
		ReturningPlayer("Hangar", "ハンガー");
		Press("TapChoiceMenu:2");
		Press("TapBtnStrengthen");
		Assert.Equal("HangarStrengthen", ActiveScene);
		Assert.Equal("ノーマルライトアームD", Text("PartsNameText"));
		// The base part is no material of its own.
		Assert.DoesNotContain("2", Icons("HangarStrengthenManager"));

		Press("8.TapPartsIcon");
		// One Lv.1 material raises the part by one level for 100 metal: 3000 minus 100 leaves
		// 2900.
		Assert.Equal("Lv.2/5", Text("AfterPartsLvText"));
		Assert.Equal("100", Text("RequiredMetalText"));
		Assert.Equal("2900", Text("AfterMetalText"));

		Press("TapBtnStrengthen");
		Assert.Equal("Buildup_mv", ActiveScene);
		Assert.Equal(2, Part(2).lv);
		// The material part is used up.
		Assert.Null(Part(8));
		Assert.Equal(2900, SaveDataManager.UserGame.normalMetal);

		Press("AnimeEnd");
		// LvText0 shows the level before and LvText1 the level after.
		Assert.Equal("1", Text("LvText0"));
		Assert.Equal("2", Text("LvText1"));
		Press("TapPanel");
		Assert.Equal("HangarStrengthen", ActiveScene);
		Assert.Equal("Lv.2/5", Text("BeforPartsLvText"));
	}

	[Fact]
	public void TheDetailPopupShowsAPartAndLocksIt_ALockedOrEquippedPartIsNoMaterial()
	{
		ReturningPlayer("Hangar", "ハンガー");
		Press("TapChoiceMenu:3");
		PartsDetailPopup detail = LongPress("HangarManager", "9");
		Assert.Equal("ノーマルレフトアーム", Text("NameText"));
		Assert.Equal("100", Text("NextLvText"));
		Press("9.TapBtnLockChange:1");
		Assert.Equal(1, Part(9).status);
		Assert.False(detail.BtnLock.gameObject.activeSelf);
		detail.TapBtnSell(detail.gameObject);
		Engine.RunUntilIdle();
		Assert.NotNull(GameObject.Find("NotForSalePopup(Clone)"));

		Press("TapBtnStrengthen");
		Assert.Equal("HangarStrengthen", ActiveScene);
		Press("9.TapPartsIcon");   // locked
		Press("2.TapPartsIcon");   // equipped
		Assert.Empty(HangarStrengthenManager.SelectMaterialPartsList);
		Assert.Equal("0", Text("RequiredMetalText"));
		Press("TapBtnStrengthen");
		Assert.Equal("HangarStrengthen", ActiveScene);
		Assert.Equal(9, SaveDataManager.UserPartsList.Count);
	}

	[Fact]
	public void EvolveTurnsAMaxLevelPartIntoTheNextRankAndShowsTheEvolution()
	{
		ReturningPlayer("Hangar", "ハンガー");
		// Three clears of mission 201 by both right arms bring them to Lv.5, the rank's maximum.
		JsonResponse json = GameObject.Find("HangarManager").GetComponent<JsonResponse>();
		for (int i = 0; i < 3; i++)
			Send(cb => json.EndMission(201, 0, 1, new long[] { 2, 8 }, 60, 100, new int[0], cb));
		Assert.Equal(5, Part(8).lv);
		// Loaded again after the requests, so the hangar is built with the levelled parts.
		Load("Hangar");

		// At the rank's maximum level no material is taken.
		Press("TapChoiceMenu:2");
		Press("TapBtnStrengthen");
		Press("8.TapPartsIcon");
		// At Lv.5 a tap selects no material.
		Assert.Empty(HangarStrengthenManager.SelectMaterialPartsList);
		Load("Hangar");

		Press("TapChoiceMenu:2");
		Press("TapBtnEvo");
		Assert.Equal("HangarEvo", ActiveScene);
		// The other Lv.5 right arm is chosen as material without being tapped.
		Assert.Equal(8, HangarEvoManager.SelectMaterialId);
		Assert.Equal("C", Text("AfterPartsRankText"));

		Press("TapBtnEvo");
		Assert.Equal("evolution_mv", ActiveScene);
		// The base part turns into partsId 2005 at Lv.1, and the material disappears.
		Assert.Equal(2005, Part(2).partsId);
		Assert.Equal(1, Part(2).lv);
		Assert.Null(Part(8));

		Press("AnimeEnd");
		Assert.Equal("ストライクライトアーム", Text("NameText"));
		Press("TapPanel");
		Assert.Equal("Hangar", ActiveScene);
		// Only the evolved part is left in the right-arm tab.
		Assert.Equal(new[] { "2" }, Icons("HangarManager"));
	}

	[Fact]
	public void EvolveWithoutAMaterialIsRefused()
	{
		ReturningPlayer("Hangar", "ハンガー");
		// Tab 4 holds only part 4, so no material can be found for it.
		Press("TapChoiceMenu:4");
		Press("TapBtnEvo");
		HangarEvoManager evo = GameObject.Find("HangarEvoManager").GetComponent<HangarEvoManager>();
		Assert.True(evo.NotMaterialText.activeSelf);
		Assert.Equal(0, HangarEvoManager.SelectMaterialId);

		Press("TapBtnEvo");
		Assert.Equal("HangarEvo", ActiveScene);
		// The press leaves the scene and the part as they were.
		Assert.Equal(4001, Part(4).partsId);
	}

	[Fact]
	public void SellChoosesPartsShowsTheMetalAndSellsThem()
	{
		ReturningPlayer("HangarSellParts", "ハンガー");
		Press("8.TapPartsIcon");
		Press("9.TapPartsIcon");
		Press("TapBtnSell:SellPartsListPopup");
		// Two of the nine parts are chosen.
		Assert.Equal("2 / 9", Text("SellNumText"));
		// 3000 metal plus 200 for the two parts gives 3200.
		Assert.Equal("3200( <color=#59ffb3>+200</color> )", Text("SellMetalText"));

		Press("TapBtnSellYes");
		Assert.Equal(3200, SaveDataManager.UserGame.normalMetal);
		Assert.Equal(7, SaveDataManager.UserPartsList.Count);
		Assert.Equal("3200", Text("MetalNum"));
		Assert.Equal("7 / 100", Text("PartsLimitText"));
		Assert.Empty(HangarSellPartsManager.SelectSellPartsList);
	}

	[Fact]
	public void SellRefusesLockedAndEquippedPartsAndTheHangarShowsWhy()
	{
		ReturningPlayer("Hangar", "ハンガー");
		Press("TapChoiceMenu:2");
		Press("TapBtnSell");
		// The part selected on this tab is equipped, so a popup explains why it cannot be sold and
		// nothing is sold.
		Assert.NotNull(GameObject.Find("NotforSellEquipmentPopup(Clone)"));
		Press("TapChoiceMenu:3");
		LongPress("HangarManager", "9");
		Press("9.TapBtnLockChange:1");

		Load("HangarSellParts");
		Press("9.TapPartsIcon");   // locked
		Press("2.TapPartsIcon");   // equipped
		// Both taps were refused, so the list is empty and the sell popup does not open.
		Press("TapBtnSell:SellPartsListPopup");
		Assert.Empty(HangarSellPartsManager.SelectSellPartsList);
		Assert.Null(GameObject.Find("SellPartsListPopup(Clone)"));
		Assert.Equal(9, SaveDataManager.UserPartsList.Count);
	}

	[Fact]
	public void ASecondCoreTakesAPartOfTheMainFormationThroughTheEquipmentPopupAndBecomesMain()
	{
		ReturningPlayer("Hangar", "ハンガー");
		JsonResponse json = GameObject.Find("HangarManager").GetComponent<JsonResponse>();
		// Claims the type-3 present whose objectId is 1005, which adds a part with partsId 1005 to
		// the player's parts.
		Send(cb => json.PresentGet(new[] { SaveDataManager.UserPresentList.Find(p => p.type == 3 && p.objectId == 1005).id }, cb));
		long core = SaveDataManager.UserPartsList.Find(p => p.partsId == 1005).id;
		Load("Hangar");

		Press("TapChoiceMenu:1");
		Press(core + ".TapPartsIcon");
		Assert.Equal("この編成でいくね。", Text("SerifText"));
		Press("TapChoiceMenu:2");
		Press("2.TapPartsIcon");
		Assert.NotNull(Named<EquipmentPopup>("2"));
		// Confirming moves part 2 from core 1's formation into the new core's formation.
		Press("2.TapYes");
		Assert.Equal(new long[] { core, 2 }, SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == core).partsList.Select(p => p.id));
		Assert.DoesNotContain(SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == 1).partsList, p => p.id == 2);

		// The new core becomes main with only itself and one arm, so the short-formation line is
		// shown.
		Press("TapBtnMain");
		Assert.Equal(core, SaveDataManager.UserPartsSettingMain.GetCoreParts().id);
		Assert.Equal("パーツが足りないと出撃できないよ。", Text("SerifText"));
	}

	[Fact]
	public void TheMoveAlertSavesWhereItLeftAndLoadsItsScene()
	{
		ReturningPlayer("Hangar", "ハンガー");
		GameObject alert = new GameObject("Organization");
		GameObject window = new GameObject("PopupWindow");
		window.transform.SetParent(alert.transform, false);
		// The popup is built by hand: its window child is passed as MyPrefab, and the object is
		// named Organization, the same as the scene Yes loads.
		alert.AddComponent<MoveAlertPopup>().MyPrefab = window;

		// No stays in the hangar.
		alert.GetComponent<MoveAlertPopup>().TapBtnNo();
		Engine.RunUntilIdle();
		Assert.Equal("Hangar", ActiveScene);

		alert.GetComponent<MoveAlertPopup>().TapBtnYes();
		Engine.RunUntilIdle();
		Assert.Equal("Organization", SceneChanges.Last());
		// The scene that was left is saved as PrevScene.
		Assert.Equal("Hangar", SaveDataManager.USD.PrevScene);
	}

	[Fact]
	public void WarshipLevelUpBuysTenSlotsWhileRareMetalLasts()
	{
		ReturningPlayer("Hangar", "ハンガー");
		Assert.Equal("100", Text("LimitText"));
		// Each level-up costs 50 rare metal and adds 10 slots: 100 becomes 50 and the limit
		// becomes 110.
		Press("TapWarShipLvUp");
		Assert.Equal(10, SaveDataManager.UserGame.adjustPartsNum);
		Assert.Equal(50, SaveDataManager.UserGame.freeRareMetal);
		// 9 parts held against 100 + 10 slots.
		Assert.Equal("9/110", Text("CapacityText"));
		Assert.Equal("2", Text("WarshipLvText"));
		Assert.Null(GameObject.Find("WarShipLvUpPopup"));

		Load("Hangar");
		Assert.Equal("110", Text("LimitText"));
		Assert.Equal("3", Text("WarShipLvUpText"));
		Press("TapWarShipLvUp");
		Load("Hangar");
		// The second level-up spends the last 50 and adds 10 more slots, making 20; this third
		// press, with 0 rare metal, buys nothing and leaves the popup open.
		Press("TapWarShipLvUp");
		Assert.Equal(20, SaveDataManager.UserGame.adjustPartsNum);
		Assert.Equal(0, SaveDataManager.UserGame.freeRareMetal);
		Assert.NotNull(GameObject.Find("WarShipLvUpPopup"));
	}
}
