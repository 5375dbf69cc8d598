/*
 * Plays the present box, friend search and follow, and daily mission screens as a returning
 * player, pressing named handlers and reading back both the UI rows and SaveDataManager's lists.
 * The helpers find popups by child name directly under the Canvas and collect texts by field name
 * across the scene, so the assertions rely on those object names. Each test begins with
 * ReturningPlayer and a scene, and the counts asserted below, such as six gifts in the box, are
 * what that start provides.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Present box, friends and record, daily missions: each from its scene, as a returning player.</summary>
public class PresentFriendMissionTests : GameWorld
{
	/// <summary>The popups of that name open on the Canvas.</summary>
	static GameObject[] Popups(string name) { return GameObject.Find("Canvas").transform.Cast<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray(); }

	/// <summary>
	/// Popup clones carry the "(Clone)" suffix, so it is appended here; SingleOrDefault gives null
	/// when none is open and throws when two are, which is why repeated popups are counted with
	/// Popups instead.
	/// </summary>
	static GameObject Popup(string name) { return Popups(name + "(Clone)").SingleOrDefault(); }

	/// <summary>
	/// Unlike Popup, the name is used as given because some popups are renamed after a row id or a
	/// typed code; Single throws unless exactly one such popup is open.
	/// </summary>
	static string PopupText(string name, string path) { return Popups(name).Single().transform.Find(path).GetComponent<Text>().text; }

	/// <summary>
	/// Keeps the text of each element whose name matches the field, so with one such field per list
	/// row the array length is the row count.
	/// </summary>
	static string[] Rows(string field) { return Player.Texts().Where(t => t.name == field).Select(t => t.text).ToArray(); }

	[Fact]
	public void PresentBoxListsTheGiftsAndReceivingAllCreditsEachTypeThenLogsThem()
	{
		ReturningPlayer("PresentBox");
		UserGameHash before = SaveDataManager.UserGame;
		// Parts are counted up front because the single parts gift must raise this count by
		// exactly one.
		int parts = SaveDataManager.UserPartsList.Count;
		// Both sides are sorted before comparing, so the test fixes what the box holds but not the
		// order the list lays it out in.
		Assert.Equal(new[] { "レアメタル　50個", "メタル　1000個", "レアメタル　10個", "ストライクコア　1個", "ENドリンク　1個", "メタル　100個" }.OrderBy(s => s), Rows("PresentItemName").OrderBy(s => s));
		Assert.Contains("出勤1日目", Rows("PresentTitle"));

		Press("TapBtnPresentAllGet");

		Assert.Equal("6個のアイテム", PopupText("PresentAllGetPrefab(Clone)", "NewsWindow/Contents/ItemNameText"));
		Assert.Empty(SaveDataManager.UserPresentList);
		// The metal rows of 1000 and 100 sum to the 1100 expected; the rare metal rows of 50 and
		// 10 are expected in the free and the charged balance respectively.
		Assert.Equal(before.normalMetal + 1100, SaveDataManager.UserGame.normalMetal);
		Assert.Equal(before.freeRareMetal + 50, SaveDataManager.UserGame.freeRareMetal);
		Assert.Equal(before.chargeRareMetal + 10, SaveDataManager.UserGame.chargeRareMetal);
		Assert.Equal(parts + 1, SaveDataManager.UserPartsList.Count);
		Assert.Equal(3, SaveDataManager.UserItemList.Single(i => i.itemId == 3).num);
		// Rereading the save from disk shows the six received gifts were written out, not only
		// held in memory.
		SaveDataManager.ReadUserSaveData();
		Assert.Equal(6, SaveDataManager.USD.ReceivedPresentList.Count);

		// The log tab lists them without a claim button; the empty box claims nothing more.
		Press("TapBtnLog");
		// One frame lets the tab rebuild its rows before they are read.
		Engine.RunFrames(1);
		Assert.Equal(6, Rows("PresentItemName").Length);
		Press("TapBtnPresent");
		Engine.RunFrames(1);
		Assert.Empty(Rows("PresentItemName"));
		// Claiming on the now empty box must open no second summary popup, so exactly one remains
		// from the first claim.
		Press("TapBtnPresentAllGet");
		Assert.Single(Popups("PresentAllGetPrefab(Clone)"));
	}

	[Fact]
	public void ReceivingOnePresentCreditsItRemovesItsRowAndKeepsTheRest()
	{
		ReturningPlayer("PresentBox");
		// Type 5 picks the one gift whose popup later reads ENドリンク; Single fails the test if the
		// box ever holds two of that type.
		UserPresentHash item = SaveDataManager.UserPresentList.Single(p => p.type == 5);
		// Present rows are named by the present id, so Find locates this gift's row.
		GameObject row = GameObject.Find(item.id.ToString());

		row.GetComponent<PresentBox.PresentItem>().TapGetPresent();
		// RunUntilIdle lets the claim finish; the row is then destroyed, which Unity's
		// object-to-bool conversion reports as false.
		Engine.RunUntilIdle();

		// The popup takes the row's name.
		Assert.Equal("ENドリンク", PopupText(item.id.ToString(), "NewsWindow/Contents/ItemNameText"));
		Assert.False(row);
		Assert.Equal(3, SaveDataManager.UserItemList.Single(i => i.itemId == 3).num);
		Assert.Equal(5, SaveDataManager.UserPresentList.Count);
		// Only the claimed id is logged as received, while the other five stay in the present
		// list.
		Assert.Equal(new[] { item.id }, SaveDataManager.USD.ReceivedPresentList.Select(p => p.id));
	}

	[Fact]
	public void PartsGiftsNeedFreeSlotsOtherwiseTheLimitPopupOpensAndNothingIsSent()
	{
		ReturningPlayer("PresentBox");
		// One free slot is too few for a gift of two parts.
		SaveDataManager.UserGame.basePartsNum = SaveDataManager.UserPartsList.Count + 1;
		UserPresentHash part = SaveDataManager.UserPresentList.Single(p => p.type == 3);
		// Raising the parts gift to 2 makes it need two slots, one more than is free.
		part.num = 2;

		// Claim-all is refused as a whole: the limit popup opens and all six gifts stay in the
		// box.
		Press("TapBtnPresentAllGet");
		Assert.NotNull(Popup("PartsOverPopup"));
		Assert.Equal(6, SaveDataManager.UserPresentList.Count);

		GameObject.Find(part.id.ToString()).GetComponent<PresentBox.PresentItem>().TapGetPresent();
		Engine.RunUntilIdle();
		// The single claim opens a second limit popup, bringing the clone count to two, and still
		// sends nothing.
		Assert.Equal(2, Popups("PartsOverPopup(Clone)").Length);
		Assert.Equal(6, SaveDataManager.UserPresentList.Count);

		// A gift other than parts still comes without a free slot.
		UserPresentHash metal = SaveDataManager.UserPresentList.First(p => p.type == 1);
		GameObject.Find(metal.id.ToString()).GetComponent<PresentBox.PresentItem>().TapGetPresent();
		Engine.RunUntilIdle();
		// The metal gift is credited with no free slot, leaving five, so the slot check applies
		// only to parts gifts.
		Assert.Equal(5, SaveDataManager.UserPresentList.Count);
	}

	[Fact]
	public void FriendListSearchFollowDetailAndRemove()
	{
		ReturningPlayer("FriendAndRecord");
		Assert.Equal(SaveDataManager.UserGame.friendCode, Text("UserIdText"));
		// The follow count starts at zero while the list already shows one row, the player's own.
		Assert.Equal("0", Text("FollowNumText"));
		Assert.Equal(new[] { "テスト" }, Rows("UserName"));

		Press("TapBtnSearch");
		Press("FriendCode=900001");
		Press("TapBtnFriendSearch");
		// The popup takes the code typed as its name.
		Assert.Equal("900001", PopupText("900001", "PopupWindow/Contents/UserIdText"));
		Assert.Equal("ユーザ名：ベテラン", PopupText("900001", "PopupWindow/Contents/UserNameText"));

		// Following closes the detail popup named after the code, opens the confirmation and
		// records the user in FriendFormation.
		Press("TapBtnFollow");
		Assert.Empty(Popups("900001"));
		Assert.NotNull(Popup("FollowOKPopup"));
		Assert.Equal(new long[] { 900001 }, SaveDataManager.FriendFormation.Select(f => f.userId));

		// The class prefix selects FriendAndRecordManager's TapBtnFriend handler by name.
		Press("FriendAndRecordManager.TapBtnFriend");
		Engine.RunFrames(1);
		Assert.Equal(new[] { "テスト", "ベテラン" }, Rows("UserName"));

		GameObject.Find("900001").GetComponent<FriendAndRecord.FriendItem>().TapFriendItem();
		Engine.RunUntilIdle();
		Assert.Equal("ベテラン", Text("UserNameText"));
		Assert.True(Popups("900001").Single().GetComponent<FriendAndRecord.FriendDetailPopup>().BtnFollowRemove.gameObject.activeSelf);

		// Removing the follow reloads the scene, which is why FriendAndRecord appears twice in
		// SceneChanges; the friend record stays with status 0 instead of being deleted.
		Press("TapBtnFollowRemove");
		Assert.Equal("FriendAndRecord", SceneChanges.Last());
		Assert.Equal(2, SceneChanges.Count(s => s == "FriendAndRecord"));
		Assert.Equal("0", Text("FollowNumText"));
		Assert.Equal(new[] { "テスト" }, Rows("UserName"));
		Assert.Equal(0, SaveDataManager.UserFriendList.Single(f => f.targetUserId == 900001).status);
	}

	[Fact]
	public void SearchingOwnCodeNobodyOrAFollowedFriendShowsItsPopup()
	{
		ReturningPlayer("FriendAndRecord");
		Press("TapBtnSearch");
		// The player's own code is answered like an unknown one, with the not-found popup.
		Press("FriendCode=" + SaveDataManager.UserGame.friendCode);
		Press("TapBtnFriendSearch");
		Assert.NotNull(Popup("NotFoundPopup"));

		Press("FriendCode=999999");
		Press("TapBtnFriendSearch");
		Assert.Equal(2, Popups("NotFoundPopup(Clone)").Length);

		// An empty code is an unknown one, and the button answers again after it.
		Press("FriendCode=");
		Press("TapBtnFriendSearch");
		Press("TapBtnFriendSearch");
		// The two empty searches add two popups to the two already open, giving four.
		Assert.Equal(4, Popups("NotFoundPopup(Clone)").Length);

		Press("FriendCode=900002");
		Press("TapBtnFriendSearch");
		Press("TapBtnFollow");
		// Searching an already followed user opens the registered popup, resets the searched user
		// to id 0 and adds no second entry to FriendFormation.
		Press("TapBtnFriendSearch");
		Assert.NotNull(Popup("RegisteredPopup"));
		Assert.Equal(0, SaveDataManager.SearchFriend.userId);
		Assert.Single(SaveDataManager.FriendFormation);

		// The player's own row opens its detail without the fight and unfollow buttons.
		Press("FriendAndRecordManager.TapBtnFriend");
		Engine.RunFrames(1);
		// The player's own row is named after their userId.
		GameObject.Find(SaveDataManager.UserGame.userId.ToString()).GetComponent<FriendAndRecord.FriendItem>().TapFriendItem();
		Engine.RunUntilIdle();
		FriendAndRecord.FriendDetailPopup own = Popups(SaveDataManager.UserGame.userId.ToString()).Single().GetComponent<FriendAndRecord.FriendDetailPopup>();
		Assert.Equal("テスト", own.UserNameText.text);
		Assert.False(own.BtnFollowRemove.gameObject.activeSelf);
	}

	/// <summary>
	/// Each listed mission shows its title in a TitleText field; received missions are no longer
	/// listed.
	/// </summary>
	static string[] Missions() { return Rows("TitleText"); }

	[Fact]
	public void DailyMissionsReceiveTheClearedOnesAndBattleWinsClearTheirs()
	{
		ReturningPlayer("DailyMission");
		Assert.Equal(new[] { "ログインする", "バトルに1回勝利する" }, Missions());
		int metal = SaveDataManager.UserGame.normalMetal;

		// Only the login mission is cleared here, so claim-all reports one item and credits its
		// 100 metal.
		Press("TapBtnAll");
		Assert.Equal("1個のアイテム", PopupText("PresentAllGetPrefab(Clone)", "NewsWindow/Contents/ItemNameText"));
		Assert.Equal(metal + 100, SaveDataManager.UserGame.normalMetal);
		// The list is built again without the received one, so a second tap asks for nothing.
		Assert.Equal(new[] { "バトルに1回勝利する" }, Missions());
		Press("TapBtnAll");
		// The second tap credits no metal and opens no message dialog.
		Assert.Equal(metal + 100, SaveDataManager.UserGame.normalMetal);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MessageDialog)));

		// Counting a battle win and reloading the scene makes the win mission claimable.
		DailyMission.DailyMissionManager.Instance.AddBattleClearCount();
		Load("DailyMission");
		Assert.Equal(new[] { "バトルに1回勝利する" }, Missions());
		int drinks = SaveDataManager.UserItemList.Single(i => i.itemId == 3).num;
		Press("TapGetPresent");
		Assert.Equal("ENドリンク", PopupText("DailyMissionItemObj(Clone)", "NewsWindow/Contents/ItemNameText"));
		Assert.Equal(drinks + 1, SaveDataManager.UserItemList.Single(i => i.itemId == 3).num);
		// With both missions received the list is empty and the cleared text is shown.
		Assert.Empty(Missions());
		Assert.True(GameObject.Find("DailyMissionSceneManager").GetComponent<DailyMission.DailyMissionSceneManager>().ClearedText.activeSelf);
	}

	[Fact]
	public void ANewDayResetsTheReceivedMissionsAndWinsAndTheDaysClaimsThenStay()
	{
		ReturningPlayer("Title");
		// A last-modified time 86400 seconds back, one counted win and ids 1 to 14 marked cleared
		// make the next load see a new day.
		SaveDataManager.USD.DailyMissionLastModifiedTime = SaveDataManager.GetNowTime() - 86400;
		SaveDataManager.USD.DailyMissionBattleClearCount = 1;
		SaveDataManager.USD.ClearedDailyMissionIds.AddRange(Enumerable.Range(1, 14).Select(i => (long)i));

		Load("DailyMission");
		Assert.Equal(new[] { "ログインする", "バトルに1回勝利する" }, Missions());
		// The load resets the win count to zero and the received ids, so both missions are listed
		// again.
		Assert.Equal(0, SaveDataManager.USD.DailyMissionBattleClearCount);

		Press("TapBtnAll");
		Load("DailyMission");
		// After claim-all and a reload on the same day the login mission stays received.
		Assert.Equal(new[] { "バトルに1回勝利する" }, Missions());
		// Nothing cleared: the button only buzzes.
		Press("TapBtnAll");
		// Popup appends "(Clone)", so this checks that no summary popup opened.
		Assert.Null(Popup("PresentAllGetPrefab"));
	}
}
