// Stands in for the plugins' native side: answers from a service arrive on a later frame (or after
// a network timeout), through one hidden object that lives through scene loads, as the plugins'
// messages from Java would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StandIns
{
	static readonly List<KeyValuePair<float, Action>> s_Pending = new List<KeyValuePair<float, Action>>();
	static Dispatcher s_Dispatcher;

	class Dispatcher : MonoBehaviour
	{
		void Update()
		{
			List<KeyValuePair<float, Action>> due = s_Pending.FindAll(p => p.Key <= Time.realtimeSinceStartup);
			s_Pending.RemoveAll(p => p.Key <= Time.realtimeSinceStartup);
			foreach (KeyValuePair<float, Action> a in due)
				a.Value();
		}
	}

	/// <summary>Runs the answer on the next frame, or once seconds of real time have passed.</summary>
	internal static void Later(Action answer, float seconds = 0f)
	{
		if (!s_Dispatcher)
		{
			GameObject go = new GameObject("Plugins");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Dispatcher = go.AddComponent<Dispatcher>();
		}
		s_Pending.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + seconds, answer));
	}

	internal static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

	/// <summary>Empties the lists the stand-ins keep, for a fresh start of the device; the host's relaunch gives their other statics back their first values.</summary>
	public static void Reset()
	{
		s_Pending.Clear();
		PlayGameServices.Reset();
		GoogleIAB.Reset();
		FacebookAndroid.Reset();
		TwitterAndroid.Reset();
		Java.idtoolkit.Reset();
	}
}
