/*
 * Runs one level of a throwing game: OnEnable copies the run's counters from PlayerPrefs into the
 * *_Local fields, play changes those copies, and OnDisable writes most of them back so the next
 * scene load continues the run. Awake picks the skin, which selects the high-score key, and the
 * scene to reload from LevelID, and resets the run when no balls remain. Each frame, Update scores
 * registered objects that fall below y -15 and drives the fader that ends in loading
 * reload_target. It also decides a win (nothing left registered) or a loss (no balls and
 * everything still), then sets up the end screen. The friend-to-beat panel is refreshed through
 * the wrapper whenever the high score changes or the friends event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class GameStatus : MonoBehaviour
{
    /// <summary>
    /// Raised by UpdateRecordToBeat with an empty string when the displayed target changes or a
    /// refresh is forced.
    /// </summary>
    public static event Action<string> EventNewPlayerToBeat;
	
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the loss branch of Update reads HighScore_Local and
    /// LightCtrl through it.
    /// </summary>
    public static GameStatus instance;
	public eLevelID LevelID;
    /// <summary>
    /// Read from the SelectedBoard preference; used as the board name for score reports and friend
    /// challenges.
    /// </summary>
    private string SelectedBoardName;

	// Staty
	
	public GUIIconSwitcher BallsText; 


    public GameObject HighScoreStamp; 
	
	public TextMesh PointsText; 
	public TextMesh HighScoreText; 
	public TextMesh ToBeatText; 
    public Renderer ToBeatAvatar;
    public Texture2D ToBeatDefaultTexture;
    /// <summary>
    /// Friend whose score is shown as the next target; when the lookup gives null,
    /// UpdateRecordToBeat shows the player's own alias and score instead.
    /// </summary>
    TGameCenterWrapper.GCFriend ToBeat = null;

	public GameObject BonusZnaczek;
	public TextMesh BonusText;
	
	public GameObject ExtraBallZnaczek; 
	public TextMesh ExtraBallText; 

    /// <summary>
    /// Id whose photo is currently shown; UpdateRecordToBeat compares against it so the photo swap
    /// and event happen on a change.
    /// </summary>
    string ToBeatPrevID = string.Empty;
    /// <summary>
    /// Texts captured in Start and reused as string.Format templates, so each update formats fresh
    /// values rather than already formatted text.
    /// </summary>
    string orginal_higscore_text;
    string orginal_tobeat_text;

	/// <summary>
	/// Objects added by RegisterPuszka; Update removes each one that falls below y -15, and an
	/// empty list while game_on is set counts as a win.
	/// </summary>
	List<GameObject> puszki;

	[HideInInspector]
	public int balls_used; 

	/// <summary>
	/// Set by RegisterPuszka; Update judges win and loss only while it is true, and the win path
	/// and Restart clear it.
	/// </summary>
	bool game_on;
	
	// Statusy  
	
	public static int MuteSound
	{
        get
        {
		    return PlayerPrefs.GetInt("MuteSound",0);
        }
        set
        {
		    PlayerPrefs.SetInt("MuteSound",value);
        }
	}
	
	/// <summary>
	/// Balls left in the run, persisted between scene loads; Awake treats zero or less as the start
	/// of a new run.
	/// </summary>
	public static int BallsNo
	{
		get
		{
    		return PlayerPrefs.GetInt("BallsNo",0);
		}
		set
		{
		    PlayerPrefs.SetInt("BallsNo",value);
		}
	}
	
	public static int Points
	{
		get
		{
    		return PlayerPrefs.GetInt("Points",0);
		}
		set
		{
		    PlayerPrefs.SetInt("Points",value);
		}
	}
	
	public static int CansKnocked
	{
        get
        {
		    return PlayerPrefs.GetInt("CansKnocked",0);
        }
        set
        {
		    PlayerPrefs.SetInt("CansKnocked",value);
        }
	}

	public static int Level
	{
		get
		{
    		return PlayerPrefs.GetInt("Level",0);
		}
		set
		{
		    PlayerPrefs.SetInt("Level",value);
		}
	}	
		
	/// <summary>
	/// Stored per skin: skin 1 uses HighScore1 and skin 2 uses HighScore2; any other skin,
	/// including the 3 set for MiniGame, reads 0 and the setter writes nothing.
	/// </summary>
	public static int HighScore
	{
		get
		{
            if (PlayerPrefs.GetInt("Skin", 0) == 1)
                return PlayerPrefs.GetInt("HighScore1", 0);
            if (PlayerPrefs.GetInt("Skin", 0) == 2)
                return PlayerPrefs.GetInt("HighScore2", 0);

            return 0;
		}
		
	    set
		{
            if (PlayerPrefs.GetInt("Skin", 0) == 1)
                PlayerPrefs.SetInt("HighScore1", value);
            else if (PlayerPrefs.GetInt("Skin", 0) == 2)
                PlayerPrefs.SetInt("HighScore2", value);

		}
		
	}	
	
	public static int Bonus
	{
		get
		{
    		return PlayerPrefs.GetInt("Bonus",0);
		}
		
	    set
		{
		    PlayerPrefs.SetInt("Bonus",value);
		}
		
	}	
	
	public static int AchievementsStrikesNo
	{
		get
		{
    		return PlayerPrefs.GetInt("StrikesNo",0);
		}
		
	    set
		{
		    PlayerPrefs.SetInt("StrikesNo",value);
		}
		
	}	

	public static int AchievementsBombHitNo
	{
		get
		{
    		return PlayerPrefs.GetInt("BombHitNo",0);
		}

		set
		{
		    PlayerPrefs.SetInt("BombHitNo",value);
		    // Counts below 100 report progress on M06 with the value, exactly 100 reports it
		    // without a value, and higher counts report nothing.
		    if (value < 100)
		    {
		        if (TSingleton<TGameCenterWrapper>.singleton != null)
                    TSingleton<TGameCenterWrapper>.singleton.reportAchievement("M06", value);
            }
		    else if (value == 100)
		    {
	            if (TSingleton<TGameCenterWrapper>.singleton != null)
	                TSingleton<TGameCenterWrapper>.singleton.reportAchievement("M06");
            }
		}
	}	

	public static int AchievementsEdgeHitNo
	{
		get
		{
    		return PlayerPrefs.GetInt("EdgeHitNo",0);
		}
		
	    set
		{
		    PlayerPrefs.SetInt("EdgeHitNo",value);
            // Reported once the counter is set to exactly 2; later values do not report it again.
            if (value == 2 && TSingleton<TGameCenterWrapper>.singleton != null)
                TSingleton<TGameCenterWrapper>.singleton.reportAchievement("E03");
        }
	}	

	/// <summary>
	/// Set after a win or a loss so Update stops judging the round during the fade or end screen;
	/// the scoring and high-score tracking above that check keep running.
	/// </summary>
	[HideInInspector]
	public bool block=false;
	
	/// <summary>
	/// Found by object name in Start; any that are missing stay null, and Update tests them before
	/// playing.
	/// </summary>
	private AudioSource Oklaski1;
	private AudioSource Oklaski2;
	private AudioSource Oklaski3;
	private AudioSource OklaskiShort;
	public AudioSource Buu;
	/// <summary>
	/// Level markers; Start gives each one up to five levels, and setAndroidPositions places them
	/// for Bar and Winter.
	/// </summary>
	public GUIIconSwitcher[] KreskiLeveli;
	
	/// <summary>
	/// Time of the last throw, set by BallThrow; the loss check waits until 5 seconds after it.
	/// </summary>
	float throw_timer;
	float wait_timer;
	
	public GameObject Fader;
	/// <summary>
	/// Fader alpha source; fade_dir is added every frame, a negative direction fades in and hides
	/// the fader below 0, a positive one fades out and loads reload_target above 1.
	/// </summary>
	float fade = 0;
	float fade_dir = 0;
	
	string reload_target;
	
	/// <summary>
	/// Working copies loaded in OnEnable and written back in OnDisable; HighScore_Local is written
	/// back only on the loss path in Update.
	/// </summary>
	public int Points_Local;
	public int BallsNo_Local;
	public int HighScore_Local;
	public int Bonus_Local;
	public int CansKnocked_Local;

    /// <summary>
    /// When true, Update does not show the stamp for a new record; Awake sets it from
    /// NoHiScoreStamp and UpdateGUI clears it.
    /// </summary>
    private bool no_hiscore_stap = false;

	public LightControl LightCtrl;
	
	public Light LightMain;
	public Light LightEnd;
	
	public bool game_over_lights = false;

    public Texture2D LastBallTexture;
    public GameObject ContinueButton;

    public bool tryAgain;
    public bool commersials;
    public bool allowTryAgain = true;

	/// <summary>
	/// Runs after Awake, so the copies already include Awake's new-run reset and any extra ball it
	/// added.
	/// </summary>
	void OnEnable()
	{

		TGameCenterWrapper.EventRetrieveFriendsToBeatFinished += EvRetrieveFriendsToBeatFinished;

		Points_Local = Points;
		BallsNo_Local = BallsNo;
		HighScore_Local = HighScore;
		Bonus_Local = Bonus;
		CansKnocked_Local = CansKnocked;

		// Current points can exceed the stored high score mid-run, since the stored value is
		// written only on a loss.
		int realHiScore = Mathf.Max (HighScore_Local, Points_Local);

		ToBeat = TSingleton<TGameCenterWrapper>.singleton.GetFriendToBeat(realHiScore);

		// Hiding the text also stops later lookups, because UpdateRecordToBeat and Update check
		// whether it is active.
		if (!TSingleton<TGameCenterWrapper>.singleton.isAvailableAndAuthenticated() || Application.internetReachability == NetworkReachability.NotReachable)
		{
			ToBeatText.gameObject.SetActiveRecursively(false);	
		}

	}		

	/// <summary>
	/// Writing BallsNo back carries the remaining balls into the reloaded scene; a value of 0 makes
	/// the next Awake start a new run.
	/// </summary>
	void OnDisable()
	{
		TGameCenterWrapper.EventRetrieveFriendsToBeatFinished -= EvRetrieveFriendsToBeatFinished;
		Points = Points_Local;
		BallsNo = BallsNo_Local;
		Bonus = Bonus_Local;
		CansKnocked = CansKnocked_Local;
	}	
	
		
	/// <summary>
	/// The skin must be set before HighScore is read below, because it selects the key.
	/// </summary>
	void Awake()
	{
        SelectedBoardName = PlayerPrefs.GetString("SelectedBoard", string.Empty);
		
		if (LevelID == eLevelID.Bar)
		{
            PlayerPrefs.SetInt("Skin", 1);
		}
	
		if (LevelID == eLevelID.Winter)
		{
            if (GameStatus.Level == 0)
                TSingleton<TGameCenterWrapper>.singleton.reportAchievement("E06");

            PlayerPrefs.SetInt("Skin", 2);
		}

		if (LevelID == eLevelID.MiniGame)
		{
            PlayerPrefs.SetInt("Skin", 3);
		}
		
		// Game time runs at double speed, so Invoke delays in this class take half as long in real
		// seconds.
		Time.timeScale = 2;
		instance = this;

		puszki = new List<GameObject>();
		balls_used = 0;

		// New run: after a loss or Restart, BallsNo was saved as 0, so this resets to 5 balls, 0
		// points, level 0 and bonus 1.
		if (BallsNo <= 0)
		{
			BallsNo = 5;
			Points = 0;
			Level = 0;
			Bonus = 1;
		}

		// Adds one ball while Level is 0 and the IAP_ANDROID flag is 1, e.g. 5 becomes 6 and the
		// extra-ball badge shows 1.
		if (Level == 0 && PlayerPrefs.GetInt("IAP_ANDROID", 0) == 1)
		{
			BallsNo++;
		}

		// Fade in from 3 at 0.15 per frame: alpha stays opaque for about 13 frames, until fade
		// drops below 1, and the fader hides after about 21.
		fade = 3;
		fade_dir = -0.15f;

		if (LevelID == eLevelID.Bar)
		{
			reload_target = "Level 1";
		}

		if (LevelID == eLevelID.Winter)
		{
			reload_target = "Level 2";
		}

		if (LevelID == eLevelID.MiniGame)
		{
			reload_target = "MiniGame";
		}

		ExtraBallZnaczek.SetActiveRecursively(false);

		// First launch only; SubmitHighscore fires after 2 scaled seconds, about 1 real second at
		// time scale 2.
		if (PlayerPrefs.GetInt("OF_first_time", 0) == 0)
		{
			PlayerPrefs.SetInt("OF_first_time", 1);
			Invoke("SubmitHighscore", 2);
		}

		// Zero points marks the first level of a run: stamp flags are cleared, and a friend
		// scoring below the stored high score triggers a retrieve-and-challenge whose finish event
		// reaches EvRetrieveFriendsToBeatFinished.
		if (Points == 0)
		{
			PlayerPrefs.SetInt("HiScoreStampUsed", 0);
			PlayerPrefs.SetInt("NoHiScoreStamp", 0);

			ToBeat = TSingleton<TGameCenterWrapper>.singleton.GetFriendToBeat(HighScore);
			if (ToBeat != null && ToBeat._Value < HighScore)
			{
				TSingleton<TGameCenterWrapper>.singleton.RetrieveFriendToBeatAndChallenge(SelectedBoardName, HighScore);
			}
		}

		// With no stored high score yet, the suppression flag is set, so Awake starts
		// no_hiscore_stap as true for this run.
		if (HighScore == 0)
		{
			PlayerPrefs.SetInt("NoHiScoreStamp", 1);
		}

		if (PlayerPrefs.GetInt("NoHiScoreStamp", 0) == 1)
		{
			no_hiscore_stap = true;
		}

		// The stamp stays visible on later levels of the run while HiScoreStampUsed is 1.
		if (PlayerPrefs.GetInt("HiScoreStampUsed", 0) == 0)
		{
			HighScoreStamp.SetActiveRecursively(false);
		}

		setAndroidPositions();
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// MiniGame keeps the editor positions; Bar needs at least 20 markers and Winter at least 19,
	/// since Winter also hides indexes 16 to 18.
	/// </summary>
	void setAndroidPositions()
	{
		if (LevelID == eLevelID.Bar)
		{
			Vector3[] barPositions = new Vector3[]
			{
				new Vector3(-3.359668f, -0.2743426f, -1.615823f),
				new Vector3(-3.739348f, -0.2839811f, -1.837485f),
				new Vector3(-4.110096f, -0.2762715f, -1.608312f),
				new Vector3(-4.476542f, -0.2991443f, -1.826872f),
				new Vector3(-4.840903f, -0.3475863f, -1.661269f),
				new Vector3(-3.25426f, -0.3033819f, -0.9980027f),
				new Vector3(-3.585145f, -0.3068511f, -1.300777f),
				new Vector3(-3.885171f, -0.3430868f, -1.064113f),
				new Vector3(-4.30146f, -0.3599201f, -1.232386f),
				new Vector3(-4.640039f, -0.396927f, -1.006275f),
				new Vector3(-3.31561f, -0.312119f, -0.4017126f),
				new Vector3(-3.645074f, -0.3370484f, -0.6535513f),
				new Vector3(-3.96418f, -0.3771375f, -0.3909117f),
				new Vector3(-4.380871f, -0.3917868f, -0.6241969f),
				new Vector3(-4.75272f, -0.3917869f, -0.4519663f),
				new Vector3(-3.514263f, -0.3917872f, -0.02560081f),
				new Vector3(-3.833301f, -0.3917875f, 0.3052529f),
				new Vector3(-4.20708f, -0.3917874f, 0.03395252f),
				new Vector3(-4.526024f, -0.3917873f, 0.1795278f),
				new Vector3(-4.832617f, -0.3917871f, -0.01898444f)
			};

			for (int i = 0; i != barPositions.Length; i++)
			{
				KreskiLeveli[i].transform.localPosition = barPositions[i];
			}

			ExtraBallZnaczek.transform.localPosition = new Vector3(-3.618457f, 0.05465566f, 0.04396754f);
		}

		if (LevelID == eLevelID.Winter)
		{
			Vector3[] winterPositions = new Vector3[]
			{
				new Vector3(-2.463573f, -0.349988f, -0.6975684f),
				new Vector3(-2.761253f, -0.3499862f, -0.4773922f),
				new Vector3(-3.092158f, -0.3499826f, -0.7282664f),
				new Vector3(-3.295038f, -0.3499865f, -0.4316125f),
				new Vector3(-3.592788f, -0.3499883f, -0.6735385f),
				new Vector3(2.404359f, -0.3499717f, -2.018453f),
				new Vector3(1.933236f, -0.3499686f, -1.994961f),
				new Vector3(1.443776f, -0.349966f, -2.017386f),
				new Vector3(1.001238f, -0.3499639f, -1.994956f),
				new Vector3(0.5707498f, -0.3499546f, -2.000515f),
				new Vector3(0.1734748f, -0.3499496f, -2.036705f),
				new Vector3(-0.2211127f, -0.3499439f, -2.02293f),
				new Vector3(-0.6060967f, -0.3499362f, -2.01001f),
				new Vector3(-1.039532f, -0.3499332f, -2.023489f),
				new Vector3(-1.469029f, -0.3499284f, -2.050454f),
				new Vector3(-1.888897f, -0.3499314f, -1.996521f)
			};

			for (int i = 0; i != winterPositions.Length; i++)
			{
				KreskiLeveli[i].transform.localPosition = winterPositions[i];
			}

			for (int i = 16; i <= 18; i++)
			{
				KreskiLeveli[i].gameObject.SetActiveRecursively(false);
			}

			ExtraBallZnaczek.transform.localPosition = new Vector3(1.962003f, 1.087008f, -5.556161f);
		}
	}
	
	
	/// <summary>
	/// Scans every AudioSource in the scene once and keeps the four applause clips by exact object
	/// name.
	/// </summary>
	void Start()
	{		
	    UnityEngine.Object[] sounds = FindObjectsOfType(typeof(AudioSource));
	    for (int i = 0; i != sounds.Length; i++)
	    {
	        if (sounds[i].name == "Oklaski1")
	        {
	            Oklaski1 = (AudioSource)sounds[i];
	            Oklaski1.priority = 128;
	        }
	        if (sounds[i].name == "Oklaski2")
	        {
	            Oklaski2 = (AudioSource)sounds[i];
	            Oklaski2.priority = 128;
	        }
	        if (sounds[i].name == "Oklaski3")
	        {
	            Oklaski3 = (AudioSource)sounds[i];
	            Oklaski3.priority = 128;
	        }
	        if (sounds[i].name == "OklaskiShort")
	        {
	            OklaskiShort = (AudioSource)sounds[i];
	            OklaskiShort.priority = 128;
	        }
	    }
		
		orginal_higscore_text = HighScoreText.text;
		orginal_tobeat_text = ToBeatText.text;
		// Skips the to-beat refresh here because the next line forces one without animation.
		UpdateGUI(false);
		UpdateRecordToBeat(true, false);

        if (Bonus_Local>1)
        {
				BonusZnaczek.SetActiveRecursively(true);
				BonusText.text = Bonus_Local.ToString();
				BonusZnaczek.animation.Play();
        }	
        else
        {
				BonusZnaczek.SetActiveRecursively(false);
				BonusText.text = "2";
        }

		// Marker i shows Level minus 5i, capped at 4 and hidden when negative; for Level 7, marker
		// 0 gets 4, marker 1 gets 2, and the rest are hidden.
		int currentLevel = Level;

        for (int i = 0; i != KreskiLeveli.Length; ++i)
        {
			if (currentLevel <= 4 && currentLevel >= 0)
			{
            	KreskiLeveli[i].IconID = currentLevel;
			}
			else
			{
				KreskiLeveli[i].IconID = 4;
			}

			if (currentLevel < 0)
			{
				KreskiLeveli[i].gameObject.SetActiveRecursively(false);
			}

			currentLevel-=5;

        }

	}
	

	
	
	/// <summary>
	/// Does nothing while the local high score is 0 or the wrapper is unavailable; otherwise it
	/// reports the high score to the selected board and the knocked count to canknocked.
	/// </summary>
	void SubmitHighscore()
	{
		if (HighScore_Local == 0)
		   return;

		if (TSingleton<TGameCenterWrapper>.singleton.isAvailableAndAuthenticated())
		{
	        TSingleton<TGameCenterWrapper>.singleton.reportScore(HighScore_Local, SelectedBoardName);
	        TSingleton<TGameCenterWrapper>.singleton.reportScore(CansKnocked_Local, "canknocked");
		}
	}

	/// <summary>
	/// Zeroing balls makes OnDisable save 0, so the target scene's Awake starts a new run; clearing
	/// game_on stops win and loss checks during the fade.
	/// </summary>
	public void Restart(string target)
	{
		KillSounds();
		
		reload_target = target;
		
		BallsNo_Local=0;
        game_on = false;
		ReloadLevel();
		
		
		
	}
	
	
	void Update()
	{		
	    // Moves the intensity 10% of the remaining gap toward 8 each frame.
	    if (game_over_lights)
	    {
	        if (LightEnd != null)
            LightEnd.intensity = Mathf.Lerp(LightEnd.intensity, 8, 0.1f);
	    }

		if ((fade_dir > 0 || fade_dir < 0))
		{
			fade+=fade_dir;
			if (fade < 0)
			{
				fade_dir = 0;
				Fader.SetActiveRecursively(false);
			}
			// The direction test keeps the fade-in, which starts at 3, from triggering a load.
			if (fade > 1 && fade_dir > 0)
			{
				fade_dir = 0;
				Application.LoadLevel(reload_target);
			}
			Color targetColor = Color.white;
			targetColor.a = Mathf.Clamp01(fade);
			Fader.renderer.material.SetColor("_Color",targetColor);	
		}
		
		// Walks backwards so RemoveAt does not skip the next entry; each fallen object adds
		// Bonus_Local points, e.g. three falls at bonus 3 add 9.
		for (int i=puszki.Count-1;i>=0;i--)
		{
			Vector3 pos = puszki[i].transform.position;
			
			if (pos.y < -15)
			{
				Destroy(puszki[i]);
				puszki[i].SetActiveRecursively(false);
				puszki.RemoveAt(i);			
				Points_Local += 1*Bonus_Local;
				CansKnocked_Local++;

                if (Points_Local > 50)
                    TSingleton<TGameCenterWrapper>.singleton.reportAchievement("E05");
				
				UpdateGUI();
			}

		}

		// Runs even while block is set, so late falls after a win still raise the record.
		if (Points_Local > HighScore_Local)
		{		
			HighScore_Local = Points_Local;	
			
			UpdateGUI();
			

			if (!no_hiscore_stap)
			{
				HighScoreStamp.SetActiveRecursively(true);
                PlayerPrefs.SetInt("HiScoreStampUsed", 1);
			}
			
			if (ToBeatText.gameObject.active)
				ToBeat = TSingleton<TGameCenterWrapper>.singleton.GetFriendToBeat(HighScore_Local);
		}
		
		
		
		if (block)
			return;
			
		if (game_on)
		{

			// OnLevelEndWon runs before the ball award below, so its zero-balls check sees the
			// count before the win.
			if (puszki.Count == 0)
			{
                OnLevelEndWon();
				// A clear with at most one ball raises the bonus by 1, up to 9; any other clear
				// resets it to 1.
				if (balls_used<=1)
				{
					Bonus_Local++;
					if (Bonus_Local>9) 
						Bonus_Local=9;
				}
				else
				{
					Bonus_Local=1;
					
				}
				
				Level++;
				BallsNo_Local++;
				if (balls_used<=1)
				{
					// Random.value can be exactly 1, giving 3; the modulo maps that case to 0.
					int rand = ((int)(UnityEngine.Random.value*3))%3;
						switch(rand)
						{
							case 0:
							if (Oklaski1)
							{
								Oklaski1.Stop();
								Oklaski1.Play();
							}
							break;
							case 1:
							if (Oklaski2)
							{
								Oklaski2.Stop();
								Oklaski2.Play();
							}
							break;
							case 2:
							if (Oklaski3)
							{
								Oklaski3.Stop();
								Oklaski3.Play();
							}
							break;
						}
				}
				else
				{
					if (OklaskiShort)
					{
						OklaskiShort.Stop();
						OklaskiShort.Play();
					}
				}
				
				// Starts the fade-out after 3 scaled seconds, leaving time for the applause.
				Invoke("ReloadLevel",3);
				game_on = false;
				block = true;


			}

			// A loss needs no balls, 5 seconds since the last throw, and every registered object
			// moving slower than 0.01; any movement defers the check to a later frame.
			if (BallsNo_Local<=0 && allowTryAgain)
			{
				if (Time.time>throw_timer+5f)
				{
						bool puszki_moves = false;
						
						for (int i=0;i!=puszki.Count;i++)
						{
							Vector3 velocity = puszki[i].rigidbody.velocity;
							if (velocity.magnitude>0.01f)
							{
								puszki_moves = true;
								wait_timer = Time.time;
							}
						}

						if (!puszki_moves)
						{
							tryAgain = true;
                            OnLevelEndLost();
							block = true;
							SubmitHighscore();
							UpdateGUI();					
							RunFullScreenAd();

							Invoke("PlayBoo", 0.5f);
			
			
							PlayerPrefs.SetInt("HiScoreStampUsed",0);
			                PlayerPrefs.SetInt("NoHiScoreStamp",0);
			
							// Saves the final high score under the current skin's key.
							HighScore =	instance.HighScore_Local;
							if (instance.LightCtrl != null)
							{
								instance.LightCtrl.RunEndAnim();
							}
							
							
							bool ChallengeFriends = false;
							
							// A challenge or share button is offered when the stored per-level
							// value is below the high score; MiniGame never qualifies, and share
							// buttons also require the app to be installed.
							if (LevelID == eLevelID.Bar && PlayerPrefs.GetInt("ChallengeBar",0)<HighScore)
							{
								ChallengeFriends = true;
							}
							else if (LevelID == eLevelID.Winter && PlayerPrefs.GetInt("ChallengeWinter",0)<HighScore)
							{
								ChallengeFriends = true;
							}
							
							bool invite_twitter = false;
							bool invite_facebook = false;
							
							if (LevelID == eLevelID.Bar && PlayerPrefs.GetInt("TwittBar",0)<HighScore)
							{
								invite_twitter = true;
							}
							else if (LevelID == eLevelID.Winter && PlayerPrefs.GetInt("TwittWinter",0)<HighScore)
							{
								invite_twitter = true;
							}
							
							if (LevelID == eLevelID.Bar && PlayerPrefs.GetInt("FBBar",0)<HighScore)
							{
								invite_facebook = true;
							}
							else if (LevelID == eLevelID.Winter && PlayerPrefs.GetInt("FBWinter",0)<HighScore)
							{
								invite_facebook = true;
							}
							
							
							invite_twitter = invite_twitter && SocialManager.isTwitterInstalled;
							invite_facebook = invite_facebook && SocialManager.isFacebookInstalled;
							
							ChallengeFriends = false;
							
							ButtonsWlot TryAgain = GameGUI.instance.TryAgain.GetComponent<ButtonsWlot>();
							ButtonsWlot Twitter = GameGUI.instance.Twitter.GetComponent<ButtonsWlot>();
							ButtonsWlot ChallengeF = GameGUI.instance.ChallengeFriends.GetComponent<ButtonsWlot>();
							ButtonsWlot Facebook = GameGUI.instance.Facebook.GetComponent<ButtonsWlot>();
							
							// Buttons stack 1.4 units below TryAgain, with Twitter and Facebook
							// shifted one unit right; e.g. with no challenge and TryAgain ending
							// at the origin, Twitter ends at (1,-1.4,0) and Facebook at
							// (1,-2.8,0).
							Vector3 start = Vector3.zero;
							Vector3 space = ChallengeF.end-TryAgain.end;
							space = new Vector3(0,-1.4f,0);
							
							if (ChallengeFriends && invite_facebook && invite_twitter)
							{
								start = new Vector3(0,1f,0);
							}
							
							TryAgain.start+=start;
							TryAgain.end+=start;
							
							Vector3 act_start=TryAgain.start;
							Vector3 act_end=TryAgain.end;
							
							act_start+=space;
							act_end+=space;

							if (ChallengeFriends)
							{
								ChallengeF.pos = ChallengeF.start = act_start;
								ChallengeF.end = act_end;
								
								act_start+=space;
								act_end+=space;
								GameGUI.instance.ChallengeFriends.SetActive(true);
							}
							else
							{
								GameGUI.instance.ChallengeFriends.SetActive(false);
							}
							
							if (invite_twitter)
							{
								Twitter.pos = Twitter.start = act_start + Vector3.right;
								Twitter.end = act_end + Vector3.right;
								act_start+=space;
								act_end+=space;
							}
			    			else
			    			{
    							GameGUI.instance.Twitter.SetActive(false);
			    			}
							
							if (invite_facebook)
							{
								Facebook.pos = Facebook.start = act_start + Vector3.right;
								Facebook.end = act_end + Vector3.right;
							}
			    			else
			    			{
    							GameGUI.instance.Facebook.SetActive(false);
			    			}
							
							
							// DontRequireReceiver avoids an error when nothing under
							// ContinueButton handles Open.
							ContinueButton.BroadcastMessage("Open",SendMessageOptions.DontRequireReceiver);
							
							if (LightEnd != null)
								LightEnd.enabled = true;

							game_over_lights = true;

						}
				}
				else
				{
					wait_timer = Time.time;
				}
			}
		}
	}
	
	void PlayBoo()
	{
		Buu.Play();
	}

    /// <summary>
    /// Asks for a review first, then tries an interstitial; if ShowInterstitial returns false, the
    /// banner is hidden and shown again.
    /// </summary>
    public void RunFullScreenAd()
    {
		string title = "Do you like this game?";
           string message = "Please review this game if you do!";

		EtceteraAndroid.askForReview (7, 72, 72, title, message, false);

        if (ReklamyManaga.instance)
        {
            var ok = ReklamyManaga.instance.ShowInterstitial();
            if (!ok)
            {
                ReklamyManaga.instance.HideBanner();
                ReklamyManaga.instance.ShowBanner();
            }
        }


    }
	
	/// <summary>
	/// Restarts the 5-second wait that the loss check in Update measures from.
	/// </summary>
	public void BallThrow()
	{
		throw_timer = Time.time; 
		UpdateGUI();
	}
	
	/// <summary>
	/// Fades out from 0 at 0.15 per frame; fade passes 1 after about 7 frames, and Update then
	/// loads reload_target.
	/// </summary>
	public void ReloadLevel()
	{

		Fader.SetActiveRecursively(true);
		fade = 0;
		fade_dir = 0.15f;
		
		Color targetColor = Color.white;
		targetColor.a = fade;
		Fader.renderer.material.SetColor("_Color",targetColor);
		
	 }

	/// <summary>
	/// The first registration starts the round; win and loss are judged only after it.
	/// </summary>
	public void RegisterPuszka(GameObject p)
	{
		puszki.Add(p);
		game_on = true;
	}

	public void UpdateGUI()
	{
		UpdateGUI(true);
	}	
	
	
	/// <summary>
	/// The ball icon shows 5 minus balls left, e.g. 3 balls give 2; counts above 5 show the surplus
	/// on the extra-ball badge, e.g. 7 shows 2.
	/// </summary>
	void UpdateGUI(bool update_hiscore)
	{
		BallsText.IconID = 5-BallsNo_Local;
		
		PointsText.text = Points_Local.ToString();
        HighScoreText.text = string.Format(orginal_higscore_text,  HighScore_Local.ToString());
		
		if (update_hiscore)
			UpdateRecordToBeat(false);
		
		// Update sets points equal to the high score just before calling here, and checks the flag
		// only afterwards.
		if (Points_Local == HighScore_Local && HighScore_Local!=0)
		   no_hiscore_stap = false;
		
		if (BallsNo_Local>5)
		{
			ExtraBallZnaczek.SetActiveRecursively(true);
			ExtraBallText.text = (BallsNo_Local-5).ToString();
		}
		else
		{
			ExtraBallZnaczek.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Uses the default texture for an empty id or when no photo is returned; a replaced texture is
	/// destroyed unless it is the default, and the animation plays only on an actual change.
	/// </summary>
	public void UpdateToBeatPhoto(string id, bool show_anim)
	{
        Texture2D old_texture = (Texture2D)ToBeatAvatar.material.mainTexture;
	
		
		Texture2D new_texture = null;
		
		if (id!=String.Empty)
			new_texture = TSingleton<TGameCenterWrapper>.singleton.GetPlayerPhoto(id);
		
		if (new_texture)
		{
			ToBeatAvatar.material.mainTexture = new_texture;
		}
		else
		{
			ToBeatAvatar.material.mainTexture = ToBeatDefaultTexture;
		}
		
		if (ToBeatAvatar.material.mainTexture != old_texture)
		{
		
			if (ToBeatAvatar.animation && show_anim)
				ToBeatAvatar.animation.Play();
			
			if (old_texture != null && old_texture!=ToBeatDefaultTexture)
			{
				Destroy(old_texture);
			}
		}
	}
	
	
	/// <summary>
	/// Waits one scaled second before refreshing the panel.
	/// </summary>
	void EvRetrieveFriendsToBeatFinished(string category, List<TGameCenterWrapper.GCFriend> friends)
	{
		Invoke("RefreshRecordToBeat", 1.0f);
	}
	
	void RefreshRecordToBeat()
	{
		UpdateRecordToBeat(false);
	}	
	
	public void UpdateRecordToBeat(bool force)
	{
		UpdateRecordToBeat(force, true);
	}
	
	/// <summary>
	/// Looks up the target above the larger of points and high score; forcing, or a changed id,
	/// swaps the photo and raises EventNewPlayerToBeat.
	/// </summary>
	public void UpdateRecordToBeat(bool force, bool show_anim)
	{
		if (ToBeatText.gameObject.active)
		{	
			TGameCenterWrapper.GCFriend ToBeat_old = ToBeat;
			
			int realHiScore = Mathf.Max(Points_Local, HighScore_Local);
	
			ToBeat = TSingleton<TGameCenterWrapper>.singleton.GetFriendToBeat(realHiScore);
			
			String playerID;
			
			
			if (ToBeat != null)
			{
				ToBeatText.text =  string.Format(orginal_tobeat_text ,ToBeat._Value.ToString(), ToBeat.alias);
				playerID = ToBeat.id;
			}
			else
			{
				ToBeatText.text =  string.Format(orginal_tobeat_text, realHiScore.ToString(), TGameCenterWrapper.GetPlayerAlias());
				playerID = TGameCenterWrapper.GetPlayerIdentifier();

			}

			if (ToBeatPrevID != playerID || force)
			{
				ToBeatPrevID=playerID;
				
				UpdateToBeatPhoto(playerID, show_anim);
				
			    if (EventNewPlayerToBeat!=null)
			    {
			        EventNewPlayerToBeat.Invoke(string.Empty);
			    }
			}
		}
	}

	/// <summary>
	/// Stops every AudioSource in the scene, not just this component's sounds.
	/// </summary>
	public void KillSounds()
	{
	    UnityEngine.Object[] sounds = FindObjectsOfType(typeof(AudioSource));
	    for (int i = 0; i != sounds.Length; i++)
	    {
            ((AudioSource)sounds[i]).Stop();
	    }
	}

    /// <summary>
    /// Clears with at most one ball extend a streak persisted in StrikesNo; counts of 1, 3, 4 and 5
    /// each report a different achievement, and a clear with more balls resets the streak to 0.
    /// </summary>
    void OnLevelEndWon()
    {
        if (BallsNo_Local == 0)
            TSingleton<TGameCenterWrapper>.singleton.reportAchievement("E02");

        if (balls_used <= 1)
        {
            AchievementsStrikesNo++;
            var strikeCount = AchievementsStrikesNo;

            if (strikeCount == 1)
                TSingleton<TGameCenterWrapper>.singleton.reportAchievement("E01");

            if (strikeCount == 3)
                TSingleton<TGameCenterWrapper>.singleton.reportAchievement("E04");

            if (strikeCount == 4)
                TSingleton<TGameCenterWrapper>.singleton.reportAchievement("M08");

            if (strikeCount == 5)
                TSingleton<TGameCenterWrapper>.singleton.reportAchievement("H03");
        }
        else
        {
            AchievementsStrikesNo = 0;
        }
    }

    /// <summary>
    /// A loss also breaks the streak.
    /// </summary>
    void OnLevelEndLost()
    {
        AchievementsStrikesNo = 0;
    }
	
	/// <summary>
	/// The Conditional attribute removes calls to Log unless ENABLE_LOGS is defined.
	/// </summary>
	[System.Diagnostics.Conditional("ENABLE_LOGS")]
	void Log(string message)
	{
		UnityEngine.Debug.Log(message);
	}
}
