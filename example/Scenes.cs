// The example host's scenes. Each builder creates the objects that its scene's scripts use, with
// the game's components and their public fields set as the scene sets them. Art is blank textures;
// clips are named, with lengths and the events the scripts receive. No game logic lives here.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each builder runs when EngineHost loads its scene by name. Objects are built in an order that
/// lets later ones keep references to earlier ones.
/// </summary>
public static class Scenes
{
	/// <summary>Where the menu's news is loaded from; the host serves it.</summary>
	public const string NewsAddress = "http://localhost/news/news.txt";

	/// <summary>
	/// Both sequel dialogs, in MiniGame and in Promo, use this as _URLGameIsOutAndroid.
	/// </summary>
	public const string StoreAddress = "market://details?id=game.sequel";

	/// <summary>
	/// Every dialog quad made by Dialog&lt;T&gt; is put on this layer.
	/// </summary>
	const int DialogLayer = 8;

	/// <summary>The GUI is laid out here, away from the tables, seen by an orthographic camera.</summary>
	static readonly Vector3 Gui = new Vector3(0, 100, 0);

	public static void Register()
	{
		// Host.Start calls this before EngineHost.Load(0). Level 1 and Level 2 share the Table
		// builder and differ only in the level id.
		EngineHost.AddScene("Loader", Loader);
		EngineHost.AddScene("Menu", Menu);
		EngineHost.AddScene("Level 1", () => Table(eLevelID.Bar));
		EngineHost.AddScene("Level 2", () => Table(eLevelID.Winter));
		EngineHost.AddScene("MiniGame", MiniGame);
		EngineHost.AddScene("promoCK3", Promo);
	}

	// ---- parts ----

	static GameObject Obj(string name, GameObject parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// The position is local. With no parent it is also the world position.
		go.transform.localPosition = position;
		return go;
	}

	static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

