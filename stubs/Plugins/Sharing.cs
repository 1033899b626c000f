// Stands in for the Prime31 Facebook and Twitter plugins: login opens a session for a local user,
// posts are kept (text and image bytes) and answered; offline, login fails.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

namespace Prime31
{
	/// <summary>The base of the plugins' GUI scripts: a plain behaviour.</summary>
	public class MonoBehaviourGUI : MonoBehaviour {}

	public class P31Error
	{
		public string message;
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		/// <summary>The posts made, as text and image bytes (null for none).</summary>
		public readonly List<KeyValuePair<string, byte[]>> Posts = new List<KeyValuePair<string, byte[]>>();

		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			Post(message, image, completionHandler);
		}

		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			// The link's name, image link and caption are dropped here, while the plugin sends
			// them with the post to Facebook.
			Post(message + " " + link, null, completionHandler);
		}

		void Post(string text, byte[] image, Action<string, object> completionHandler)
		{
			if (!FacebookAndroid.isSessionValid())
			{
				StandIns.Later(() => completionHandler("not logged in", null));
				return;
			}
			Posts.Add(new KeyValuePair<string, byte[]>(text, image));
			EngineHost.Record("facebook", "posted: " + text + (image != null ? " (image " + image.Length + " bytes)" : string.Empty));
			string id = "post" + Posts.Count;
			StandIns.Later(() => completionHandler(null, id));
		}
	}
}

public enum FacebookSessionDefaultAudience { EVERYONE }

public static class FacebookManager
{
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<P31Error> dialogFailedEvent;
	public static event Action preLoginSucceededEvent;
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;
	public static event Action<object> graphRequestCompletedEvent;
	public static event Action<P31Error> graphRequestFailedEvent;

	internal static void LoggedIn()
	{
		StandIns.Later(() =>
		{
			if (sessionOpenedEvent != null)
				sessionOpenedEvent();
			if (preLoginSucceededEvent != null)
				preLoginSucceededEvent();
		});
	}

	internal static void LoginFailed(string error) { StandIns.Later(() => { if (loginFailedEvent != null) loginFailedEvent(new P31Error { message = error }); }); }

	internal static void Reauthorized() { StandIns.Later(() => { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }); }
}

public static class FacebookAndroid
{
	static bool s_Session;

	internal static void Reset() { Facebook.instance.Posts.Clear(); }

	public static void init(bool printDebugOutput) {}

	public static bool isSessionValid() { return s_Session; }

	public static void loginWithReadPermissions(string[] permissions)
	{
		if (!StandIns.Online)
		{
			FacebookManager.LoginFailed("The Internet connection appears to be offline.");
			return;
		}
		s_Session = true;
		EngineHost.Record("facebook", "logged in");
		FacebookManager.LoggedIn();
	}

	/// <summary>
	/// Reauthorization always succeeds here, even with no session open, while the plugin opens
	/// Facebook's permission dialog, which the player can decline.
	/// </summary>
	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
	{
		FacebookManager.Reauthorized();
	}

	public static void logout() { s_Session = false; }
}

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<object> requestDidFailEvent;

	internal static void LoggedIn(string user) { StandIns.Later(() => { if (loginSucceededEvent != null) loginSucceededEvent(user); }); }

	internal static void LoginFailed(string error) { StandIns.Later(() => { if (loginFailedEvent != null) loginFailedEvent(error); }); }

	internal static void Finished(object response) { StandIns.Later(() => { if (requestDidFinishEvent != null) requestDidFinishEvent(response); }); }

	internal static void Failed(object response) { StandIns.Later(() => { if (requestDidFailEvent != null) requestDidFailEvent(response); }); }
}

public static class TwitterAndroid
{
	const string User = "player";
	static bool s_LoggedIn;

	/// <summary>The tweets posted, as text and image bytes (null for none).</summary>
	public static readonly List<KeyValuePair<string, byte[]>> Posts = new List<KeyValuePair<string, byte[]>>();

	internal static void Reset() { Posts.Clear(); }

	/// <summary>
	/// The consumer key and secret are ignored here, while the plugin uses them to sign the app's
	/// requests to Twitter.
	/// </summary>
	public static void init(string consumerKey, string consumerSecret) {}

	public static bool isLoggedIn() { return s_LoggedIn; }

	public static void logout() { s_LoggedIn = false; }

	public static void showLoginDialog()
	{
		if (!StandIns.Online)
		{
			TwitterManager.LoginFailed("offline");
			return;
		}
		s_LoggedIn = true;
		EngineHost.Record("twitter", "logged in as " + User);
		TwitterManager.LoggedIn(User);
	}

	public static void postStatusUpdate(string status) { postStatusUpdate(status, null); }

	public static void postStatusUpdate(string status, byte[] image)
	{
		if (!s_LoggedIn || !StandIns.Online)
		{
			TwitterManager.Failed("not logged in or offline");
			return;
		}
		Posts.Add(new KeyValuePair<string, byte[]>(status, image));
		EngineHost.Record("twitter", "posted: " + status + (image != null ? " (image " + image.Length + " bytes)" : string.Empty));
		TwitterManager.Finished("status " + Posts.Count);
	}
}
