// Stands in for the Flurry analytics plugin (the session and each event, in order) and the
// Etcetera device UI plugin (toasts, the progress dialog, alerts answered by the host, the review
// prompt).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInMainThread, bool enableTestAds, bool enableLogging)
	{
		EngineHost.Record("analytics", "session started");
	}

	public static void logEvent(string eventName, bool isTimed = false) { EngineHost.Record("analytics", eventName); }
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void Clicked(string text) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(text); }
}

public static class EtceteraAndroid
{
	static string[] s_AlertButtons;
	static bool s_Progress;

	public static void showToast(string text, bool useShortDuration) { EngineHost.Record("toast", text); }

	public static void showProgressDialog(string title, string message)
	{
		s_Progress = true;
		EngineHost.Record("progress", "shown");
	}

	public static void hideProgressDialog()
	{
		if (s_Progress)
			EngineHost.Record("progress", "hidden");
		s_Progress = false;
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		s_AlertButtons = new string[] { positiveButton, negativeButton };
		EngineHost.Record("alert", title + " | " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	/// <summary>The player presses a button of the open alert; false when no alert has a button of that text.</summary>
	public static bool PressAlertButton(string text)
	{
		if (s_AlertButtons == null || Array.IndexOf(s_AlertButtons, text) < 0)
			return false;
		s_AlertButtons = null;
		EtceteraAndroidManager.Clicked(text);
		return true;
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		EngineHost.Record("review", title + " | " + message);
	}
}
