/*
 * Pins single rules, branches and error paths by setting GameStatus fields, statics, PlayerPrefs
 * or fake device and service state directly, then checking that one outcome instead of playing
 * through. Tests are grouped by area: scoring and losing, game-over buttons, sharing, Play Games,
 * the menu with its banner and upsell, table dialogs and the dialog manager. Like JobTests, each
 * starts from GameTest's fresh launch and reaches a table with ToScene or the menu with ToMenu.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
	// ---- scoring, clearing and losing ----

	[Theory]
	[InlineData(1, 3, 4, "sound: Oklaski[123]")]
	[InlineData(1, 9, 9, "sound: Oklaski[123]")]
	[InlineData(2, 5, 1, "sound: OklaskiShort")]
	public void ClearingTheTable_RaisesTheMultiplierForOneBallUpToNineElseResetsItAndKeepsTheRun(int ballsUsed, int bonus, int expected, string applause)
	{
		ToScene("Level 1");
		GameStatus status = GameStatus.instance;
		status.balls_used = ballsUsed;
		status.Bonus_Local = bonus;
		int balls = status.BallsNo_Local;
		KnockAllCans();
		Assert.Equal(6 * bonus, status.Points_Local);
		Assert.Equal(expected, status.Bonus_Local);
		Assert.Equal(1, GameStatus.Level);
		Assert.Equal(balls + 1, status.BallsNo_Local);
		// The applause is matched as a regex, so the first two cases accept any of Oklaski1,
		// Oklaski2 or Oklaski3.
		Assert.Contains(History, l => Regex.IsMatch(l, "^" + applause + "$"));
		// After 2.5 s the table reloads, and the new GameStatus carries the points and multiplier
		// over.
		Host.Wait(2.5f);
		Assert.Equal(2, Count("scene: Level 1"));
		Assert.Equal(6 * bonus, GameStatus.instance.Points_Local);
		Assert.Equal(expected, GameStatus.instance.Bonus_Local);
	}

	[Fact]
	public void TheRunIsLostFiveSecondsAfterTheLastThrowWithNoBallLeft()
	{
		ToScene("Level 1");
		GameStatus status = GameStatus.instance;
		// With no ball left, one throw starts the countdown: the run is not lost after 2.4 s of
		// waiting but is by 2.6 s.
		status.BallsNo_Local = 0;
		status.BallThrow();
		Host.Wait(2.4f);
		Assert.False(status.tryAgain);
		Host.Wait(0.2f);
		Assert.True(status.tryAgain);
	}

	[Fact]
	public void TheRecordIsKeptPerTable()
	{
		// Records for both tables are seeded. Losing on Level 2 with more than 1 point replaces
		// only HighScore2.
		PlayerPrefs.SetInt("HighScore1", 50);
		PlayerPrefs.SetInt("HighScore2", 1);
		ToScene("Level 2");
		int points = LoseRun();
		Assert.True(points > 1);
		Assert.Equal(points, PlayerPrefs.GetInt("HighScore2"));
		Assert.Equal(50, PlayerPrefs.GetInt("HighScore1"));
	}

	[Fact]
	public void SaveMerge_HappensOnlyOnce()
	{
		// With ConvertSave already 1, the SecurePrefs_ value is not merged and HighScore1 keeps
		// 900, whereas in the launch test 1200 wins.
		PlayerPrefs.SetInt("ConvertSave", 1);
		PlayerPrefs.SetInt("SecurePrefs_HighScore1", 1200);
		PlayerPrefs.SetInt("HighScore1", 900);
		Host.Wait(1f);
		Assert.Equal(900, PlayerPrefs.GetInt("HighScore1"));
	}

	[Fact]
	public void Bomb_HitByTheBallPushesTheCansAwayOnce()
	{
		ToScene("Level 1");
		Vector3 can = Host.Find("Can 2").transform.position;
		// A swipe 70 to the side hits the bomb: one hit is counted, the bomb is parked at (20,
		// -10, 0) and Can 2 has moved.
		Assert.True(Host.Swipe("Ball", 70, 200));
		Host.Wait(1f);
		Assert.Equal(1, GameStatus.AchievementsBombHitNo);
		Assert.Equal(new Vector3(20, -10, 0), Host.Find("Bomb").transform.position);
		// If Can 2 was destroyed, the origin stands in for its position in the comparison.
		Assert.NotEqual(can, Host.Find("Can 2") != null ? Host.Find("Can 2").transform.position : Vector3.zero);
	}

	[Fact]
	public void Hud_ShowsFiveLevelsABarExtraBallsOnTheirBadgeAndTheStampOnANewRecord()
	{
		ToScene("Level 1");
		// Level 7 and 7 balls are set before a reload, so the new HUD reads them. The first two
		// level marks show icons 4 and 2, the third is hidden, and the extra-ball badge shows 2.
		GameStatus.Level = 7;
		GameStatus.instance.BallsNo_Local = 7;
		PlayerPrefs.SetInt("HighScore1", 2);
		Application.LoadLevel("Level 1");
		Host.Wait(1f);
		GameStatus status = GameStatus.instance;
		Assert.Equal(new int[] { 4, 2 }, new int[] { status.KreskiLeveli[0].IconID, status.KreskiLeveli[1].IconID });
		Assert.False(status.KreskiLeveli[2].gameObject.activeSelf);
		Assert.Equal("2", status.ExtraBallText.text);
		Assert.True(status.ExtraBallZnaczek.activeSelf);
		Assert.False(status.HighScoreStamp.activeSelf);
		// Clearing the table beats the seeded record of 2, which shows the new-record stamp.
		KnockAllCans();
		Assert.True(status.HighScoreStamp.activeSelf);
	}

	// ---- game over buttons ----

	[Fact]
	public void GameOver_ShowsShareButtonsOnlyForInstalledAppsStackedBelowTryAgain()
	{
		// Twitter is removed from the installed apps before the table loads, so its button stays
		// hidden. Facebook takes the first slot, 1 right and 1.4 down from TryAgain's end point.
		Java.idtoolkit.InstalledApps.Remove("com.twitter.android");
		ToScene("Level 1");
		LoseRun();
		GameGUI gui = GameGUI.instance;
		Assert.False(gui.Twitter.activeSelf);
		Assert.True(gui.Facebook.activeSelf);
		Assert.False(gui.ChallengeFriends.activeSelf);
		Assert.Equal(gui.TryAgain.GetComponent<ButtonsWlot>().end + new Vector3(1, -1.4f, 0), gui.Facebook.GetComponent<ButtonsWlot>().end);
	}

	[Fact]
	public void GameOver_HidesTheShareButtonOfAScoreAlreadyShared()
	{
		// A Facebook share of 1000 on the bar covers this run's score, so only Twitter is offered.
		PlayerPrefs.SetInt("FBBar", 1000);
		ToScene("Level 1");
		LoseRun();
		Assert.True(GameGUI.instance.Twitter.activeSelf);
		Assert.False(GameGUI.instance.Facebook.activeSelf);
	}

	[Fact]
	public void MiniGameOver_LaysOutOnlyTheButtonsWhoseBestRunWasNotShared()
	{
		PlayerPrefs.SetInt("TwittMinican", 1000);
		ToScene("MiniGame");
		// Escape first hides the intro dialog that has focus on entry.
		Host.Frame(false, KeyCode.Escape);
		Host.Wait(1f);
		LoseRun();
		DialogGameOver over = Host.Find("GameOver").GetComponent<DialogGameOver>();
		Assert.False(over._BtnTwitter.activeSelf);
		// Twitter is hidden by the earlier share of 1000, so Facebook moves into its slot beside
		// Continue and reaches that end point a second later.
		Assert.Equal(over._BtnContinue.GetComponent<ButtonsWlot>().end + new Vector3(1, -1.4f, 0), over._BtnFacebook.GetComponent<ButtonsWlot>().end);
		Host.Wait(1f);
		Assert.Equal(over._BtnFacebook.GetComponent<ButtonsWlot>().end, over._BtnFacebook.transform.localPosition);
	}

	// ---- sharing ----

	[Fact]
	public void Share_FacebookLogsInAndPostsTheWinterRecordNamingTheTable()
	{
		// Level 2 is the winter table: the post names it and the score is stored under FBWinter.
		ToScene("Level 2");
		int points = LoseRun();
		Assert.True(Host.Tap("Share Facebook"));
		Host.Wait(1.5f);
		Assert.Contains("facebook: logged in", History);
		Assert.True(EtceteraAndroid.PressAlertButton("OK"));
		Host.Wait(0.5f);
		Assert.Single(Prime31.Facebook.instance.Posts);
		Assert.StartsWith("I have just knocked down cans for " + points + " points - Winter location!", Prime31.Facebook.instance.Posts[0].Key);
		Assert.Equal(points, PlayerPrefs.GetInt("FBWinter"));
	}

	[Fact]
	public void Share_OfflineShowsTheNoConnectionToast()
	{
		ToScene("Level 1");
		LoseRun();
		// The network is cut only after losing, so the share tap itself meets the offline state: a
		// toast and no Twitter login.
		EngineHost.SetNetwork(NetworkReachability.NotReachable);
		Assert.True(Host.Tap("Share Twitter"));
		Host.Wait(1f);
		Assert.Contains("toast: No internet connection. Please try again later.", History);
		Assert.DoesNotContain("twitter: logged in as player", History);
	}

	[Fact]
	public void Highscores_OfflineWithoutSignInShowsTheNoConnectionToast()
	{
		// Offline from the start, the player is never signed in, so Highscores shows the toast
		// instead of the leaderboards.
		EngineHost.SetNetwork(NetworkReachability.NotReachable);
		ToMenu();
		Assert.True(Host.Tap("3 Highscores"));
		Host.Wait(1f);
		Assert.Contains("toast: No internet connection. Please try again later.", History);
		Assert.DoesNotContain("play games: leaderboards shown", History);
	}

	// ---- Play Games ----

	[Fact]
	public void FriendToBeat_IsTheLowestOtherScoreAbove()
	{
		PlayGameServices.AddScore("YOUR_LEADERBOARD_ID_BARLOCATION", "f1", "Ann", 30);
		PlayGameServices.AddScore("YOUR_LEADERBOARD_ID_BARLOCATION", "f2", "Bob", 12);
		// The player's own score of 20 is also on the board, under g01.
		PlayGameServices.AddScore("YOUR_LEADERBOARD_ID_BARLOCATION", "g01", "Player", 20);
		Host.Wait(1f);
		TGameCenterWrapper wrapper = TSingleton<TGameCenterWrapper>.singleton;
		wrapper.RetrieveFriendToBeatAndChallenge("barlocation", 0);
		Host.Wait(0.5f);
		// The result is the lowest other score strictly above the given one: 0 gives Bob (12), 12
		// and 20 give Ann (30), and 30 gives none. The player's own 20 is never picked.
		Assert.Equal("Bob", wrapper.GetFriendToBeat(0).alias);
		Assert.Equal("Ann", wrapper.GetFriendToBeat(12).alias);
		Assert.Equal("Ann", wrapper.GetFriendToBeat(20).alias);
		Assert.Null(wrapper.GetFriendToBeat(30));
	}

	// ---- menu, banner and upsell ----

	[Fact]
	public void Escape_ClosesTheOpenScreenElseQuits()
	{
		ToMenu();
		Assert.True(Host.Tap("4 Extras"));
		Host.Wait(3f);
		// The first Escape closes Extras without quitting; the second, with nothing open, quits.
		Host.Frame(false, KeyCode.Escape);
		Host.Wait(3f);
		Assert.Null(Host.Find("Back"));
		Assert.DoesNotContain("quit: application quit", History);
		Host.Frame(false, KeyCode.Escape);
		Assert.Contains("quit: application quit", History);
	}

	[Fact]
	public void Banner_TheCloseButtonFadesItOutWithoutOpeningIt()
	{
		Host.Wait(4.5f);
		// Closing the banner records no url line, unlike a tap on the banner itself.
		Assert.True(Host.Tap("CloseBanner"));
		Assert.DoesNotContain(History, l => l.StartsWith("url: "));
		Host.Wait(1f);
		Assert.Null(Host.Find("BannerAnim"));
	}

	[Fact]
	public void Banner_IsNotPickedAfterAPurchase()
	{
		// With the purchase flag set before launch, no banner is picked (SelectedBanner 0), the
		// strips are not frozen and Buy is absent.
		PlayerPrefs.SetInt("IAP_ANDROID", 1);
		Host.Wait(3f);
		Assert.Equal(0, Container.SelectedBanner);
		Assert.Null(Host.Find("BannerAnim"));
		Assert.False(BlackStrip.freeze);
		Assert.Null(Host.Find("5 Buy"));
	}

	[Fact]
	public void FpsLabel_CountsTheFramesOfEachHalfSecond()
	{
		ToMenu();
		Assert.Equal("60 fps", Host.Find("FPS").GetComponent<TextMesh>().text);
	}

	// ---- table dialogs ----

	[Fact]
	public void TableDialogs_EscapeAgainClosesAndRestoresTheTimeScale()
	{
		ToScene("Level 1");
		Host.Frame(false, KeyCode.Escape);
		Host.Wait(0.5f);
		// The second Escape closes the pause dialog and restores the table's time scale of 2 and
		// its input. A second later the left dialog is back at its parked place, y 12.
		Host.Frame(false, KeyCode.Escape);
		Assert.Equal(2f, Time.timeScale);
		Assert.False(GameStatus.instance.block);
		Host.Wait(1f);
		Assert.Equal(new Vector3(0, 12, 0), GameGUI.instance.YesNoDialogL.transform.localPosition);
	}

	[Fact]
	public void TableDialogs_RestartYesStartsANewRunAndMuteIsKept()
	{
		ToScene("Level 1");
		Throw(true);
		// Mute sets MuteSound and zero listener volume, and both last through a restart by Restart
		// Yes that resets the run.
		Assert.True(Host.Tap("Mute"));
		Host.Wait(0.5f);
		Assert.Equal(1, GameStatus.MuteSound);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Host.Tap("Restart"));
		Host.Wait(1f);
		Assert.True(Host.Tap("Restart Yes"));
		Host.Wait(2f);
		Assert.Equal(2, Count("scene: Level 1"));
		Assert.Equal(0, GameStatus.instance.Points_Local);
		Assert.Equal(5, GameStatus.instance.BallsNo_Local);
		Assert.Equal(0f, AudioListener.volume);
	}

	// ---- dialog manager ----

	[Fact]
	public void DialogManager_AModalKeepsTheFocusAndAPlainDialogShownMeanwhileGetsItWhenTheModalHides()
	{
		ToScene("MiniGame");
		DialogManager manager = TSingleton<DialogManager>.singleton;
		manager.HideDialog("CK3Zajawka");
		Host.Wait(1f);
		// The intro, made non-modal and shown after the modal StagePanel, opens without taking
		// focus, while three dialogs count as open. Hiding StagePanel hands focus to the intro.
		manager["CK3Zajawka"]._IsModal = false;
		manager.ShowDialog("StagePanel");
		manager.ShowDialog("CK3Zajawka");
		Assert.True(manager.HasFocus("StagePanel"));
		Assert.Equal(3, manager.NumOpenedDialogs);
		manager.HideDialog("StagePanel");
		Host.Wait(1f);
		Assert.True(manager.HasFocus("CK3Zajawka"));
		Assert.Equal(2, manager.NumOpenedDialogs);
	}

	[Fact]
	public void DialogManager_ADialogWithoutAnAnimationEndsHidingAtOnce()
	{
		ToScene("MiniGame");
		DialogManager manager = TSingleton<DialogManager>.singleton;
		// With no in/out animation, hiding ends within the same call, with no frame needed.
		manager["StagePanel"]._DialogInOut = null;
		manager.ShowDialog("StagePanel");
		Assert.True(manager.HasFocus("StagePanel"));
		manager.HideDialog("StagePanel");
		Assert.False(manager.HasFocus("StagePanel"));
	}

	[Fact]
	public void DialogManager_SortsTheFocusedDialogNearestTheCamera()
	{
		ToScene("MiniGame");
		DialogManager manager = TSingleton<DialogManager>.singleton;
		// With sorting on, the focused StagePanel sits nearest the camera, then the intro, then
		// GameOver, all beyond the camera's near plane.
		manager._SortDialogs = true;
		manager.ShowDialog("StagePanel");
		float camera = manager._Camera.transform.position.z;
		Assert.True(manager["StagePanel"].transform.position.z < manager["CK3Zajawka"].transform.position.z);
		Assert.True(manager["CK3Zajawka"].transform.position.z < manager["GameOver"].transform.position.z);
		Assert.True(manager["StagePanel"].transform.position.z > camera + manager._Camera.near);
	}
}
