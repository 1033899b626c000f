// Stands in for the Unity engine: the frame loop that calls the scripts (Awake, OnEnable, Start,
// Update, invokes, coroutines, OnDisable, OnDestroy), scene loading, copies made by Instantiate, and
// the host entry (EngineHost) through which the example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static int s_Frame;
		static bool s_Building;
		static bool s_Cloning;
		static bool s_EndPhase;

		class Invocation
		{
			public MonoBehaviour m_Owner;
			public string m_Method;
			public float m_Due;
			public float m_Rate;
		}

		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		internal static int s_LoadedLevel = -1;
		static int s_PendingLevel = -1;
		static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();

		internal static void Clear()
		{
			foreach (GameObject go in Objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.parent == null)
					DestroyNow(go);
			Objects.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_PendingOps.Clear();
			Scenes.Clear();
			s_LoadedLevel = -1;
			s_PendingLevel = -1;
			s_Frame = 0;
		}

		internal static void Register(GameObject go) { Objects.Add(go); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && !mb.m_Destroyed)
						yield return mb;
				}
		}

		/// <summary>Brings the behaviours of the object and of those under it in line with their active state.</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Transform t in go.transform.Walk())
				RefreshOne(t.gameObject);
		}

		static void RefreshOne(GameObject go)
		{
			if (s_Building || s_Cloning || go.m_Asset)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed)
					continue;
				if (go.activeInHierarchy)
				{
					if (!mb.m_Awoken)
					{
						mb.m_Awoken = true;
						Call(mb, "Awake", null);
					}
					if (go.activeInHierarchy && mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed)
					{
						mb.m_OnEnabled = true;
						Call(mb, "OnEnable", null);
					}
				}
				if ((!go.activeInHierarchy || !mb.m_Enabled) && mb.m_OnEnabled)
				{
					mb.m_OnEnabled = false;
					Call(mb, "OnDisable", null);
				}
			}
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args)
					{
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls the named method of the behaviour, if it has one; an exception is logged, as the engine does.</summary>
		internal static void Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = value != null ? Find(mb.GetType(), name, 1) : null;
			object[] args = null;
			if (m != null)
				args = new object[] { value };
			else
				m = Find(mb.GetType(), name, 0);
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Send(GameObject go, string name, object value)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.m_Destroyed)
					Call(mb, name, value);
			}
		}

		internal static void ScheduleDestroy(Object o, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed)
				return;
			GameObject go = o as GameObject;
			if ((object)go != null)
			{
				List<Transform> all = new List<Transform>(go.transform.Walk());
				all.Reverse();
				foreach (Transform t in all)
				{
					foreach (Component c in t.gameObject.m_Components.ToArray())
						DestroyComponent(c);
					t.gameObject.m_Destroyed = true;
					Objects.Remove(t.gameObject);
				}
				Transform parent = go.transform.m_Parent;
				if ((object)parent != null)
					parent.m_Children.Remove(go.transform);
				return;
			}
			// A component destroyed on its own is only marked as destroyed. It stays in its
			// object's component list, and neither OnDisable nor OnDestroy is called. Unity calls
			// both on a script component that is destroyed while enabled and awake.
			o.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && !mb.m_Destroyed)
			{
				if (mb.m_OnEnabled)
				{
					mb.m_OnEnabled = false;
					Call(mb, "OnDisable", null);
				}
				if (mb.m_Awoken)
					Call(mb, "OnDestroy", null);
				StopCoroutines(mb);
				CancelInvokes(mb, null);
			}
			c.m_Destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, because a component passed as the original
			// fails this cast. Unity's Instantiate also accepts a component and returns that
			// component's counterpart on the copied object.
			GameObject src = (GameObject)original;

			Dictionary<object, object> map = new Dictionary<object, object>();
			bool wasCloning = s_Cloning;
			s_Cloning = true;
			GameObject copy;
			try
			{
				copy = CloneTree(src, null, map);
				foreach (KeyValuePair<object, object> kv in map)
					if (kv.Key is Component && !(kv.Key is Transform))
						CopyFields((Component)kv.Key, (Component)kv.Value, map);
				foreach (object c in map.Values)
					if (c is Component)
						((Component)c).Cloned();
			}
			finally
			{
				s_Cloning = wasCloning;
			}
			copy.name = src.name + "(Clone)";
			copy.transform.m_LocalPosition = position.HasValue ? position.Value : src.transform.position;
			copy.transform.m_LocalRotation = position.HasValue ? rotation : src.transform.rotation;
			Refresh(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.m_LocalPosition = src.transform.m_LocalPosition;
			go.transform.m_LocalRotation = src.transform.m_LocalRotation;
			go.transform.m_LocalScale = src.transform.m_LocalScale;
			if ((object)parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(d);
				if (c is Behaviour)
					((Behaviour)d).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = d;
			}
			foreach (Transform child in src.transform.m_Children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Copies the fields a scene would keep: all of an engine component's, the public ones of a script.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// For script types, only public fields without NonSerialized are copied.
					// Unity's Instantiate also copies private fields marked SerializeField, which
					// this stub leaves at their default values in the copy.
					if (t.Assembly != engine && (!f.IsPublic || f.IsNotSerialized))
						continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			// Any value that is not one of the copied engine objects is stored as it is. A list or
			// array field of the copy is therefore the same instance as the original's. Unity's
			// Instantiate serializes such fields, so each copy gets its own.
			return value is Object && map.TryGetValue(value, out mapped) ? mapped : value;
		}

		// ---- invokes and coroutines ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_Invokes.Add(new Invocation { m_Owner = owner, m_Method = method, m_Due = Time.time + time, m_Rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(i => i.m_Owner == owner && (method == null || i.m_Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Exists(i => ReferenceEquals(i.m_Owner, owner) && i.m_Method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(inv))
					continue;
				if (inv.m_Owner.m_Destroyed)
				{
					s_Invokes.Remove(inv);
					continue;
				}
				if (Time.time < inv.m_Due)
					continue;
				if (inv.m_Rate > 0)
					inv.m_Due += inv.m_Rate;
				else
					s_Invokes.Remove(inv);
				Call(inv.m_Owner, inv.m_Method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines)
				if (ReferenceEquals(co.m_Owner, owner))
					co.m_Done = true;
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.m_Routine.MoveNext())
				{
					co.m_Done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				co.m_Done = true;
				return;
			}
			co.m_Wait = co.m_Routine.Current;
			co.m_Frame = co.m_Wait is WaitForEndOfFrame && s_EndPhase ? s_Frame + 1 : s_Frame;
			WaitForSeconds w = co.m_Wait as WaitForSeconds;
			if (w != null)
				co.m_ResumeAt = Time.time + w.m_Seconds;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame)
				return endOfFrame && s_Frame >= co.m_Frame;
			if (endOfFrame)
				return false;
			if (w is Coroutine)
				return ((Coroutine)w).m_Done;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (s_Frame <= co.m_Frame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= co.m_ResumeAt;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy))
					co.m_Done = true;
				if (!co.m_Done && Ready(co, endOfFrame))
					Advance(co);
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLevel(int index)
		{
			AsyncOperation op = new AsyncOperation();
			if (index < 0 || index >= Scenes.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it is not in the build settings");
				return op;
			}
			s_PendingLevel = index;
			s_PendingOps.Add(op);
			return op;
		}

		internal static int LevelIndex(string name) { return Scenes.FindIndex(s => s.Key == name); }

		/// <summary>Destroys what was not kept, builds the scene and tells the kept objects it was loaded.</summary>
		internal static void LoadLevel(int index)
		{
			s_PendingLevel = -1;
			List<GameObject> kept = new List<GameObject>();
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.m_Destroyed || (object)go.transform.parent != null)
					continue;
				if (go.m_Keep)
					kept.Add(go);
				else
					DestroyNow(go);
			}
			s_LoadedLevel = index;
			EngineHost.Record("scene", Scenes[index].Key);
			int first = Objects.Count;
			s_Building = true;
			try
			{
				Scenes[index].Value();
			}
			finally
			{
				s_Building = false;
			}
			foreach (GameObject go in Objects.GetRange(first, Objects.Count - first).ToArray())
				RefreshOne(go);
			foreach (AsyncOperation op in s_PendingOps)
				op.isDone = true;
			s_PendingOps.Clear();
			foreach (GameObject go in kept)
				if (!go.m_Destroyed)
					go.BroadcastMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
		}

		// ---- the frame ----

		internal static void Frame(float dt)
		{
			s_Frame++;
			Time.Advance(dt);
			Physics.Step(Time.deltaTime);

			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.m_OnEnabled && !mb.m_Started && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						started = true;
						Call(mb, "Start", null);
					}
			}
			// Each frame calls only Start and Update on scripts. Unity also calls FixedUpdate and
			// LateUpdate on scripts that declare them, but this stub never calls either.
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
					Call(mb, "Update", null);

			RunInvokes();
			RunCoroutines(false);
			Animation.Step(Time.deltaTime);
			AudioSource.Step(dt);

			s_EndPhase = true;
			RunCoroutines(true);
			s_EndPhase = false;

			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
				if (Time.time >= d.Value)
				{
					s_Destroys.Remove(d);
					DestroyNow(d.Key);
				}
			if (s_PendingLevel >= 0)
				LoadLevel(s_PendingLevel);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The host's side of the engine: the example and the tests set the screen, the scenes and the
	/// persistent folder, then step frames with the input of each frame and read what was recorded.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>Everything a player would see or hear, in order, as "kind: text".</summary>
		public static readonly List<string> History = new List<string>();

		/// <summary>Errors and exceptions logged by the scripts.</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Called with each new line of History as it happens.</summary>
		public static Action<string> Output;

		/// <summary>Answers a WWW request for an address that is not a file; null means not found.</summary>
		public static Func<string, byte[]> Web;

		public static void Record(string kind, string text)
		{
			string line = kind + ": " + text;
			History.Add(line);
			if (Output != null)
				Output(line);
		}

		/// <summary>Destroys everything and starts a fresh engine on the given persistent folder.</summary>
		public static void Reset(string persistentDataPath, int seed)
		{
			Engine.Clear();
			History.Clear();
			Errors.Clear();
			Web = null;
			Time.Reset();
			Input.Reset();
			Random.seed = seed;
			Application.Reset(persistentDataPath);
			PlayerPrefs.Load();
			AudioListener.volume = 1;
			RenderTexture.active = null;
			SystemInfo.processorCount = 4;
			SystemInfo.systemMemorySize = 1024;
			SystemInfo.graphicsDeviceName = "Adreno (TM) 320";
			Screen.width = 800;
			Screen.height = 480;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Adds a scene in build order; build creates its objects.</summary>
		public static void AddScene(string name, Action build) { Engine.Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Loads the scene at once, as the engine does when it starts.</summary>
		public static void Load(int index) { Engine.LoadLevel(index); }

		public static string LoadedScene { get { return Engine.s_LoadedLevel >= 0 ? Engine.Scenes[Engine.s_LoadedLevel].Key : null; } }

		/// <summary>
		/// Runs one frame of realSeconds: pointer is the mouse position, pressed whether its button is
		/// down in this frame; keysUp are the keys released in this frame.
		/// </summary>
		public static void Step(float realSeconds, Vector2 pointer, bool pressed, params KeyCode[] keysUp)
		{
			Input.Set(pointer, pressed, keysUp);
			Engine.Frame(realSeconds);
		}

		/// <summary>The device pauses or resumes the game; a pause interrupts the sounds playing.</summary>
		public static void Pause(bool paused)
		{
			foreach (GameObject go in Engine.Objects.ToArray())
				if (go.activeInHierarchy && !go.m_Destroyed)
					Engine.Send(go, "OnApplicationPause", paused);
			if (paused)
				AudioSource.Interrupt();
		}

		/// <summary>Makes the object a prefab: kept out of the scene, copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.transform.Walk())
				t.gameObject.m_Asset = true;
			return go;
		}

		/// <summary>The game objects of the loaded scenes.</summary>
		public static IList<GameObject> Objects { get { return Engine.Objects.ToArray(); } }

		public static void SetNetwork(NetworkReachability reachability) { Application.internetReachability = reachability; }

		/// <summary>The saved preferences, by key.</summary>
		public static IDictionary<string, object> Prefs { get { return new SortedDictionary<string, object>((IDictionary<string, object>)PlayerPrefs.All); } }
	}
}
