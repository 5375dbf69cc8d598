using Battle;
using Common;
using UnityEngine;
using Xunit;

/// <summary>A mission from its start to the result scene, for a returning player.</summary>
public class BattleTests : GameWorld
{
	/// <summary>A registered player who has logged in, then the battle as the formation and the sortie leave it:
	/// the mission started on the server and SelectedMissionId set.</summary>
	void Sortie(int missionId)
	{
		Load("Title");
		JsonResponse json = GameObject.Find("TitleManager").GetComponent<JsonResponse>();
		json.MasterGet(() => { });
		Engine.RunUntilIdle();
		json.MemberRegistration("テスト", () => { });
		Engine.RunUntilIdle();
		Press("TapTitle");
		SaveDataManager.SelectedMissionId = missionId;
		GameObject.Find("AssetLorder").GetComponent<JsonResponse>().StartMission(missionId, () => { });
		Engine.RunUntilIdle();
		ResourceManager.Instance.Release();
		Press("SceneChange:Battle");
		// The approach to the start point takes 3 seconds.
		Engine.RunFrames(240);
	}

	/// <summary>A hit as the physics engine delivers it: a strong shot of the player's side enters the enemy's trigger.</summary>
	static void Hit(EnemyScript enemy)
	{
		GameObject shot = new GameObject("Shot") { tag = "Player" };
		shot.AddComponent<LinearBullet>().InitBaseParameter(1, 1, 0, 1, 1, 100000, true, new Element());
		Engine.Call(enemy, "OnTriggerEnter", shot.AddComponent<BoxCollider>());
	}

	[Fact]
	public void MissionStartsEnemiesFallUntilTheClearCountThenResultAndAreaMap()
	{
		Sortie(102);
		Assert.True(GameMainScript.IsStarted);
		Assert.Equal("演習空域", Text("MissionNameText"));
		Assert.Equal(5, EnemyManagerScript.Instance.GetActiveEnemies().Length);
		foreach (GameObject enemy in EnemyManagerScript.Instance.GetActiveEnemies()) Hit(enemy.GetComponent<EnemyScript>());
		Engine.RunFrames(60);
		// The stage's event shows the second wave once the first is destroyed.
		GameObject[] wave = EnemyManagerScript.Instance.GetActiveEnemies();
		Assert.Equal(new[] { 6, 7, 8, 9, 10 }, wave.Select(e => e.GetComponent<EnemyScript>().ID));
		foreach (GameObject enemy in wave) Hit(enemy.GetComponent<EnemyScript>());
		Engine.RunUntilIdle();
		Assert.Equal(10, GameData.KillCnt);
		Assert.Equal(GameResult.SUCCESS, GameData.GameResult);
		Assert.Equal(new[] { 0, 1, 2 }, GameData.ClearStarIds);
		Assert.Equal("Result", ActiveScene);
		// mission/result recorded the clear and its stars, and the reward panel shows the clear reward and the score.
		UserMissionHash record = SaveDataManager.UserMissionList.Single(m => m.stageId == 102);
		Assert.Equal(1, record.clearNum);
		Assert.Equal(new[] { 0, 1, 2 }, record.clearStarIdIntValues);
		Assert.Equal("メタル x 100", Text("StageClearRewardText"));
		Assert.Equal(string.Format("{0:#,0}", GameData.Score), Text("Score"));
		Press("OnNextClick");
		// Clear and bonus experience, 100 + 20, go to each part of the main formation and level them up.
		Assert.Equal("120", Text("ExpText"));
		Result.ExpPanel exp = GameObject.Find("ExpPanel").GetComponent<Result.ExpPanel>();
		Assert.True(exp.LvUpPanelManager.HasJob());
		Assert.True(exp.LvUpPanelManager.PartsLvUpPanel.gameObject.activeInHierarchy);
		// Holding the main robot's button half a second opens its detail.
		exp.MainRoboDetailButton.OnPointerDown(null);
		Engine.RunFrames(20);
		Assert.False(exp.RoboDetailPopup.gameObject.activeSelf);
		Engine.RunFrames(20);
		Assert.True(exp.RoboDetailPopup.gameObject.activeSelf);
		Assert.Equal("テスト", Text("UserNameText"));
		Press("OnClickReturnToAreaMap");
		Assert.Equal("AreaMap", ActiveScene);
	}

