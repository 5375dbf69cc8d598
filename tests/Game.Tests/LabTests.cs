/*
 * Drives the lab, the tutorial gacha and the metal shop through named player presses, then checks
 * the texts, scenes, counts and saved data each step leaves. Each test starts either from a
 * returning player or from a tutorial progress stored in PlayerPrefs, then presses through a draw
 * or a purchase. It compares metal totals, part counts and the ordered scene changes against the
 * prices the master gives. StandardPurchasingModule.TestPaid is a static flag seen by every test,
 * so Dispose puts it back to false after each one.
 */
using Common;
using Lab;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The lab (gacha), the tutorial gacha and the metal shop, as the player runs them against the server stand-in.</summary>
public class LabTests : GameWorld
{
	public override void Dispose()
	{
		// TestPaid is static, so it is cleared before the base teardown; a test that set it to
		// true would otherwise make later purchases in other tests count as paid.
		StandardPurchasingModule.TestPaid = false;
		base.Dispose();
	}

	[Fact]
	public void LabShowsTheMastersGachaItsRatesAndDrawsToTheResult()
	{
		ReturningPlayer("Lab", "ラボ");
		// Select(Text) reads the named labels in order, so the two arrays pair by position: once
		// price, many price, the many button label, metal and rare metal.
		Assert.Equal(new[] { "5", "50", "11回開発", "3,000", "100" }, new[] { "OncepriceText", "ManypriceText", "ManyBtnNumText", "MetalText", "RareMetalText" }.Select(Text));

		Press("TapOpenWindow:GachaRatePopup");
		Assert.Equal("レアメタル開発", Text("GachaTitleText"));
		// The rate text ends in a newline; trimming it first keeps Split from adding an empty
		// seventh entry to the six rate lines.
		string[] rates = Text("RateDetaileText").TrimEnd('\n').Split('\n');
		Assert.Equal(6, rates.Length);
		Assert.StartsWith("4   コア", rates[0]);
		Assert.EndsWith("22.222%", rates[5]);

		Press("TapBtnGachaBanner:2");
		// Banner 2 picks a lottery paid in metal, so the 11-draw asks for 1000 metal, and the
		// header later drops from 3,000 to 2,000.
		Press("TapBtnGachaConfirmation:11");
		Assert.Equal("メタルを1000個消費して\nパーツを11回開発しますか？", Text("Text"));
		// Taken before the draw so the 11 new parts are checked as an increase, whatever the
		// player already owned.
		int parts = SaveDataManager.UserPartsList.Count;
		Press("TapGachaStart:11");
		Assert.Equal("gacha_parts_mv", ActiveScene);
		// The draw passes through gacha_mv before it settles on gacha_parts_mv, so only the change
		// list shows that step.
		Assert.Contains("gacha_mv", SceneChanges);
		Assert.Equal(11, LabManager.GetGachaPartsList.Count);
		Assert.Equal(parts + 11, SaveDataManager.UserPartsList.Count);

		// Two panel taps move the shown part index from 0 to 1. Skip then returns to Lab and
		// clears both the static drawn list and the index.
		Press("TapPanel");
		Press("TapPanel");
		Assert.Equal(1, mv.GachaPartsManager.NowPartsNo);
		Press("TapBtnSkip");
		Assert.Equal("Lab", ActiveScene);
		Assert.NotNull(GameObject.Find("GachaResultPopup(Clone)"));
		Assert.Equal("2,000", Text("MetalText"));
		Assert.Empty(LabManager.GetGachaPartsList);
		Assert.Equal(0, mv.GachaPartsManager.NowPartsNo);

		// A long press on a drawn part opens its detail, named after the user part; a short tap does not.
		Transform canvas = GameObject.FindGameObjectsWithTag("Canvas")[0].transform;
		GachaPartsIcon icon = GameObject.Find("GachaResultPopup(Clone)").GetComponentsInChildren<GachaPartsIcon>().First(i => i.gameObject.activeInHierarchy);
		// Counted before the presses: 10 frames of holding adds nothing to the canvas, while a
		// press held until idle adds the detail as the next child, at index shown.
		int shown = canvas.childCount;
		icon.OnPointerDown(null);
		Engine.RunFrames(10);
		icon.OnPointerUp(null);
		Engine.RunUntilIdle();
		Assert.Equal(shown, canvas.childCount);
		icon.OnPointerDown(null);
		Engine.RunUntilIdle();
		Assert.Equal(icon.name, canvas.GetChild(shown).name);

		// Again replaces the result popup with the single-draw confirmation, which costs 100 metal
		// on this lottery.
		Press("TapBtnAgain:1");
		Assert.Equal("メタルを100個消費して\nパーツを1回開発しますか？", Text("Text"));
		Assert.Null(GameObject.Find("GachaResultPopup(Clone)"));
	}

