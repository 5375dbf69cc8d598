using System.Collections;

namespace AssetBundles
{
	// Base class representing an YieldInstruction (can be used with StartCoroutine).
	// Supports being passed to StartCoroutine from a coroutine function.
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		/// <summary>
		/// Yields null each step, so a coroutine waiting on this operation resumes one frame later.
		/// </summary>
		public object Current
		{
			get
			{
				return null;
			}
		}

		public bool MoveNext()
		{
			// The coroutine keeps waiting while this returns true, that is, until IsDone reports
			// completion.
			return !IsDone();
		}

		public void Reset()
		{
		}

		public abstract bool Update();

		public abstract bool IsDone();
	}
}
