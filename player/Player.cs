// The start: a short console host that does the engine's part. It registers the scenes, loads the
// main menu and runs one command a line, printing what each shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public partial class Player
{
	/// <summary>
	/// One frame of simulated time; each command that steps advances one frame of this length.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	/// <summary>
	/// The static initializer runs before Main and before the first Player is built, so the
	/// snapshot records every static as at launch.
	/// </summary>
	static readonly Dictionary<FieldInfo, object> initialStatics = SnapshotStatics();
	/// <summary>
	/// Collider pairs currently inside each other, in the order they were given.
	/// </summary>
	readonly List<KeyValuePair<Collider, Collider>> triggers = new List<KeyValuePair<Collider, Collider>>();
	public bool Quit { get { return Engine.quitRequested; } }

	public static void Main(string[] args)
	{
		string prefs = Path.Combine(Directory.GetCurrentDirectory(), "player.prefs");
		string board = null;
		int seed = -1;
		// Arguments are read as flag-value pairs. Unknown flags and a trailing lone argument are
		// ignored, and a non-numeric seed makes int.Parse throw before the player starts.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--leaderboard") board = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
		}
		Player player = new Player(prefs, board, seed);
		Console.Write(player.Output);
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
			Console.Write(player.Run(line));
	}

	/// <summary>What the start printed.</summary>
	public string Output { get; private set; }

	/// <summary>A fresh start of the program: every static of the game and the engine as at launch, saved prefs read from the file.</summary>
	public Player(string prefsFile, string leaderboardUrl = null, int seed = -1)
	{
		// Restoring first lets a second Player in the same process start as the program did at
		// launch.
		RestoreStatics();
		Engine.FixedStep += TriggerStays;
		// The default -1 leaves Random unseeded; any seed of 0 or more fixes its sequence.
		if (seed >= 0) UnityEngine.Random.InitState(seed);
		PlayerPrefs.Open(prefsFile);
		// Without a server named, the board posts to the loopback stand-in's port and fails quietly
		// when it is not running.
		VelrinorBoard.baseUrl = leaderboardUrl ?? "http://127.0.0.1:8765/velrinor";
		RegisterScenes();
		Output = Capture(() => { Engine.LoadNow(0); Engine.Step(FrameTime); });
	}

	static Dictionary<FieldInfo, object> SnapshotStatics()
	{
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (Assembly a in new[] { typeof(Game).Assembly, typeof(Engine).Assembly })
			foreach (Type t in a.GetTypes().Where(t => !t.IsGenericTypeDefinition))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Constants and readonly statics are skipped and never written back;
					// initialStatics itself is readonly, so it is not part of the snapshot.
					if (f.IsLiteral || f.IsInitOnly) continue;
					object v = f.GetValue(null);
					// Arrays are copied shallowly, so later writes into them do not reach the
					// snapshot.
					values[f] = v is Array ? ((Array)v).Clone() : v;
				}
		return values;
	}

	static void RestoreStatics()
	{
		foreach (KeyValuePair<FieldInfo, object> kv in initialStatics)
		{
			object v = kv.Value;
			// Arrays are cloned again, keeping the snapshot untouched for later restores. Other
			// class instances with a parameterless constructor are replaced by a freshly
			// constructed one, not a copy of their launch contents, so a static list comes back
			// empty. Strings, delegates, Unity objects, value types and classes without such a
			// constructor return as saved.
			if (v is Array) v = ((Array)v).Clone();
			else if (v != null && !(v is string) && !(v is Delegate) && !(v is UnityEngine.Object) && v.GetType().IsClass
				&& v.GetType().GetConstructor(Type.EmptyTypes) != null)
				v = Activator.CreateInstance(v.GetType());
			kv.Key.SetValue(null, v);
		}
	}

	static string Capture(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// An exception's message is printed into the captured text, and the finally puts the
		// console back even then.
		try { action(); }
		catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}

	static void Frames(float seconds)
	{
		// The count is rounded: 0.5 s gives 30 steps, and anything under half a frame gives none.
		for (int i = 0, n = Mathf.RoundToInt(seconds / FrameTime); i < n; i++) Engine.Step(FrameTime);
	}

	/// <summary>Runs one command line and returns what it printed.</summary>
	public string Run(string line)
	{
		line = line.Trim();
		string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		return Capture(() => Execute(a, line));
	}

	void Execute(string[] a, string line)
	{
		// Most commands step one frame after acting; speed, show, active, where, prefs and quit do
		// not, and wait steps its own count. A missing argument throws an index error, which
		// Capture prints.
		switch (a[0])
		{
			case "click":
				// An optional fourth word names an object that is passed as the method's one
				// argument.
				Click(Find(a[1]), a[2], a.Length > 3 ? Find(a[3]) : null);
				Engine.Step(FrameTime);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
				Engine.Step(FrameTime);
				break;
			case "tap":
				Touch(new Vector2(Float(a[1]), Float(a[2])), TouchPhase.Began, true);
				Engine.Step(FrameTime);
				// Clearing the touches afterwards keeps the tap from lasting into later frames.
				Input.touches = new Touch[0];
				break;
			case "touch":
				Vector2 p = new Vector2(Float(a[1]), Float(a[2]));
				Touch(p, TouchPhase.Began, true);
				Engine.Step(FrameTime);
				// The touch is held stationary until about the given duration. For example, 0.1 s
				// gives the began frame, roughly five stationary frames and the ended frame, with
				// the axes printed while the touch is still held.
				for (float t = FrameTime; t < Float(a[3]); t += FrameTime)
				{
					Touch(p, TouchPhase.Stationary, false);
					Engine.Step(FrameTime);
				}
				foreach (CrossPlatformInputManager.VirtualAxis axis in CrossPlatformInputManager.Axes)
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "axis {0} = {1}", axis.name, axis.GetValue));
				Touch(p, TouchPhase.Ended, false);
				Engine.Step(FrameTime);
				Input.touches = new Touch[0];
				break;
			case "mouseup":
				Engine.SendMessage(Find(a[1]), "OnMouseUp");
				Engine.Step(FrameTime);
				break;
			case "collide":
				Collide(Find(a[1]), Find(a[2]), Float(a[3]), a.Length > 4 ? a[4] : null);
				Engine.Step(FrameTime);
				break;
			case "trigger":
			case "untrigger":
				Trigger(Find(a[1]), Find(a[2]), a[0] == "trigger");
				Engine.Step(FrameTime);
				break;
			case "speed":
				GameObject car = Find(a[1]);
				car.GetComponent<Rigidbody>().velocity = car.transform.forward * Float(a[2]);
				break;
			case "type":
				// The text is the rest of the line after the object's name, spaces kept.
				int end = line.IndexOf(a[1], a[0].Length, StringComparison.Ordinal) + a[1].Length;
				Find(a[1]).GetComponent<InputField>().text = end < line.Length ? line.Substring(end + 1) : "";
				Engine.Step(FrameTime);
				break;
			case "wait":
				Frames(Float(a[1]));
				break;
			case "focus":
				foreach (GameObject g in Roots()) foreach (Transform t in All(g.transform)) Engine.SendMessage(t.gameObject, "OnApplicationFocus", bool.Parse(a[1]));
				Engine.Step(FrameTime);
				break;
			case "show":
				Show(a.Length > 1 ? Find(a[1]) : null);
				break;
			case "active":
				// activeInHierarchy is used, so an object under an inactive parent prints false.
				Console.WriteLine(Find(a[1]).activeInHierarchy ? "true" : "false");
				break;
			case "where":
				Transform w = Find(a[1]).transform;
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:F2} {1:F2} {2:F2} yaw {3:F1}", w.position.x, w.position.y, w.position.z, w.eulerAngles.y));
				break;
			case "prefs":
				foreach (KeyValuePair<string, object> kv in PlayerPrefs.All())
					Console.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
				break;
			case "quit":
				Engine.quitRequested = true;
				break;
			default:
				Console.WriteLine("unknown command " + a[0]);
				break;
		}
	}

	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Touch(Vector2 p, TouchPhase phase, bool press)
	{
		// One touch replaces any earlier ones, and a press also presses the mouse at the same
		// point.
		Input.touches = new[] { new Touch { position = p, phase = phase } };
		if (press) Input.PressMouse(p);
	}

	/// <summary>A UI button: calls that public method on a component of the object.</summary>
	static void Click(GameObject target, string method, GameObject arg)
	{
		// The first component, in GetComponents order, with a public instance method of that name
		// is called. It must take no argument, or one when arg is given. The search stops there
		// even if the call throws, and the method's own exception type and message are printed.
		foreach (Component c in target.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			try { m.Invoke(c, arg == null ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
			return;
		}
		Console.WriteLine("no method " + method + " on " + target.name);
	}

	static Collider ColliderOf(GameObject g)
	{
		// An object without a collider is given a BoxCollider, which stays on it.
		return g.GetComponent<Collider>() ?? g.AddComponent<BoxCollider>();
	}

	/// <summary>OnCollisionEnter on both, the contact at the named child collider of the first.</summary>
	static void Collide(GameObject first, GameObject other, float speed, string colliderName)
	{
		// The named collider is looked up as a child of first, or else anywhere through Find.
		Collider mine = colliderName == null ? ColliderOf(first) : ColliderOf(first.transform.Find(colliderName) != null ? first.transform.Find(colliderName).gameObject : Find(colliderName));
		Collider theirs = ColliderOf(other);
		// The normal points from other to the first's collider, falling back to first's backward
		// direction when the two coincide. Each side gets the mirrored normal and velocity, with
		// the midpoint as the contact.
		Vector3 normal = (mine.transform.position - other.transform.position).normalized;
		if (normal == Vector3.zero) normal = -first.transform.forward;
		Vector3 point = (mine.transform.position + other.transform.position) / 2f;
		Collision toFirst = new Collision { gameObject = other, collider = theirs, relativeVelocity = -normal * speed,
			contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = mine, otherCollider = theirs } } };
		Collision toOther = new Collision { gameObject = first, collider = mine, relativeVelocity = normal * speed,
			contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = theirs, otherCollider = mine } } };
		Engine.SendMessage(first, "OnCollisionEnter", toFirst);
		Engine.SendMessage(other, "OnCollisionEnter", toOther);
	}

	/// <summary>OnTriggerEnter on both (then Stay each fixed step), or OnTriggerExit.</summary>
	void Trigger(GameObject a, GameObject b, bool enter)
	{
		Collider ca = ColliderOf(a), cb = ColliderOf(b);
		// Removing first keeps one entry per pair. Pairs match in order, so untrigger must name
		// the objects in the same order as trigger to stop the Stay messages.
		triggers.RemoveAll(p => p.Key == ca && p.Value == cb);
		if (enter) triggers.Add(new KeyValuePair<Collider, Collider>(ca, cb));
		string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
		Engine.SendMessage(a, message, cb);
		Engine.SendMessage(b, message, ca);
	}

	void TriggerStays()
	{
		// Destroyed colliders test false and are dropped before any message is sent.
		triggers.RemoveAll(p => !p.Key || !p.Value);
		// Iterating over a copy lets handlers change the trigger list meanwhile.
		foreach (KeyValuePair<Collider, Collider> p in triggers.ToList())
		{
			Engine.SendMessage(p.Key.gameObject, "OnTriggerStay", p.Value);
			Engine.SendMessage(p.Value.gameObject, "OnTriggerStay", p.Key);
		}
	}

	static IEnumerable<GameObject> Roots()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject).Distinct().ToList();
	}

	static IEnumerable<Transform> All(Transform t)
	{
		yield return t;
		foreach (Transform c in t) foreach (Transform d in All(c)) yield return d;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	/// <summary>An object by name or by path, active ones first.</summary>
	public static GameObject Find(string name)
	{
		List<Transform> all = Engine.AllObjects().Select(g => g.transform).ToList();
		// Matches the full path, a path ending in /name, or the bare name. Active objects come
		// first, then a full path before a name before a suffix, then the shallower object;
		// between an active Canvas/HudScreen/Money and a hidden Canvas/PauseScreen/Money, the
		// first wins.
		Transform found = all.Where(t => PathOf(t) == name || PathOf(t).EndsWith("/" + name) || t.name == name)
			.OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).ThenBy(t => PathOf(t) == name ? 0 : t.name == name ? 1 : 2)
			.ThenBy(t => PathOf(t).Count(c => c == '/')).FirstOrDefault();
		if (found == null) throw new ArgumentException("no object " + name);
		return found.gameObject;
	}

	/// <summary>path = value for each active Text, InputField (quoted) and Slider.</summary>
	static void Show(GameObject under)
	{
		IEnumerable<Transform> list = under != null ? All(under.transform) : Roots().SelectMany(r => All(r.transform));
		foreach (Transform t in list.Where(t => t.gameObject.activeInHierarchy))
		{
			foreach (Component c in t.GetComponents<Component>())
			{
				// Slider values print with up to two decimals, so 0.5 prints 0.5 and 1 prints 1.
				if (c is Text) Console.WriteLine(PathOf(t) + " = " + ((Text)c).text);
				else if (c is InputField) Console.WriteLine(PathOf(t) + " = \"" + ((InputField)c).text + "\"");
				else if (c is Slider) Console.WriteLine(PathOf(t) + " = " + ((Slider)c).value.ToString("0.##", CultureInfo.InvariantCulture));
			}
		}
	}
}
