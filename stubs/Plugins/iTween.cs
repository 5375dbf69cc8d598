// Stands in for the iTween tweening plug-in: a component that the static calls add to the target
// object, which animates it frame by frame in Update over "time" seconds after "delay", and calls
// its onupdate/oncomplete methods by name on the target object's behaviours, as SendMessage would.
// Only what the battle scripts call is here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutCirc, easeOutExpo, easeOutSine }

	static readonly List<iTween> tweens = new List<iTween>();

	string type;
	Hashtable args;
	float time, delay, elapsed, lastEased;
	EaseType easeType;
	bool isPaused, started;
	Vector3 from, to;
	Vector3[] path;
	Quaternion startRotation;

	// Keys are matched ignoring case, since the scripts write both "easeType" and "easetype".
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "moveto", args); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, "moveadd", args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotateadd", args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shakerotation", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "valueto", args); }

	static void Launch(GameObject target, string type, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.time = Convert.ToSingle(args["time"]);
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		// easeOutExpo where none is given, as in iTween.
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tweens.Add(tween);
	}

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	public static void Pause()
	{
		foreach (var tween in tweens)
			tween.isPaused = true;
	}

	public static void Resume()
	{
		foreach (var tween in tweens)
			tween.isPaused = false;
	}

	void OnDestroy()
	{
		tweens.Remove(this);
	}

	void Update()
	{
		if (isPaused)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started)
			Begin();

		float percentage = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		float eased = Ease(percentage);
		object value = null;
		switch (type)
		{
			case "moveto":
				transform.position = path != null ? PointOnPath(eased) : Vector3.Lerp(from, to, eased);
				break;
			case "moveadd":
				transform.Translate(to * (eased - lastEased));
				break;
			case "rotateadd":
				var step = to * (eased - lastEased);
				transform.Rotate(step.x, step.y, step.z);
				break;
			case "shakerotation":
				// Shakes about the rotation it started from, fading out, and settles back there.
				float fade = 1f - percentage;
				transform.localRotation = startRotation * Quaternion.Euler(UnityEngine.Random.Range(-1f, 1f) * to.x * fade, UnityEngine.Random.Range(-1f, 1f) * to.y * fade, UnityEngine.Random.Range(-1f, 1f) * to.z * fade);
				break;
			case "valueto":
				value = from.x + (to.x - from.x) * eased;
				break;
		}
		lastEased = eased;

		Callback("onupdate", value);
		if (percentage >= 1f)
		{
			enabled = false;
			Destroy(this);
			Callback("oncomplete", args["oncompleteparams"]);
		}
	}

	// Start values are read when the tween starts, after its delay, so chained tweens start where
	// the one before them ended.
	void Begin()
	{
		started = true;
		from = transform.position;
		startRotation = transform.localRotation;
		switch (type)
		{
			case "moveto":
				if (args.Contains("path"))
				{
					var points = new List<Vector3>((Vector3[])args["path"]);
					if (!args.Contains("movetopath") || (bool)args["movetopath"])
						points.Insert(0, transform.position);
					path = points.ToArray();
				}
				else
					to = (Vector3)args["position"];
				break;
			case "valueto":
				// The value tweened is a float, kept in x.
				from = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
				to = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
				break;
			default:
				to = new Vector3(Axis("x"), Axis("y"), Axis("z"));
				break;
		}
	}

	float Axis(string key)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : 0f;
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			default: return t;
		}
	}

	// The point at the given fraction of the path's length, going straight from node to node.
	Vector3 PointOnPath(float fraction)
	{
		float length = 0f;
		for (int i = 1; i < path.Length; i++)
			length += Vector3.Distance(path[i - 1], path[i]);
		float distance = fraction * length;
		for (int i = 1; i < path.Length; i++)
		{
			float segment = Vector3.Distance(path[i - 1], path[i]);
			if (distance <= segment || i == path.Length - 1)
				return Vector3.Lerp(path[i - 1], path[i], segment > 0f ? distance / segment : 1f);
			distance -= segment;
		}
		return path[0];
	}

	// What SendMessage does: calls the named method on every behaviour of the target object
	// ("<name>target", or this object), passing the value if the method takes one (the engine
	// stand-in's message call).
	void Callback(string name, object value)
	{
		if (!args.Contains(name))
			return;
		var target = args.Contains(name + "target") ? (GameObject)args[name + "target"] : gameObject;
		foreach (var behaviour in target.GetComponents<MonoBehaviour>())
			Engine.Call(behaviour, (string)args[name], value);
	}
}
