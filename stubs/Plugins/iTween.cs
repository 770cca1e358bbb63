// Stands in for the tween plug-in (iTween): each call adds an iTween component to the object it moves; after
// "delay" it brings the named values to their targets over "time" (game time, linear easing), sends "oncomplete"
// with "oncompleteparams" to "oncompletetarget" (default: the moved object) and removes itself.
// Keys (any case): x, y, z, scale, time, delay, islocal, easetype, oncomplete, oncompleteparams, oncompletetarget.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// the easing names the scripts pass; every tween here is linear
	public enum EaseType
	{
		easeOutElastic,
		easeInBack,
		easeOutExpo,
		easeInOutBack,
		easeInOutExpo,
		easeOutBounce
	}

	private enum Kind
	{
		Move,
		Scale,
		Rotate,
		ShakePosition,
		ShakeRotation
	}

	private Kind m_kind;
	private Hashtable m_args;
	private bool m_local;
	private bool m_started;
	private float m_delay;
	private float m_time;
	private float m_elapsed;
	private Vector3 m_start;
	private Vector3 m_end;
	private Vector3 m_offset;	// a shake's current offset

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition, false); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation, false); }

	// key, value, key, value, ...
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind, bool from)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			tween.m_args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		tween.m_local = tween.m_args["islocal"] is bool && (bool)tween.m_args["islocal"];
		tween.m_time = tween.Number("time", 1f);
		tween.m_delay = tween.Number("delay", 0f);
		if (from)
		{
			// starts at the given values at once, goes back to the current ones
			tween.m_end = tween.Read();
			tween.m_start = tween.Given(tween.m_end);
			tween.Write(tween.m_start);
			tween.m_started = true;
		}
	}

	void Update()
	{
		if (m_delay > 0f)
		{
			m_delay -= Time.deltaTime;
			if (m_delay > 0f)
			{
				return;
			}
		}
		if (!m_started)
		{
			Begin();
		}
		m_elapsed += Time.deltaTime;
		float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		if (m_kind == Kind.ShakePosition || m_kind == Kind.ShakeRotation)
		{
			// a random offset within the amounts, none at the end
			Shake(t < 1f ? new Vector3(Jitter(m_end.x), Jitter(m_end.y), Jitter(m_end.z)) : Vector3.zero);
		}
		else
		{
			Write(Vector3.Lerp(m_start, m_end, t));
		}
		if (t >= 1f)
		{
			Complete();
		}
	}

	private void Begin()
	{
		m_started = true;
		if (m_kind == Kind.ShakePosition || m_kind == Kind.ShakeRotation)
		{
			m_end = Given(Vector3.zero);	// the amounts
			return;
		}
		m_start = Read();
		m_end = Given(m_start);
		if (m_kind == Kind.Rotate)
		{
			// the short way round to an angle within one turn; a bigger one (1080) is reached turn by turn
			m_end = new Vector3(Turn(m_start.x, m_end.x), Turn(m_start.y, m_end.y), Turn(m_start.z, m_end.z));
		}
	}

	// a destroyed target gets nothing (SendMessage reaches live objects only)
	private void Complete()
	{
		object method = m_args["oncomplete"];
		if (method != null)
		{
			GameObject target = m_args["oncompletetarget"] as GameObject ?? gameObject;
			target.SendMessage(method.ToString(), m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}

	// current with the axes (or the whole scale) the call names
	private Vector3 Given(Vector3 current)
	{
		if (m_kind == Kind.Scale && m_args["scale"] is Vector3)
		{
			return (Vector3)m_args["scale"];
		}
		return new Vector3(Number("x", current.x), Number("y", current.y), Number("z", current.z));
	}

	private float Number(string key, float fallback)
	{
		object value = m_args[key];
		return value == null ? fallback : Convert.ToSingle(value);
	}

	private Vector3 Read()
	{
		Transform t = transform;
		if (m_kind == Kind.Scale)
		{
			return t.localScale;
		}
		if (m_kind == Kind.Rotate)
		{
			return m_local ? t.localEulerAngles : t.eulerAngles;
		}
		return m_local ? t.localPosition : t.position;
	}

	private void Write(Vector3 value)
	{
		Transform t = transform;
		if (m_kind == Kind.Scale)
		{
			t.localScale = value;
		}
		else if (m_kind == Kind.Rotate)
		{
			if (m_local)
			{
				t.localEulerAngles = value;
			}
			else
			{
				t.eulerAngles = value;
			}
		}
		else if (m_local)
		{
			t.localPosition = value;
		}
		else
		{
			t.position = value;
		}
	}

	// swaps the last shake offset for this one, so other movers are kept and the end is the start
	private void Shake(Vector3 offset)
	{
		if (m_kind == Kind.ShakeRotation)
		{
			transform.localRotation = transform.localRotation * Quaternion.Inverse(Quaternion.Euler(m_offset)) * Quaternion.Euler(offset);
		}
		else
		{
			Write(Read() - m_offset + offset);
		}
		m_offset = offset;
	}

	private static float Jitter(float amount)
	{
		return UnityEngine.Random.Range(-amount, amount);
	}

	private static float Turn(float from, float to)
	{
		if (Math.Abs(to) > 360f)
		{
			return to;
		}
		float delta = ((to - from) % 360f + 540f) % 360f - 180f;
		return from + delta;
	}
}