	/// <summary>A blank quad of the size, with a collider when it is tapped.</summary>
	static GameObject Quad(string name, GameObject parent, Vector3 position, float width, float height, bool tapped)
	{
		GameObject go = Obj(name, parent, position);
		Mesh mesh = new Mesh();
		// Only the four corners are set. Bounds still give the quad its size, and ScreenPoint and
		// Show in Host depend on that size.
		mesh.vertices = new Vector3[] { V(-width / 2, -height / 2), V(width / 2, -height / 2), V(width / 2, height / 2), V(-width / 2, height / 2) };
		go.AddComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(4, 4);
		// A collider, a renderer and no rigidbody are what Host.Show needs to list an object as a
		// button. Untapped quads never appear there.
		if (tapped)
			go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.1f);
		return go;
	}

	static GameObject Button(string name, GameObject parent, Vector3 position, float width, float height, GameObject client)
	{
		GameObject go = Quad(name, parent, position, width, height, true);
		AnimButton b = go.AddComponent<AnimButton>();
		b.client = client;
		return go;
	}

	static TextMesh Text(string name, GameObject parent, Vector3 position, string text)
	{
		GameObject go = Obj(name, parent, position);
		go.AddComponent<MeshRenderer>();
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		// The MeshRenderer is added first so the text has a renderer on the same object.
		t.characterSize = 0.5f;
		return t;
	}

	static AudioSource Sound(string name, GameObject parent, float seconds, bool music)
	{
		AudioSource a = Obj(name, parent, Vector3.zero).AddComponent<AudioSource>();
		// The sample count is seconds times 44100, mono. For example, 0.1 s gives 4410 samples.
		a.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false, false);
		// The music flag both loops the clip and plays it on awake. Every other sound stays silent
		// until a script plays it.
		a.loop = music;
		a.playOnAwake = music;
		return a;
	}

	static AnimationClip Clip(string name, float length, WrapMode wrap, params string[] endEvents)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = wrap;
		// Each named event sits at the clip's end. The 3-second "Promo" clip gets both of its
		// events at 3 s.
		foreach (string e in endEvents)
			clip.AddEvent(new AnimationEvent { time = length, functionName = e });
		return clip;
	}

	static Animation Anim(GameObject go, bool playAutomatically, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		a.playAutomatically = playAutomatically;
		foreach (AnimationClip c in clips)
			a.AddClip(c, c.name);
		return a;
	}

	/// <summary>
	/// A new curve is made on each read, so no two users share one. It runs from 0 to 1 with slope
	/// 1.
	/// </summary>
	static AnimationCurve Linear { get { return new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1)); } }

	static Camera GuiCamera()
	{
		// The camera sits 10 units in front of the GUI origin, between near 0.1 and far 30. With
		// orthographicSize 5 it sees 10 units high. At the 800x480 screen set by Host it sees
		// 5*800/480*2 ≈ 16.67 wide.
		Camera c = Obj("GUI Camera", null, Gui + new Vector3(0, 0, -10)).AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = 5;
		c.nearClipPlane = 0.1f;
		c.farClipPlane = 30;
		return c;
	}

	static Camera MainCamera(Vector3 position, Vector3 lookAt)
	{
		GameObject go = Obj("Main Camera", null, position);
		// This tag is the one Camera.main looks for.
		go.tag = "MainCamera";
		Camera c = go.AddComponent<Camera>();
		c.farClipPlane = 60;
		go.transform.LookAt(lookAt);
		return c;
	}

	static void AddSounds()
	{
		GameObject go = Obj("Sounds", null, Vector3.zero);
		Sounds s = go.AddComponent<Sounds>();
		s.click_in = Sound("click_in", go, 0.1f, false);
		s.click_out = Sound("click_out", go, 0.1f, false);
		s.wall_wood_hit = Sound("wall_wood_hit", go, 0.3f, false);
	}

	/// <summary>A static box whose top is at height top.</summary>
	static void TableTop(string name, float top, float width, float depth)
	{
		// The 1-unit-tall box is centred half a unit down, so its upper face lies at height top.
		// With top 0 it spans y -1 to 0.
		BoxCollider c = Obj(name, null, new Vector3(0, top, 0)).AddComponent<BoxCollider>();
		c.center = new Vector3(0, -0.5f, 0);
		c.size = new Vector3(width, 1, depth);
	}

	/// <summary>
	/// Cans are 1.2 tall, so rows sit at 0.6, 1.8 and 3.0, one can height apart, all resting on a
	/// table top at 0. The bottom row's 0.7 spacing leaves 0.1 between the 0.6-wide cans.
	/// </summary>
	static readonly Vector3[] Pyramid = {
		new Vector3(-0.7f, 0.6f, 3.5f), new Vector3(0, 0.6f, 3.5f), new Vector3(0.7f, 0.6f, 3.5f),
		new Vector3(-0.35f, 1.8f, 3.5f), new Vector3(0.35f, 1.8f, 3.5f), new Vector3(0, 3f, 3.5f)
	};

	static GameObject Can(string name, GameObject parent, Vector3 position)
	{
		GameObject can = Obj(name, parent, position);
		can.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.2f, 0.6f);
		// The rigidbody keeps cans out of Host.Show's button list even though they have colliders.
		can.AddComponent<Rigidbody>().mass = 7;
		can.AddComponent<MeshRenderer>();
		return can;
	}

	static GameObject Ball(string name, Vector3 position)
	{
		GameObject ball = Obj(name, null, position);
		ball.tag = "ball";
		// Radius 0.5 at y 0.5 puts the ball on a table whose top is 0.
		ball.AddComponent<SphereCollider>().radius = 0.5f;
		ball.AddComponent<Rigidbody>().mass = 10;
		ball.AddComponent<MeshRenderer>();
		return ball;
	}

	/// <summary>A quad made of FastGUITextureC with one icon of the strip per id.</summary>
	static GUIIconSwitcher Icon(string name, GameObject parent, Vector3 position, int icons)
	{
		GameObject go = Obj(name, parent, position);
		FastGUITextureC quad = go.AddComponent<FastGUITextureC>();
		quad.Wymiary = new Vector2(0.5f, 0.5f);
		// For icons = 6, each icon is 1/6 of the strip wide and starts at 0, 1/6 … 5/6.
		quad.UvWidth = new Vector2(1f / icons, 1);
		quad.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
		GUIIconSwitcher s = go.AddComponent<GUIIconSwitcher>();
		s.IconsStartUV = new Vector2[icons];
		for (int i = 0; i < icons; i++)
			s.IconsStartUV[i] = new Vector2((float)i / icons, 0);
		return s;
	}

	static ButtonsWlot Wlot(GameObject go, Vector3 start, Vector3 end)
	{
		ButtonsWlot w = go.AddComponent<ButtonsWlot>();
		// The back button and the corner icons pass the same point for start and end.
		w.start = start;
		w.end = end;
		return w;
	}

	// ---- Loader ----

	static void Loader()
	{
		Obj("Loader", null, Vector3.zero).AddComponent<Loader>();
		Obj("ReklamyManaga", null, Vector3.zero).AddComponent<ReklamyManaga>();
		Obj("IDToolkit", null, Vector3.zero).AddComponent<IDToolkit>();
		SocialManager social = Obj("SocialManager", null, Vector3.zero).AddComponent<SocialManager>();
		// These links and the news and store addresses are local placeholders only.
		social.facebookAndroidLink = "http://app.example/download";
		social.facebookLinkToImage = "http://app.example/icon.png";
		Obj("IDGoogleIABEventListener", null, Vector3.zero).AddComponent<IDGoogleIABEventListener>();
		Obj("BrateZoGameServices", null, Vector3.zero).AddComponent<BrateZoGameServices>();
		Obj("TGameCenterWrapper", null, Vector3.zero).AddComponent<TGameCenterWrapper>();
		Obj("LocalizationManager", null, Vector3.zero).AddComponent<LocalizationManager>();
		// Only the Music object gets DontDestroy. "Glos Tla" is a child of it, 8 s long, neither
		// looped nor played on awake.
		GameObject music = Sound("Music", null, 120f, true).gameObject;
		music.AddComponent<DontDestroy>();
		Sound("Glos Tla", music, 8f, false);
	}

	// ---- Menu ----

	static void Menu()
	{
		AddSounds();
		Obj("GameInput", null, Vector3.zero).AddComponent<GameInput>();
		Camera gui = GuiCamera();

		// The title attract behind the menu: cans on a table, a ball shot at them, a drifting camera.
		MainCamera(new Vector3(0, 4, -12), new Vector3(0, 1, 3));
		TableTop("Title Table", 0, 6, 10);
		GameObject lookat = Obj("Lookat", null, new Vector3(0, 1, 3));
		// The cans keep the object EngineHost.Prefab returns, not the quad itself.
		GameObject shadow = EngineHost.Prefab(Quad("Title Shadow", null, Vector3.zero, 0.6f, 0.3f, false));
		GameObject cans = Obj("Puszki", null, Vector3.zero);
		for (int i = 0; i < Pyramid.Length; i++)
			Can("Title Can " + i, cans, Pyramid[i]).AddComponent<TitleShadow>().shadow = shadow;
		// The group goes to Prefab only after all six cans and their TitleShadow are under it. The
		// returned object is not kept, and TitleScreen.Puszki refers to the group itself.
		EngineHost.Prefab(cans);
		TitleScreen title = Obj("TitleScreen", null, Vector3.zero).AddComponent<TitleScreen>();
		title.Puszki = cans;
		title.Ball = Ball("Title Ball", new Vector3(0, 0.5f, -6));
		title.Lookat = lookat;

		GameObject root = Obj("GUI", null, Gui);
		GameObject containerGo = Obj("Container", root, Vector3.zero);
		Container container = containerGo.AddComponent<Container>();
		container.ShowPos = Vector3.zero;
		// HidePos is 20 units left of ShowPos.
		container.HidePos = new Vector3(-20, 0, 0);
		container.action = 0;
		container.camera = gui;

		// The menu's strips, stacked by the container from the bottom up.
		GameObject strips = Obj("Strips", containerGo, new Vector3(0, 4.8f, 0));
		strips.transform.localScale = Vector3.one * 0.8f;
		// names[i] and texts[i] go together, so both arrays need the same length. Only "2 Winter"
		// shows no text.
		string[] names = { "1 Play", "2 Winter", "3 Highscores", "4 Extras", "5 Buy", "6 Preview" };
		string[] texts = { "1. Play", string.Empty, "3. Highscores", "4. Extras", "5. Full version", "6. Preview" };
		GameObject[] buttons = new GameObject[names.Length];
		container.Buttons = new BlackStrip[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// All strips share the local spot (-3, 0). Each BlackStrip moves from -14 to -3 after
			// 0.1*i s, so the sixth starts 0.5 s after the first.
			buttons[i] = Quad(names[i], strips, V(-3, 0), 6, 1.5f, true);
			buttons[i].AddComponent<TextMesh>().text = texts[i];
			BlackStrip s = container.Buttons[i] = buttons[i].AddComponent<BlackStrip>();
			s.start_adnroid = V(-14, 0);
			s.stop_adnroid = V(-3, 0);
			s.delay = 0.1f * i;
			s._AnimWlot = Linear;
		}
		// The same indices are used below. buttons[2] serves both Highscores and _BtnGameCenter,
		// and buttons[4] is also _IAP_ANDROID.
		container.PlayButton = buttons[0];
		container.WinterPlayButton = buttons[1];
		container.HighscoresButton = buttons[2];
		container.ExtrasButton = buttons[3];
		container.BuyExtraStuff_Android = buttons[4];
		container.CK2Preview = buttons[5];
		// The play button gets an Animation with no clips.
		buttons[0].AddComponent<Animation>();
		container.Exclamation = Quad("Exclamation", buttons[3], V(2, 0.5f), 0.5f, 0.5f, false);
		// Exclamation starts inactive. ExclamationPromo is left active.
		container.Exclamation.SetActive(false);
		container.ExclamationPromo = Quad("ExclamationPromo", buttons[5], V(2, 0.5f), 0.5f, 0.5f, false);
		LocalizationTextMesh newsText = Text("News Text", buttons[3], V(3, 0), "News").gameObject.AddComponent<LocalizationTextMesh>();
		container.Baner = Quad("Baner", root, V(0, 4.6f), 10, 0.8f, true);

		// The promo banner of another game, faded in over the menu.
		GameObject bannerAnim = Obj("BannerAnim", root, new Vector3(0, 0, -0.5f));
		Anim(bannerAnim, false, Clip("BannerFadeIn", 0.5f, WrapMode.ClampForever), Clip("BannerFadeOut", 0.5f, WrapMode.Once));
		container.PromoBanner = Quad("PromoBanner", bannerAnim, Vector3.zero, 16, 8, true);
		// The collider is trimmed to 12x5 inside the 16x8 picture, so taps near its edges miss it.
		container.PromoBanner.GetComponent<BoxCollider>().size = new Vector3(12, 5, 0.1f);
		// CloseBanner sits 0.1 in front of the banner, inside the same BannerAnim group.
		container.CloseBannerButton = Quad("CloseBanner", bannerAnim, new Vector3(0, 0, -0.1f), 0.8f, 0.8f, true);

		GameObject news = container.Screen1 = Obj("News Screen", root, Vector3.zero);
		GameObject picture = Quad("News Picture", news, V(2, 0), 8, 6, false);
		GameObject androidNews = Obj("Android News", news, Vector3.zero);
		GameObject iosNews = Obj("iOS News", news, Vector3.zero);
		// The news screen and its two empty platform holders start hidden.
		news.SetActive(false);

		GameObject upsell = container.Screen2 = Quad("Upsell", root, V(2, 0), 8, 5, false);
		Text("Upsell Text", upsell, V(-3, 1.5f), "Unlock the full version?");
		GameObject yes = Button("Upsell Yes", upsell, V(-2, -1.5f), 2.5f, 1, containerGo);
		// "Pulse" loops but is not played automatically.
		Anim(yes, false, Clip("Pulse", 1, WrapMode.Loop));
		GameObject no = Button("Upsell No", upsell, V(2, -1.5f), 2.5f, 1, containerGo);
		// Upsell is also given to MenuGUI as WinterPlay_screen.
		upsell.SetActive(false);

		GameObject back = Button("Back", root, V(-6.5f, -4), 2, 1, containerGo);
		// Start and end are the button's own position.
		container.backButton = Wlot(back, back.transform.localPosition, back.transform.localPosition);
		back.SetActive(false);

		GameObject light = Obj("Menu Light", null, new Vector3(0, 8, -4));
		container.light1 = light.AddComponent<Light>();
		Anim(light, false, Clip("light_menu_off", 0.5f, WrapMode.ClampForever));

		IDNews idNews = container._IDNews = Obj("IDNews", null, Vector3.zero).AddComponent<IDNews>();
		// Host.Serve answers this address with the news version and "news.png". The picture's
		// renderer is handed over as _NewsScreen.
		idNews._URLNews = NewsAddress;
		idNews._NewsScreen = picture.renderer;

		MenuGUI menu = Obj("MenuGUI", null, Vector3.zero).AddComponent<MenuGUI>();
		menu.GUICamera = gui;
		menu.Fader = Quad("Fader", root, new Vector3(0, 0, -2), 20, 12, false);
		menu.Upsell = upsell;
		menu.UpsellButtonYes = yes;
		menu.UpsellButtonNo = no;
		menu.Container = container;
		menu.BackButton = back;
		menu.Extras_Screen = news;
		menu.WinterPlay_screen = upsell;
		menu.light = container.light1;
		menu.Click = Sound("Click", null, 0.1f, false);

		DialogMainMenu main = Obj("DialogMainMenu", null, Vector3.zero).AddComponent<DialogMainMenu>();
		main._BtnNews = buttons[3];
		main._BtnScores = buttons[2];
		main._IAP_IOS = Obj("IAP iOS", root, Vector3.zero);
		main._IAP_ANDROID = buttons[4];
		main._BtnGameCenter = buttons[2];
		main._ExclamationMark = container.Exclamation.transform;
		main._TextNews = newsText;
		// The array is empty, so there are no Android news buttons.
		main._AndroidNewsButtons = new DialogMainMenu.AndroidBtn[0];
		main._AndroidNews = androidNews;
		main._iOSNews = iosNews;
		main.BannerAnim = bannerAnim;
		main._Banners = new DialogMainMenu.BannerData[4];
		// The four banners differ only in their name and store id, numbered 1 to 4.
		for (int i = 0; i < 4; i++)
			main._Banners[i] = new DialogMainMenu.BannerData { _ProjectName = "Game " + (i + 1), _URLGameAndroid = "market://details?id=game.promo" + (i + 1), _Texture = new Texture2D(4, 4) };

		Text("FPS", root, V(6.5f, 4.6f), string.Empty).gameObject.AddComponent<FrameRateManager>();
	}

	// ---- the tables ----

	/// <summary>A table of cans with its HUD and buttons; the mini game adds its dialogs to its own table.</summary>
	static GameStatus Table(eLevelID level)
	{
		AddSounds();
		Camera gui = GuiCamera();
		// The main camera looks from (0, 5, -11) toward the pyramid end of the table, within a far
		// plane of 60.
		Camera main = MainCamera(new Vector3(0, 5, -11), new Vector3(0, 0, 2));
		GameObject root = Obj("GUI", null, Gui);

		Light lightMain = Obj("LightMain", null, new Vector3(0, 10, -5)).AddComponent<Light>();
		// LightControl gets its three clips as fields. They are not added to this Animation, which
		// does not play on its own.
		lightMain.gameObject.AddComponent<Animation>().playAutomatically = false;
		LightControl lights = lightMain.gameObject.AddComponent<LightControl>();
		lights.StartAnim = Clip("LightStart", 2, WrapMode.Once);
		lights.GameAnim = Clip("LightGame", 10, WrapMode.Loop);
		lights.EndAnim = Clip("LightEnd", 2, WrapMode.ClampForever);
		Light lightEnd = Obj("LightEnd", null, new Vector3(0, 10, 5)).AddComponent<Light>();
		lightEnd.intensity = 0;
		// The end light starts disabled at zero intensity.
		lightEnd.enabled = false;

		GameStatus status = Obj("GameStatus", null, Vector3.zero).AddComponent<GameStatus>();
		status.LevelID = level;
		status.LightCtrl = lights;
		status.LightMain = lightMain;
		status.LightEnd = lightEnd;
		status.LastBallTexture = new Texture2D(4, 4);
		status.ToBeatDefaultTexture = new Texture2D(4, 4);
		status.Buu = Sound("Buu", null, 1.5f, false);
		// The applause sounds exist only as named objects and are not assigned to any field here.
		foreach (string applause in new string[] { "Oklaski1", "Oklaski2", "Oklaski3", "OklaskiShort" })
			Sound(applause, null, 2f, false);

		GameObject hud = Obj("HUD", root, V(-5, 3.5f));
		hud.AddComponent<Popup>().Delay = 0.2f;
		status.PointsText = Text("Points", hud, Vector3.zero, "0");
		// These texts keep their {0} and {1} placeholders.
		status.HighScoreText = Text("Record", hud, V(0, -0.7f), "Record: {0}");
		status.ToBeatText = Text("ToBeat", hud, V(0, -1.4f), "To beat: {0} {1}");
		GameObject avatar = Quad("ToBeat Avatar", status.ToBeatText.gameObject, V(-1, 0), 0.6f, 0.6f, false);
		Anim(avatar, false, Clip("AvatarShow", 0.3f, WrapMode.Once));
		status.ToBeatAvatar = avatar.renderer;
		status.HighScoreStamp = Quad("RecordStamp", root, V(3, 3), 2, 1, false);
		status.BonusZnaczek = Quad("Bonus", root, V(6, 3), 1, 1, false);
		Anim(status.BonusZnaczek, false, Clip("BonusShow", 0.5f, WrapMode.Once));
		status.BonusText = Text("Bonus Text", status.BonusZnaczek, Vector3.zero, "2");
		status.ExtraBallZnaczek = Quad("ExtraBall", root, V(6, 2), 1, 1, false);
		status.ExtraBallText = Text("ExtraBall Text", status.ExtraBallZnaczek, Vector3.zero, "1");
		// There are 20 level bars of 5 icons each, 0.3 apart: bar 19 sits at x 5.7 inside "Level
		// Bars", or 3.7 under the GUI root.
		status.BallsText = Icon("Balls", root, V(-7, -4), 6);
		status.KreskiLeveli = new GUIIconSwitcher[20];
		GameObject bars = Obj("Level Bars", root, V(-2, -4));
		for (int i = 0; i < status.KreskiLeveli.Length; i++)
			status.KreskiLeveli[i] = Icon("Bar " + i, bars, V(i * 0.3f, 0), 5);
		status.Fader = Quad("Fader", root, new Vector3(0, 0, -2), 20, 12, false);

		GameGUI buttons = Obj("GameGUI", root, Vector3.zero).AddComponent<GameGUI>();
		buttons.GUICamera = gui;
		GameObject client = buttons.gameObject;

		// The icons sit in the screen's corners, glued there; those at the top move down under a banner.
		GameObject[] icons = { Button("Restart", null, Vector3.zero, 1, 1, client), Button("Menu Button", null, Vector3.zero, 1, 1, client), Quad("Mute", null, Vector3.zero, 1, 1, true) };
		// Mute is a plain tapped quad with AnimButton2 and two textures, not an AnimButton.
		AnimButton2 mute = icons[2].AddComponent<AnimButton2>();
		mute.client = client;
		mute.T1 = new Texture2D(4, 4);
		mute.T2 = new Texture2D(4, 4);
		// An x of 1 picks the right edge, and a y of 0 picks the top. Restart goes top right, Menu
		// Button top left and Mute bottom right.
		Vector2[] corners = { new Vector2(1, 0), new Vector2(0, 0), new Vector2(1, 1) };
		// At 800x480, right = 5*800/480 - 0.5 ≈ 7.83 and top = 4.5, half a unit in from the edges.
		float right = gui.orthographicSize * Screen.width / Screen.height - 0.5f;
		float top = gui.orthographicSize - 0.5f;
		for (int i = 0; i < icons.Length; i++)
		{
			Vector3 spot = V(corners[i].x > 0 ? right : -right, corners[i].y > 0 ? -top : top);
			ButtonsWlot w = Wlot(icons[i], spot, spot);
			w.iconButton = true;
			// Only the two top icons get a downMove of one unit.
			if (corners[i].y == 0)
				w.downMove = new Vector3(0, -1, 0);
			icons[i].AddComponent<IconGlue>().ParentDelta = corners[i];
		}
		IconGlueMaster glue = Obj("Icons", root, Vector3.zero).AddComponent<IconGlueMaster>();
		glue.GUICamera = gui;
		foreach (GameObject icon in icons)
			icon.transform.parent = glue.transform;
		buttons.RestartButton = icons[0];
		buttons.IAPButton = icons[1];
		buttons.Mute = icons[2];

		GameObject quit = Quad("Quit Dialog", root, V(0, 12), 8, 4, false);
		// Both yes/no dialogs start 12 units above the centre and have the centre as their end.
		Wlot(quit, V(0, 12), Vector3.zero);
		buttons.YesNoDialogL = quit;
		buttons.YesButtonL = Button("Quit Yes", quit, V(-2, -1), 2.5f, 1, client);
		buttons.NoButtonL = Button("Quit No", quit, V(2, -1), 2.5f, 1, client);
		GameObject restart = Quad("Restart Dialog", root, V(0, 12), 8, 4, false);
		Wlot(restart, V(0, 12), Vector3.zero);
		buttons.YesNoDialogR = restart;
		buttons.YesButtonR = Button("Restart Yes", restart, V(-2, -1), 2.5f, 1, client);
		buttons.NoButtonR = Button("Restart No", restart, V(2, -1), 2.5f, 1, client);

		// The game over buttons slide in from the right, stacked below Try Again.
		GameObject gameOver = status.ContinueButton = Obj("GameOver Buttons", root, Vector3.zero);
		string[] names = { "TryAgain", "Challenge", "Share Twitter", "Share Facebook" };
		GameObject[] shares = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Buttons run from x 12 to 4 at y 1.5, 0.1, -1.3 and -2.7, 1.4 apart.
			shares[i] = Button(names[i], gameOver, V(12, 1.5f - 1.4f * i), 4, 1.2f, client);
			Wlot(shares[i], V(12, 1.5f - 1.4f * i), V(4, 1.5f - 1.4f * i));
		}
		buttons.TryAgain = shares[0];
		buttons.ChallengeFriends = shares[1];
		buttons.Twitter = shares[2];
		buttons.Facebook = shares[3];

		// The table: cans in a pyramid near its back edge, a bomb beside them, the ball in front.
		TableTop("Table", 0, 6, 10);
		// Every can's Shadow and the ball's ShadowBall share this prefab. The hit effect is
		// likewise one prefab for all cans.
		GameObject shadow = EngineHost.Prefab(Quad("Shadow", null, Vector3.zero, 0.6f, 0.3f, false));
		GameObject hitFx = EngineHost.Prefab(Obj("Can Hit Fx", null, Vector3.zero));
		for (int i = 0; i < Pyramid.Length; i++)
		{
			GameObject can = Can("Can " + i, null, Pyramid[i]);
			can.AddComponent<Puszka>().fx = hitFx;
			Shadow s = can.AddComponent<Shadow>();
			s.shadow = shadow;
			s.LightPos = lightMain.gameObject;
		}
		GameObject bombFx = Obj("Bomb Fx", null, Vector3.zero);
		// The flash light sits one unit above the effect's origin.
		GameObject bombLight = Obj("Bomb Light", bombFx, Vector3.up);
		bombLight.AddComponent<Light>();
		Anim(bombLight, false, Clip("BombFlash", 1, WrapMode.Once));
		EngineHost.Prefab(bombFx);
		// Half of the bomb's 0.8 size is 0.4, so the bomb rests on the table top. It has no
		// rigidbody.
		GameObject bomb = Obj("Bomb", null, new Vector3(2, 0.4f, 3.5f));
		bomb.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
		bomb.AddComponent<MeshRenderer>();
		bomb.AddComponent<Explode>().fx = bombFx;

		// The ball's own shadow lies 0.01 above the table, under the ball at z -3.5.
		GameObject ballShadow = Quad("Ball Shadow", null, new Vector3(0, 0.01f, -3.5f), 0.8f, 0.8f, false);
		GameObject ball = Ball("Ball", new Vector3(0, 0.5f, -3.5f));
		PilkaNaBlacie pilka = ball.AddComponent<PilkaNaBlacie>();
		pilka.Cien = ballShadow;
		ball.AddComponent<ShadowBall>().shadow = shadow;

		GameObject arrow = Obj("TutorialArrow", null, new Vector3(0, 0.2f, -3));
		TutorialArrow tutorial = arrow.AddComponent<TutorialArrow>();
		tutorial.Line = arrow.AddComponent<LineRenderer>();
		// The arrow head sits 4 units toward the cans from the arrow's start.
		tutorial.ArrowHead = Obj("Arrow Head", arrow, new Vector3(0, 0, 4));

		SwipeControl swipe = Obj("SwipeControl", null, Vector3.zero).AddComponent<SwipeControl>();
		swipe._Camera = main;
		swipe._Ball = pilka;
		swipe._TutorialArrow = tutorial;
		// MiniGame builds on the returned status.
		return status;
	}

	// ---- dialogs ----

	static T Dialog<T>(string name, GameObject root, Vector3 position, bool modal) where T : TDialog
	{
		// At 16.6x10 the dialog is about as large as the GUI camera's view at 800x480. Its
		// collider covers the whole quad.
		GameObject go = Quad(name, root, position, 16.6f, 10, true);
		go.layer = DialogLayer;
		T dialog = go.AddComponent<T>();
		dialog._IsModal = modal;
		return dialog;
	}

	static DialogLocalMoveFromTo MoveIn(TDialog dialog, Vector3 from)
	{
		DialogLocalMoveFromTo move = dialog.gameObject.AddComponent<DialogLocalMoveFromTo>();
		move._PositionFrom = from;
		// The target is the dialog's current local position, so call this only after the dialog is
		// placed.
		move._PositionTo = dialog.transform.localPosition;
		move._Anim = Linear;
		dialog._DialogInOut = move;
		return move;
	}

	static ImageSliderComponent Slider(GameObject parent)
	{
		GameObject area = Quad("Slider", parent, new Vector3(0, 1, -0.1f), 10, 4, true);
		ImageSliderComponent slider = area.AddComponent<ImageSliderComponent>();
		slider._Strip = Obj("Strip", area, Vector3.zero).transform;
		// The count and spacing are read from the slider's own field values right after
		// AddComponent, as this code sets neither.
		for (int i = 0; i < slider._NumImages; i++)
			Quad("Image " + i, slider._Strip.gameObject, V(i * slider._ImageWidth, 0), 9, 4, false);
		return slider;
	}

	static FadeMiniGame Fade(GameObject root)
	{
		// The fade sits 3 units in front of the GUI plane and is not hidden on awake.
		GameObject go = Quad("Fade", root, new Vector3(0, 0, -3), 20, 12, false);
		FadeMiniGame fade = go.AddComponent<FadeMiniGame>();
		fade._HideOnAwake = false;
		fade._Animation = Linear;
		fade._Renderers = new Renderer[] { go.renderer };
		return fade;
	}

	static DialogManager Manager(GameObject root, Camera gui, params TDialog[] dialogs)
	{
		// This adds the scene's GameInput. Table adds none, so MiniGame and Promo get theirs only
		// here, while Menu adds its own.
		Obj("GameInput", null, Vector3.zero).AddComponent<GameInput>();
		DialogManager manager = Obj("DialogManager", root, Vector3.zero).AddComponent<DialogManager>();
		manager._Camera = gui;
		manager._Dialogs = dialogs;
		return manager;
	}

	static void MiniGame()
	{
		// The game over dialog takes the place of the table's buttons, which are put away.
		GameStatus status = Table(eLevelID.MiniGame);
		// PointsText lies under HUD under the table's GUI root, so searching from that root finds
		// the table's GameGUI.
		GameGUI tableButtons = status.PointsText.transform.root.GetComponentInChildren<GameGUI>();
		tableButtons.enabled = false;
		status.ContinueButton.SetActive(false);
		// RestartButton's parent is the "Icons" glue object, so this hides all three corner icons
		// at once.
		tableButtons.RestartButton.transform.parent.gameObject.SetActive(false);
		Camera gui = tableButtons.GUICamera;
		// The dialogs' root sits one unit closer to the GUI camera than the table's GUI.
		GameObject root = Obj("Dialogs", null, Gui + new Vector3(0, 0, -1));
		Obj("CanHitManager", null, Vector3.zero).AddComponent<CanHitManager>();

		DialogGameAdvertise advertise = Dialog<DialogGameAdvertise>("CK3Zajawka", root, Vector3.zero, true);
		MoveIn(advertise, V(0, 12));
		advertise._URLGameIsOutAndroid = StoreAddress;
		advertise._URLMoreInfoAboutGame = "http://app.example/sequel";
		advertise._ImageSlider = Slider(advertise.gameObject);
		// All dialog buttons are built with a null client.
		advertise._Buttons = new GameObject[] {
			Button("PlayMiniGame", advertise.gameObject, new Vector3(-3, -3, -0.1f), 3, 1, null),
			Button("LearnMore", advertise.gameObject, new Vector3(3, -3, -0.1f), 3, 1, null) };
		advertise._TextLearnMore = Text("LearnMore Text", advertise._Buttons[1], Vector3.zero, "Learn more").gameObject.AddComponent<LocalizationTextMesh>();
		advertise._BtnNotifyMe = Button("NotifyMe", advertise.gameObject, new Vector3(0, -4.2f, -0.1f), 3, 0.8f, null);
		DialogLocalMoveFromTo notify = advertise._BtnNotifyMeFromTo = advertise._BtnNotifyMe.AddComponent<DialogLocalMoveFromTo>();
		// NotifyMe moves from (0, -8) up to its placed spot.
		notify._PositionFrom = V(0, -8);
		notify._PositionTo = advertise._BtnNotifyMe.transform.localPosition;
		notify._Anim = Linear;

		// Game over is placed 0.5 behind the dialogs' root and is not modal.
		DialogGameOver over = Dialog<DialogGameOver>("GameOver", root, new Vector3(0, 0, 0.5f), false);
		over._DialogInOut = over.gameObject.AddComponent<DialogInOut>();
		over._DialogInOut._HideOnAwake = false;
		GameObject slots = over._DialogGameOver = Obj("GameOver Slots", over.gameObject, new Vector3(0, 0, -0.1f));
		string[] names = { "Continue", "GC_Challenge", "Twitter", "Facebook" };
		GameObject[] slot = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// These slots slide in from the left, x -12 to -4, mirroring the table's buttons on
			// the right.
			slot[i] = Button(names[i], slots, V(-12, 1.5f - 1.4f * i), 4, 1.2f, null);
			Wlot(slot[i], V(-12, 1.5f - 1.4f * i), V(-4, 1.5f - 1.4f * i));
		}
		over._BtnContinue = slot[0];
		over._BtnChallenge = slot[1];
		over._BtnTwitter = slot[2];
		over._BtnFacebook = slot[3];

		// The stage panel sits nearest the camera of the three dialogs and is modal.
		DialogStagePanel panel = Dialog<DialogStagePanel>("StagePanel", root, new Vector3(0, 0, -0.3f), true);
		DialogScaleInOut scale = panel.gameObject.AddComponent<DialogScaleInOut>();
		panel._DialogInOut = scale;
		Text("StagePanel Text", panel.gameObject, V(-3, 2), "Back to the main menu?");
		panel._Buttons = new GameObject[] {
			Button("Yes", panel.gameObject, new Vector3(-2, -2, -0.1f), 2.5f, 1, null),
			Button("No", panel.gameObject, new Vector3(2, -2, -0.1f), 2.5f, 1, null) };

		Fade(root);
		// The dialogs reach the manager in this order: advertise, game over, stage panel.
		Manager(root, gui, advertise, over, panel);
	}

	// ---- the promo scene ----

	static void Promo()
	{
		AddSounds();
		Camera gui = GuiCamera();
		GameObject root = Obj("GUI", null, Gui);

		GameObject controls = Quad("Kontrolki", root, V(0, -4), 6, 1, false);
		controls.AddComponent<Kontrolki>();
		Anim(controls, false, Clip("show", 0.5f, WrapMode.ClampForever), Clip("hide", 0.5f, WrapMode.ClampForever));
		GameObject anims = Obj("AnimsManager", root, Vector3.zero);
		anims.AddComponent<AnimsManager>().Kontrolki = controls;
		// "Promo" plays automatically and fires both end events at 3 s.
		Anim(anims, true, Clip("Promo", 3, WrapMode.Once, "Anim1End", "Anim2End"));
		Obj("PromoSpawner", null, Vector3.zero).AddComponent<PromoSpawner>().openWWW = false;

		DialogGamePromoCK3 promo = Dialog<DialogGamePromoCK3>("CK3Zajawka", root, Vector3.zero, true);
		MoveIn(promo, V(0, 12));
		promo._URLGameIsOutAndroid = StoreAddress;
		promo._URLMoreInfoAboutGame = "http://app.example/sequel";
		promo._ImageSlider = Slider(promo.gameObject);
		// Index 2 of _Buttons is a plain "Frame" quad with no collider, set 0.1 behind the others.
		promo._Buttons = new GameObject[] {
			Button("PromoCK3", promo.gameObject, new Vector3(-4, -3, -0.1f), 3, 1, null),
			Button("LearnMore", promo.gameObject, new Vector3(0, -3, -0.1f), 3, 1, null),
			Quad("Frame", promo.gameObject, new Vector3(0, 0, 0.1f), 12, 8, false),
			Button("Back", promo.gameObject, new Vector3(4, -3, -0.1f), 3, 1, null) };
		promo._TextLearnMore = Text("LearnMore Text", promo._Buttons[1], Vector3.zero, "Learn more").gameObject.AddComponent<LocalizationTextMesh>();

		Fade(root);
		// The promo scene's manager gets the promo dialog as its only dialog.
		Manager(root, gui, promo);
	}
}
