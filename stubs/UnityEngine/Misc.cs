// Stands in for the engine's static services: Application, Time, Input, Screen, GUI, Debug, Resources,
// and the yield instructions WaitForSeconds, WaitForEndOfFrame and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		private static string m_dataPath;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

		// this machine has no internet
		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.NotReachable; }
		}

		// where the saves go; a folder under the system temp dir unless set
		public static string persistentDataPath
		{
			get
			{
				if (m_dataPath == null)
				{
					persistentDataPath = Path.Combine(Path.GetTempPath(), "engine-standin-data");
				}
				return m_dataPath;
			}
			set
			{
				m_dataPath = value;
				Directory.CreateDirectory(value);
			}
		}

		public static int loadedLevel
		{
			get { return 0; }
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}

		// the scene is built again at the end of the frame
		public static void LoadLevelAsync(int index)
		{
			Engine.m_loadPending = true;
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			get { return Engine.frameTime; }
		}

		public static float time
		{
			get { return (float)Engine.m_time; }
		}
	}

	// set by the host
	public static class Input
	{
		private static readonly Dictionary<string, float> m_axes = new Dictionary<string, float>();

		public static Vector3 acceleration { get; set; }

		public static float GetAxis(string axisName)
		{
			float v;
			return m_axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static void SetAxis(string axisName, float value)
		{
			m_axes[axisName] = value;
		}

		// true during the frame after Engine.PressKey
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.m_keysNow.Contains(key);
		}

		internal static void Clear()
		{
			m_axes.Clear();
			acceleration = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
		public static int width = 1280;
		public static int height = 720;
	}

	// draws nothing
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}

		// true in the frame after Engine.PressButton(text)
		public static bool Button(Rect position, string text)
		{
			return Engine.m_buttonsNow.Contains(text);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		// the engine's own error lines (not script exceptions)
		internal static void Error(string message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	// files under Resources/ next to the binaries, by path without extension
	public static class Resources
	{
		private static readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object found;
			if (m_loaded.TryGetValue(path, out found))
			{
				return found;
			}
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			string file = Path.GetFileName(full);
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
			foreach (string f in files)
			{
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (Path.GetFileNameWithoutExtension(f) != file || ext == ".meta")
				{
					continue;
				}
				if (ext == ".xml" || ext == ".txt")
				{
					found = new TextAsset { text = File.ReadAllText(f) };
				}
				else
				{
					found = new AudioClip();
				}
				found.name = file;
				break;
			}
			m_loaded[path] = found;
			return found;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	// a real HTTP GET; text is empty on failure
	public sealed class WWW
	{
		private static readonly HttpClient m_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly Task<string> m_task;

		public WWW(string url)
		{
			m_task = Fetch(url);
		}

		private static async Task<string> Fetch(string url)
		{
			try
			{
				return await m_client.GetStringAsync(url).ConfigureAwait(false);
			}
			catch (Exception)
			{
				return "";
			}
		}

		public bool isDone
		{
			get { return m_task.IsCompleted; }
		}

		public string text
		{
			get { return m_task.IsCompleted ? m_task.Result : ""; }
		}
	}
}
