using Common;
using UnityEngine;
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
}
