using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The result of a won mission, for a returning player, as the battle leaves it.</summary>
public class ResultTests : GameWorld
{
	readonly List<string> events = new List<string>();

	public ResultTests() { Application.logMessageReceived += OnLog; }

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (condition.StartsWith("GoogleAnalyticsV4.LogEvent")) events.Add(condition);
	}

	public override void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		base.Dispose();
	}

	/// <summary>Mission 102 (complete reward: part 1005; 120 exp) won with these stars.</summary>
	void Won(params int[] stars)
	{
		SaveDataManager.SelectedMissionId = 102;
		Battle.GameData.GameResult = Battle.GameResult.SUCCESS;
		Battle.GameData.ClearStarIds = new List<int>(stars);
		Load("Result");
	}

	[Fact]
	public void TheCompleteRewardsPartIsCountedOnceAndOnlyWhenEarned()
	{
		ReturningPlayer();
		Won(0, 1);
		Assert.DoesNotContain(events, e => e.Contains("パーツID：1005"));
		Won(2);
		Assert.Single(events, e => e.Contains("パーツID：1005"));
	}

	[Fact]
	public void AGaugeEndsOnTheScaleOfItsNewLevel()
	{
		ReturningPlayer();
		Won();
		// Four frames a second: the core's 120 exp pass its level 1 range of 100 in the bar's last frame.
		Time.timeScale = 15f;
		Press("OnNextClick");
		Slider bar = GameObject.Find("ExpPanel").GetComponent<Result.ExpPanel>().ExpGauges[0].ExpSlider;
		Assert.Equal(150f, bar.maxValue);
		Assert.Equal(20f, bar.value);
	}
}
