using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Battle;
using Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the Battle scene file and its stage prefab hold: the scene's single instances (game main, enemy
/// manager, player, camera, pause, game over and result panels) wired to each other as the inspector wires
/// them, and under StageRoot the stage of the selected mission: its start point, its enemies and its event
/// manager, whose event JSON comes from the stage bundle (bundles/stage/Stage{id}.json).
/// </summary>
public static class BattleScene
{
	//! Each stage's enemies in id order (from 1): clear flag, and whether it starts hidden until an event shows it
	static readonly Dictionary<int, (Defined.E_CLEAR_ID flag, bool hidden)[]> Enemies = new Dictionary<int, (Defined.E_CLEAR_ID, bool)[]>
	{
		[102] = Enumerable.Range(0, 10).Select(i => (Defined.E_CLEAR_ID.NOTHING, i >= 5)).ToArray(),
		[103] = new[] { (Defined.E_CLEAR_ID.NOTHING, false), (Defined.E_CLEAR_ID.NOTHING, false), (Defined.E_CLEAR_ID.CLEAR, true) },
		[201] = Enumerable.Range(0, 4).Select(i => (Defined.E_CLEAR_ID.NOTHING, false)).ToArray(),
		// The tutorial's battles: five to shoot down as a fighter, five as the robot, and a target for the deathblow.
		[10002] = Enumerable.Range(0, 5).Select(i => (Defined.E_CLEAR_ID.NOTHING, false)).ToArray(),
		[10004] = Enumerable.Range(0, 5).Select(i => (Defined.E_CLEAR_ID.NOTHING, false)).ToArray(),
		[10006] = new[] { (Defined.E_CLEAR_ID.NOTHING, false), (Defined.E_CLEAR_ID.CLEAR, false), (Defined.E_CLEAR_ID.NOTHING, false) },
	};

