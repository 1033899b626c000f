// Stands in for the push notification service: registering online answers with this device's token
// (made once, then kept in the device's files); the host can deliver a notification to a registered
// device.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class UrbanAirship
{
	public static event Action<string> registrationSucceededEvent;
	public static event Action<IDictionary> notificationReceivedEvent;

	static bool s_Registered;

	static string TokenFile { get { return Path.Combine(Application.persistentDataPath, "push.token"); } }

	/// <summary>This device's token: made on first use and kept.</summary>
	public static string Token
	{
		get
		{
			if (!File.Exists(TokenFile))
			{
				string token = string.Empty;
				for (int i = 0; i < 32; i++)
					token += UnityEngine.Random.Range(0, 16).ToString("X");
				File.WriteAllText(TokenFile, token);
			}
			return File.ReadAllText(TokenFile);
		}
	}

	public static void register()
	{
		if (!StandIns.Online)
			return;
		s_Registered = true;
		string token = Token;
		StandIns.Later(() => { if (registrationSucceededEvent != null) registrationSucceededEvent(token); });
	}

	/// <summary>The host sends a notification; only a registered device gets it.</summary>
	public static bool Deliver(IDictionary payload)
	{
		if (!s_Registered)
			return false;
		EngineHost.Record("push", "notification " + (payload.Contains("alert") ? payload["alert"] : string.Empty));
		if (notificationReceivedEvent != null)
			notificationReceivedEvent(payload);
		return true;
	}
}
