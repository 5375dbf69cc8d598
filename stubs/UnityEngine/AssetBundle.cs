// Stand-in for Unity's asset bundles: AssetBundle, AssetBundleRequest and AssetBundleManifest.
// A bundle is a zip of one folder of the project's bundles/ (stubs/GameServer/Bundles.cs serves it).
// Text files (.txt, .csv, .json) come out as TextAsset with their text; every other asset (model,
// sprite, sound) is a blank placeholder of the type asked for, as only Unity's own files hold it.
// The manifest bundle's "AssetBundleManifest" entry lists the bundle names, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		/// <summary>Null, as in Unity, when the data is not a bundle.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			AssetBundle bundle = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						MemoryStream data = new MemoryStream();
						using (Stream s = entry.Open()) s.CopyTo(data);
						bundle.files[entry.FullName] = data.ToArray();
					}
			}
			catch (InvalidDataException e)
			{
				Debug.LogError("AssetBundle.LoadFromMemory: " + e.Message);
				return null;
			}
			return bundle;
		}

		/// <summary>The same object each time for a name and type; null for a text asset the bundle lacks.</summary>
		public Object LoadAsset(string name, Type type)
		{
			if (loaded.TryGetValue((name, type), out Object found)) return found;
			byte[] data;
			files.TryGetValue(name, out data);
			string assetName = Path.GetFileNameWithoutExtension(name);
			Object asset;
			if (type == typeof(TextAsset)) asset = data == null ? null : new TextAsset(Encoding.UTF8.GetString(data));
			else if (type == typeof(AssetBundleManifest)) asset = data == null ? null : new AssetBundleManifest(Encoding.UTF8.GetString(data).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
			else if (type == typeof(GameObject)) asset = Engine.Placeholder(assetName, true);
			else asset = (Object)Activator.CreateInstance(type, true);
			if (asset != null) asset.name = assetName;
			return loaded[(name, type)] = asset;
		}

		/// <summary>Done at once: the assets are already in memory.</summary>
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true };
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleManifest : Object
	{
		readonly string[] bundles;
		internal AssetBundleManifest(string[] bundles) { this.bundles = bundles; }
		public string[] GetAllAssetBundles() { return bundles; }
	}
}
