// Stands in for the engine's built-in parts and assets: Collider, Collision, Rigidbody, Renderer,
// TrailRenderer, Camera, AudioSource, AudioClip, TextAsset, Texture2D, and Physics.Raycast.
// Nothing is simulated, drawn or heard: they keep their state.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	// what a collision message tells: the other object (a host makes it)
	public class Collision
	{
		private readonly GameObject m_other;

		public Collision(GameObject other)
		{
			m_other = other;
		}

		public GameObject gameObject { get { return m_other; } }
		public Transform transform { get { return m_other.transform; } }
	}

	// bodies move only when a script or the host moves them
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public void WakeUp()
		{
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class TrailRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float aspect = (float)Screen.width / Screen.height;

		// the active camera tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.m_scene)
				{
					Camera c = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}
	}

	// plays nothing; a sound that does not loop is over at once (the clips are blank)
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		private bool m_playing;

		public bool isPlaying { get { return m_playing && loop; } }

		public void Play()
		{
			m_playing = true;
		}

		public void Pause()
		{
			m_playing = false;
		}

		public void Stop()
		{
			m_playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		private void OnEnable()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public sealed class Texture2D : Object
	{
	}

	public struct RaycastHit
	{
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		// enabled colliders of active objects, each a box of the object's world scale around its
		// position (axis-aligned); a box holding the origin is left out
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in Engine.m_scene)
			{
				Collider col = go.activeInHierarchy ? go.GetComponent<Collider>() : null;
				if (col == null || !col.enabled)
				{
					continue;
				}
				Vector3 c = go.transform.position;
				Vector3 s = go.transform.lossyScale;
				Vector3 h = new Vector3(Math.Abs(s.x) / 2f, Math.Abs(s.y) / 2f, Math.Abs(s.z) / 2f);
				Vector3 o = origin - c;
				if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y && Math.Abs(o.z) <= h.z)
				{
					continue;
				}
				float near = 0f;
				float far = best;
				if (Slab(o.x, d.x, h.x, ref near, ref far) && Slab(o.y, d.y, h.y, ref near, ref far) && Slab(o.z, d.z, h.z, ref near, ref far))
				{
					best = near;
					found = true;
					hitInfo = new RaycastHit { distance = near, transform = go.transform };
				}
			}
			return found;
		}

		// narrows [near, far] to where the ray is between -half and half on one axis
		private static bool Slab(float o, float d, float half, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-8f)
			{
				return Math.Abs(o) <= half;
			}
			float t1 = (-half - o) / d;
			float t2 = (half - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
