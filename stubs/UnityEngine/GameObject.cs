// Stands in for the engine's GameObject, Component, Behaviour and MonoBehaviour (with coroutines):
// an object in the scene, the parts on it and the scripts among them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Scene objects keep their parts in a list with the Transform first, add themselves to
	/// Engine.m_scene when built, and pass activation, enabling and newly added parts to
	/// Engine.Refresh; lookups by type or name give the first match in list order, and coroutines
	/// are run by the engine through Ready and Step.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_prefab;
		private readonly Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.m_scene.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which reports an error when
		/// a tag that is not defined in the project is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf != value)
			{
				m_activeSelf = value;
				Engine.Refresh(this);
			}
		}

		// Unity 4 shortcuts
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// T may be a base class or an interface
		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		// every one of type T (the host's show lists them)
		public T[] GetComponents<T>()
		{
			return m_components.OfType<T>().ToArray();
		}

		// by exact class name, e.g. "iTween"
		public Component GetComponent(string type)
		{
			return m_components.Find(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// by class name, e.g. "AudioSource"
		public Component AddComponent(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className) ?? a.GetType("UnityEngine." + className);
				if (t != null && typeof(Component).IsAssignableFrom(t))
				{
					return AddComponent(t);
				}
			}
			Debug.Error("AddComponent: no component class named " + className);
			return null;
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.Refresh(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, options);
		}

		// an active scene object of that name
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.m_scene)
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awake;		// Awake was sent
		internal bool m_onEnabled;	// OnEnable was sent last (not OnDisable): active and enabled
		internal bool m_started;	// Start was sent

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public override string name
		{
			get { return (object)m_gameObject != null ? m_gameObject.name : base.name; }
			set { m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		/// <summary>
		/// A plain string comparison in this stub; Unity reports an error when the tag compared
		/// against is not defined in the project.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return m_gameObject.tag == tag;
		}

		public Collider collider { get { return m_gameObject.collider; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return m_gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					Engine.Refresh(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		// a method of this script by name, private ones too
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo[] ms = Engine.Methods(GetType(), methodName);
			MethodInfo m = ms == null ? null : Array.Find(ms, x => x.GetParameters().Length == 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.Error("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Engine.Report(e.InnerException);
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		// stops those started by that name
		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	// a running coroutine: its iterator and what it waits for
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly string m_name;
		internal bool m_done;
		private readonly IEnumerator m_routine;
		private object m_wait;
		private int m_frame;
		private double m_until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_owner = owner;
			m_name = name;
			m_routine = routine;
		}

		// may it go on now (in the coroutine pass, or the end-of-frame one)?
		internal bool Ready(bool endOfFrame)
		{
			if (m_wait is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || Engine.m_frame <= m_frame)
			{
				return false;
			}
			if (m_wait is WaitForSeconds)
			{
				return Engine.m_time + Engine.Eps >= m_until;
			}
			if (m_wait is WWW)
			{
				return ((WWW)m_wait).isDone;
			}
			return true;
		}

		// runs up to the next yield
		internal void Step()
		{
			try
			{
				if (!m_routine.MoveNext())
				{
					m_done = true;
					return;
				}
			}
			catch (Exception e)
			{
				m_done = true;
				Engine.Report(e);
				return;
			}
			m_wait = m_routine.Current;
			m_frame = Engine.m_frame;
			if (m_wait is WaitForSeconds)
			{
				m_until = Engine.m_time + ((WaitForSeconds)m_wait).m_seconds;
			}
		}
	}
}