	[Fact]
	public void AnEnemyWithinRangeChasesThePlayerAndItsShotHurts()
	{
		Sortie(102);
		Transform enemy = EnemyManagerScript.Instance.GetEnemy(1).transform;
		Transform player = PlayerScript.Instance.transform;
		Vector3 start = enemy.position;
		Engine.RunFrames(60);
		// Out of its search range it stays where it is.
		Assert.True((player.position - enemy.position).magnitude > 50f);
		Assert.Equal(start, enemy.position);
		player.position = enemy.position + enemy.forward * 40f;
		Engine.RunFrames(60 * 4);
		Assert.True((player.position - enemy.position).magnitude < 40f);
		// It has fired at the player; the physics engine brings its shot to the player.
		BulletBase shot = Engine.LiveObjects().SelectMany(g => g.GetComponents<LinearBullet>()).First(b => b.tag == "BattleEnemy");
		Engine.Call(PlayerScript.Instance, "OnTriggerEnter", shot.GetComponent<Collider>());
		Assert.True(PlayerScript.Instance.NowHp < PlayerScript.Instance.MaxHp);
	}

	[Fact]
	public void TheTutorialDeathblowFiresInRobotModeAndItsBeamDestroysEnemies()
	{
		Sortie(102);
		// The tutorial's event action hands the robot its deathblow; the robot mode shows its button.
		PlayerScript.Instance.RobotScript.SetTutorialDeathblow();
		Press("Transform");
		Assert.True(PlayerScript.Instance.DeathblowBtn.gameObject.activeSelf);
		Player.Perform("FireDeathblow");
		Engine.RunFrames(10);
		// The cut-in's animation reports its end; then the beam comes out in front of the robot and hits the enemies.
		Press("OnFinishedAnimation");
		DeathblowAnim beam = Engine.LiveObjects().SelectMany(g => g.GetComponents<DeathblowAnim>()).Single();
		Assert.False(PlayerScript.Instance.CanInput);
		foreach (GameObject enemy in EnemyManagerScript.Instance.GetActiveEnemies()) Engine.Call(enemy.GetComponent<EnemyScript>(), "OnTriggerEnter", beam.GetComponent<Collider>());
		Engine.RunFrames(60);
		Assert.Equal(5, GameData.KillCnt);
	}

	[Fact]
	public void TheRankingUserPopupShowsAFriendAndUnfollowingClosesIt()
	{
		Sortie(103);
		foreach (GameObject enemy in EnemyManagerScript.Instance.GetActiveEnemies()) Hit(enemy.GetComponent<EnemyScript>());
		Engine.RunFrames(60);
		Hit(EnemyManagerScript.Instance.GetEnemy(3).GetComponent<EnemyScript>());
		Engine.RunUntilIdle();
		Assert.Equal("Result", ActiveScene);
		GameObject.Find("ResultManager").GetComponent<JsonResponse>().FriendResist(900002, () => { });
		Engine.RunUntilIdle();
		Result.RankingUserPopup popup = Engine.LiveObjects().SelectMany(g => g.GetComponents<Result.RankingUserPopup>()).Single();
		popup.gameObject.SetActive(true);
		Engine.RunFrames(1);
		Assert.Equal("900002", popup.UserNameText.text);
		Assert.Equal(SaveDataManager.FriendFormation[0].GetCoreParts().partsId.ToString(), popup.CoreNameText.text);
		Press("TapBtnRelease");
		Assert.False(popup);
		Assert.Empty(SaveDataManager.FriendFormation);
	}

	/// <summary>The airframe's HP meets an enemy shot that outweighs it.</summary>
	static void Shot()
	{
		GameObject shot = new GameObject("EnemyShot") { tag = "BattleEnemy" };
		shot.AddComponent<LinearBullet>().InitBaseParameter(1, 1, 0, 1, 1, 1000000, false, new Element());
		Engine.Call(PlayerScript.Instance, "OnTriggerEnter", shot.AddComponent<BoxCollider>());
	}

