// Stand-in for the game's asset server: serves the asset bundles built from bundles/ at the project
// root (the folder holding Game.sln). GET bundles/<name> answers a zip of bundles/<name>/, and
// GET bundles/bundles the manifest bundle: a zip whose one entry "AssetBundleManifest" lists the
// bundle folder names, one a line. stubs/UnityEngine/AssetBundle.cs reads both.
using System.IO.Compression;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	static class Bundles
	{
		const string ManifestName = "bundles";

		public static void Map(WebApplication app)
		{
			DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(root.FullName, "Game.sln"))) root = root.Parent;
			string dir = Path.Combine(root.FullName, "bundles");

			app.MapGet("/bundles/{name}", (string name) =>
			{
				string[] names = Directory.GetDirectories(dir).Select(Path.GetFileName).ToArray();
				var zip = new MemoryStream();
				if (name == ManifestName)
				{
					using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
					using (var writer = new StreamWriter(archive.CreateEntry("AssetBundleManifest").Open(), new UTF8Encoding(false)))
						writer.Write(string.Join("\n", names));
				}
				else if (names.Contains(name))
					ZipFile.CreateFromDirectory(Path.Combine(dir, name), zip);
				else
					return Results.NotFound();
				return Results.Bytes(zip.ToArray(), "application/zip");
			});
		}
	}
}
