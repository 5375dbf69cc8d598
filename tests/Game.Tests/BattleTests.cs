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
		for (int i = 0; i < 240 && !GameMainScript.IsStarted; i++) Engine.Frame();
	}

	/// <summary>Frames until the scene is left, as the auto mode plays it: the vulcan's shots and the enemies meet.</summary>
	static void Play()
	{
		for (int i = 0; i < 60 * 60 && ActiveScene == "Battle"; i++) Engine.Frame();
		Engine.RunUntilIdle();
	}

	[Fact]
	public void MissionStartsTheAutoModeShootsDownBothWavesThenResultAndAreaMap()
	{
		Sortie(102);
		Assert.True(GameMainScript.IsStarted);
		Assert.Equal("演習空域", Text("MissionNameText"));
		// The stage's event shows the second wave once the first is destroyed.
		GameObject wave = EnemyManagerScript.Instance.GetEnemy(6);
		for (int i = 0; i < 60 * 60 && !wave.activeSelf; i++) Engine.Frame();
		Assert.Equal(5, GameData.KillCnt);
		Play();
		Assert.Equal(10, GameData.KillCnt);
		Assert.Equal(GameResult.SUCCESS, GameData.GameResult);
		Assert.Equal("Result", ActiveScene);
		// mission/result recorded the clear and its stars, and the reward panel shows the clear reward and the score.
		UserMissionHash record = SaveDataManager.UserMissionList.Single(m => m.stageId == 102);
		Assert.Equal(1, record.clearNum);
		Assert.Equal(GameData.ClearStarIds, record.clearStarIdIntValues);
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
		Assert.Contains(Player.Texts(), t => t.text == "敵基地攻略");
	}

	[Fact]
	public void TheTutorialsDeathblowBattleIsWonByItsBeamAndTheTutorialGoesOn()
	{
		PlayerPrefs.SetInt("TutorialProgress", 6);
		Load("Title");
		Press("TapTitle");
		Assert.Equal("チュートリアル3", Text("MissionNameText"));
		// The stage's events make the machine a robot and hand it the deathblow, whose button shows.
		Assert.Same(PlayerScript.Instance.RobotScript, PlayerScript.Instance.CurrentMode);
		Assert.True(PlayerScript.Instance.DeathblowBtn.gameObject.activeSelf);
		Player.Perform("FireDeathblow");
		Engine.RunFrames(10);
		// The cut-in's animation reports its end; the beam comes out in front of the robot and destroys the target.
		Press("OnFinishedAnimation");
		Assert.Equal("Story", ActiveScene);
		Assert.Equal(7, PlayerPrefs.GetInt("TutorialProgress"));
	}

	/// <summary>The airframe meets an enemy shot, by default one that outweighs its HP, once the invincibility of a hit or a repair is over.</summary>
	static void Shot(float power = 1000000, Element element = null)
	{
		while (PlayerScript.Instance.IsInvincible) Engine.Frame();
		HitByShot(power, element);
	}

	static void HitByShot(float power = 1000000, Element element = null)
	{
		GameObject shot = new GameObject("EnemyShot") { tag = "BattleEnemy" };
		shot.AddComponent<LinearBullet>().InitBaseParameter(1, 1, 0, 1, 1, power, false, element ?? new Element());
		Engine.Call(PlayerScript.Instance, "OnTriggerEnter", shot.AddComponent<BoxCollider>());
	}

	[Fact]
	public void AShotOfTheElementTheMachineIsWeakToDoublesItsDamage()
	{
		Sortie(102);
		PlayerScript.Instance.Element = new Element { Wind = 10000 };
		// Fire on wind: (power - armor) 2, times 2, times 0.8 to 1.2.
		Shot(PlayerScript.Instance.GetArmor() + 2, new Element { Fire = 10000 });
		Assert.InRange(PlayerScript.Instance.MaxHp - PlayerScript.Instance.NowHp, 3f, 4f);
	}

	[Fact]
	public void GameOverOffersARepairWhileRareMetalCoversItThenTheMissionFails()
	{
		Sortie(102);
		// The robot fires only when told, so no enemy falls while the repairs' invincibility runs.
		Player.Perform("Transform");
		Shot();
		Assert.Equal("HPが0になりました。", Text("reasonText"));
		Assert.Equal("100", Text("BeforeRareMetalText"));
		Assert.Equal("70", Text("AfterRareMetalText"));
		Player.Perform("OnYesClick");
		Assert.Equal(1, GameData.RepaireCount);
		Assert.True(GameData.IsContinued);
		Assert.Equal(PlayerScript.Instance.MaxHp, PlayerScript.Instance.NowHp);
		// The repair's 3 seconds of invincibility outlast the 2 of the hit that ended the game.
		Engine.RunFrames(150);
		Assert.True(PlayerScript.Instance.IsInvincible);

		// 100 rare metal pays for three repairs; the fourth game over ends the mission.
		for (int i = 0; i < 2; i++)
		{
			Shot();
			Player.Perform("OnYesClick");
		}
		Shot();
		Assert.Equal(GameResult.FAILURE, GameData.GameResult);
		Engine.RunUntilIdle();
		Assert.Contains("Result", SceneChanges);
		// The failure still pays for the repairs made: 3 x 30.
		Assert.Equal(10, SaveDataManager.UserGame.GetTotalRareMetal());
		Assert.True(ActiveScene == "AreaMap" || GameObject.Find("FaildPopup") != null);
	}

	[Fact]
	public void GivingUpAnHpGameOverReachesTheResultThoughAShotMeetsTheMachineDuringTheFade()
	{
		Sortie(102);
		Shot();
		Player.Perform("OnNoClick");
		Engine.Frame();
		// Its HP is still 0 under the result's fade.
		HitByShot();
		Engine.RunUntilIdle();
		Assert.Contains("Result", SceneChanges);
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
		Player.Perform("OnResumeClick");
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
		Player.Perform("Transform");
		Assert.Same(PlayerScript.Instance.RobotScript, PlayerScript.Instance.CurrentMode);
		Assert.True(PlayerScript.Instance.RobotScript.enabled);
		Assert.False(PlayerScript.Instance.FighterScript.enabled);
		Player.Perform("Transform");
		Assert.Same(PlayerScript.Instance.FighterScript, PlayerScript.Instance.CurrentMode);

		Assert.True(BtnAutoMode.AutoModeFlag);
		Player.Perform("TapBtnAutoMode");
		Assert.False(BtnAutoMode.AutoModeFlag);
	}

	[Fact]
	public void TheRobotStrafesAndSidestepsAroundItsTargetAndAChangedWeaponKeepsItsStats()
	{
		Sortie(102);
		Player.Perform("Transform");
		Engine.Frame();
		RobotScript robot = PlayerScript.Instance.RobotScript;
		Transform body = PlayerScript.Instance.transform;
		GameObject target = robot.Camera.Target;
		body.position = target.transform.position + new Vector3(10f, 0f, 0f);
		// Right on the stick, then a flick to the right: each step is square to the line to the target it faces.
		foreach (System.Action act in new System.Action[] { () => robot.Move(new Vector2(1f, 0f)), () => { robot.OnFlick(new Vector3(1f, 0f, 0f)); robot.Move(Vector2.zero); } })
		{
			Vector3 from = body.position, toTarget = (target.transform.position - from).normalized;
			act();
			Assert.True((body.position - from).magnitude > 0f);
			Assert.Equal(0f, Vector3.Dot((body.position - from).normalized, toTarget), 2);
		}

		RoboWeaponBase missile = body.GetComponent<HomingMissileWeapon>();
		robot.ChangeWeapon();
		RoboWeaponBase beam = body.GetComponent<BeamWeapon>();
		Assert.True(beam.Power > 0f);
		Assert.Equal(missile.Power, beam.Power);
		Assert.Equal(missile.Range, beam.Range);
		Assert.Equal(missile.CoolTime, beam.CoolTime);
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
	public void TheTargetMissionClearsOnlyWhenItsTargetFallsAndTheRankingUserPopupShowsAFriend()
	{
		Sortie(103);
		// The stage's event brings in the target once the others are down; until it falls the mission goes on.
		GameObject target = EnemyManagerScript.Instance.GetEnemy(3);
		for (int i = 0; i < 60 * 60 && !target.activeSelf; i++) Engine.Frame();
		Assert.Equal(2, GameData.KillCnt);
		Assert.False(GameMainScript.Instance.UiResultScript.gameObject.activeSelf);
		Play();
		Assert.Equal(3, GameData.KillCnt);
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
}
