// Helpers for the scene builders: objects, UI objects, labels, frames and sounds made the way the
// game's scripts look them up.
using UnityEngine;
using UnityEngine.UI;

static class Builder
{
	/// <summary>
	/// Creates an object with only a plain Transform, at the scene root unless a parent is given;
	/// Place then applies the parent, tag and activity.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		Place(g, parent, tag, active);
		return g;
	}

	public static GameObject Ui(string name, Transform parent, bool active = true)
	{
		// The RectTransform is requested at creation, so every UI object has one, and casting its
		// transform to RectTransform elsewhere holds.
		GameObject g = new GameObject(name, typeof(RectTransform));
		Place(g, parent, null, active);
		return g;
	}

	static void Place(GameObject g, Transform parent, string tag, bool active)
	{
		// With worldPositionStays false, the new object keeps its zero local position, so later At
		// calls place it in the parent's space.
		if (parent != null) g.transform.SetParent(parent, false);
		if (tag != null) g.tag = tag;
		if (!active) g.SetActive(false);
	}

	/// <summary>
	/// Writes local values, relative to the parent, and replaces any earlier rotation with a yaw
	/// about the vertical axis; returning the object lets Obj, At and Add chain.
	/// </summary>
	public static GameObject At(this GameObject g, float x, float y, float z, float yaw = 0f)
	{
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
		return g;
	}

	public static T Add<T>(this GameObject g) where T : Component, new()
	{
		return g.AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		Text t = Ui(name, parent, active).Add<Text>();
		t.text = text;
		return t;
	}

	public static Button Btn(string name, Transform parent, bool active = true)
	{
		return Ui(name, parent, active).Add<Button>();
	}

	public static Slider Bar(string name, Transform parent, float min = 0f, float max = 1f)
	{
		Slider s = Ui(name, parent).Add<Slider>();
		s.minValue = min;
		s.maxValue = max;
		return s;
	}

	/// <summary>A popup frame with its text label; hidden until the game opens it.</summary>
	public static GarageFrameProperty Frame(string name, Transform parent, bool active = false)
	{
		// The label is active itself, but it shows only once the frame object is active.
		GameObject g = Ui(name, parent, active);
		GarageFrameProperty f = g.Add<GarageFrameProperty>();
		f.textValue = Label("Text", g.transform);
		return f;
	}

	public static AudioSource Sound(string name, Transform parent, string tag, bool music = false, bool active = true)
	{
		AudioSource s = Obj(name, parent, tag, active).Add<AudioSource>();
		// One flag sets both fields: music sources start by themselves and repeat, while the
		// others wait to be played and play once.
		s.playOnAwake = music;
		s.loop = music;
		return s;
	}

	public static MeshRenderer Mesh(string name, Transform parent)
	{
		MeshRenderer r = Obj(name, parent).Add<MeshRenderer>();
		// Each renderer gets its own new Material named after its object, so changing one does not
		// change another.
		r.sharedMaterial = new Material { name = name };
		return r;
	}
}
