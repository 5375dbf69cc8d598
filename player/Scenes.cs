using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using UnityEngine;

/// <summary>
/// What Unity's scene files would hold: for each scene, its root objects (name, tag, components) and the
/// inspector values the scripts need. Every other serialized field of a Unity object type is a placeholder.
/// </summary>
public static class Scenes
{
	public class Root
	{
		public string Name, Tag;
		public Type[] Components;
		public Action<GameObject> Setup;
	}

	static Root R(string name, string tag, params Type[] components) { return new Root { Name = name, Tag = tag, Components = components }; }
	static Root S(string name, Action<GameObject> setup, params Type[] components) { return new Root { Name = name, Components = components, Setup = setup }; }

	// Objects that every scene holds; the ones that live across scenes keep their first copy.
	static readonly Root[] Common =
	{
		R("SceneloadManager", "SceneloadManager", typeof(SceneloadManager)),
		S("SoundManager", go =>
		{
			// The title's own sounds are set in the inspector; the asset loading appends the rest.
			SoundManager sound = go.GetComponent<SoundManager>();
			sound.BGM.Add(new AudioClip { name = "BGM0" });
			sound.SE.AddRange(new[] { "SE0", "SE1", "SE2" }.Select(n => new AudioClip { name = n }));
		}, typeof(SoundManager)),
	};

	public static readonly Dictionary<string, Root[]> Table = new Dictionary<string, Root[]>
	{
		["Title"] = new[]
		{
			R("TitleManager", null, typeof(Title.TitleManager), typeof(JsonResponse)),
			R("ExceptionManager", "ExceptionManager", typeof(ExceptionManager), typeof(JsonResponse)),
		},
		// The loader object lives on after loading; the title looks for it by this name.
		["AssetLoading"] = new[]
		{
			S("AssetLorder", go =>
			{
				Set<AssetBundleLoad>(go, "bundleName", new[] { "airframe", "attribute", "banner", "chara", "config", "deathblow", "gachaimage", "hangaricon", "itemicon", "partsicon", "serif", "serificon", "sound", "stage", "story" });
				go.GetComponent<AssetBundleLoad>().ErrorPopup.gameObject.SetActive(false);
			}, typeof(AssetManager), typeof(AssetBundleLoad), typeof(JsonResponse)),
		},
	};

	/// <summary>Builds the named scene's objects, filling the serialized fields with placeholders, then wakes them all.</summary>
	public static void Build(string scene)
	{
		List<GameObject> built = new List<GameObject>();
		GameObject canvas = Engine.Placeholder("Canvas", false);
		canvas.SetActive(false);
		canvas.tag = "Canvas";
		canvas.AddComponent<Canvas>();
		built.Add(canvas);
		Root[] roots;
		if (!Table.TryGetValue(scene, out roots))
		{
			Console.WriteLine("(scene " + scene + " is not in the player's table: it holds only the common objects)");
			roots = new Root[0];
		}
		foreach (Root root in Common.Concat(roots))
		{
			GameObject go = new GameObject(root.Name);
			go.SetActive(false);
			if (root.Tag != null) go.tag = root.Tag;
			foreach (Type type in root.Components) Engine.FillPlaceholders(go.AddComponent(type));
			root.Setup?.Invoke(go);
			built.Add(go);
		}
		Engine.Activate(built);
	}

	/// <summary>Sets a serialized field as Unity's inspector would.</summary>
	public static void Set<T>(GameObject go, string field, object value)
	{
		FieldInfo f = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		f.SetValue(go.GetComponent(typeof(T)), value);
	}
}
