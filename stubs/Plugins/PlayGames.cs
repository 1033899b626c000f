// Stands in for the Play Games services plugin: a local player signs in, scores are kept per
// leaderboard (the best of each player) and answered best first, the screens shown are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope { AllTime = 3 }

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
	public string avatarUrl;
}

public class GPGScore
{
	public string playerId;
	public string displayName;
	public string avatarUrl;
	public long value;
}

public class GPGAchievementMetadata
{
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;

	// Each answer arrives on a later frame.
	internal static void AuthenticationSucceeded(string id) { StandIns.Later(() => { if (authenticationSucceededEvent != null) authenticationSucceededEvent(id); }); }
	internal static void AuthenticationFailed(string error) { StandIns.Later(() => { if (authenticationFailedEvent != null) authenticationFailedEvent(error); }); }
	internal static void ScoresLoaded(List<GPGScore> scores) { StandIns.Later(() => { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }); }
	internal static void ScoresFailed(string board, string error) { StandIns.Later(() => { if (loadScoresFailedEvent != null) loadScoresFailedEvent(board, error); }); }
}

public static class PlayGameServices
{
	static bool s_SignedIn;
	static readonly GPGPlayerInfo s_Player = new GPGPlayerInfo { playerId = "g01", name = "Player", avatarUrl = "content://avatars/g01" };
	static readonly Dictionary<string, List<GPGScore>> s_Boards = new Dictionary<string, List<GPGScore>>();

	internal static void Reset()
	{
		s_Boards.Clear();
	}

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) {}

	/// <summary>Signs the local player in, or fails when there is no connection.</summary>
	public static void authenticate()
	{
		if (!StandIns.Online)
		{
			GPGManager.AuthenticationFailed("network error");
			return;
		}
		s_SignedIn = true;
		EngineHost.Record("play games", "signed in as " + s_Player.name);
		GPGManager.AuthenticationSucceeded(s_Player.playerId);
	}

	public static bool isSignedIn() { return s_SignedIn; }

	public static void signOut()
	{
		s_SignedIn = false;
		EngineHost.Record("play games", "signed out");
	}

	public static GPGPlayerInfo getLocalPlayerInfo() { return s_SignedIn ? s_Player : null; }

	/// <summary>Keeps the player's best score on the leaderboard.</summary>
	public static void submitScore(string leaderboardId, long score)
	{
		if (!s_SignedIn)
			return;
		EngineHost.Record("score", score + " on " + leaderboardId);
		AddScore(leaderboardId, s_Player.playerId, s_Player.name, score);
	}

	/// <summary>Adds another player's score (the host or a test does), keeping each player's best.</summary>
	public static void AddScore(string leaderboardId, string playerId, string name, long score)
	{
		List<GPGScore> board;
		if (!s_Boards.TryGetValue(leaderboardId, out board))
			s_Boards[leaderboardId] = board = new List<GPGScore>();
		GPGScore kept = board.Find(s => s.playerId == playerId);
		if (kept == null)
			board.Add(new GPGScore { playerId = playerId, displayName = name, avatarUrl = "content://avatars/" + playerId, value = score });
		else if (kept.value < score)
			kept.value = score;
		board.Sort((a, b) => b.value.CompareTo(a.value));
	}

	static List<GPGScore> Scores(string leaderboardId)
	{
		List<GPGScore> board;
		return s_Boards.TryGetValue(leaderboardId, out board) ? new List<GPGScore>(board) : new List<GPGScore>();
	}

	/// <summary>Answers on a later frame with the kept scores, best first.</summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		if (!s_SignedIn || !StandIns.Online)
			GPGManager.ScoresFailed(leaderboardId, "not signed in or offline");
		else
			GPGManager.ScoresLoaded(Scores(leaderboardId));
	}

	public static void showAchievements() { EngineHost.Record("play games", "achievements shown"); }

	public static void showLeaderboards() { EngineHost.Record("play games", "leaderboards shown"); }

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) { EngineHost.Record("play games", "leaderboard " + leaderboardId + " shown"); }
}
