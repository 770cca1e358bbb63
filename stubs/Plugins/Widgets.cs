// Stands in for the UI widget plug-in (NGUI-like): UILabel, UISprite, UIEventListener, NGUITools.AddChild
// and UISpriteAnimation. Nothing is drawn; the widgets keep their state. A touch on a widget is its OnClick message.
using UnityEngine;

// A text label: keeps its text.
public class UILabel : MonoBehaviour
{
	public string text = "";
}

// A sprite: keeps the name of the atlas picture it shows and its draw order.
public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public int depth;
}

// Calls onClick with its GameObject when that object gets the OnClick message.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	// the listener of go, added on first use
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}

public static class NGUITools
{
	// a clone of prefab under parent, at its origin with no rotation and unit scale
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}
}

// Shows frames one after another on the UISprite of its object, looping, framesPerSecond of them a second.
public class UISpriteAnimation : MonoBehaviour
{
	public string[] frames = new string[0];
	public int framesPerSecond = 30;
	private int m_index;
	private float m_delta;

	void Update()
	{
		if (frames.Length == 0 || framesPerSecond <= 0)
		{
			return;
		}
		m_delta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (m_delta >= rate)
		{
			m_delta -= rate;
			m_index = (m_index + 1) % frames.Length;
		}
		Show();
	}

	// back to the first frame
	public void Reset()
	{
		m_index = 0;
		m_delta = 0f;
		Show();
	}

	private void Show()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && frames.Length > 0)
		{
			sprite.spriteName = frames[m_index];
		}
	}
}
