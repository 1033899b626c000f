// The device around the game: a fresh engine and plugins on a data folder, the scenes in build
// order, the news server, and a player's input (taps and swipes on named objects through the
// camera that sees them, keys, pauses, the network, answers to alerts).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 60f;

	/// <summary>The version of the news the server has.</summary>
	public static int NewsVersion = 1;

	static Vector2 s_Pointer;
	static int s_ErrorsShown;
	static readonly Dictionary<TDialog, bool> s_Dialogs = new Dictionary<TDialog, bool>();
	static Dictionary<FieldInfo, object> s_Launch;

	/// <summary>
	/// Gives the static fields of the game and of the plugins the values they had at the first
	/// launch, as a new process would.
	/// </summary>
	static void Relaunch()
	{
		bool first = s_Launch == null;
		if (first)
			s_Launch = new Dictionary<FieldInfo, object>();
		foreach (Assembly a in new Assembly[] { typeof(GameStatus).Assembly, typeof(StandIns).Assembly })
			foreach (Type t in a.GetTypes())
				if (!t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsInitOnly || f.IsLiteral)
							continue;
						else if (first)
							s_Launch[f] = f.GetValue(null);
						else
							f.SetValue(null, s_Launch[f]);
	}

	/// <summary>Starts the game as the device does: scene 0 is loaded at once.</summary>
	public static void Start(string dataPath, Action<string> output, int seed)
	{
		EngineHost.Reset(dataPath, seed);
		Relaunch();
		StandIns.Reset();
		s_ErrorsShown = 0;
		s_Dialogs.Clear();
		NewsVersion = 1;
		EngineHost.Output = output;
		EngineHost.SetScreen(800, 480);
		EngineHost.Web = Serve;
		Java.idtoolkit.InstalledApps.AddRange(new string[] { "com.facebook.katana", "com.twitter.android" });
		Scenes.Register();
		EngineHost.Load(0);
	}

	static byte[] Serve(string url)
	{
		if (url == Scenes.NewsAddress)
			return Encoding.UTF8.GetBytes(NewsVersion + "\nnews.png");
		if (url == new Uri(new Uri(Scenes.NewsAddress), "news.png").ToString())
			return new Texture2D(16, 9).EncodeToPNG();
		return null;
	}

	/// <summary>One frame; then the errors logged and the dialogs shown or hidden in it are told.</summary>
	public static void Frame(bool pressed, params KeyCode[] keysUp)
	{
		EngineHost.Step(FrameTime, s_Pointer, pressed, keysUp);
		for (; s_ErrorsShown < EngineHost.Errors.Count; s_ErrorsShown++)
			EngineHost.Record("error", EngineHost.Errors[s_ErrorsShown]);
		foreach (GameObject go in EngineHost.Objects)
		{
			TDialog dialog = go.GetComponent<TDialog>();
			bool shown;
			if (dialog != null && (s_Dialogs.TryGetValue(dialog, out shown) ? shown : false) != dialog.Visible)
			{
				s_Dialogs[dialog] = dialog.Visible;
				EngineHost.Record("dialog", dialog.name + (dialog.Visible ? " shown" : " hidden"));
			}
		}
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
			Frame(false);
	}

	/// <summary>The active object of that name, the last made when there are several.</summary>
	public static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (GameObject go in EngineHost.Objects)
			if (go.name == name && go.activeInHierarchy)
				found = go;
		return found;
	}

	static Vector3 Center(GameObject go)
	{
		if (go.collider != null)
			return go.collider.bounds.center;
		return go.renderer != null ? go.renderer.bounds.center : go.transform.position;
	}

	/// <summary>Where the object is on the screen, through the first camera that sees it.</summary>
	public static bool ScreenPoint(GameObject go, out Vector2 point)
	{
		point = Vector2.zero;
		if (go == null)
			return false;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera c = (Camera)o;
			Vector3 p = c.WorldToScreenPoint(Center(go));
			if (c.enabled && p.z >= c.nearClipPlane && p.z <= c.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
			{
				point = p;
				return true;
			}
		}
		return false;
	}

	/// <summary>Presses and releases over the object; false when no camera sees it.</summary>
	public static bool Tap(string name)
	{
		if (!ScreenPoint(Find(name), out s_Pointer))
			return false;
		Frame(true);
		Frame(false);
		return true;
	}

	/// <summary>Presses on the object, moves by dx, dy pixels over a few frames and releases.</summary>
	public static bool Swipe(string name, float dx, float dy)
	{
		Vector2 start;
		if (!ScreenPoint(Find(name), out start))
			return false;
		const int steps = 6;
		for (int i = 0; i <= steps; i++)
		{
			s_Pointer = start + new Vector2(dx, dy) * ((float)i / steps);
			Frame(true);
		}
		Frame(false);
		return true;
	}

	/// <summary>What is on the screen: the texts, the buttons that can be tapped, and the saved prefs.</summary>
	public static IEnumerable<string> Show()
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (((TextMesh)o).text.Length > 0)
				yield return "text " + o.name + ": " + ((TextMesh)o).text.Replace("\n", " ");
		List<string> buttons = new List<string>();
		Vector2 p;
		foreach (GameObject go in EngineHost.Objects)
			if (go.activeInHierarchy && go.collider != null && go.collider.bounds.size.x > 0 && go.rigidbody == null && go.renderer != null && ScreenPoint(go, out p))
				buttons.Add(go.name);
		yield return "buttons: " + string.Join(", ", buttons);
		foreach (KeyValuePair<string, object> kv in EngineHost.Prefs)
			yield return "pref " + kv.Key + " = " + kv.Value;
	}
}
