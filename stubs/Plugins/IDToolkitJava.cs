// Stands in for the Java side of the IDToolkit plugin and the player's current activity, reached
// through AndroidJavaClass by their Java class names (namespace Java, no package): installed apps
// (set by the host), the files folder, avatars saved there, an album folder, sharing and local
// notifications.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Java
{
	public static class UnityPlayer
	{
		public class Activity {}

		public static Activity currentActivity { get { return new Activity(); } }
	}

	public static class idtoolkit
	{
		/// <summary>The packages installed on the device; the host or a test sets them.</summary>
		public static readonly List<string> InstalledApps = new List<string>();

		/// <summary>The local notifications scheduled, as "title|text|seconds".</summary>
		public static readonly List<string> Notifications = new List<string>();

		static bool s_Initialized;

		internal static void Reset()
		{
			InstalledApps.Clear();
			Notifications.Clear();
		}

		public static void init(object activity) { s_Initialized = activity != null; }

		public static bool isAppInstalled(string packageName) { return s_Initialized && InstalledApps.Contains(packageName); }

		public static string getFilesDir()
		{
			string dir = Path.Combine(Application.persistentDataPath, "files");
			Directory.CreateDirectory(dir);
			return dir;
		}

		static string AlbumDir(string albumName)
		{
			string dir = Path.Combine(Application.persistentDataPath, "album", albumName);
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Where an avatar's image is saved: its address with every sign but letters and digits made '_'.</summary>
		static string AvatarPath(string uri)
		{
			char[] name = uri.ToCharArray();
			for (int i = 0; i < name.Length; i++)
				if (!char.IsLetterOrDigit(name[i]))
					name[i] = '_';
			return Path.Combine(getFilesDir(), new string(name) + ".png");
		}

		/// <summary>Saves the avatar's image, a blank picture, into the files folder.</summary>
		public static void loadAvatar(string uri)
		{
			if (string.IsNullOrEmpty(uri) || !StandIns.Online)
				return;
			Texture2D blank = new Texture2D(64, 64);
			File.WriteAllBytes(AvatarPath(uri), blank.EncodeToPNG());
		}

		public static bool isAvatarLoaded(string uri) { return !string.IsNullOrEmpty(uri) && File.Exists(AvatarPath(uri)); }

		public static void addImageToAlbum(string path, string imageFileName, string albumName)
		{
			File.Copy(Path.Combine(path, imageFileName), Path.Combine(AlbumDir(albumName), imageFileName), true);
			EngineHost.Record("album", imageFileName + " added to " + albumName);
		}

		public static void deleteImage(string imageFileName, string albumName)
		{
			File.Delete(Path.Combine(AlbumDir(albumName), imageFileName));
		}

		public static void shareImage(string path, string imageFileName, string albumName, string title, string subject, string text)
		{
			EngineHost.Record("share", title + " | " + subject + " | " + text + " | " + imageFileName);
		}

		public static void scheduleNotification(string title, string text, int secondsFromNow)
		{
			Notifications.Add(title + "|" + text + "|" + secondsFromNow);
			EngineHost.Record("notification", title + " in " + secondsFromNow + " s");
		}

		public static void cancelAllLocalNotifications() { Notifications.Clear(); }
	}
}
