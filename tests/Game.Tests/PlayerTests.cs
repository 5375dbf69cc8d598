/*
 * Drives the title scene as a player would, checking the version label, the scene sequence into
 * Story, the written master data file and the asset loader.
 */
using Common;
using Xunit;

public class PlayerTests : GameWorld
{
	[Fact]
	public void TitleRunsThroughServerStatusMasterDataAndAssetLoadingToTheNextScene()
	{
		Load("Title");
		Assert.Equal("Ver.1.0.0", Text("VerText"));

		Press("TapTitle");
		Assert.Equal("Title", ActiveScene);
		Press("VerCheck");

		Assert.Equal(new[] { "Title", "AssetLoading", "Story" }, SceneChanges);
		Assert.True(File.Exists(Path.Combine(DataPath, "MasterData.xml")));
		Assert.NotNull(UnityEngine.GameObject.Find("AssetLorder"));
	}
}
