// Stands in for the Unity engine: animations as named clips with a length and events (no curves are
// played), audio sources that play for their clip's length, and the Java classes of Android plugins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		/// <summary>Length in seconds; the host sets it, as the clip's curves would.</summary>
		public float length { get; set; }
		public WrapMode wrapMode;

		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal Animation m_Owner;
		internal bool m_Enabled;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed = 1f;
		public float time;

		public float length { get { return clip.length; } }

		public float normalizedTime { get { return length > 0 ? time / length : 1f; } }

		public float normalizedSpeed { set { speed = value * length; } }

		internal AnimationState Copy(Animation owner)
		{
			return new AnimationState { m_Owner = owner, name = name, clip = clip, speed = speed };
		}

		/// <summary>Moves the time on, sends the events passed, and stops at the end of a clip that does not loop.</summary>
		internal void Advance(float dt)
		{
			float from = time;
			time += dt * speed;
			WrapMode mode = clip.wrapMode;
			foreach (AnimationEvent e in clip.m_Events.ToArray())
				if ((speed >= 0 && e.time > from && e.time <= time) || (speed < 0 && e.time < from && e.time >= time) || (from == 0 && e.time == 0 && speed > 0))
					m_Owner.gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
			bool ended = speed >= 0 ? time >= length : time <= 0;
			if (!ended || !m_Enabled)
				return;
			if (mode == WrapMode.Loop && length > 0)
				time = speed >= 0 ? time % length : length + time % length;
			else if (mode == WrapMode.ClampForever)
				time = speed >= 0 ? length : 0;
			else
			{
				m_Enabled = false;
				time = 0;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		internal List<AnimationState> m_States = new List<AnimationState>();
		bool m_AutoPlayed;

		internal override void Cloned()
		{
			List<AnimationState> states = new List<AnimationState>();
			foreach (AnimationState s in m_States)
				states.Add(s.Copy(this));
			m_States = states;
			m_AutoPlayed = false;
		}

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState { m_Owner = this, name = newName, clip = clip });
			if ((object)this.clip == null)
				this.clip = clip;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			if ((object)clip == null)
				return false;
			AnimationState s = m_States.Find(x => x.clip == clip);
			return s != null && Play(s.name);
		}

		/// <summary>Plays the named state from its current time, stopping the others.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in m_States)
				if (s != state && s.m_Enabled)
				{
					s.m_Enabled = false;
					s.time = 0;
				}
			state.m_Enabled = true;
			m_AutoPlayed = true;
			return true;
		}

		/// <summary>No blending is shown: the named state takes over at once.</summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in m_States)
			{
				s.m_Enabled = false;
				s.time = 0;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.m_Enabled = false;
				s.time = 0;
			}
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.time = 0;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				Animation a = go.GetComponent<Animation>();
				if ((object)a == null || !a.enabled || !go.activeInHierarchy)
					continue;
				if (a.playAutomatically && !a.m_AutoPlayed)
					a.Play();
				a.m_AutoPlayed = true;
				foreach (AnimationState s in a.m_States.ToArray())
					if (s.m_Enabled)
						s.Advance(dt);
			}
		}
	}

	public sealed class AudioClip : Object
	{
		int m_Samples;
		int m_Frequency;

		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
		}
	}

	/// <summary>
	/// Plays for its clip's length (for ever when it loops), from its first frame when it plays on
	/// awake; each start is recorded as a sound heard.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public int priority = 128;
		internal bool m_Playing;
		bool m_Woken;
		float m_Time;

		public bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			m_Playing = true;
			m_Time = 0;
			EngineHost.Record("sound", name);
		}

		public void Stop() { m_Playing = false; }

		internal static void Step(float realSeconds)
		{
			foreach (GameObject go in Engine.Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray())
				{
					AudioSource a = c as AudioSource;
					if ((object)a == null || !go.activeInHierarchy)
						continue;
					if (!a.m_Woken)
					{
						a.m_Woken = true;
						if (a.playOnAwake && a.enabled)
							a.Play();
					}
					if (!a.m_Playing)
						continue;
					a.m_Time += realSeconds;
					if (!a.loop && (a.clip == null || a.m_Time >= a.clip.length))
						a.m_Playing = false;
				}
		}

		/// <summary>The device stops every sound when the game is paused.</summary>
		internal static void Interrupt()
		{
			foreach (GameObject go in Engine.Objects)
				foreach (Component c in go.m_Components)
					if (c is AudioSource)
						((AudioSource)c).m_Playing = false;
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; }
	}

	/// <summary>
	/// A Java object: calls go to the stand-in class named as the Java class (without its package) in
	/// the namespace Java, looked up in the loaded assemblies.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal readonly Type m_Class;
		internal readonly object m_Instance;

		internal AndroidJavaObject(Type type, object instance)
		{
			m_Class = type;
			m_Instance = instance;
		}

		public AndroidJavaObject(string className) : this(Lookup(className), null) {}

		static Type Lookup(string javaName)
		{
			string className = "Java." + javaName.Substring(javaName.LastIndexOf('.') + 1);
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className);
				if (t != null)
					return t;
			}
			throw new Exception("java.lang.ClassNotFoundException: " + javaName);
		}

		object Invoke(string methodName, object[] args)
		{
			object[] real = Array.ConvertAll(args, a => a is AndroidJavaObject ? ((AndroidJavaObject)a).m_Instance : a);
			foreach (MethodInfo m in m_Class.GetMethods())
				if (m.Name == methodName && m.GetParameters().Length == real.Length)
					return m.Invoke(m.IsStatic ? null : m_Instance, real);
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			object value = m_Class.GetProperty(fieldName) != null ? m_Class.GetProperty(fieldName).GetValue(null) : m_Class.GetField(fieldName).GetValue(null);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value.GetType(), value);
			return (T)value;
		}

		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {}
	}
}
