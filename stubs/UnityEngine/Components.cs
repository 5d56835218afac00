// Stands in for the Unity engine's built-in components (UnityEngine): Camera, Rigidbody, colliders
// and collisions, AudioSource, Animation, ParticleSystem, Material and MeshRenderer. No renderer and
// no physics solver: a rigidbody only slows by its drag and moves by its velocity; the player
// delivers contacts; a linecast is blocked only by solid box colliders, as boxes of position ± scale/2.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass = 1f;
		public float drag;
		bool sleeping;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
			sleeping = false;
		}
		public bool IsSleeping() { return sleeping; }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		/// <summary>
		/// Unity applies gravity to a rigidbody by default and resolves its collisions; this step
		/// does neither, so a body only keeps its velocity, slowed by drag.
		/// </summary>
		internal void Step(float dt)
		{
			if (sleeping) return;
			velocity *= Mathf.Max(0f, 1f - drag * dt);
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		/// <summary>True when the segment crosses a solid box collider on a layer of the mask.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			// Unity's Linecast tests every kind of collider, honours a box's rotation and by
			// default hits triggers too; here only non-trigger BoxColliders count, as unrotated
			// boxes.
			return Object.FindObjectsOfType<BoxCollider>().Any(b => !b.isTrigger && (layerMask & 1 << b.gameObject.layer) != 0 && Crosses(b.transform, start, end));
		}

		/// <summary>Clips the segment against the box's three slabs; it crosses when some part is left.</summary>
		static bool Crosses(Transform box, Vector3 start, Vector3 end)
		{
			Vector3 half = box.lossyScale * 0.5f;
			float[] s = { start.x, start.y, start.z }, d = { end.x - start.x, end.y - start.y, end.z - start.z };
			float[] lo = { box.position.x - half.x, box.position.y - half.y, box.position.z - half.z };
			float[] hi = { box.position.x + half.x, box.position.y + half.y, box.position.z + half.z };
			float enter = 0f, exit = 1f;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (s[i] < lo[i] || s[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - s[i]) / d[i], t2 = (hi[i] - s[i]) / d[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter <= exit;
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts two seconds here, while in Unity the length comes from the audio data.
		/// </summary>
		public float length = 2f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip = new AudioClip();
		public bool mute;
		public bool playOnAwake;
		public bool loop;
		float playingUntil = -1f;
		public bool isPlaying { get { return playingUntil >= 0f && (loop || Time.realtimeSinceStartup < playingUntil); } }
		public void Play()
		{
			playingUntil = Time.realtimeSinceStartup + clip.length;
			Console.WriteLine("play " + name + (mute ? " (muted)" : ""));
		}
		public void Stop() { playingUntil = -1f; }
		void OnEnable() { if (playOnAwake) Play(); }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		public bool Play() { playing = "default"; return true; }
		public bool Play(string name) { playing = name; return true; }
		public void Stop() { playing = null; }
		public bool isPlaying { get { return playing != null; } }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public float startSize = 1f;
		public int maxParticles = 1000;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { object v; return props.TryGetValue(n, out v) ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public void SetTextureOffset(string n, Vector2 o) { props[n + "_ST"] = o; }
		public Vector2 GetTextureOffset(string n) { object v; return props.TryGetValue(n + "_ST", out v) ? (Vector2)v : Vector2.zero; }
	}

	public class MeshRenderer : Component
	{
		public Material sharedMaterial;
	}
}
