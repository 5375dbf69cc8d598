// Stands in for iTweenPath, the iTween plug-in's path component: it holds a named path of nodes,
// which iTweenPath.GetPath(name) hands to the scripts while the component is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable()
	{
		paths[pathName] = this;
	}

	void OnDisable()
	{
		if (paths.TryGetValue(pathName, out var path) && path == this)
			paths.Remove(pathName);
	}

	// A copy, since the scripts convert the nodes they get in place.
	public static Vector3[] GetPath(string requestedName)
	{
		return paths.TryGetValue(requestedName, out var path) ? path.nodes.ToArray() : null;
	}
}
