// Stands in for the Unity engine's runtime (UnityEngine): scenes, the frame loop, lifecycle calls,
// messages, Invoke and coroutines. The player registers scene builders and prefabs and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float at; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building, prefabMode;
		internal static int frame;
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<int, bool>> pendingLoads = new List<KeyValuePair<int, bool>>();
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static float fixedTime;

		/// <summary>Number of exceptions thrown by game code and caught by the loop, as the engine logs them.</summary>
		public static int errors;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		public static void RegisterScene(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }
		public static void RegisterPrefab(string path, Func<GameObject> builder) { prefabBuilders[path] = builder; }
		public static string SceneName(int index) { return scenes[index].Key; }
		public static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		internal static Object LoadPrefab(string path)
		{
			GameObject p;
			if (prefabs.TryGetValue(path, out p)) return p;
			Func<GameObject> b;
			if (!prefabBuilders.TryGetValue(path, out b)) return null;
			bool old = prefabMode;
			prefabMode = true;
			try { p = b(); } finally { prefabMode = old; }
			prefabs[path] = p;
			return p;
		}

		internal static void RequestLoad(int index, bool additive)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene couldn't be loaded: " + index); return; }
			pendingLoads.Add(new KeyValuePair<int, bool>(index, additive));
		}

		/// <summary>Loads a scene at once (the start of the program).</summary>
		public static void LoadNow(int index)
		{
			RequestLoad(index, false);
			ProcessLoads(false);
		}

		/// <summary>Every object of the loaded scenes, active or not.</summary>
		public static List<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		static void ProcessLoads(bool sendLoaded = true)
		{
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<int, bool> load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!load.Value)
				{
					foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(g);
					Application.loadedLevel = load.Key;
				}
				int first = objects.Count;
				building = true;
				try { scenes[load.Key].Value(); }
				finally { building = false; }
				WakeObjects(objects.Skip(first).ToList());
				if (sendLoaded) foreach (MonoBehaviour b in Behaviours(false)) Call(b, "OnLevelWasLoaded", load.Key);
			}
		}

		internal static void WakeObjects(List<GameObject> list)
		{
			foreach (GameObject g in list)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToList()) Wake(c);
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy && !b.enableCalled && !b.destroyed)
			{
				b.enableCalled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			if (building || g.isPrefab || g.destroyed) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
			{
				if (nowActive)
				{
					if (!b.awoken) Wake(b);
					else if (b.enabled && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
				}
				else if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
			}
		}

		internal static void SetEnabledState(Behaviour b, bool value)
		{
			if (value && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
			else if (!value && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a message by name, as the engine does, logging what it throws.</summary>
		internal static bool Call(object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			errors++;
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>Sends a message to every behaviour of an active object, also to private methods.</summary>
		public static void SendMessage(GameObject g, string name, params object[] args)
		{
			// With Unity's default options a message that no behaviour handles logs an error; here
			// it passes silently.
			if (g == null || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed) Call(b, name, args);
		}

		static List<MonoBehaviour> Behaviours(bool enabledOnly)
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
				.Where(b => b.awoken && (!enabledOnly || b.enabled)).ToList();
		}

		/// <summary>Runs one frame of dt seconds: fixed steps, Start, Update, invokes, coroutines, LateUpdate, then end-of-frame work.</summary>
		public static void Step(float dt)
		{
			frame++;
			Time.Advance(dt);
			float frameDelta = Time.deltaTime;
			// Unity limits the fixed steps run in one frame by Time.maximumDeltaTime; this loop
			// runs every step owed, so a large dt runs many FixedUpdate calls.
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				RunStarts();
				foreach (MonoBehaviour b in Behaviours(true)) if (!b.destroyed) Call(b, "FixedUpdate");
				foreach (Rigidbody r in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
					r.Step(Time.fixedDeltaTime);
				if (FixedStep != null) FixedStep();
				RunCoroutines(true);
			}
			Time.deltaTime = frameDelta;
			RunStarts();
			foreach (MonoBehaviour b in Behaviours(true)) if (!b.destroyed && b.enabled) Call(b, "Update");
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (!i.target.destroyed) Call(i.target, i.method);
			}
			RunCoroutines(false);
			foreach (MonoBehaviour b in Behaviours(true)) if (!b.destroyed && b.enabled) Call(b, "LateUpdate");
			EndOfFrame();
			Input.Clear();
		}

		/// <summary>Hook for the player: runs after each fixed step (trigger stays).</summary>
		public static event Action FixedStep;

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours(true))
				if (!b.started && !b.destroyed && b.enabled) { b.started = true; Call(b, "Start"); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; LogException(e); return; }
			object y = c.routine.Current;
			c.readyFrame = frame + 1;
			c.wait = y is IEnumerator ? StartCoroutine(c.owner, (IEnumerator)y) : y;
			if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
		}

		static void RunCoroutines(bool fixedPhase)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				bool ready;
				if (c.wait is WaitForFixedUpdate) ready = fixedPhase;
				else if (fixedPhase || frame < c.readyFrame) ready = false;
				else if (c.wait is WaitForSeconds) ready = Time.time >= c.resumeAt;
				else if (c.wait is WWW) ready = ((WWW)c.wait).isDone;
				else if (c.wait is Coroutine) ready = ((Coroutine)c.wait).done;
				else ready = true;
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Destroy(Object o, float t)
		{
			if (o == null) return;
			if (t > 0) delayedDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
			else if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in delayedDestroy.Where(d => d.Value <= Time.time).ToList())
			{
				delayedDestroy.Remove(d);
				Destroy(d.Key, 0f);
			}
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			ProcessLoads();
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null)
			{
				DestroyComponent((Component)o);
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			foreach (Transform t in g.transform.Subtree().ToList())
				foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
			foreach (Transform t in g.transform.Subtree().ToList())
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && !c.gameObject.isPrefab)
			{
				if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
			}
			c.destroyed = true;
			invokes.RemoveAll(i => i.target == (object)c);
		}

		/// <summary>Copies an object with its children and components; references inside it point at the copy.</summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool old = building, oldPrefab = prefabMode;
			building = true;
			prefabMode = false;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = source.transform.position;
				copy.transform.localRotation = source.transform.rotation;
				foreach (Component c in map.Values.OfType<Component>().ToList()) FixFields(c, map);
			}
			finally { building = old; prefabMode = oldPrefab; }
			if (!building) WakeObjects(copy.transform.Subtree().Select(t => t.gameObject).ToList());
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name, src.transform is RectTransform);
			map[src] = g;
			map[src.transform] = g.transform;
			g.tag = src.tag; g.layer = src.layer; g.active = src.active;
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (src.transform is RectTransform) ((RectTransform)g.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
			foreach (Component c in src.components.Skip(1))
			{
				// MemberwiseClone copies every field, private and non-serialized ones too, where
				// Unity's Instantiate copies only serialized fields.
				Component n = (Component)memberwiseClone.Invoke(c, null);
				n.gameObject = g;
				Behaviour b = n as Behaviour;
				if (b != null) { b.awoken = b.started = b.enableCalled = false; }
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void FixFields(object o, Dictionary<object, object> map)
		{
			for (Type t = o.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string)) f.SetValue(o, CopyValue(f.GetValue(o), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object || v is string || v is Delegate) return v;
			Array a = v as Array;
			if (a != null && !a.GetType().GetElementType().IsPrimitive)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && a == null && v.GetType().Assembly != typeof(object).Assembly)
			{
				object n = memberwiseClone.Invoke(v, null);
				map[v] = n;
				FixFields(n, map);
				return n;
			}
			return v;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }
}
