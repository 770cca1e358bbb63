// Stands in for the engine's GameObject, Component, Behaviour and MonoBehaviour (with coroutines):
// an object in the scene, the parts on it and the scripts among them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_prefab;
		private readonly Transform m_transform;
		private static readonly Dictionary<string, Type> m_types = new Dictionary<string, Type>();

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

		// by class name, e.g. "iTween"
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// by class name, e.g. "AudioSource"
		public Component AddComponent(string className)
		{
			Type type;
			if (!m_types.TryGetValue(className, out type))
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = Array.Find(Types(a), x => x.Name == className && typeof(Component).IsAssignableFrom(x));
					if (t != null)
					{
						type = t;
						break;
					}
				}
				m_types[className] = type;
			}
			if (type == null)
			{
				Debug.Error("AddComponent: no component class named " + className);
				return null;
			}
			return AddComponent(type);
		}

		private static Type[] Types(Assembly a)
		{
			try
			{
				return a.GetTypes();
			}
			catch (ReflectionTypeLoadException)
			{
				return new Type[0];
			}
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
			foreach (Coroutine co in Engine.m_coroutines)
			{
				if (ReferenceEquals(co.m_owner, this) && co.m_name == methodName)
				{
					co.m_done = true;
				}
			}
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	// a running coroutine: its iterators (inner ones on top) and what it waits for
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly string m_name;
		internal bool m_done;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		private object m_wait;
		private int m_frame;
		private double m_until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_owner = owner;
			m_name = name;
			m_stack.Push(routine);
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
			if (m_wait is Coroutine)
			{
				return ((Coroutine)m_wait).m_done;
			}
			return true;
		}

		// those that yielded this coroutine go on as soon as it ends
		private void ResumeWaiting()
		{
			foreach (Coroutine co in Engine.m_coroutines.ToArray())
			{
				if (co.m_wait == this && !co.m_done && Object.Alive(co.m_owner) && co.m_owner.gameObject.activeInHierarchy)
				{
					co.Step();
				}
			}
		}

		// runs up to the next yield that waits
		internal void Step()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					m_done = true;
					Engine.Report(e);
					return;
				}
				if (m_done)
				{
					return;	// stopped from inside
				}
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0)
					{
						m_done = true;
						ResumeWaiting();
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					m_stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine && ((Coroutine)y).m_done)
				{
					continue;
				}
				m_wait = y;
				m_frame = Engine.m_frame;
				if (y is WaitForSeconds)
				{
					m_until = Engine.m_time + ((WaitForSeconds)y).m_seconds;
				}
				return;
			}
		}
	}
}
