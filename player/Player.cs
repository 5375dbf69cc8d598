using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the game's scripts. Usage: Player [--server URL] [--data DIR] SCENE [STEP ...]
/// STEP is Method or Method:arg (presses a button: calls that public method on the scene's components) or
/// Field=text (types into the InputField, Text or Toggle held in that field of the scene's components).
/// </summary>
public static class Player
{
	public static int Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080/";
		string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), ".player-data");
		var rest = args.ToList();
		for (int i = 0; i + 1 < rest.Count; i++)
		{
			if (rest[i] == "--server") { server = rest[i + 1]; rest.RemoveRange(i--, 2); }
			else if (rest[i] == "--data") { data = rest[i + 1]; rest.RemoveRange(i--, 2); }
		}
		if (rest.Count == 0)
		{
			Console.WriteLine("usage: Player [--server URL] [--data DIR] SCENE [STEP ...]");
			return 2;
		}
		Directory.CreateDirectory(data);
		Start(server, data);
		SceneManagerLoad(rest[0]);
		foreach (string step in rest.Skip(1))
		{
			Console.WriteLine("> " + step);
			Perform(step);
			Engine.RunUntilIdle();
		}
		PrintTexts();
		Engine.Quit();
		return 0;
	}

	/// <summary>Points the game at the server and the data folder and hands scene building to the table.</summary>
	public static void Start(string server, string dataPath)
	{
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		SaveDataManager.AccessURLDomain = server.EndsWith("/") ? server : server + "/";
		Engine.SceneLoading = name => Console.WriteLine("== scene: " + name);
		Engine.SceneBuilder = Scenes.Build;
	}

	public static void SceneManagerLoad(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Engine.RunUntilIdle();
	}

	public static void Perform(string step)
	{
		int eq = step.IndexOf('=');
		if (eq > 0)
		{
			Type(step.Substring(0, eq), step.Substring(eq + 1));
			return;
		}
		string[] parts = step.Split(new[] { ':' }, 2);
		// Object.Method presses the button on the object of that name (e.g. one icon of a list).
		int dot = parts[0].LastIndexOf('.');
		string target = dot > 0 ? parts[0].Substring(0, dot) : null;
		if (dot > 0) parts[0] = parts[0].Substring(dot + 1);
		// An enabled component first: of the machine's modes, the one in use takes the press.
		foreach (Component c in Components().Where(x => target == null || x.gameObject.name == target).OrderBy(x => !((Behaviour)x).enabled))
		{
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == parts[0] && x.GetParameters().Length == parts.Length - 1);
			if (m == null) continue;
			object[] args = parts.Length == 1 ? null : new[] { Argument(parts[1], m.GetParameters()[0].ParameterType) };
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return;
		}
		Console.WriteLine("(no button " + parts[0] + " in this scene)");
	}

	/// <summary>A string/int argument, or the object an OnClick entry names: the live object of that name, else a prefab of that name.</summary>
	static object Argument(string arg, Type type)
	{
		if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) return Convert.ChangeType(arg, type);
		GameObject go = GameObject.Find(arg) ?? Resources.Load<GameObject>(arg);
		return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
	}

	static void Type(string field, string text)
	{
		foreach (Component c in Components())
		{
			FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) continue;
			object target = f.GetValue(c);
			if (target is InputField input) TypeInto(input, text);
			else if (target is Text label) label.text = text;
			else if (target is Toggle toggle) toggle.isOn = bool.Parse(text);
			else continue;
			return;
		}
		// An input field that no script holds in a field: the object of that name (e.g. the one an OnClick entry passes).
		InputField named = GameObject.Find(field)?.GetComponent<InputField>();
		if (named != null) TypeInto(named, text);
		else Console.WriteLine("(no field " + field + " in this scene)");
	}

	/// <summary>Types character by character as a keyboard does: each one goes through onValidateInput, and '\0' is dropped.</summary>
	static void TypeInto(InputField input, string text)
	{
		input.text = "";
		foreach (char ch in text)
		{
			char added = input.onValidateInput == null ? ch : input.onValidateInput(input.text, input.text.Length, ch);
			if (added != '\0') input.text += added;
		}
	}

	static Component[] Components()
	{
		return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
	}

	public static void PrintTexts()
	{
		Console.WriteLine("== texts in " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		foreach (Text t in Texts()) Console.WriteLine(t.name + ": " + t.text);
	}

	/// <summary>The visible texts of the scene: each active Text with something in it.</summary>
	public static Text[] Texts()
	{
		return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>())
			.Where(t => !string.IsNullOrEmpty(t.text)).ToArray();
	}
}
