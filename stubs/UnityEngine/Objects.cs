// Stands in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform. No renderer; lifecycle calls come from Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives the bare name in this stub, unlike Unity, which appends the type in parentheses,
		/// as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Engine.Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { Engine.Destroy(o, t); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object c = Engine.Clone(original);
			Transform t = c is GameObject ? ((GameObject)c).transform : ((Component)c).transform;
			t.position = position;
			t.rotation = rotation;
			return c;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>()
				.Where(c => !(c is Behaviour) || ((Behaviour)(object)c).enabled).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
		{
			foreach (Type t in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform))) AddComponent(t);
		}
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			isPrefab = Engine.prefabMode;
			components.Add(rect ? new RectTransform() : new Transform());
			components[0].gameObject = this;
			if (!isPrefab) Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> subtree = transform.Subtree().Select(t => t.gameObject).ToList();
			Dictionary<GameObject, bool> was = subtree.ToDictionary(g => g, g => g.activeInHierarchy);
			active = value;
			foreach (GameObject g in subtree)
				if (was[g] != g.activeInHierarchy) Engine.ActivationChanged(g, g.activeInHierarchy);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			return transform.Subtree().Where(t => t.gameObject.activeInHierarchy || t == transform).SelectMany(t => t.gameObject.components).OfType<T>().FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>()
		{
			return transform.Subtree().Where(t => t.gameObject.activeInHierarchy || t == transform).SelectMany(t => t.gameObject.components).OfType<T>().ToArray();
		}
		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!isPrefab && !Engine.building && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		/// <summary>Finds an active object by name, or by a path of names from a root.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects.ToList())
			{
				if (!g.activeInHierarchy || g.destroyed) continue;
				if (name.Contains("/"))
				{
					string[] parts = name.TrimStart('/').Split('/');
					if (g.transform.parent != null || g.name != parts[0]) continue;
					Transform t = g.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				else if (g.name == name) return g;
			}
			return null;
		}

		/// <summary>
		/// Any tag string is accepted in this stub, so an undefined tag gives an empty array,
		/// unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken, started, enableCalled;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (awoken && gameObject.activeInHierarchy) Engine.SetEnabledState(this, value);
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal int readyFrame;
		internal float resumeAt;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation { target = this, method = method, at = Time.time + time }); }
		public bool IsInvoking(string method) { return Engine.invokes.Any(i => i.target == this && i.method == method); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == (object)this); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == method); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method)
		{
			return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), method, 0).Invoke(this, null));
		}
		public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == (object)this)) c.done = true; }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform d in c.Subtree()) yield return d;
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (wasActive != gameObject.activeInHierarchy)
				foreach (Transform t in Subtree()) Engine.ActivationChanged(t.gameObject, t.gameObject.activeInHierarchy);
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int i) { return children[i]; }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>
		/// Internal in this stub, while Unity exposes lossyScale publicly as a read-only property.
		/// </summary>
		internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public void Translate(Vector3 d, Space space = Space.Self) { position += space == Space.Self ? rotation * d : d; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler, Space space = Space.Self)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Transform target, Vector3 worldUp) { rotation = Quaternion.LookRotation(target.position - position, worldUp); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// Reads and writes localPosition's x and y in this stub, unlike Unity, which measures
		/// anchoredPosition from the anchor reference point using the anchors and pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// Built from sizeDelta alone around a centred pivot in this stub; Unity's rect also
		/// depends on the anchors and the pivot, and sizeDelta equals the size only when the
		/// anchors meet.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