	[Fact]
	public void SwipingLeftGoesOnToTheNextLotteryAndStopsAtTheLastTheMasterDefines()
	{
		ReturningPlayer("Lab", "ラボ");
		LabManager lab = GameObject.Find("LabManager").GetComponent<LabManager>();
		for (int i = 0; i < 2; i++)
		{
			// Each pass presses at x 300 and lets go at x 200, a 100-pixel swipe to the left. Two
			// passes leave NowGachaNo at 2, whose single draw shows the price 100.
			Input.mousePosition = new Vector3(300f, 400f, 0f);
			lab.BtnDown();
			Input.mousePosition = new Vector3(200f, 400f, 0f);
			lab.BtnUp();
		}
		Assert.Equal(2, LabManager.NowGachaNo);
		Assert.Equal("100", Text("OncepriceText"));
	}

	[Fact]
	public void LabRefusesADrawItCannotPayOrStore()
	{
		ReturningPlayer("Lab", "ラボ");

		// Short of the price: its popup, no request, the confirmation closed.
		SaveDataManager.UserGame.freeRareMetal = 40;
		Press("TapBtnGachaConfirmation:11");
		Press("TapGachaStart:11");
		Assert.Equal("Lab", ActiveScene);
		Assert.NotNull(GameObject.Find("RareMetalMissingPrefab(Clone)"));
		Assert.Null(GameObject.Find("GachaManyPopup(Clone)"));

		Press("TapBtnGachaBanner:2");
		// 99 metal is one short of the 100 a single draw costs on lottery 2.
		SaveDataManager.UserGame.normalMetal = 99;
		Press("TapBtnGachaConfirmation:1");
		Press("TapGachaStart:1");
		Assert.Equal("Lab", ActiveScene);
		Assert.NotNull(GameObject.Find("MetalMissingPrefab(Clone)"));

		// A base limit equal to the current part count leaves no room, so the confirmation press
		// itself opens the hangar popup instead of the draw popup.
		SaveDataManager.UserGame.basePartsNum = SaveDataManager.UserPartsList.Count;
		Press("TapBtnGachaConfirmation:1");
		Assert.NotNull(GameObject.Find("HangarOverPopup(Clone)"));
		Assert.Null(GameObject.Find("GachaOncePopup(Clone)"));
		// The warship's slots raise the limit.
		SaveDataManager.UserGame.adjustPartsNum = 10;
		// With 10 more slots, the same press reaches the single-draw confirmation.
		Press("TapBtnGachaConfirmation:1");
		Assert.NotNull(GameObject.Find("GachaOncePopup(Clone)"));
	}

	[Fact]
	public void TutorialGachaDrawsTheFixedDrawThenTheTutorialGoesOn()
	{
		// Progress 8 sends the title tap to the tutorial gacha; finishing the draw moves it to 9.
		PlayerPrefs.SetInt("TutorialProgress", 8);
		Load("Title");
		Press("TapTitle");
		Assert.Equal("TutorialGacha", ActiveScene);
		Assert.Equal("100", Text("RareMetalText"));

		Press("TapOpenWindow:FixGachaRatePopup");
		Assert.Equal(6, Text("RateDetaileText").TrimEnd('\n').Split('\n').Length);
		Press("TapBtnFixGachaConfirmation");
		Assert.Equal("レアメタルを50個消費して\nパーツを11回開発しますか？", Text("Text"));
		Press("TapGachaStart:true");
		Assert.Equal("gacha_parts_mv", ActiveScene);
		Assert.Equal(11, LabManager.GetGachaPartsList.Count);
		// 100 rare metal less the 50 of the fixed draw.
		Assert.Equal(50, SaveDataManager.UserGame.GetTotalRareMetal());
		// Both tutorial lotteries appear in the user's gacha list; the sort makes the check
		// independent of the order the list holds them in.
		Assert.Equal(new[] { 10001, 10002 }, SaveDataManager.UserGachaList.Select(g => g.gachaId).OrderBy(id => id));

		Press("TapBtnSkip");
		Assert.Equal("TutorialGacha", ActiveScene);
		Assert.NotNull(GameObject.Find("GachaResultPopup(Clone)"));
		Press("TapBtnNext");
		Assert.Equal("Story", ActiveScene);
		Assert.Equal(9, PlayerPrefs.GetInt("TutorialProgress"));
	}

