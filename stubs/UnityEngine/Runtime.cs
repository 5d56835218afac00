// Stands in for the Unity engine's services (UnityEngine): Time, Input, Screen, Application,
// PlayerPrefs, Debug, Gizmos, Resources, SystemInfo and the editor attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// Moves realtimeSinceStartup by the simulated step in this stub, while Unity's follows the
		/// real clock and ignores timeScale; time and deltaTime scale by timeScale in both.
		/// </summary>
		internal static void Advance(float dt)
		{
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode { None, Escape, Space }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	/// <summary>Input for one frame, fed by the player.</summary>
	public static class Input
	{
		static List<KeyCode> keys = new List<KeyCode>();
		static bool mouseDown;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 can report a press in this stub; Unity reports each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void PressMouse(Vector2 p) { mouseDown = true; mousePosition = p; }
		internal static void Clear() { keys.Clear(); mouseDown = false; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the current screen or
		/// window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return Engine.SceneName(loadedLevel); } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index, false); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name), false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(Engine.SceneIndex(name), true); }
		public static void Quit() { Engine.quitRequested = true; Console.WriteLine("quit"); }
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	/// <summary>Saved for real to the file that the player names (one "type key value" line per key).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		public static void Open(string path)
		{
			file = path == null ? null : Path.GetFullPath(path);
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = Uri.UnescapeDataString(p[2]);
				values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
			}
		}

		static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.OrderBy(k => k.Key, StringComparer.Ordinal).Select(k =>
				(k.Value is int ? "i" : k.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(k.Key) + "\t" +
				Uri.EscapeDataString(Convert.ToString(k.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}

		public static IEnumerable<KeyValuePair<string, object>> All() { return values.OrderBy(k => k.Key, StringComparer.Ordinal); }

		static T Get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static int GetInt(string key, int def = 0) { return Get(key, def); }
		public static float GetFloat(string key, float def = 0f) { return Get(key, def); }
		public static string GetString(string key, string def = "") { return Get(key, def); }
		/// <summary>
		/// Each setter writes the file at once in this stub; Unity keeps changes in memory until
		/// PlayerPrefs.Save or a normal quit.
		/// </summary>
		public static void SetInt(string key, int v) { values[key] = v; Save(); }
		public static void SetFloat(string key, float v) { values[key] = v; Save(); }
		public static void SetString(string key, string v) { values[key] = v; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	/// <summary>Editor drawing: does nothing outside the editor.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Resources
	{
		/// <summary>Prefabs the player registers; art is a blank placeholder.</summary>
		public static Object Load(string path) { return Engine.LoadPrefab(path); }
		public static void UnloadUnusedAssets() { }
	}

	public static class SystemInfo
	{
		/// <summary>Stable per device: this machine with the prefs file that stands for the device's storage.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (var sha = System.Security.Cryptography.SHA1.Create())
					return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName + PlayerPrefs.file))).Replace("-", "").ToLowerInvariant();
			}
		}
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type type) { m_Type0 = type; } }
	public class ExecuteInEditMode : Attribute { }
}
