using UnityEngine;

/// <summary>
/// A mission goal; the manager polls IsCleared.
/// </summary>
public abstract class MissionClearConditionBase : Pauser
{
	public abstract bool IsCleared();
}