	public static readonly Scenes.Root[] Roots =
	{
		new Scenes.Root { Name = "UiCharaMsg", Components = new[] { typeof(UiCharaMsgScript) } },
		new Scenes.Root { Name = "GameMain", Components = new[] { typeof(GameMainScript), typeof(MissionClearManagerScript), typeof(StarConditionScript), typeof(ObjectPool) }, Setup = PlaceStage },
		new Scenes.Root { Name = "EnemyManager", Components = new[] { typeof(EnemyManagerScript) } },
		new Scenes.Root { Name = "Player", Tag = "Player", Components = new[] { typeof(FighterScript), typeof(RobotScript), typeof(PlayerScript), typeof(BoxCollider), typeof(Rigidbody) }, Setup = go =>
		{
			// Its airframe, which fires the vulcan, and the robot's muzzle are its own parts.
			GameObject airFrame = go.GetComponent<PlayerScript>().AirFrame;
			airFrame.transform.SetParent(go.transform, false);
			new GameObject("ShotPos") { tag = "ShotPos" }.transform.SetParent(airFrame.transform, false);
			// The screen's buttons that the tutorial's events find by their tags: the transform button, and in the safe area the pause button.
			Button transformButton = go.GetComponent<PlayerScript>().BtnTransform;
			transformButton.tag = "TransformButton";
			Transform safeArea = transformButton.transform.parent.Find("SafeArea");
			safeArea.tag = "SafeArea";
			safeArea.Find("BtnPause").tag = "PauseButton";
			// The shots its weapons fire and its deathblow's beam, as their prefabs carry them.
			Shot(Scenes.Prefab<PlayerScript>(go, "ValcanShot", typeof(LinearBullet)), new Vector3(0.5f, 0.5f, 2f));
			Shot(Resources.Load<GameObject>("Prefabs/Battle/Beam"), new Vector3(1f, 1f, 2f));
			Shot(Resources.Load<GameObject>("Prefabs/Battle/Bullet/HomingMissile"), new Vector3(1f, 1f, 2f));
			Shot(AssetBundleLoad.AssetLoadObj("deathblow", "Deathblow1"), new Vector3(20f, 10f, 100f)).GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 50f);
		} },
		// The battle area: a shot that leaves it goes back to its pool, and the machine turns back.
		new Scenes.Root { Name = "BattleShowArea", Tag = "BattleShowArea", Components = new[] { typeof(BoxCollider), typeof(BattleShowAreaScript) }, Setup = go =>
		{
			go.GetComponent<BoxCollider>().isTrigger = true;
			go.GetComponent<BoxCollider>().size = new Vector3(400f, 100f, 400f);
		} },
		new Scenes.Root { Name = "MainCamera", Components = new[] { typeof(MainCamera) } },
		new Scenes.Root { Name = "AfterBurnerPos", Tag = "AfterBurnerPos", Components = new System.Type[0] },
		new Scenes.Root { Name = "RadarCamera", Tag = "RadarCamera", Components = new[] { typeof(Camera), typeof(RadarCameraScript) } },
		new Scenes.Root { Name = "UICamera", Components = new[] { typeof(Camera) } },
		// It holds the target's marker (TargetIcons).
		new Scenes.Root { Name = "UICanvas", Components = new[] { typeof(Canvas), typeof(UiButtonScript), typeof(UiElapsedTimeScript), typeof(UiKillsCountScript), typeof(UiScoreScript) },
			Setup = go => new GameObject("TargetIcons") { tag = "TargetIcons" }.transform.SetParent(go.transform, false) },
		new Scenes.Root { Name = "BtnFire", Components = new[] { typeof(UiFireButtonScript) } },
		new Scenes.Root { Name = "OverlayCanvas", Tag = "OverlayCanvas", Components = new System.Type[0], Setup = go =>
		{
			Panel(go, "PnlPause", typeof(UiPauseScript));
			Panel(go, "GameOverPanel", typeof(UiGameOverScript));
			Panel(go, "PnlResult", typeof(Image), typeof(UiResultScript));
			WireScene("Battle", new Dictionary<string, string> { ["GameOverPanel"] = "GameOverPanel", ["UiPauseObj"] = "PnlPause" });
		} },
	};

	/// <summary>The stage prefab of the selected mission, placed under StageRoot as the stage bundle's copy would be.</summary>
	static void PlaceStage(GameObject go)
	{
		int id = SaveDataManager.SelectedMissionId;
		GameObject stage = new GameObject("Stage" + id) { tag = "Stage" };
		stage.transform.SetParent(go.GetComponent<GameMainScript>().StageRoot.transform, false);
		new GameObject("PlayerStartPos").transform.SetParent(stage.transform, false);
		GameObject enemies = new GameObject("Enemies");
		enemies.transform.SetParent(stage.transform, false);
		(Defined.E_CLEAR_ID flag, bool hidden)[] list;
		Enemies.TryGetValue(id, out list);
		for (int i = 0; list != null && i < list.Length; i++)
		{
			GameObject enemy = new GameObject("Enemy" + (i + 1));
			enemy.transform.SetParent(enemies.transform, false);
			// In a row facing the start point (a later wave comes in where the first stood), weak as the stage's enemies are.
			enemy.transform.localPosition = new Vector3((i % 5 - 2) * 3f, 0f, 48f - i / 5 * 18f);
			enemy.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			GameObject icon = new GameObject("RadarIcon");
			icon.AddComponent<SpriteRenderer>();
			icon.transform.SetParent(enemy.transform, false);
			EnemyScript script = enemy.AddComponent<EnemyScript>();
			script.ID = i + 1;
			script.TargetFlg = list[i].flag;
			script.hpInspector = 3;
			// Its AI as the prefab carries it: it comes for the player anywhere in the stage and shoots at it from close by.
			Battle.EnemyAI.Steady.SteadyTrackAttack ai = enemy.AddComponent<Battle.EnemyAI.Steady.SteadyTrackAttack>();
			ai.playerSearchRange = 100f;
			ai.attack = enemy.AddComponent<AttackMasterScript>();
			ai.attack.bulletType = BulletType.Linear;
			ai.attack.linearBulletParam.fireDirection = FireDirection.Player;
			ai.attack.linearBulletParam.speed = 30f;
			ai.attack.interval = 2f;
			ai.attack.range = 20f;
			ai.attack.power = 35f;
			ai.attack.life = 3;
			ai.attack.bulletShape = Shot(Engine.Placeholder("EnemyBullet", true), Vector3.one);
			enemy.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
			enemy.SetActive(!list[i].hidden);
		}
		GameObject events = new GameObject("EventManager");
		events.SetActive(false);
		events.transform.SetParent(stage.transform, false);
		EventManagerScript manager = events.AddComponent<EventManagerScript>();
		// The scene's analytics object, which its tutorial actions report to.
		Engine.FillPlaceholders(manager);
		manager.eventJson = (TextAsset)AssetManager.instance.GetAssetFromBundle("stage", "Stage" + id + ".json");
		events.SetActive(true);
	}

	/// <summary>A shot's prefab: a trigger box of that size, and a Rigidbody so that it meets the area and the machines.</summary>
	static GameObject Shot(GameObject prefab, Vector3 size)
	{
		if (prefab.GetComponents<Collider>().Length == 0)
		{
			BoxCollider box = prefab.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = size;
			prefab.AddComponent<Rigidbody>();
		}
		return prefab;
	}

	static readonly List<GameObject> panels = new List<GameObject>();

	/// <summary>A panel that the scene holds hidden until the game shows it.</summary>
	internal static GameObject Panel(GameObject parent, string name, params System.Type[] components)
	{
		// Like the other scene content it answers for its children and parts, as a placeholder does.
		GameObject panel = Engine.Placeholder(name, false, parent.transform, components[0]);
		panel.SetActive(false);
		foreach (System.Type type in components.Skip(1)) Engine.FillPlaceholders(panel.AddComponent(type));
		panels.Add(panel);
		return panel;
	}

	//! How many each row of the scene's digits, stars and texts holds; digit sprites are 0 to 9
	static readonly Dictionary<string, int> RowLengths = new Dictionary<string, int> { ["Images"] = 8, ["TimeH"] = 2, ["TimeMin"] = 2, ["TimeS"] = 2, ["Speed"] = 3,
		["ExpGauges"] = 7, ["Wingman1ExpGauges"] = 7, ["Wingman2ExpGauges"] = 7, ["LvSprites"] = 3 };

	static System.Array Row(System.Type type, string field, Transform parent)
	{
		int length = type == typeof(Sprite) ? 10 : RowLengths.TryGetValue(field, out int n) ? n : field.EndsWith("Texts") || field.StartsWith("Star") ? 3 : 4;
		System.Array row = System.Array.CreateInstance(type, length);
		for (int i = 0; i < length; i++)
			row.SetValue(type == typeof(Sprite) ? new Sprite { name = i.ToString() } : type == typeof(GameObject) ? (object)Engine.Placeholder(field + i, false, parent)
				: Engine.Placeholder(field + i, false, parent, type).GetComponent(type), i);
		return row;
	}

	/// <summary>Points every field that names one of the scene's single instances (or, for a GameObject field, one of its
	/// root objects by name) at it, as the inspector does, and puts away the placeholders that stood there.</summary>
	internal static void WireScene(string ns, Dictionary<string, string> objectFields)
	{
		List<GameObject> roots = Engine.LiveObjects().Where(g => !g.isPlaceholder || panels.Contains(g)).ToList();
		List<Component> singles = roots.SelectMany(g => g.GetComponents<Component>()).Where(c => c is MonoBehaviour && c.GetType().Namespace == ns).ToList();
		for (int round = 0; round < 2; round++)
			foreach (Component c in Engine.LiveObjects().Where(g => g.isPlaceholder).SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Assembly == typeof(GameMainScript).Assembly).ToList())
				Engine.FillPlaceholders(c);
		foreach (Component c in Engine.LiveObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Namespace == ns).ToList())
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()) && f.GetValue(c) is System.Array a && a.Length == 0)
					f.SetValue(c, Row(f.FieldType.GetElementType(), f.Name, c.transform));
		foreach (GameObject g in Engine.LiveObjects().ToList())
			foreach (Component c in g.GetComponents<Component>())
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!(f.GetValue(c) is Object value) || !value) continue;
					GameObject held = value as GameObject ?? (value as Component)?.gameObject;
					if (held == null || !held.isPlaceholder) continue;
					Object real = typeof(Component).IsAssignableFrom(f.FieldType) ? singles.FirstOrDefault(s => f.FieldType.IsInstanceOfType(s))
						: f.FieldType == typeof(GameObject) && objectFields.TryGetValue(f.Name, out string root) ? roots.First(r => r.name == root) : null;
					if (real == null) continue;
					f.SetValue(c, real);
					held.SetActive(false);
				}
		// Copies of the single instances made for fields out of the wiring's reach stay asleep too.
		HashSet<System.Type> types = new HashSet<System.Type>(singles.Select(s => s.GetType()));
		foreach (GameObject g in Engine.LiveObjects().Where(g => g.isPlaceholder && !panels.Contains(g) && g.GetComponents<Component>().Any(c => types.Contains(c.GetType()))).ToList())
			g.SetActive(false);
	}
}

