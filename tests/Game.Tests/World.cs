using UnityEngine;

// Tests share the engine's and the game's static state, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine and an empty persistentDataPath for each test.</summary>
public abstract class World : IDisposable
{
	protected readonly string DataPath = Directory.CreateTempSubdirectory("game-test").FullName;

	protected World()
	{
		Engine.Reset();
		FreshStatics();
		Application.persistentDataPath = DataPath;
		PlayerPrefs.DeleteAll();
	}

	static Dictionary<System.Reflection.FieldInfo, (bool fresh, object value)> initialStatics;

	/// <summary>The game's static state as a new process has it: each static field back to its first value, or to a
	/// new empty object of the first one's type (the lists and records the game fills).</summary>
	static void FreshStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<System.Reflection.FieldInfo, (bool, object)>();
			foreach (Type type in typeof(Common.SaveDataManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (var f in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						object value = f.GetValue(null);
						bool fresh = value != null && !(value is string) && !value.GetType().IsValueType && !(value is Delegate) && value.GetType().GetConstructor(Type.EmptyTypes) != null;
						initialStatics[f] = (fresh, fresh ? value.GetType() : value);
					}
		}
		foreach (var pair in initialStatics)
			pair.Key.SetValue(null, pair.Value.fresh ? Activator.CreateInstance((Type)pair.Value.value) : pair.Value.value);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Directory.Delete(DataPath, true);
	}
}
