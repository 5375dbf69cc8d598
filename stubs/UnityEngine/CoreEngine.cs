// Stand-in for the Unity engine's player loop: the host-facing Engine (run a frame, build scenes
// through a hook, placeholders for scene and prefab content), Time, coroutines and their yield
// instructions, Invoke, Destroy, Resources and SceneManagement, and the trigger and collision messages of physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>What the host (player or test) calls: it does Unity's part of running the game.</summary>
	public static class Engine
	{
		public const string DontDestroyScene = "DontDestroyOnLoad";
		public const float FrameTime = 1f / 60f;
		//! Builds the named scene's root objects (set by the host)
		public static Action<string> SceneBuilder;
		//! Called with each scene that starts loading (the host prints it)
		public static Action<string> SceneLoading;

		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly List<(string name, bool additive, bool unload, AsyncOperation op)> sceneOps = new List<(string, bool, bool, AsyncOperation)>();
		internal static readonly List<string> loadedScenes = new List<string>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<(Collider a, Collider b)> touching = new HashSet<(Collider, Collider)>();
		internal static string ActiveSceneName = "";
		internal static int frameCount;
		internal static float time, realTime;
		static float quietFor;

		/// <summary>Forgets every object, coroutine, scene and log handler (a fresh start for a test).</summary>
		public static void Reset()
		{
			Application.ForgetLogHandlers();
			foreach (GameObject g in live) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			live.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); sceneOps.Clear(); touching.Clear();
			loadedScenes.Clear(); resources.Clear();
			ActiveSceneName = ""; frameCount = 0; time = realTime = 0f; Time.timeScale = 1f;
		}

		/// <summary>The application quits (the host's end): Unity writes the PlayerPrefs then, and the next start reads them from the device.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			PlayerPrefs.Forget();
		}

		/// <summary>Runs one frame: Start, Update, LateUpdate, colliders' messages, coroutines, Invoke, destroys, then scene loads.</summary>
		public static void Frame()
		{
			frameCount++;
			List<Behaviour> behaviours = LiveObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Behaviour>()).ToList();
			foreach (Behaviour b in behaviours)
			{
				if (b.destroyed || b.started || !b.awoken || !b.isActiveAndEnabled) continue;
				b.started = true;
				if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, "Start");
			}
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (Behaviour b in behaviours)
					if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, message);
			Collide();
			WaitForRequests();
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.lastStep == frameCount) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			// One that waits for another resumes in the frame the other finishes, as Unity's does.
			for (Coroutine w; (w = coroutines.FirstOrDefault(c => !c.done && c.lastStep != frameCount && c.wait is Coroutine o && o.done)) != null; ) Step(w);
			coroutines.RemoveAll(c => c.done);
			time += Time.deltaTime;
			realTime += FrameTime;
			foreach (var inv in invokes.Where(i => i.at <= time).ToList())
			{
				invokes.Remove(inv);
				if (inv.target) Call(inv.target, inv.method);
			}
			foreach (var d in destroys.Where(d => d.at <= time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			foreach (var op in sceneOps.ToList())
			{
				sceneOps.Remove(op);
				if (op.unload) UnloadNow(op.name); else LoadNow(op.name, op.additive);
				op.op.isDone = true;
			}
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

		/// <summary>Runs frames until nothing has been pending (a request, a scene load, a timed wait) for
		/// quietSeconds of game time, or until maxSeconds have passed.</summary>
		public static void RunUntilIdle(float quietSeconds = 2f, float maxSeconds = 120f)
		{
			float end = realTime + maxSeconds;
			quietFor = 0f;
			while (quietFor < quietSeconds && realTime < end)
			{
				Frame();
				quietFor = Pending ? 0f : quietFor + FrameTime;
			}
		}

		public static bool Pending
		{
			get
			{
				return sceneOps.Count > 0 || invokes.Any(i => i.at - time < 5f) || destroys.Any(d => d.at > time && d.at - time < 5f)
					|| coroutines.Any(c => !c.done && (c.wait is WWW || c.wait is AsyncOperation || c.wait is Coroutine
						|| (c.wait is WaitForSeconds w && c.resumeAt - time < 10f)));
			}
		}

		// A request is answered within the frame that waits for it, so game time does not run ahead of it.
		static void WaitForRequests()
		{
			DateTime deadline = DateTime.UtcNow.AddSeconds(30);
			foreach (Coroutine c in coroutines.ToList())
				while (c.wait is WWW w && !w.isDone && DateTime.UtcNow < deadline) System.Threading.Thread.Sleep(1);
		}

		public static IEnumerable<GameObject> LiveObjects() { return live.Where(g => !g.destroyed).ToList(); }
		internal static void Register(GameObject go) { live.Add(go); }

		#region messages and lifecycle
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message method (Awake, Start, Update, OnDestroy...) if the component has one;
		/// an exception is logged as Unity does and the game goes on.</summary>
		public static object Call(Component c, string name, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				return m.Invoke(c, ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray());
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Call(c, "Awake");
			if (!c.destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
			{
				if (t != go.transform && !t.gameObject.activeSelf) continue;
				foreach (Component c in t.gameObject.components.ToList())
				{
					if (nowActive) { if (!c.awoken) Awaken(c); else if (c is Behaviour b && b.enabled) Call(c, "OnEnable"); }
					else if (c.awoken && c is Behaviour b && b.enabled)
					{
						Call(c, "OnDisable");
						StopCoroutines(c as MonoBehaviour, x => true);
					}
				}
			}
		}

		/// <summary>Builds and activates a scene's objects together, so every Awake runs after all of them exist.</summary>
		public static void Activate(IEnumerable<GameObject> objects)
		{
			List<GameObject> list = objects.ToList();
			foreach (GameObject g in list) g.activeSelfFlag = true;
			foreach (GameObject g in list) if (g.activeInHierarchy) ActiveChanged(g, true);
		}
		#endregion

		#region physics
		/// <summary>Pairs of active, enabled colliders whose boxes meet, one of them with a Rigidbody (on its object or a parent, and
		/// not the same one): where one is a trigger, both objects get OnTriggerEnter when they begin to meet and OnTriggerExit when they
		/// part; where neither is, both get OnCollisionEnter. Nothing moves.</summary>
		static void Collide()
		{
			// An object takes part once its scripts have started, as Unity runs Start before the physics of its first frame.
			List<Collider> colliders = LiveObjects().Where(g => g.activeInHierarchy && g.components.OfType<Behaviour>().All(b => b.started || !b.isActiveAndEnabled))
				.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			List<Rigidbody> bodies = colliders.Select(c => c.GetComponentInParent<Rigidbody>()).ToList();
			HashSet<(Collider a, Collider b)> meeting = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || bodies[i] == bodies[j] || !a.Overlaps(b)) continue;
					meeting.Add((a, b));
					if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
					if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
					else
					{
						// Overlapping colliders here get only the Enter message, and a trigger
						// pair also gets Exit. Unlike Unity, no OnCollisionStay, OnCollisionExit
						// or OnTriggerStay is ever sent, and no body is moved or pushed apart.
						Send(a, "OnCollisionEnter", new Collision(b.gameObject, new ContactPoint(b.ClosestPointOnBounds(a.transform.position))));
						Send(b, "OnCollisionEnter", new Collision(a.gameObject, new ContactPoint(a.ClosestPointOnBounds(b.transform.position))));
					}
				}
			// A collider that is gone or put away leaves without a message, as in Unity.
			HashSet<Collider> present = new HashSet<Collider>(colliders);
			foreach (var (a, b) in touching.ToList())
				if ((a.isTrigger || b.isTrigger) && !meeting.Contains((a, b)) && !meeting.Contains((b, a)) && present.Contains(a) && present.Contains(b)
					&& a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
			touching.Clear();
			touching.UnionWith(meeting);
		}

		// Unity sends these to every script of the object, enabled or not.
		static void Send(Collider to, string message, object arg)
		{
			foreach (MonoBehaviour c in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (!c.destroyed && to.gameObject.activeInHierarchy) Call(c, message, arg);
		}
		#endregion

		#region coroutines, Invoke and Destroy
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			if (owner == null) return;
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c))) c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case null: return true;
				case WaitForSeconds _: return time >= c.resumeAt;
				case WaitUntil u: return u.predicate();
				case WaitWhile w: return !w.predicate();
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		static void Step(Coroutine c)
		{
			c.lastStep = frameCount;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				if (y is WaitForSeconds s) c.resumeAt = time + s.seconds;
				return;
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay) { invokes.Add((target, method, time + delay)); }
		internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, time + delay)); }

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse())
				{
					foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
					t.gameObject.destroyed = true;
				}
				go.transform.parentTransform?.children.Remove(go.transform);
				live.RemoveAll(g => g.destroyed);
			}
			else if (obj is Component comp && !(comp is Transform))
			{
				DestroyComponent(comp);
				comp.owner.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
			if (c.awoken) Call(c, "OnDestroy");
			StopCoroutines(c as MonoBehaviour, x => true);
			c.destroyed = true;
		}
		#endregion

		#region scenes
		internal static void QueueScene(string name, bool additive, bool unload, AsyncOperation op)
		{
			sceneOps.Add((name, additive, unload, op));
		}

		static void LoadNow(string name, bool additive)
		{
			SceneLoading?.Invoke(name);
			if (!additive)
			{
				foreach (GameObject g in LiveObjects().Where(g => g.transform.parent == null && g.scene != DontDestroyScene).ToList()) DestroyNow(g);
				loadedScenes.Clear();
				ActiveSceneName = name;
			}
			loadedScenes.Add(name);
			string previous = ActiveSceneName;
			ActiveSceneName = name;
			SceneBuilder?.Invoke(name);
			if (additive) ActiveSceneName = previous;
		}

		internal static void UnloadNow(string name)
		{
			foreach (GameObject g in LiveObjects().Where(g => g.transform.parent == null && g.scene == name).ToList()) DestroyNow(g);
			loadedScenes.Remove(name);
			if (ActiveSceneName == name) ActiveSceneName = loadedScenes.FirstOrDefault() ?? "";
			SceneManager.RaiseUnloaded(new Scene(name));
		}
		#endregion

		#region finding, cloning and placeholders
		internal static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			IEnumerable<GameObject> candidates = LiveObjects().Where(g => g.activeInHierarchy && g.name == parts[0]);
			if (parts.Length > 1 || path.StartsWith("/")) candidates = candidates.Where(g => g.transform.parent == null);
			GameObject first = candidates.FirstOrDefault();
			if (first == null || parts.Length == 1) return first;
			Transform found = first.transform.Find(string.Join("/", parts.Skip(1)));
			return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
		}

		internal static bool CanPlaceholder(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !typeof(Transform).IsAssignableFrom(type);
		}

		internal static Transform PlaceholderChild(Transform parent, string name)
		{
			GameObject child = new GameObject(name, parent.gameObject.isAsset) { isPlaceholder = true };
			child.transform.SetParent(parent, false);
			return child.transform;
		}

		internal static Component AddPlaceholderComponent(GameObject go, Type type)
		{
			Component c = go.AddComponentInternal(type);
			FillPlaceholders(c);
			if (go.activeInHierarchy) Awaken(c);
			return c;
		}

		static readonly Dictionary<string, Type> behaviourTypes = new Dictionary<string, Type>();
		//! The project MonoBehaviour that a prefab or object of this name carries, less "Prefab"/"Obj"
		public static Type BehaviourNamed(string name)
		{
			foreach (string suffix in new[] { "Prefab", "Obj" })
				if (name.EndsWith(suffix) && name.Length > suffix.Length) name = name.Substring(0, name.Length - suffix.Length);
			if (behaviourTypes.TryGetValue(name, out Type found)) return found;
			found = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a != typeof(Engine).Assembly)
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
				.FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
			return behaviourTypes[name] = found;
		}

		/// <summary>A placeholder object of that name, carrying the project MonoBehaviour it is named after.</summary>
		public static GameObject Placeholder(string name, bool asset, Transform parent = null, Type component = null)
		{
			GameObject go = new GameObject(name, asset) { isPlaceholder = true };
			go.activeSelfFlag = false;
			if (parent != null) go.transform.SetParent(parent, false);
			component = component ?? BehaviourNamed(name);
			if (component != null && CanPlaceholder(component)) FillPlaceholders(go.AddComponentInternal(component));
			go.activeSelfFlag = true;
			if (go.activeInHierarchy) ActiveChanged(go, true);
			return go;
		}

		[ThreadStatic] static int fillDepth;
		/// <summary>Gives each empty serialized field of a Unity object type a placeholder named after the field.</summary>
		public static void FillPlaceholders(Component c)
		{
			if (fillDepth > 2) return;
			fillDepth++;
			try
			{
				foreach (FieldInfo f in SerializedFields(c.GetType()))
				{
					object value = f.GetValue(c);
					Type ft = f.FieldType;
					if (value is Object o ? o : value != null) continue;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
					{
						bool asset = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || c.gameObject.isAsset;
						bool plain = ft == typeof(GameObject) || typeof(Transform).IsAssignableFrom(ft);
						// A prefab's own parts (its Texts, Images...) are its children, so its copies carry them; a GameObject field may be another prefab.
						bool own = c.gameObject.isAsset && ft != typeof(GameObject) && f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) < 0;
						GameObject go = Placeholder(f.Name, asset, own ? c.transform : asset ? null : PlaceholderParent(c, ft), plain ? null : ft);
						f.SetValue(c, ft == typeof(GameObject) ? (object)go : go.GetComponent(ft));
					}
					else if ((ft.Namespace == "UnityEngine.Events" || (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft)))
						&& !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
					else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						Object asset = (Object)Activator.CreateInstance(ft);
						asset.name = f.Name;
						f.SetValue(c, asset);
					}
				}
			}
			finally { fillDepth--; }
		}

		// Screen content (objects, UI, the project's own components) sits in the scene's Canvas and goes with
		// the scene; the engine's other components (audio sources, cameras...) sit on the object that holds them.
		static Transform PlaceholderParent(Component c, Type fieldType)
		{
			GameObject canvas = live.FirstOrDefault(g => !g.destroyed && g.tag == "Canvas" && g.scene == c.transform.root.gameObject.scene);
			bool screen = fieldType == typeof(GameObject) || fieldType.Namespace == "UnityEngine.UI" || fieldType.Assembly != typeof(Engine).Assembly;
			return screen && canvas != null && canvas != c.gameObject ? canvas.transform : c.transform;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
		}

		internal static Object LoadResource(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (resources.TryGetValue(key, out Object found) && found) return found;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object asset;
			// A path with no asset still yields a new placeholder named after the path's last
			// part, unlike Unity's Resources.Load, which returns null for a missing asset. Code
			// that checks the result for null therefore always finds an object here.
			if (type == typeof(GameObject) || type == typeof(Object)) asset = Placeholder(name, true);
			else if (CanPlaceholder(type)) asset = Placeholder(name, true, null, type).GetComponent(type);
			else { asset = (Object)Activator.CreateInstance(type); asset.name = name; }
			return resources[key] = asset;
		}

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType());
				foreach (FieldInfo f in original.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, f.GetValue(original));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneHierarchy(source, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			if (parent != null) root.transform.SetParent(parent, worldPositionStays);
			root.activeSelfFlag = source.activeSelf;
			if (root.activeInHierarchy) ActiveChanged(root, true);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false) { isPlaceholder = source.isPlaceholder, tag = source.tag, layer = source.layer };
			copy.activeSelfFlag = false;
			map[source] = copy;
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
			if (from is RectTransform rf && to is RectTransform rt) { rt.anchorMin = rf.anchorMin; rt.anchorMax = rf.anchorMax; rt.sizeDelta = rf.sizeDelta; }
			map[from] = to;
			foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponentInternal(c.GetType());
			foreach (Transform child in from.children.ToList())
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, map);
				childCopy.transform.parentTransform = to;
				to.children.Add(childCopy.transform);
				childCopy.activeSelfFlag = child.gameObject.activeSelf;
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			IEnumerable<FieldInfo> fields = engineType
				? AllFields(from.GetType())
				: SerializedFields(from.GetType());
			foreach (FieldInfo f in fields)
			{
				object value = f.GetValue(from);
				if (value != null && f.FieldType.Namespace == "UnityEngine.Events") value = Activator.CreateInstance(value.GetType());
				f.SetValue(to, Remap(value, map));
			}
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) yield return f;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a && !(value is string))
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
		#endregion
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Each frame lasts exactly 1/60 s times timeScale in this stub, unlike Unity, where
		/// deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		/// <summary>
		/// The unscaled step is the fixed 1/60 s here, while Unity measures the real time the frame
		/// took.
		/// </summary>
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return Engine.time; } }
		/// <summary>
		/// This advances by 1/60 s per frame rather than reading the wall clock as Unity does, so a
		/// test can run many minutes of it in moments.
		/// </summary>
		public static float realtimeSinceStartup { get { return Engine.realTime; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int lastStep;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitUntil
	{
		internal readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public sealed class WaitWhile
	{
		internal readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress here is only 0 before the operation is done and 1 after, unlike Unity, which
		/// also reports values in between while a load runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// Without a type, this stub gives an embedded text file or else a GameObject placeholder.
		/// Unity's untyped Load returns whatever asset is stored at the path, of any type.
		/// </summary>
		public static Object Load(string path) { return Text(path) ?? Engine.LoadResource(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
		/// <summary>
		/// This always returns an empty array, unlike Unity, which returns every asset of type T in
		/// the folder at the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			// The asset is loaded at once and the request is done as soon as it is returned. In
			// Unity, LoadAsync loads in the background and isDone turns true in a later frame.
			return new ResourceRequest { asset = Load<T>(path), isDone = true };
		}

		//! A text file of the game's Resources folder (embedded in its assembly as "Resources/<path less extension>"), else null
		static TextAsset Text(string path)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
				using (System.IO.Stream stream = assembly.GetManifestResourceStream("Resources/" + path))
					if (stream != null) return new TextAsset(new System.IO.StreamReader(stream).ReadToEnd()) { name = path.Substring(path.LastIndexOf('/') + 1) };
			return null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name { get { return sceneName; } }
		public bool isLoaded { get { return sceneName != null && Engine.loadedScenes.Contains(sceneName); } }
	}

	public static class SceneManager
	{
		public static event Events.UnityAction<Scene> sceneUnloaded;
		internal static void RaiseUnloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }

		public static Scene GetActiveScene() { return new Scene(Engine.ActiveSceneName); }
		/// <summary>
		/// This returns a scene carrying the given name whether or not it is loaded. Unity gives an
		/// invalid Scene for a name that is not loaded. Here isLoaded still reports false for such
		/// a scene.
		/// </summary>
		public static Scene GetSceneByName(string name) { return new Scene(name); }
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			Engine.ActiveSceneName = scene.name;
			return true;
		}
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueScene(sceneName, mode == LoadSceneMode.Additive, false, new AsyncOperation()); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueScene(sceneName, false, false, op);
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueScene(sceneName, false, true, op);
			return op;
		}
		public static bool UnloadScene(string sceneName)
		{
			if (!Engine.loadedScenes.Contains(sceneName)) return false;
			Engine.UnloadNow(sceneName);
			return true;
		}
	}
}
