using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.IO;
using System;

/// <summary>
/// Used by checkGCLogged to call back once login is done.
/// </summary>
public delegate void Callback();

/// <summary>
/// Leaderboard and achievement calls that pass through only while BrateZoGameServices is
/// authenticated. It lives through scene loads.
/// </summary>
public class TGameCenterWrapper : TSingleton<TGameCenterWrapper>
{
	public static TGameCenterWrapper instance;

	public static event Action<string, List<GCFriend>> EventRetrieveFriendsToBeatFinished;

	Callback loginCallback = null;
	private bool bannerEnabled = false;
	
	#region GCFriend
	[Serializable]
	public class GCFriend 
	{ 
		public string id; 
		public string alias; 
		public string avatarPath; 
		public int _Value;
	}
	#endregion

	#region HighScore
	[Serializable]
	public class HighScore 
	{ 
		public string playerId; 
		public string alias; 
		public int score; 
	}
	#endregion
	
	private List<GCFriend> cachedFriends = null;
	private string loadedHiscoresName = null;
	private HighScore[] highScores = null;
	private List<string> achievementsCompleted = new List<string>();

	/// <summary>
	/// Challenges are not there on this platform.
	/// </summary>
	public bool SystemAllowChallenges
	{
		get { return isAvailable(); }
	}

	protected override void Awake()
	{
		base.Awake();
		if (singleton == this)
		{
			DontDestroyOnLoad(gameObject);
			BrateZoGameServices.ScoresLoadedEvent += EvScoresLoaded;
		}
	}

