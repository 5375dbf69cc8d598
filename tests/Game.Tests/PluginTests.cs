using AssetBundles;
using Battle;
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The plug-in stand-ins (stubs/Plugins) at work under the game's own scripts.</summary>
public class PluginTests : World
{
	readonly List<string> errors = new List<string>();

	public PluginTests()
	{
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type != LogType.Log && type != LogType.Warning) errors.Add(condition);
	}

	public override void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		AssetBundleManager.LoadedAssetBundles.Remove("banner");
		base.Dispose();
	}

	[Fact]
	public void BannerCarouselShowsTheBannersSnapsAndAdvancesByItself()
	{
		SaveDataManager.MasterData = new MasterData();
		SaveDataManager.MasterData.Init();
		foreach (string file in new[] { "banner_a", "banner_b", "banner_c" })
			SaveDataManager.MasterData.MasterBannerList.Add(new MasterBannerHash { fileName = file });
		// The banner bundle, already downloaded (its sprites are blank placeholders named after the files).
		new GameObject("AssetManager").AddComponent<AssetManager>();
		var zip = new MemoryStream();
		new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create).Dispose();
		AssetBundleManager.LoadedAssetBundles["banner"] = new LoadedAssetBundle(AssetBundle.LoadFromMemory(zip.ToArray()));
		// The page marks that CarouselChange finds under the Canvas.
		Engine.Placeholder("Canvas", false);

		// The Home carousel: a FixedScrollRect whose content holds the InfiniteScroll and its item.
		var bannerList = new GameObject("BannerList");
		var content = new GameObject("Content");
		content.transform.SetParent(bannerList.transform, false);
		var banner = new GameObject("Banner");
		banner.transform.SetParent(content.transform, false);
		banner.AddComponent<Item>().BannerImage = banner.AddComponent<Image>();
		var scroll = content.AddComponent<InfiniteScroll>();
		scroll.itemPrototype = (RectTransform)banner.transform;
		scroll.direction = InfiniteScroll.Direction.Horizontal;
		scroll.itemScale = 572;
		scroll.instantiateItemCount = 5;
		content.AddComponent<ItemControllerInfinite>();
		var carousel = bannerList.AddComponent<FixedScrollRect>();

		Engine.Frame();
		Assert.Equal(ScrollRect.MovementType.Unrestricted, carousel.movementType);
		Assert.Equal("banner_a", BannerAt(content, 0));
		Assert.Equal("banner_b", BannerAt(content, 572));
		Assert.Equal("banner_c", BannerAt(content, -572));

		// Left alone for timeOut seconds, it moves on by one banner and snaps onto it.
		Engine.RunFrames((int)(carousel.timeOut / Time.deltaTime) + 120);
		var position = ((RectTransform)content.transform).anchoredPosition;
		Assert.InRange(position.x, -572.5f, -571.5f);
		Assert.Equal("banner_b", BannerAt(content, 572));

		// Dragged on past two more banners and let go short of the third, it snaps onto the third;
		// the items left behind are carried over to the far end and show the banners that follow.
		((RectTransform)content.transform).anchoredPosition = new Vector2(-3 * 572 + 100, 0);
		Engine.RunFrames(120);
		position = ((RectTransform)content.transform).anchoredPosition;
		Assert.InRange(position.x, -3 * 572 - 0.5f, -3 * 572 + 0.5f);
		Assert.Null(BannerAt(content, 0));
		Assert.Equal("banner_a", BannerAt(content, 3 * 572));
		Assert.Equal("banner_c", BannerAt(content, 5 * 572));
		Assert.Empty(errors);
	}

	[Fact]
	public void CameraShakeRunsThroughITweenToItsEndAndCallsItsOnComplete()
	{
		var cameraObj = new GameObject("MainCamera");
		var camera = cameraObj.AddComponent<MainCamera>();
		camera.Player = new GameObject("Player").transform;
		// Hears the oncomplete message alongside MainCamera, whose OnShakeComplete is empty.
		var listener = cameraObj.AddComponent<ShakeListener>();
		camera.SetCameraMode(CameraMode.STOP);
		cameraObj.transform.rotation = Quaternion.Euler(0, 90, 0);
		var start = cameraObj.transform.rotation;
		Engine.Frame();

		camera.ShakeCamera(0.5f, 3f);
		Engine.RunFrames(6);
		Assert.NotEqual(start, cameraObj.transform.rotation);
		Assert.Equal(0, listener.completed);

		Engine.RunFrames(30);
		Assert.Equal(start, cameraObj.transform.rotation);
		Assert.Equal(1, listener.completed);
		Assert.Null(cameraObj.GetComponent<iTween>());
		Assert.Empty(errors);
	}

	class ShakeListener : MonoBehaviour
	{
		public int completed;
		void OnShakeComplete() { completed++; }
	}

	// The banner shown by the item laid out at x in the content.
	static string BannerAt(GameObject content, float x)
	{
		foreach (Transform item in content.transform)
			if (item.gameObject.activeSelf && Mathf.Abs(((RectTransform)item).anchoredPosition.x - x) < 0.5f)
				return item.GetComponent<Item>().BannerImage.sprite.name;
		return null;
	}
}