/// <summary>
/// What the Result scene file holds: the result manager with its request component, the animation, reward and
/// experience panels, the failed popup and the day's mission manager, wired as the inspector wires them.
/// </summary>
public static class ResultScene
{
	public static readonly Scenes.Root[] Roots =
	{
		new Scenes.Root { Name = "DailyMissionManager", Tag = "DailyMissionManager", Components = new[] { typeof(DailyMission.DailyMissionManager) } },
		new Scenes.Root { Name = "ResultManager", Components = new[] { typeof(Result.ResultManager), typeof(JsonResponse) } },
		new Scenes.Root { Name = "Panels", Components = new System.Type[0], Setup = Wire },
	};

	static void Wire(GameObject go)
	{
		BattleScene.Panel(go, "RewardPanel", typeof(Result.RewardPanel));
		BattleScene.Panel(go, "ExpPanel", typeof(Result.ExpPanel));
		BattleScene.Panel(go, "FaildPopup", typeof(Result.FaildPopup));
		BattleScene.Panel(go, "LvUpPanelManager", typeof(Result.LvUpPanelManager));
		BattleScene.Panel(go, "RoboDetailPopup", typeof(Result.RoboDetailPopup));
		// The ranking user popup, which the scene's button shows and which closes itself: named by its user's index in the friends' formations.
		BattleScene.Panel(go, "0", typeof(Result.RankingUserPopup), typeof(JsonResponse));
		BattleScene.WireScene("Result", new Dictionary<string, string> { ["RewardPanel"] = "RewardPanel", ["ExpPanel"] = "ExpPanel", ["FailtPoupuObj"] = "FaildPopup", ["PopupPrefab"] = "0" });
		foreach (Result.StarReward star in Engine.LiveObjects().SelectMany(g => g.GetComponents<Result.StarReward>())) star.StarID = star.name.StartsWith("StarRewards") ? int.Parse(star.name.Substring(11)) : 3;
	}
}