	[Fact]
	public void GameOverOffersARepairWhileRareMetalCoversItThenTheMissionFails()
	{
		Sortie(102);
		Shot();
		Assert.Equal("HPが0になりました。", Text("reasonText"));
		Assert.Equal("100", Text("BeforeRareMetalText"));
		Assert.Equal("70", Text("AfterRareMetalText"));
		Press("OnYesClick");
		Assert.Equal(1, GameData.RepaireCount);
		Assert.True(GameData.IsContinued);
		Assert.Equal(PlayerScript.Instance.MaxHp, PlayerScript.Instance.NowHp);

		// 100 rare metal pays for three repairs; the fourth game over ends the mission.
		for (int i = 0; i < 2; i++)
		{
			Engine.RunFrames(200);
			Shot();
			Press("OnYesClick");
		}
		Engine.RunFrames(200);
		Shot();
		Assert.Equal(GameResult.FAILURE, GameData.GameResult);
		Engine.RunUntilIdle();
		Assert.Contains("Result", SceneChanges);
		// The failure still pays for the repairs made: 3 x 30.
		Assert.Equal(10, SaveDataManager.UserGame.GetTotalRareMetal());
		Assert.True(ActiveScene == "AreaMap" || GameObject.Find("FaildPopup") != null);
	}

	[Fact]
	public void PauseHalvesTheMusicAndRetireFailsTheMission()
	{
		Sortie(102);
		float bgm = SoundManager.Instance.volume.BGM;
		Press("OnClickBtnPause");
		Assert.Equal(bgm / 2f, SoundManager.Instance.volume.BGM);
		Assert.Equal("Mission1", Text("MissionNoText"));
		Assert.Equal("敵を10体撃破", Text("SubmissionNameTexts0"));
		Assert.Equal("HP50%以上でクリア", Text("SubmissionNameTexts2"));
		Press("OnResumeClick");
		Assert.Equal(bgm, SoundManager.Instance.volume.BGM);

		Press("OnClickBtnPause");
		Press("OnRetireClick");
		Press("OnRetireYesClick");
		Assert.Equal(GameResult.FAILURE, GameData.GameResult);
		Assert.Contains("Result", SceneChanges);
		Assert.Null(SaveDataManager.UserMissionList.Find(m => m.stageId == 102));
	}

	[Fact]
	public void TransformSwapsFighterAndRobotAndAutoModeToggles()
	{
		Sortie(102);
		Assert.True(PlayerScript.Instance.FighterScript.enabled);
		Press("Transform");
		Assert.Same(PlayerScript.Instance.RobotScript, PlayerScript.Instance.CurrentMode);
		Assert.True(PlayerScript.Instance.RobotScript.enabled);
		Assert.False(PlayerScript.Instance.FighterScript.enabled);
		Press("Transform");
		Assert.Same(PlayerScript.Instance.FighterScript, PlayerScript.Instance.CurrentMode);

		Assert.True(BtnAutoMode.AutoModeFlag);
		Press("TapBtnAutoMode");
		Assert.False(BtnAutoMode.AutoModeFlag);
	}

	[Fact]
	public void TheTimeMissionClearsWhenItsTimeHasPassed()
	{
		Sortie(201);
		Engine.RunFrames(60 * 21);
		Assert.Equal(GameResult.SUCCESS, GameData.GameResult);
		Engine.RunUntilIdle();
		Assert.Contains("Result", SceneChanges);
	}

	[Fact]
	public void TheTargetMissionClearsOnlyWhenItsTargetFalls()
	{
		Sortie(103);
		foreach (GameObject enemy in EnemyManagerScript.Instance.GetActiveEnemies()) Hit(enemy.GetComponent<EnemyScript>());
		Engine.RunFrames(60);
		GameObject result = GameMainScript.Instance.UiResultScript.gameObject;
		Assert.False(result.activeSelf);
		GameObject target = EnemyManagerScript.Instance.GetEnemy(3);
		Assert.True(target.activeSelf);
		Hit(target.GetComponent<EnemyScript>());
		Assert.True(result.activeSelf);
	}
}
