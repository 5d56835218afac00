// Stands in for Unity's standard-assets cross-platform input (UnityStandardAssets.CrossPlatformInput):
// a registry of named virtual axes.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

		public class VirtualAxis
		{
			public string name { get; private set; }
			public float GetValue { get; private set; }
			public VirtualAxis(string name) { this.name = name; }
			public void Update(float value) { GetValue = value; }
			public void Remove() { axes.Remove(name); }
		}

		public static IEnumerable<VirtualAxis> Axes { get { return axes.Values; } }
		public static bool AxisExists(string name) { return axes.ContainsKey(name); }
		public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }
		/// <summary>
		/// A name that is not registered throws KeyNotFoundException in this stub, unlike the
		/// standard assets, which give null.
		/// </summary>
		public static VirtualAxis VirtualAxisReference(string name) { return axes[name]; }
		public static float GetAxis(string name) { VirtualAxis a; return axes.TryGetValue(name, out a) ? a.GetValue : 0f; }
	}
}
