// Stands in for the plugins' native side: answers from a service arrive on a later frame, through
// one hidden object that lives through scene loads, as the plugins' messages from Java would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StandIns
{
	static readonly List<Action> s_Pending = new List<Action>();
	static Dispatcher s_Dispatcher;

	class Dispatcher : MonoBehaviour
	{
		void Update()
		{
			Action[] due = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (Action a in due)
				a();
		}
	}

	/// <summary>Runs the answer on the next frame.</summary>
	internal static void Later(Action answer)
	{
		if (!s_Dispatcher)
		{
			GameObject go = new GameObject("Plugins");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Dispatcher = go.AddComponent<Dispatcher>();
		}
		s_Pending.Add(answer);
	}

	internal static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

	/// <summary>Forgets everything the stand-ins were asked, for a fresh start of the device.</summary>
	public static void Reset()
	{
		s_Pending.Clear();
		s_Dispatcher = null;
		PlayGameServices.Reset();
		GoogleIAB.Reset();
		AdMobAndroid.Reset();
		FacebookAndroid.Reset();
		TwitterAndroid.Reset();
		EtceteraAndroid.Reset();
		UrbanAirship.Reset();
		pl.lorlarix.plugins.idtoolkit.Reset();
	}
}
