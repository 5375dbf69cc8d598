/*
 * Base for mission clear conditions; each subclass decides when IsCleared returns true.
 */
using UnityEngine;

public abstract class MissionClearConditionBase : Battle.Pauser
{
	public abstract bool IsCleared();
}
