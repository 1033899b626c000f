/*
 * Runs one scenario for each feature of the game, from the fresh launch that GameTest sets up.
 * Some tests first seed PlayerPrefs or the fakes' state: leaderboard scores, network reachability,
 * installed apps or the news version. Each then drives the game with Host taps, swipes, Escape
 * frames and waits. It checks the loaded scene, the saved values, GameStatus fields and the lines
 * recorded in History, which take the form "kind: text" (OpenURL, for example, adds "url: " and
 * the address). Count tallies exact History lines, so a second "scene: X" line means the scene was
 * loaded again. PlayerPrefs, Time and the singletons are static, so the tests depend on GameTest
 * running them one at a time, each on a new persistent folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job the game offers, from where the engine starts it.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Launch_MergesEarlierSavesThenLoadsTheMenuAndKeepsTheServices()
	{
		// These values are written before the first frame, so the launch sees the saves of an
		// earlier install: a SecurePrefs_ copy of HighScore1 beside a plain one, a second score
		// and a selected board.
		PlayerPrefs.SetInt("SecurePrefs_HighScore1", 1200);
		PlayerPrefs.SetInt("HighScore1", 900);
		PlayerPrefs.SetInt("HighScore2", 40);
		PlayerPrefs.SetString("SelectedBoard", "minicans");
		bool launched = false;
		// The handler is removed in finally, so a failing assert cannot leave it subscribed to the
		// static event for the tests that follow.
		Action onLaunch = () => launched = true;
		Loader.EventGameLaunched += onLaunch;
		try
		{
			Host.Wait(1f);
			// One second in, the loader has set the frame rate to 60 (the stub's Reset leaves -1).
			// It has also cleared the selected board, taken the SecurePrefs_ value over the plain
			// one (1200, not 900) and left HighScore2 alone.
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal(string.Empty, PlayerPrefs.GetString("SelectedBoard"));
			Assert.Equal(1200, PlayerPrefs.GetInt("HighScore1"));
			Assert.Equal(40, PlayerPrefs.GetInt("HighScore2"));
			Host.Wait(2.5f);
		}
		finally
		{
			Loader.EventGameLaunched -= onLaunch;
		}
		// After 3.5 s in all, the launch event has fired and the Menu scene is loaded.
		Assert.True(launched);
		Assert.Equal("Menu", EngineHost.LoadedScene);
		// The Loader object is gone once the menu is up, while the service singletons and the
		// playing Music object still exist after the scene change.
		Assert.Null(Host.Find("Loader"));
		Assert.True(ReklamyManaga.instance && SocialManager.singleton && IDToolkit.singleton && BrateZoGameServices.singleton);
		Assert.True(TSingleton<TGameCenterWrapper>.singleton && TSingleton<LocalizationManager>.singleton);
		Assert.True(Host.Find("Music").audio.isPlaying);
		// The push token of the fake push service is saved under UA_TOK.
		Assert.Equal(UrbanAirship.Token, PlayerPrefs.GetString("UA_TOK"));
	}

	[Fact]
	public void Menu_SlidesInAndPlayFadesToTheBarTable()
	{
		// At 2.6 s the menu container is still sliding in from the left (x below -10); once ToMenu
		// has run, it rests at the origin.
		Host.Wait(2.6f);
		Assert.True(Container.instance.transform.localPosition.x < -10);
		ToMenu();
		Assert.Equal(Vector3.zero, Container.instance.transform.localPosition);
		// Play loads Level 1 within 1.5 s and stores the bar table as the selected board.
		Assert.True(Host.Tap("1 Play"));
		Host.Wait(1.5f);
		Assert.Equal("Level 1", EngineHost.LoadedScene);
		Assert.Equal("barlocation", PlayerPrefs.GetString("SelectedBoard"));
	}

	[Fact]
	public void PromoBanner_TappedOpensItsGameAndFadesOut()
	{
		// A menu with fewer banners than the number picked shows and opens its last one.
		while (EngineHost.LoadedScene != "Menu")
			Host.Frame(false);
		DialogMainMenu menu = (DialogMainMenu)UnityEngine.Object.FindObjectsOfType(typeof(DialogMainMenu))[0];
		menu._Banners = new DialogMainMenu.BannerData[] { menu._Banners[0] };
		Host.Wait(4.5f);
		// With seed 1 the picked number is between 2 and 4, which is more than the single banner
		// left.
		Assert.InRange(Container.SelectedBanner, 2, 4);
		Assert.True(Host.Tap("PromoBanner"));
		// Right after the tap, History holds the store link of the banner.
		Assert.Contains("url: market://details?id=game.promo1", History);
		Host.Wait(1f);
		// A second later the banner animation object is destroyed and the black strips are no
		// longer frozen.
		Assert.Null(Host.Find("BannerAnim"));
		Assert.False(BlackStrip.freeze);
	}

	[Fact]
	public void Purchase_IsLeftUnpaidUntilPaidThenUnlocksAndReloadsTheMenu()
	{
		ToMenu();
		// Buy opens the upsell, and its Yes asks billing for a purchase that stays unpaid, so
		// IAP_ANDROID is still 0.
		Assert.True(Host.Tap("5 Buy"));
		Host.Wait(3f);
		Assert.True(Host.Tap("Upsell Yes"));
		Host.Wait(1f);
		// The product id is read from the billing line, because CompletePurchase needs the same
		// id.
		Match asked = Regex.Match(string.Join("\n", History), "billing: purchase of (\\S+) asked: unpaid");
		Assert.True(asked.Success);
		Assert.Equal(0, PlayerPrefs.GetInt("IAP_ANDROID"));

		// Paying sets IAP_ANDROID to 1, reloads Menu (a second scene line), removes the Buy button
		// and stops interstitials.
		GoogleIAB.CompletePurchase(asked.Groups[1].Value);
		Host.Wait(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("IAP_ANDROID"));
		Assert.Equal(2, Count("scene: Menu"));
		Assert.Null(Host.Find("5 Buy"));
		Assert.False(ReklamyManaga.instance.ShowInterstitial());
	}

	[Fact]
	public void News_ANewerVersionLightsTheMarkExtrasKeepsItAndAPushOpensIt()
	{
		// A seen news version of 1 against a host that offers version 2 lights the exclamation
		// mark, which slides in past x 2.5.
		PlayerPrefs.SetInt("NewsVersion", 1);
		Host.NewsVersion = 2;
		ToMenu();
		Assert.True(Host.Find("Exclamation").transform.localPosition.x > 2.5f);
		Assert.True(Host.Tap("4 Extras"));
		Host.Wait(3f);
		// Opening Extras stores version 2 as seen and removes the mark; Back then closes the
		// screen.
		Assert.Equal(2, PlayerPrefs.GetInt("NewsVersion"));
		Assert.Null(Host.Find("Exclamation"));
		Assert.True(Host.Tap("Back"));
		Host.Wait(3f);
		Assert.Null(Host.Find("Back"));

		// Deliver returns true for a push whose alert is "news", and the push reopens the Extras
		// screen, so its Back button is found again.
		Assert.True(UrbanAirship.Deliver(new Hashtable { { "alert", "news" } }));
		Host.Wait(3f);
		Assert.NotNull(Host.Find("Back"));
	}

	[Fact]
	public void TitleAttract_ShootsAtFreshCansEveryTwoSecondsInSlowMotion()
	{
		ToMenu();
		// The attract shot in the menu runs at a fifth of normal speed.
		Assert.Equal(0.2f, Time.timeScale);
		GameObject cans = Host.Find("Puszki(Clone)");
		Vector3 camera = Camera.main.transform.position;
		// Frames are stepped until the current can set is replaced, up to 700 frames, so a shot
		// that never comes fails on the next assert instead of looping forever.
		for (int frames = 0; ReferenceEquals(Host.Find("Puszki(Clone)"), cans) && frames < 700; frames++)
			Host.Frame(false);
		Assert.False(cans);
		// 0.75 s after the old set goes, a new set stands, the title ball flies at it faster than
		// 5 on z and the main camera has moved.
		Host.Wait(0.75f);
		Assert.NotNull(Host.Find("Puszki(Clone)"));
		Assert.True(Host.Find("Title Ball").rigidbody.velocity.z > 5);
		Assert.NotEqual(camera, Camera.main.transform.position);
	}

	[Fact]
	public void Table_ASwipeThrowsTheBallAndEachCanKnockedScoresTheMultiplier()
	{
		ToScene("Level 1");
		// With the multiplier at 3 before one straight throw, each knocked can adds 3 points, so 2
		// cans give 6. The ball count drops from 5 to 4.
		GameStatus.instance.Bonus_Local = 3;
		Throw(true);
		GameStatus status = GameStatus.instance;
		Assert.Equal(4, status.BallsNo_Local);
		Assert.Equal(1, status.balls_used);
		Assert.True(status.CansKnocked_Local > 0);
		Assert.Equal(3 * status.CansKnocked_Local, status.Points_Local);
		Assert.Equal(status.Points_Local.ToString(), status.PointsText.text);
		// The fresh save has no record, so the first points scored already show as the record.
		Assert.Equal("Record: " + status.Points_Local, status.HighScoreText.text);
		Assert.Null(Host.Find("TutorialArrow"));
	}

	[Fact]
	public void GameOver_SavesAndSubmitsTheRecordAndTryAgainStartsANewRun()
	{
		ToMenu();
		Host.Tap("1 Play");
		Host.Wait(1.5f);
		// LoseRun knocks cans with its first ball, so the lost run has points. These become
		// HighScore1 and are submitted to the bar leaderboard.
		int points = LoseRun();
		Assert.True(points > 0);
		Assert.Equal(points, PlayerPrefs.GetInt("HighScore1"));
		Assert.Contains("score: " + points + " on YOUR_LEADERBOARD_ID_BARLOCATION", History);
		// Losing also plays the boo, asks for a review and slides TryAgain to the end point of its
		// ButtonsWlot.
		Assert.Contains("sound: Buu", History);
		Assert.Contains(History, l => l.StartsWith("review: "));
		Assert.Equal(GameGUI.instance.TryAgain.GetComponent<ButtonsWlot>().end, GameGUI.instance.TryAgain.transform.localPosition);

		// Try again reloads Level 1 (a second scene line) with a full 5 balls and no points.
		Assert.True(Host.Tap("TryAgain"));
		Host.Wait(2f);
		Assert.Equal(2, Count("scene: Level 1"));
		Assert.Equal(5, GameStatus.instance.BallsNo_Local);
		Assert.Equal(0, GameStatus.instance.Points_Local);
	}

	[Fact]
	public void TableDialogs_EscapePausesIntoTheQuitDialogWhoseYesGoesToTheMenu()
	{
		ToScene("Level 1");
		// A single frame with Escape released pauses at once: time scale 0 and GameStatus blocking
		// input.
		Host.Frame(false, KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameStatus.instance.block);
		Host.Wait(0.6f);
		// After 0.6 s the quit dialog's Yes can be tapped, and it returns to the Menu.
		Assert.True(Host.Tap("Quit Yes"));
		Host.Wait(2f);
		Assert.Equal("Menu", EngineHost.LoadedScene);
	}

	[Fact]
	public void Share_TwitterPostsTheRecordWithAJpegScreenshotAndKeepsIt()
	{
		ToScene("Level 1");
		int points = LoseRun();
		// Twitter logs in and then waits on an alert whose OK sends the post.
		Assert.True(Host.Tap("Share Twitter"));
		Host.Wait(1.5f);
		Assert.Contains("twitter: logged in as player", History);
		Assert.True(EtceteraAndroid.PressAlertButton("OK"));
		Host.Wait(1f);
		Assert.Single(TwitterAndroid.Posts);
		Assert.StartsWith("I scored " + points + " points.", TwitterAndroid.Posts[0].Key);
		// The first two bytes, FF D8, are the JPEG start-of-image marker, so the screenshot was
		// encoded as JPEG.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, new byte[] { TwitterAndroid.Posts[0].Value[0], TwitterAndroid.Posts[0].Value[1] });
		// The shared score is stored under TwittBar.
		Assert.Equal(points, PlayerPrefs.GetInt("TwittBar"));
		Assert.Contains("toast: Your message has been sent!", History);
	}

	[Fact]
	public void PlayGames_TheFriendToBeatComesFromTheBoardWithAvatar()
	{
		// Two friends are on the bar board. The new run starts at 0, so the friend to beat is the
		// lowest score above it (Bob at 12), and his avatar replaces the default texture.
		PlayGameServices.AddScore("YOUR_LEADERBOARD_ID_BARLOCATION", "f1", "Ann", 30);
		PlayGameServices.AddScore("YOUR_LEADERBOARD_ID_BARLOCATION", "f2", "Bob", 12);
		ToMenu();
		Assert.Contains("play games: signed in as Player", History);
		Host.Tap("1 Play");
		Host.Wait(1.5f);
		GameStatus status = GameStatus.instance;
		Assert.Equal("To beat: 12 Bob", status.ToBeatText.text);
		Assert.NotNull(status.ToBeatAvatar.material.mainTexture);
		Assert.NotSame(status.ToBeatDefaultTexture, status.ToBeatAvatar.material.mainTexture);

		// The winter board has no scores: the bar's friends are not shown there, the player is.
		Application.LoadLevel("Menu");
		Host.Wait(2f);
		Assert.True(Host.Tap("2 Winter"));
		Host.Wait(1.5f);
		status = GameStatus.instance;
		// The winter board shows the player's own entry at 0, again with a texture other than the
		// default.
		Assert.Equal("To beat: 0 Player", status.ToBeatText.text);
		Assert.NotSame(status.ToBeatDefaultTexture, status.ToBeatAvatar.material.mainTexture);
	}

	[Fact]
	public void Ads_ABannerShownAtGameOverMovesTheIconButtonsDown()
	{
		// The network is cut for the first 2 s of the launch and restored before the table loads.
		EngineHost.SetNetwork(NetworkReachability.NotReachable);
		Host.Wait(2f);
		EngineHost.SetNetwork(NetworkReachability.ReachableViaLocalAreaNetwork);
		ToScene("Level 1");
		GameObject restart = Host.Find("Restart");
		Vector3 before = restart.transform.localPosition;
		LoseRun();
		// Losing shows a smart banner at the top center, stores 1 under iAds and moves Restart
		// down by exactly 1 unit.
		Assert.Contains("ad: banner smartBanner at TopCenter shown", History);
		Assert.Equal(1, PlayerPrefs.GetInt("iAds"));
		Assert.Equal(before + new Vector3(0, -1, 0), restart.transform.localPosition);
		// Mute still answers a tap at its moved place.
		Assert.True(Host.Tap("Mute"));
	}

	[Fact]
	public void PromoScene_AfterTheFadeStopsTimeSlidesOpensTheStoreAndGoesBack()
	{
		ToMenu();
		// Preview fades to the promoCK3 scene, where time stands still (scale 0), yet a swipe on
		// the slider still moves the strip to x -10.
		Assert.True(Host.Tap("6 Preview"));
		Host.Wait(2.5f);
		Assert.Equal("promoCK3", EngineHost.LoadedScene);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Host.Swipe("Slider", -300, 0));
		Host.Wait(1f);
		Assert.Equal(-10f, Host.Find("Strip").transform.localPosition.x);
		Assert.True(Host.Tap("PromoCK3"));
		// The store link is not opened on the tap itself, only by 0.3 s later.
		Assert.DoesNotContain("url: " + Scenes.StoreAddress, History);
		Host.Wait(0.3f);
		Assert.Contains("url: " + Scenes.StoreAddress, History);
		Assert.True(Host.Tap("Back"));
		Host.Wait(1f);
		Assert.Equal("Menu", EngineHost.LoadedScene);
	}

	[Fact]
	public void MiniGame_StaysInItsSceneKeepsItsOwnBestRunAndContinueStartsAnother()
	{
		// A table record of 1000 must survive the mini game, which keeps its own best under
		// CK3HiScore.
		PlayerPrefs.SetInt("HighScore1", 1000);
		ToMenu();
		MenuGUI.instance.Minigame_Action();
		Host.Wait(2.5f);
		Assert.Equal("MiniGame", EngineHost.LoadedScene);
		// A swipe before Play is accepted but throws nothing, so 5 balls remain.
		Assert.True(Host.Swipe("Ball", 0, 200));
		Assert.Equal(5, GameStatus.instance.BallsNo_Local);
		Assert.True(Host.Tap("PlayMiniGame"));
		Host.Wait(1f);
		// Play runs the mini game at double speed.
		Assert.Equal(2f, Time.timeScale);
		// Clearing every can scores 6 points and reloads MiniGame for the next round.
		KnockAllCans();
		Host.Wait(2.5f);
		Assert.Equal(2, Count("scene: MiniGame"));
		Assert.Equal(6, GameStatus.instance.Points_Local);
		Assert.True(Host.Tap("PlayMiniGame"));
		Host.Wait(1f);
		int points = LoseRun();
		// The lost run is saved and submitted as the mini game's best, while HighScore1 stays at
		// 1000.
		Assert.Equal(points, PlayerPrefs.GetInt("CK3HiScore"));
		Assert.Contains("score: " + points + " on YOUR_LEADERBOARD_ID_MINICANS", History);
		Assert.Equal(1000, PlayerPrefs.GetInt("HighScore1"));
		// Continue loads MiniGame a third time with 5 balls.
		Assert.True(Host.Tap("Continue"));
		Host.Wait(2f);
		Assert.Equal(3, Count("scene: MiniGame"));
		Assert.Equal(5, GameStatus.instance.BallsNo_Local);
	}

	[Fact]
	public void DialogManager_ShowsByNameFocusesAndSendsTheBackKeyToTheFocused()
	{
		ToScene("MiniGame");
		DialogManager manager = TSingleton<DialogManager>.singleton;
		// The CK3Zajawka intro has focus on entry. Escape goes to it, hiding it and passing focus
		// to GameOver, and a second Escape shows StagePanel with focus.
		Assert.True(manager.HasFocus("CK3Zajawka"));
		Host.Frame(false, KeyCode.Escape);
		Host.Wait(1f);
		Assert.False(manager.IsDialogVisible("CK3Zajawka"));
		Assert.True(manager.HasFocus("GameOver"));
		Host.Frame(false, KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.True(manager.IsDialogVisible("StagePanel"));
		Assert.True(manager.HasFocus("StagePanel"));
		// StagePanel's Yes leads back to the Menu.
		Assert.True(Host.Tap("Yes"));
		Host.Wait(2f);
		Assert.Equal("Menu", EngineHost.LoadedScene);
	}

	[Fact]
	public void Buttons_TheGluedRestartIconsPressAndReleaseOpenItsSlidingDialog()
	{
		ToScene("Level 1");
		GameObject restart = Host.Find("Restart");
		// The Restart icon sits 0.5 units in from the top-right screen corner, measured through
		// the GUI camera.
		Vector3 corner = GameGUI.instance.GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		Assert.Equal(corner.x - 0.5f, restart.transform.position.x, 3);
		Assert.Equal(corner.y - 0.5f, restart.transform.position.y, 3);
		Assert.True(Host.Tap("Restart"));
		// While pressed, its scale differs from 1. After 0.5 s it is back to 1 with time stopped,
		// and a second later the right yes/no dialog has slid to the origin.
		Assert.NotEqual(Vector3.one, restart.transform.localScale);
		Host.Wait(0.5f);
		Assert.Equal(Vector3.one, restart.transform.localScale);
		Assert.Equal(0f, Time.timeScale);
		Host.Wait(1f);
		Assert.Equal(Vector3.zero, GameGUI.instance.YesNoDialogR.transform.localPosition);
	}

	[Fact]
	public void SavedObjects_KeptAsXmlAreReadBackAndUnreadableOnesRemoved()
	{
		// The alias holds a non-ASCII letter, to check that it survives the XML round trip.
		TGameCenterWrapper.GCFriend friend = new TGameCenterWrapper.GCFriend { id = "f1", alias = "Zo\u00eb", _Value = 30 };
		TGameCenterWrapper.SetObject("Friend", friend);
		Assert.StartsWith("<?xml", PlayerPrefs.GetString("Friend"));
		TGameCenterWrapper.GCFriend read = (TGameCenterWrapper.GCFriend)TGameCenterWrapper.GetObject("Friend", typeof(TGameCenterWrapper.GCFriend));
		Assert.Equal("Zo\u00eb", read.alias);
		Assert.Equal(30, read._Value);

		// A cut-off XML text makes GetObject return null and delete the key.
		PlayerPrefs.SetString("Friend", "<GCFriend><id>");
		Assert.Null(TGameCenterWrapper.GetObject("Friend", typeof(TGameCenterWrapper.GCFriend)));
		Assert.False(PlayerPrefs.HasKey("Friend"));
	}

	[Fact]
	public void Jpeg_TheEncodersOutputDecodesToThePicture()
	{
		// The left 10 columns are red and the blue of the rest grows with the row, so a picture
		// flipped by rows or columns would fail.
		Texture2D picture = new Texture2D(21, 13);
		for (int y = 0; y < 13; y++)
			for (int x = 0; x < 21; x++)
				picture.SetPixel(x, y, x < 10 ? new Color(0.9f, 0.1f, 0.1f) : new Color(0.1f, 0.2f, y * 0.07f));
		JPGEncoder encoder = new JPGEncoder(picture, 90);
		encoder.doEncoding();

		StbImageSharp.ImageResult decoded = StbImageSharp.ImageResult.FromMemory(encoder.GetBytes(), StbImageSharp.ColorComponents.RedGreenBlue);
		Assert.Equal(21, decoded.Width);
		Assert.Equal(13, decoded.Height);
		for (int y = 0; y < 13; y++)
			for (int x = 0; x < 21; x++)
			{
				// Texture rows count from the bottom and decoded rows from the top, so decoded row
				// y matches texture row 12 - y.
				Color expected = picture.GetPixel(x, 12 - y);
				int i = (y * 21 + x) * 3;
				// JPEG is lossy: at quality 90, each channel may differ by up to 24 out of 255.
				Assert.InRange(decoded.Data[i] - expected.r * 255, -24, 24);
				Assert.InRange(decoded.Data[i + 1] - expected.g * 255, -24, 24);
				Assert.InRange(decoded.Data[i + 2] - expected.b * 255, -24, 24);
			}
	}

	[Fact]
	public void DeviceToolkit_ReachesTheDeviceForAppsFilesAlbumSharesAndNotifications()
	{
		// One frame is enough for IDToolkit to exist.
		Host.Frame(false);
		IDToolkit toolkit = IDToolkit.singleton;
		// The fake device reports performance level 0 and has Twitter installed but no other app.
		Assert.Equal(0, toolkit.getPerformanceLevel());
		Assert.True(toolkit.isAppInstalled("com.twitter.android"));
		Assert.False(toolkit.isAppInstalled("com.example.other"));
		string dir = toolkit.getFilesDir();
		File.WriteAllText(Path.Combine(dir, "shot.jpg"), "jpeg");
		toolkit.addImageToAlbum(dir, "shot.jpg", "Game");
		toolkit.shareImage(dir, "shot.jpg", "Game", "Title", "Subject", "Text");
		toolkit.scheduleLocalNotification(60, "Come back", "Cans wait");
		toolkit.loadAvatar("content://avatars/x");
		Assert.True(toolkit.isAvatarLoaded("content://avatars/x"));
		IDTools.OpenWWW("http://app.example");
		Assert.Contains("album: shot.jpg added to Game", History);
		Assert.Contains("share: Title | Subject | Text | shot.jpg", History);
		Assert.Contains("notification: Come back in 60 s", History);
		Assert.Contains("url: http://app.example", History);
		// Cancelling empties the notification list of the fake Java side.
		toolkit.cancelAllLocalNotifications();
		Assert.Empty(Java.idtoolkit.Notifications);
	}

	[Fact]
	public void Sound_MusicInterruptedByAPauseResumesAndButtonsClick()
	{
		ToMenu();
		AudioSource music = Host.Find("Music").audio;
		// Pausing the host stops the music, and unpausing resumes it.
		EngineHost.Pause(true);
		Assert.False(music.isPlaying);
		EngineHost.Pause(false);
		Assert.True(music.isPlaying);
		int clicks = Count("sound: click_in");
		// One menu button tap plays click_in exactly once.
		Host.Tap("3 Highscores");
		Assert.Equal(clicks + 1, Count("sound: click_in"));
	}
}