	[Fact]
	public void TutorialGachaSendsAPlayerShortOfRareMetalToTheShopAndBackAndGoesOnOnceDrawn()
	{
		PlayerPrefs.SetInt("TutorialProgress", 8);
		Load("Title");
		Press("TapTitle");
		// 49 is one short of the 50 the fixed draw costs, so its confirmation goes to the shop
		// instead of a popup.
		SaveDataManager.UserGame.freeRareMetal = 49;
		Press("TapBtnFixGachaConfirmation");
		Assert.Equal("MetalShop", ActiveScene);
		Press("OnClickBackToTutorial");
		Assert.Equal("TutorialGacha", ActiveScene);

		Press("TapBtnFreeGachaConfirmation");
		// The free draw's confirmation names no price, and its 11 parts are drawn all the same.
		Assert.Equal("無料でパーツを11回開発しますか？", Text("Text"));
		Press("TapGachaStart:false");
		Assert.Equal(11, LabManager.GetGachaPartsList.Count);
		Press("TapBtnSkip");
		// The result was shown: coming back to the scene (as after a restart) goes on with the tutorial.
		Load("TutorialGacha");
		Assert.Equal("Story", ActiveScene);
	}

	[Fact]
	public void MetalShopListsTheBankAndCreditsRareMetalOnlyForAPaidPurchase()
	{
		ReturningPlayer("MetalShop", "ラボ");
		var manager = GameObject.Find("MetalShopManager").GetComponent<MetalShop.MetalShopManager>();
		Assert.Equal("100", manager.RareMetalText.text);
		Assert.Contains(Player.Texts(), t => t.name == "OtokuText" && t.text == "80個(無償)お得！");

		Press("OnClickPurchase:RareMetalPanelPrefab(Clone)");
		// The first rare metal panel opens the purchase panel priced 120.
		Assert.Equal("120", manager.PurchasePanel.PriceText.text);
		// Without TestPaid the purchase credits nothing: the total stays 100 and the panel stays
		// open.
		Press("OnClickPurchase");
		Assert.Equal(100, SaveDataManager.UserGame.GetTotalRareMetal());
		Assert.True(manager.PurchasePanel.gameObject.activeSelf);

		StandardPurchasingModule.TestPaid = true;
		Press("OnClickPurchase");
		// Once paid, the total rises from 100 to 160, chargeRareMetal reads 50, and the header and
		// panel follow.
		Assert.Equal(160, SaveDataManager.UserGame.GetTotalRareMetal());
		Assert.Equal(50, SaveDataManager.UserGame.chargeRareMetal);
		Assert.Equal("購入完了", Text("Title"));
		Assert.Equal("160", manager.RareMetalText.text);
		Assert.False(manager.PurchasePanel.gameObject.activeSelf);
	}

	[Fact]
	public void MetalShopsOtherButtonsOpenAndCloseTheirPanels()
	{
		ReturningPlayer("MetalShop", "ラボ");
		var manager = GameObject.Find("MetalShopManager").GetComponent<MetalShop.MetalShopManager>();
		Assert.False(manager.TutorialMenuObj.activeSelf);
		// Each info panel is opened and closed in turn; checking them together afterwards shows
		// that none was left open.
		foreach (string open in new[] { "OnClickShikin", "OnClickGuideline", "OnClickShoutori" })
		{
			Press(open);
			Press("OnClickClose");
		}
		Assert.False(manager.ShikinPanelObj.activeSelf || manager.GuidelinePanelObj.activeSelf || manager.ShoutoriPanelObj.activeSelf);
		// The monthly box and rare metal panels replace each other instead of stacking.
		Press("OnClickMonthlyPremiumBox");
		Assert.True(manager.MonthlyPremiumBoxPanelObj.activeSelf && !manager.RareMetalPanelObj.activeSelf);
		Press("OnClickRareMetal");
		Assert.True(manager.RareMetalPanelObj.activeSelf && !manager.MonthlyPremiumBoxPanelObj.activeSelf);
	}
}
