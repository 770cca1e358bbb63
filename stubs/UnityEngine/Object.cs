// Stands in for UnityEngine.Object: the base of what the engine owns (name, Instantiate, Destroy,
// FindObjectOfType), where a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool Alive(Object o)
		{
			return (object)o != null && !o.m_destroyed;
		}

		// a destroyed object equals null
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = !Alive(a);
			bool bGone = !Alive(b);
			if (aGone || bGone)
			{
				return aGone && bGone;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		// at the end of the frame (or after t seconds of game time)
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null)
			{
				Engine.m_destroys.Add(new KeyValuePair<Object, double>(obj, Engine.m_time + t));
			}
		}

		// the first component of that type on an active scene object
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.m_scene)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object Instantiate(Object original)
		{
			Transform t = Root(original).transform;
			return Clone(original, t.m_localPosition, t.m_localRotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		private static GameObject Root(Object original)
		{
			GameObject go = original as GameObject;
			return (object)go != null ? go : ((Component)original).gameObject;
		}

		// clones the whole hierarchy; references into it are pointed at the clone's counterparts
		private static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject root = Root(original);
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneObject(root, null, map);
			copy.name = root.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				}
			}
			Engine.Refresh(copy);
			return (Object)map[original];
		}

		private static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.m_activeSelf = src.m_activeSelf;
			Transform from = src.transform;
			Transform to = dst.transform;
			to.m_localPosition = from.m_localPosition;
			to.m_localRotation = from.m_localRotation;
			to.m_localScale = from.m_localScale;
			to.Attach(parent);
			map[src] = dst;
			map[from] = to;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
				{
					continue;
				}
				// a new instance, so that field initialisers run
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = dst;
				if (c is Behaviour)
				{
					((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				}
				dst.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in from.m_children)
			{
				CloneObject(child.gameObject, to, map);
			}
			return dst;
		}

		private static readonly object m_skip = new object();

		// the fields the engine would serialise: public ones, not [NonSerialized]
		private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			// Only public fields are copied in this stub, so a private field marked
			// [SerializeField] keeps the new instance's initial value, unlike Unity, whose
			// Instantiate copies such fields.
			for (Type t = type; t != null && !Engine.IsCore(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					object v = CopyValue(f.GetValue(src), map);
					if (v != m_skip)
					{
						f.SetValue(dst, v);
					}
				}
			}
		}

		private static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return v;
			}
			if (v is Object)
			{
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					n.SetValue(Element(a.GetValue(i), map), i);
				}
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					n.Add(Element(e, map));
				}
				return n;
			}
			// a serialisable plain class of the game's or the stand-ins' own: a deep copy
			bool own = !t.Assembly.GetName().Name.StartsWith("System");
			if (own && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, t, map);
				return n;
			}
			return m_skip;
		}

		private static object Element(object e, Dictionary<object, object> map)
		{
			object v = CopyValue(e, map);
			return v == m_skip ? e : v;
		}
	}
}
