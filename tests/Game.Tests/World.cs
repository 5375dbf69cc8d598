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
		Application.persistentDataPath = DataPath;
		PlayerPrefs.DeleteAll();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Directory.Delete(DataPath, true);
	}
}
