// Stands in for the Unity engine: time, input, screen, application, device info, saved preferences,
// logging and web requests, all driven by the host's frame steps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	/// <summary>Game time is the sum of the host's real steps times the time scale.</summary>
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			timeScale = 1;
			realtimeSinceStartup = 0;
		}

		internal static void Advance(float realSeconds)
		{
			realtimeSinceStartup += realSeconds;
			deltaTime = realSeconds * timeScale;
			time += deltaTime;
		}
	}

	/// <summary>The pointer and keys of the current frame, set by the host.</summary>
	public static class Input
	{
		static Vector3 s_Position;
		static bool s_Pressed;
		static bool s_Down;
		static bool s_Up;
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_Position; } }
		/// <summary>
		/// Always LandscapeLeft in this stub, whatever the host does; Unity reports the device's
		/// actual orientation.
		/// </summary>
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }

		/// <summary>
		/// Only button 0 can ever be down here; Unity also reports the right and middle buttons as
		/// 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		internal static void Reset()
		{
			s_Position = Vector3.zero;
			s_Pressed = s_Down = s_Up = false;
			s_KeysUp.Clear();
		}

		internal static void Set(Vector2 pointer, bool pressed, KeyCode[] keysUp)
		{
			s_Position = new Vector3(pointer.x, pointer.y, 0);
			s_Down = pressed && !s_Pressed;
			s_Up = !pressed && s_Pressed;
			s_Pressed = pressed;
			s_KeysUp.Clear();
			if (keysUp != null)
				s_KeysUp.UnionWith(keysUp);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public static class SystemInfo
	{
		public static int processorCount { get; internal set; }
		public static int systemMemorySize { get; internal set; }
		public static string graphicsDeviceName { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get; private set; }
		public static string dataPath { get { return "/data/app/game.apk"; } }
		public static NetworkReachability internetReachability { get; internal set; }

		internal static void Reset(string path)
		{
			persistentDataPath = path;
			Directory.CreateDirectory(path);
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
		}

		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.LevelIndex(name)); }

		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLevel(index); }

		public static void OpenURL(string url) { EngineHost.Record("url", url); }

		/// <summary>
		/// Quit only records a line, and the game keeps running, unlike Unity, where it closes the
		/// player.
		/// </summary>
		public static void Quit() { EngineHost.Record("quit", "application quit"); }
	}

	/// <summary>Ints and strings kept in a file in the persistent folder.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static bool s_Dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			s_Values.Clear();
			s_Dirty = false;
			if (!File.Exists(FilePath))
				return;
			Dictionary<string, string[]> saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
			foreach (KeyValuePair<string, string[]> kv in saved)
			{
				string type = kv.Value[0], text = kv.Value[1];
				if (type == "int")
					s_Values[kv.Key] = int.Parse(text);
				else
					s_Values[kv.Key] = text;
			}
		}

		public static void Save()
		{
			if (!s_Dirty)
				return;
			Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				saved[kv.Key] = new string[] { kv.Value is int ? "int" : "string", Convert.ToString(kv.Value) };
			}
			File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
			s_Dirty = false;
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		static void Set(string key, object value)
		{
			s_Values[key] = value;
			s_Dirty = true;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (s_Values.Remove(key))
				s_Dirty = true;
		}

		/// <summary>The saved keys and values, for the host to show.</summary>
		internal static Dictionary<string, object> All { get { return s_Values; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Log discards its message here, unlike Unity, which writes it to the log; only errors and
		/// exceptions reach EngineHost.Errors.
		/// </summary>
		public static void Log(object message) {}

		public static void LogError(object message) { EngineHost.Errors.Add(Convert.ToString(message)); }

		public static void LogException(Exception exception) { EngineHost.Errors.Add(exception.ToString()); }

		/// <summary>Nothing is drawn: there is no renderer.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) {}
	}

	/// <summary>A download asked of the host; it is done by the next frame.</summary>
	public class WWW
	{
		readonly string m_Url;
		byte[] m_Bytes;
		string m_Error;
		bool m_Loaded;

		public WWW(string url) { m_Url = url; }

		void Load()
		{
			if (m_Loaded)
				return;
			m_Loaded = true;
			if (Application.internetReachability == NetworkReachability.NotReachable)
				m_Error = "Could not resolve host";
			else
				m_Bytes = EngineHost.Web != null ? EngineHost.Web(m_Url) : null;
			if (m_Bytes == null && m_Error == null)
				m_Error = "404 Not Found";
		}

		/// <summary>
		/// isDone is true on the first read because the download runs at once on first access,
		/// unlike Unity, where it stays false until the download finishes.
		/// </summary>
		public bool isDone { get { Load(); return true; } }
		public string error { get { Load(); return m_Error; } }
		public byte[] bytes { get { Load(); return m_Bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
	}
}

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>The game's Resources folder, copied next to the built game.</summary>
	public static class Resources
	{
		/// <summary>A text file (.txt) as a TextAsset; null when there is none.</summary>
		public static Object Load(string path)
		{
			// Only a .txt file under Resources is found, and only ever as a TextAsset; Unity's
			// Load returns assets of any type.
			string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!System.IO.File.Exists(file))
				return null;
			return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
		}
	}
}
