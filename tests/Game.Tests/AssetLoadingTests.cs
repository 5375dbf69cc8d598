/*
 * Builds the AssetLoading scene by hand against an in-process game server and checks how the
 * loader ends, both when every bundle loads and when one fails. The constructor points
 * SaveDataManager at the server's address, reads the save data, and routes each scene load into
 * the scenes list instead of building it. Each test builds the scene with AssetLoadingScene, runs
 * the engine until idle, and then reads back the progress text, the sound lists, the scenes loaded
 * and whether the loader object still exists.
 */
using System.Reflection;
using Common;
using UnityEngine;
using Xunit;

public class AssetLoadingTests : World
{
	// The AssetLoading scene's loading list: every bundle the scripts load from.
	static readonly string[] Bundles = { "airframe", "attribute", "banner", "chara", "config", "deathblow", "gachaimage",
		"hangaricon", "itemicon", "partsicon", "serif", "serificon", "sound", "stage", "story" };

	/// <summary>
	/// Port 0 lets the system choose a free port, so the address must be read back from server.Url
	/// rather than written here.
	/// </summary>
	readonly GameServer.Server server = GameServer.Server.Start("http://127.0.0.1:0");
	readonly List<string> scenes = new List<string>();

	public AssetLoadingTests()
	{
		SaveDataManager.AccessURLDomain = server.Url;
		SaveDataManager.USD = new UserSaveData();
		SaveDataManager.ReadUserSaveData();
		// Each scene name the game asks for is appended here, so tests compare the loads in the
		// order they happened.
		Engine.SceneBuilder = scenes.Add;
	}

	public override void Dispose()
	{
		// The server stops first, then the base class cleans up.
		server.Dispose();
		base.Dispose();
	}

	/// <summary>What the AssetLoading scene holds: the Canvas, SceneloadManager, SoundManager with the
	/// title's sounds (BGM0, SE0..SE2), and the "AssetLorder" object loading the bundles named.</summary>
	static AssetBundleLoad AssetLoadingScene(params string[] bundles)
	{
		new GameObject("Canvas") { tag = "Canvas" };
		new GameObject("SceneloadManager") { tag = "SceneloadManager" }.AddComponent<SceneloadManager>();
		SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		Engine.FillPlaceholders(sound);
		sound.BGM.Add(new AudioClip { name = "BGM0" });
		sound.SE.AddRange(new[] { "SE0", "SE1", "SE2" }.Select(n => new AudioClip { name = n }));
		GameObject loader = new GameObject("AssetLorder");
		loader.AddComponent<AssetManager>();
		loader.AddComponent<JsonResponse>();
		AssetBundleLoad load = loader.AddComponent<AssetBundleLoad>();
		Engine.FillPlaceholders(load);
		// The popup starts hidden, so the failure test can show that the failure is what made it
		// active.
		load.ErrorPopup.gameObject.SetActive(false);
		// bundleName is private, so reflection sets it; this happens before any engine frame runs,
		// so the loader finds this list when the engine starts it.
		typeof(AssetBundleLoad).GetField("bundleName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(load, bundles);
		return load;
	}

	[Fact]
	public void LoadsEveryBundleThenAppendsBgmAndSeInOrder()
	{
		AssetBundleLoad load = AssetLoadingScene(Bundles);
		Engine.RunUntilIdle();

		Assert.All(Bundles, b => Assert.True(AssetManager.instance.IsBundleLoaded(b), b));
		// Fifteen bundles were named and all fifteen loaded.
		Assert.Equal("15 / 15", load.ProgressText.text);
		// The scene starts with BGM0 and SE0..SE2; loading appends BGM1..BGM11 and SE3..SE20 in
		// that order, after the scene's own clips.
		Assert.Equal(Enumerable.Range(0, 12).Select(i => "BGM" + i), SoundManager.Instance.BGM.Select(c => c.name));
		Assert.Equal(Enumerable.Range(0, 21).Select(i => "SE" + i), SoundManager.Instance.SE.Select(c => c.name));
		Assert.Equal("1001(Clone)", AssetBundleLoad.AssetMakeObj("airframe", "1001").name);
		// A new player goes on to the tutorial; the loader stays, so the title skips this scene later.
		Assert.Equal(new[] { "Story" }, scenes);
		Assert.NotNull(GameObject.Find("AssetLorder"));
	}

	[Fact]
	public void AFailedBundleShowsTheErrorPopupAndTitleReturnsToTheTitle()
	{
		AssetBundleLoad load = AssetLoadingScene("sound", "nosuchbundle");
		Engine.RunUntilIdle();
		Assert.True(load.ErrorPopup.gameObject.activeSelf);
		// The sound bundle counts and nosuchbundle fails, so the counter stops at 1 of 2.
		Assert.Equal("1 / 2", load.ProgressText.text);

		load.ErrorPopup.OnClickTitle();
		Engine.RunUntilIdle();
		Assert.Equal(new[] { "Title" }, scenes);
		// Unlike the success case, returning to the title removes the loader.
		Assert.Null(GameObject.Find("AssetLorder"));
	}
}
