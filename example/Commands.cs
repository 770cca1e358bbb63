// The host's input: one typed command a line (the player's touches, keys, tilt and the physics contacts),
// shared by the example and the tests. Names with spaces go in double quotes; NAME#N is the Nth object of
// that name (the stage buttons are all "StageButton(Clone)"). A command that cannot be done says why;
// each one that acts then runs one frame (wait runs its own).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
	public static bool quit;	// the player typed quit

	private static readonly string[] m_forms =
	{
		"click NAME", "send NAME METHOD [ARG]", "gui TEXT", "keys H V", "key K", "tilt X Y", "stick X Y", "put NAME X Y Z",
		"enter A B", "exit A B", "hit A B", "wait SECONDS", "show NAME", "pause", "resume", "quit"
	};
	private static readonly List<GameObject[]> m_touching = new List<GameObject[]>();	// trigger contacts

	// runs one command; prints and returns what it has to say ("" when all went well)
	public static string Do(string line)
	{
		List<string> w = Split(line);
		string reply;
		try
		{
			reply = w.Count == 0 ? "" : Run(w);
		}
		catch (FormatException)
		{
			reply = "not a number in: " + line;
		}
		if (reply != "")
		{
			Console.WriteLine(reply);
		}
		return reply;
	}

	private static string Run(List<string> w)
	{
		string form = Array.Find(m_forms, u => u.Split(' ')[0] == w[0]);
		if (form == null)
		{
			return "unknown command: " + w[0] + " (commands: " + string.Join(", ", m_forms) + ")";
		}
		int need = form.Split(' ').Count(p => !p.StartsWith("["));
		if (w.Count < need)
		{
			return "usage: " + form;
		}
		GameObject a = null;
		GameObject b = null;
		if (form.Contains("NAME") || form.Contains(" A B"))
		{
			a = Find(w[1]);
			if (a == null)
			{
				return "object not found: " + w[1];
			}
		}
		if (form.Contains(" A B"))
		{
			b = Find(w[2]);
			if (b == null)
			{
				return "object not found: " + w[2];
			}
		}
		switch (w[0])
		{
			case "click":
				return Message(a, "OnClick", null);
			case "send":
				return Message(a, w[2], w.Count > 3 ? w[3] : null);
			case "gui":
				Engine.PressButton(string.Join(" ", w.Skip(1)));
				break;
			case "keys":
				Input.SetAxis("Horizontal", Number(w[1]));
				Input.SetAxis("Vertical", Number(w[2]));
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(w[1], true, out key))
				{
					return "unknown key: " + w[1];
				}
				Engine.PressKey(key);
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Input.acceleration.z);
				break;
			case "stick":
				Vector2 axis = new Vector2(Number(w[1]), Number(w[2]));
				if (axis.x == 0f && axis.y == 0f)
				{
					EasyJoystick.MoveEnd();
				}
				else
				{
					EasyJoystick.Move(axis);
				}
				break;
			case "put":
				a.transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
				break;
			case "enter":
			case "exit":
			case "hit":
				return Contact(w[0], a, b);
			case "wait":
				// the frames one by one, for the contacts' OnTriggerStay
				for (int n = (int)Math.Ceiling((Number(w[1]) - 1e-4) / Engine.frameTime); n > 0 && !Engine.quitRequested; n--)
				{
					Step();
				}
				return "";
			case "show":
				return Show(a);
			case "pause":
			case "resume":
				Engine.Broadcast("OnApplicationPause", w[0] == "pause");
				break;
			case "quit":
				quit = true;
				return "";
		}
		Step();
		return "";
	}

	// a message from a widget or a plug-in to the scripts of an active object
	private static string Message(GameObject go, string method, object arg)
	{
		if (!go.activeInHierarchy)
		{
			return go.name + " is not active";
		}
		bool has = go.GetComponents<Component>().Any(c => c is MonoBehaviour && Engine.Methods(c.GetType(), method) != null);
		if (!has)
		{
			return go.name + " has no " + method;
		}
		go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		Step();
		return "";
	}

	// trigger contacts (enter, exit) and collisions (hit) between two active objects with colliders
	private static string Contact(string kind, GameObject a, GameObject b)
	{
		foreach (GameObject go in new[] { a, b })
		{
			if (!go.activeInHierarchy)
			{
				return go.name + " is not active";
			}
			if (go.GetComponent<Collider>() == null)
			{
				return go.name + " has no collider";
			}
		}
		int at = m_touching.FindIndex(p => (p[0] == a && p[1] == b) || (p[0] == b && p[1] == a));
		if (kind == "enter")
		{
			if (at >= 0)
			{
				return a.name + " and " + b.name + " are touching already";
			}
			a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			Step();
			m_touching.Add(new[] { a, b });	// staying from the next frame on
			return "";
		}
		if (kind == "exit")
		{
			if (at < 0)
			{
				return a.name + " and " + b.name + " are not touching";
			}
			m_touching.RemoveAt(at);
			a.SendMessage("OnTriggerExit", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnTriggerExit", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			a.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnCollisionEnter", new Collision(a), SendMessageOptions.DontRequireReceiver);
		}
		Step();
		return "";
	}

	// one frame; the trigger contacts still there get OnTriggerStay first (gone or hidden ones end)
	private static void Step()
	{
		m_touching.RemoveAll(p => p[0] == null || p[1] == null || !p[0].activeInHierarchy || !p[1].activeInHierarchy);
		foreach (GameObject[] p in m_touching.ToArray())
		{
			p[0].SendMessage("OnTriggerStay", p[1].GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			p[1].SendMessage("OnTriggerStay", p[0].GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		}
		Engine.Frame();
	}

	// NAME, or NAME#N for the Nth scene object of that name, inactive ones too
	private static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#');
		int n;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
		{
			return Engine.objects.Where(go => go.name == name.Substring(0, hash)).Skip(n - 1).FirstOrDefault();
		}
		return Engine.FindAny(name);
	}

	// the object: active or not, where, its children and each component with its public fields
	private static string Show(GameObject go)
	{
		Transform t = go.transform;
		string state = !go.activeSelf ? "inactive" : go.activeInHierarchy ? "active" : "active (a parent is not)";
		StringBuilder s = new StringBuilder();
		s.Append(go.name + ": " + state + ", tag " + go.tag + ", at " + Text(t.position) + ", angles " + Text(t.eulerAngles) + ", scale " + Text(t.localScale));
		List<string> children = new List<string>();
		foreach (Transform child in t)
		{
			children.Add(child.name + (child.gameObject.activeSelf ? "" : " (inactive)"));
		}
		if (children.Count > 0)
		{
			s.Append("\n  children: " + string.Join(", ", children));
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform)
			{
				continue;
			}
			Behaviour be = c as Behaviour;
			s.Append("\n  " + c.GetType().Name + ((object)be != null && !be.enabled ? " (disabled)" : "") + ":");
			for (Type type = c.GetType(); !Engine.IsCore(type); type = type.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
				foreach (FieldInfo f in type.GetFields(flags))
				{
					s.Append(" " + f.Name + "=" + Text(f.GetValue(c)));
				}
				foreach (PropertyInfo p in type.GetProperties(flags))
				{
					if (p.CanRead && p.GetIndexParameters().Length == 0)
					{
						s.Append(" " + p.Name + "=" + Text(p.GetValue(c)));
					}
				}
			}
		}
		return s.ToString();
	}

	private static string Text(object v)
	{
		UnityEngine.Object o = v as UnityEngine.Object;
		if ((object)o != null)
		{
			return o == null ? "null (destroyed)" : o.name;
		}
		switch (v)
		{
			case null:
				return "null";
			case string str:
				return "\"" + str + "\"";
			case float f:
				return f.ToString("0.###", CultureInfo.InvariantCulture);
			case bool on:
				return on ? "true" : "false";
			case Vector3 p:
				return "(" + Text(p.x) + ", " + Text(p.y) + ", " + Text(p.z) + ")";
			case Vector2 q:
				return "(" + Text(q.x) + ", " + Text(q.y) + ")";
			case Quaternion r:
				return Text(r.eulerAngles);
			case Delegate d:
				return string.Join("+", d.GetInvocationList().Select(m => m.Method.Name));
			case IEnumerable list:
				List<string> items = list.Cast<object>().Select(Text).ToList();
				return "[" + string.Join(", ", items.Take(10)) + (items.Count > 10 ? ", ... " + items.Count + " in all" : "") + "]";
		}
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	private static float Number(string s)
	{
		return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	// words separated by blanks; double quotes hold blanks in a word
	private static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
				word = word ?? new StringBuilder();
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null)
				{
					words.Add(word.ToString());
					word = null;
				}
			}
			else
			{
				word = (word ?? new StringBuilder()).Append(c);
			}
		}
		if (word != null)
		{
			words.Add(word.ToString());
		}
		return words;
	}
}
