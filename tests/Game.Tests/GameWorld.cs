using Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The game as the player runs it: the server stand-in in-process on a free loopback port, the
/// player's scene table, and steps pressed as the player presses them.</summary>
public abstract class GameWorld : World
{
	protected readonly GameServer.Server Server = GameServer.Server.Start("http://127.0.0.1:0");
	protected readonly List<string> SceneChanges = new List<string>();

	protected GameWorld()
	{
		Player.Start(Server.Url, DataPath);
		Engine.SceneLoading += SceneChanges.Add;
	}

	public override void Dispose()
	{
		Server.Dispose();
		base.Dispose();
	}

	/// <summary>Loads the scene as the player does and runs frames until it settles.</summary>
	protected void Load(string scene) { Player.SceneManagerLoad(scene); }

	/// <summary>A player step (Method, Method:arg or Field=text), then frames until the game settles.</summary>
	protected void Press(string step)
	{
		Player.Perform(step);
		Engine.RunUntilIdle();
	}

	/// <summary>A registered player who comes back: the title, asset loading and login, then the scene.</summary>
	protected void ReturningPlayer(string scene = null, string name = "テスト")
	{
		Load("Title");
		JsonResponse json = GameObject.Find("TitleManager").GetComponent<JsonResponse>();
		json.MasterGet(() => json.MemberRegistration(name, () => { }));
		Engine.RunUntilIdle();
		Press("TapTitle");
		if (scene != null) Load(scene);
	}

	protected static string Text(string name) { return Player.Texts().LastOrDefault(t => t.name == name)?.text; }

	protected static string ActiveScene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
}