	protected override void OnDestroy()
	{
		if (singleton == this)
		{
			BrateZoGameServices.ScoresLoadedEvent -= EvScoresLoaded;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Loads the scores of the board; when they come, the friends on it are cached and their avatars,
	/// and the player's own, asked for. The friends cached for another board are forgotten. No
	/// challenge is sent: the system does not allow them here.
	/// </summary>
	public void RetrieveFriendToBeatAndChallenge(string boardName, int score)
	{
		if (isAvailableAndAuthenticated())
		{
			if (boardName != loadedHiscoresName)
			{
				cachedFriends = null;
			}
			loadedHiscoresName = boardName;
			BrateZoGameServices.singleton.retrieveScores();
		}
	}

	private void EvScoresLoaded(string boardName, List<GPGScore> scores)
	{
		if (boardName != loadedHiscoresName)
		{
			return;
		}
		cachedFriends = new List<GCFriend>();
		string playerId = GetPlayerIdentifier();
		if (IDToolkit.singleton != null)
		{
			IDToolkit.singleton.loadAvatar(BrateZoGameServices.singleton.getPlayerAvatarUri());
		}
		foreach (GPGScore score in scores)
		{
			if (score.playerId != playerId)
			{
				cachedFriends.Add(new GCFriend { id = score.playerId, alias = score.displayName, avatarPath = score.avatarUrl, _Value = (int)score.value });
				if (IDToolkit.singleton != null)
				{
					IDToolkit.singleton.loadAvatar(score.avatarUrl);
				}
			}
		}
		if (EventRetrieveFriendsToBeatFinished != null)
		{
			EventRetrieveFriendsToBeatFinished(boardName, cachedFriends);
		}
	}

	/// <summary>
	/// The friend with the lowest score above the given one; null when none is above it.
	/// </summary>
	public GCFriend GetFriendToBeat(int score)
	{
		GCFriend toBeat = null;
		if (cachedFriends != null)
		{
			foreach (GCFriend friend in cachedFriends)
			{
				if (friend._Value > score && (toBeat == null || friend._Value < toBeat._Value))
				{
					toBeat = friend;
				}
			}
		}
		return toBeat;
	}

	public static string GetPlayerAlias()
	{
		return BrateZoGameServices.singleton != null ? BrateZoGameServices.singleton.getPlayerName() : string.Empty;
	}

	public static string GetPlayerIdentifier()
	{
		return BrateZoGameServices.singleton != null ? BrateZoGameServices.singleton.getPlayerId() : string.Empty;
	}

	/// <summary>
	/// The avatar of the player or of a cached friend once IDToolkit has loaded it, else null (the
	/// first call asks for it).
	/// </summary>
	public Texture2D GetPlayerPhoto(string id)
	{
		string uri = null;
		if (id == GetPlayerIdentifier())
		{
			uri = BrateZoGameServices.singleton.getPlayerAvatarUri();
		}
		else if (cachedFriends != null)
		{
			GCFriend friend = cachedFriends.Find(f => f.id == id);
			uri = friend != null ? friend.avatarPath : null;
		}
		if (string.IsNullOrEmpty(uri) || IDToolkit.singleton == null)
		{
			return null;
		}
		if (!IDToolkit.singleton.isAvatarLoaded(uri))
		{
			IDToolkit.singleton.loadAvatar(uri);
			return null;
		}
		// The plugin saves an avatar in its files folder, named after its address with every sign
		// other than letters and digits made '_'.
		StringBuilder fileName = new StringBuilder();
		foreach (char c in uri)
		{
			fileName.Append(char.IsLetterOrDigit(c) ? c : '_');
		}
		Texture2D photo = new Texture2D(2, 2);
		photo.LoadImage(File.ReadAllBytes(Path.Combine(IDToolkit.singleton.getFilesDir(), fileName + ".png")));
		return photo;
	}

	public bool isAvailableAndAuthenticated()
	{
		return BrateZoGameServices.isAuthenticated;
	}

	/// <summary>
	/// Returns true and calls back at once when already logged in; otherwise keeps the callback,
	/// starts login and returns false.
	/// </summary>
	public bool checkGCLogged(Callback callback)
	{
		bool logged = false;
		// Each call clears any earlier pending callback, so only the newest one is kept.
		loginCallback = null;
		if (BrateZoGameServices.isAuthenticated)
		{
			logged = true;
		}
		else
		{
			loginCallback = callback;
			BrateZoGameServices.singleton.Authenticate();
		}
		
		if (callback != null && logged)
		{
			callback();
		}
		
		
		return logged;
	}

	public void reportScore(int score, string boardName)
	{
		if(isAvailableAndAuthenticated())
		{
			BrateZoGameServices.singleton.postScore(score, boardName);
		}
	}

	private bool IsAchievementCompleted(string name)
	{
		return achievementsCompleted.Contains(name);
	}
	
	public void reportAchievement(string name)
	{
		if (isAvailableAndAuthenticated() && !IsAchievementCompleted(name))
		{
			reportAchievement(name, 100);
		}
	}

	/// <summary>
	/// An achievement counts only at 100 percent or more; lower values are dropped. Completion is
	/// kept in memory only, so it is lost on restart.
	/// </summary>
	public void reportAchievement(string name, float percent)
	{		
		if (isAvailableAndAuthenticated() && !IsAchievementCompleted(name) && percent >= 100)
		{
			achievementsCompleted.Add(name);
		}	
	}

	public void showLeaderboards()
	{
		if (isAvailableAndAuthenticated()) 
		{
			BrateZoGameServices.singleton.displayLeaderboards();
		}
	}

	public void showAchievements()
	{
		if (isAvailableAndAuthenticated()) 
		{
			BrateZoGameServices.singleton.displayAchievements();
		}
	}
	
	public void challengeFriends(int score, int context, string boardName, string message)
	{
	}

	public void retrieveFriends()
	{
	}

	public void ResetHiscores()
	{
	}
	
	public void retrieveScores()
	{
	}

	public void getAchievements()
	{
	}

	public void login()
	{
	}

	public bool isAvailable()
	{
		return false;
	}

	/// <summary>
	/// Reads an XML object stored in PlayerPrefs; returns null for a missing key, and deletes the
	/// key and returns null when it cannot be read.
	/// </summary>
	public static object GetObject(string name, Type type)
	{
		string serialized = PlayerPrefs.GetString(name, string.Empty);
		if (serialized == string.Empty)
		{
			return null;
		}

		try
		{
			XmlSerializer s = new XmlSerializer(type);
			object o = null;
			using (var stringReader = new StringReader(serialized))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// Without a resolver the reader does not fetch external entities or DTDs.
				settings.XmlResolver = null;
				using (XmlReader xmlReader = XmlReader.Create(stringReader, settings))
				{
					o = s.Deserialize(xmlReader);
				}
			}

			return o;
		}
		catch
		{
			PlayerPrefs.DeleteKey(name);
			return null;
		}
	}

	/// <summary>
	/// Stores an object as XML in PlayerPrefs; null or a failure deletes the key.
	/// </summary>
	public static void SetObject(string name, object value)
	{
		try
		{
			string d = string.Empty;
			if (value != null)
			{
				XmlSerializer xs = new XmlSerializer(value.GetType());
				using (MemoryStream ms = new MemoryStream())
				{
					xs.Serialize(ms, value);
					// The serializer writes UTF-8; reading it as UTF-8 keeps non-ASCII characters.
					d = Encoding.UTF8.GetString(ms.ToArray());
					//It jumps throw the <Something> in the begining
					int p = d.IndexOfAny(new char[] {'<'});
					// Anything before the first '<', such as a byte order mark, is cut off so the
					// text starts with the XML declaration.
					if (p > 0)
					{
						d = d.Remove(0, p);
					}
				}

				PlayerPrefs.SetString(name, d);
			}
			else
			{
				PlayerPrefs.DeleteKey(name);
			}
		}
		catch
		{
			PlayerPrefs.DeleteKey(name);
		}		
	}
}
