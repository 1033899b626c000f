/*
 * Runs the in-game button overlay. Each frame it ray-casts mouse presses against button colliders
 * seen through GUICamera, stores the pressed button in ButtonNumber and sends the buttons
 * animation messages with BroadcastMessage. TakeButtonAction, which this class does not call
 * itself, then carries out the stored button's action and clears ButtonNumber. The quit and
 * restart confirmations pause the game: they save Time.timeScale in the static time_scale, set it
 * to 0 and raise GameStatus.instance.block, and the paths that close a dialog restore the saved
 * value. Share results arrive as events from the social plugin; each marks its share as sent and
 * closes its button.
 */
using UnityEngine;
using System;

public class GameGUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to this component, so the last GameGUI to wake replaces any earlier one.
	/// </summary>
	public static GameGUI instance;
	/// <summary>
	/// Every button hit test casts a ray from the mouse position through this camera, up to 100
	/// units long.
	/// </summary>
	public Camera GUICamera;
	
	public GameObject RestartButton;
	public GameObject IAPButton;
	/// <summary>
	/// The L dialog confirms leaving for the menu, since its Yes calls GoToMenu. The R dialog
	/// confirms a restart: its Yes also resets the saved high score and the ball counters before
	/// reloading.
	/// </summary>
	public GameObject YesNoDialogL;
	public GameObject YesNoDialogR;
	public GameObject YesButtonL;
	public GameObject NoButtonL;
	public GameObject YesButtonR;
	public GameObject NoButtonR;
	public GameObject Mute;
	public GameObject TryAgain;
	
	public GameObject ChallengeFriends;
	public GameObject Twitter;
	public GameObject Facebook;
	
	/// <summary>
	/// Names the dialog that the Escape key should close: 1 for YesNoDialogR, 2 for YesNoDialogL.
	/// It is set whenever a dialog opens.
	/// </summary>
	private int yes_no_option;
	/// <summary>
	/// True while a dialog is open, and also after IAP is pressed on the try-again screen. It sends
	/// mouse-down handling to the dialog buttons and stops release messages.
	/// </summary>
	private bool yesno_mode;
	
	/// <summary>
	/// TryAgainFunc closes only the share buttons whose flag is still false.
	/// </summary>
	private bool challenge_sent;
	private bool twitter_sent;
	private bool facebook_sent;
	
	/// <summary>
	/// Holds the speed from before a pause, so closing a dialog puts it back. For example, a game
	/// running at 1 returns to 1 rather than staying at 0.
	/// </summary>
	public static float time_scale;
	
	/// <summary>
	/// Holds the button hit on the last mouse-down: 1 restart, 2 IAP, 3 mute, 4 challenge, 5
	/// Twitter, 6 Facebook, 0 none. When one click hits several colliders, the last one tested
	/// wins.
	/// </summary>
	private int ButtonNumber;
	
	private string challengeFriendsAlert = "Send a challenge to all your Game Center friends?";
	private string challengeFriendsMessage = "I've scored {0} points in Can Knockdown!\nI bet you can't do better than that!";
	private string challengeFriendsMessageWinter = "I've scored {0} points in Can Knockdown - Winter location!\nI bet you can't do better than that!";
	private string twitterLink = "http://itunes.apple.com/us/app/can-knockdown/id407255671?mt=8";
	private string m_strTwitterLinkAndroid = "http://bit.ly/l2SLQH";
	
	int systemVersion = 3;
	
	/// <summary>
	/// These subscriptions are paired with the removals in OnDisable, so a disabled overlay stops
	/// receiving the static events.
	/// </summary>
	void OnEnable()
	{
		SocialManager.EventTwitterMessageSent += EvTwitterMessageSent;
		SocialManager.EventFacebookMessageSent += EvFacebookMessageSent;
		AdMobAndroidManager.receivedAdEvent += receivedAd;
		AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAd;
	}
	
	void OnDisable()
	{
		SocialManager.EventTwitterMessageSent -= EvTwitterMessageSent;
		SocialManager.EventFacebookMessageSent -= EvFacebookMessageSent;
		AdMobAndroidManager.receivedAdEvent -= receivedAd;
		AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAd;	
	}
	
	void receivedAd()
	{
		// Stores the result of the last ad request under the iAds key: 1 here, 0 in
		// failedToReceiveAd.
		PlayerPrefs.SetInt("iAds", 1);
    }


	void failedToReceiveAd(string error)
	{
		PlayerPrefs.SetInt("iAds", 0);
    }
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		challengeFriendsAlert = LocalizationManager.singleton.GetText("CK1_040");
		// Applies the saved mute state. When muted, the Mute button is sent xchgTextures so its
		// look matches the state.
		if(GameStatus.MuteSound == 1)
		{
			AudioListener.volume = 0;
			Mute.BroadcastMessage ("xchgTextures", SendMessageOptions.DontRequireReceiver);
		} else
		{
			AudioListener.volume = 1;
		}
		
		// Each share button is shown only while the plugin reports its app as installed.
		Twitter.SetActive(SocialManager.isTwitterInstalled);
		Facebook.SetActive(SocialManager.isFacebookInstalled);
		
		ChallengeFriends.SetActive(false);
	}
	
	/// <summary>
	/// Closes the try-again screen and any share buttons not yet used, then turns off the game-over
	/// lights. It reloads the level 0.7 s later, after the Close messages have been sent.
	/// </summary>
	void TryAgainFunc()
	{
		TryAgain.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
		TryAgain.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
		
		if(!challenge_sent)
			ChallengeFriends.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
		
		if(!twitter_sent)
			Twitter.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
		
		if(!facebook_sent)
			Facebook.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);

		GameStatus.instance.game_over_lights = false;
		
		Invoke ("Reset", 0.7f);
	}
	
	void TwitterFunc()
	{ 
		// With no network, only a localized toast is shown.
		if(Application.internetReachability == NetworkReachability.NotReachable)
			EtceteraAndroid.showToast(LocalizationManager.singleton.GetText("CK1_SYS_010"), true);
	
		else
		{
			EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
			// The IsInvoking check stops repeated taps from queuing a second share within the 0.25
			// s delay. Invoke runs on scaled time, so the delay elapses only while the game is not
			// paused.
			if (!IsInvoking("TwitterDelayed")) Invoke("TwitterDelayed", 0.25f);
		}
	}
	
	/// <summary>
	/// Follows the same flow as TwitterFunc, but schedules FacebookDelayed.
	/// </summary>
	void FacebookFunc()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
			EtceteraAndroid.showToast(LocalizationManager.singleton.GetText("CK1_SYS_010"), true);
	
		else
		{
			EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
			if (!IsInvoking("FacebookDelayed")) 
				Invoke("FacebookDelayed", 0.25f);
		}
		
	}
	
	void TwitterDelayed()
	{
		string str = string.Empty;
		
		// Fills the localized share template with the high score as the first argument. On the
		// Winter level the second argument is " - " plus another localized text with its first
		// three characters removed; on other levels it is empty.
		if(GameStatus.instance.LevelID == eLevelID.Winter)
			str = String.Format(LocalizationManager.singleton.GetText("CK1_039"), GameStatus.HighScore.ToString(), " - " + LocalizationManager.singleton.GetText("CK1_007").Remove(0,3));
			
		else
			str = String.Format(LocalizationManager.singleton.GetText("CK1_039"), GameStatus.HighScore.ToString(), string.Empty);

		SocialManager.singleton.LaunchTwitter(str);
	}
	
	void FacebookDelayed()
	{
		string str = string.Empty;
		
		// Builds the message the same way as TwitterDelayed, from a different template.
		if(GameStatus.instance.LevelID == eLevelID.Winter)
			str = String.Format(LocalizationManager.singleton.GetText("CK1_033"), GameStatus.HighScore.ToString(), " - " + LocalizationManager.singleton.GetText("CK1_007").Remove(0,3));
			
		else
			str = String.Format(LocalizationManager.singleton.GetText("CK1_033"), GameStatus.HighScore.ToString(),string.Empty);
		
		SocialManager.singleton.LaunchFacebook(str);
	}
	
	/// <summary>
	/// Called by the plugin once a tweet has been sent. It marks the share as done, and on the Bar
	/// and Winter levels only it logs an analytics event and saves the high score under a per-level
	/// key.
	/// </summary>
	void EvTwitterMessageSent()
	{
		twitter_sent = true;
		
		if (GameStatus.instance.LevelID == eLevelID.Bar)
		{
			FlurryAndroid.logEvent("Twitt score: barlocation", false);
			PlayerPrefs.SetInt("TwittBar", GameStatus.HighScore);
		}
		else if (GameStatus.instance.LevelID == eLevelID.Winter)
		{         
			FlurryAndroid.logEvent("Twitt score: winterlocation", false);
			PlayerPrefs.SetInt("TwittWinter", GameStatus.HighScore);
		}
	
		Twitter.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Does the same as EvTwitterMessageSent for the Facebook share, with its own event names and
	/// keys.
	/// </summary>
	void EvFacebookMessageSent()
	{
		facebook_sent = true;
	
		if (GameStatus.instance.LevelID == eLevelID.Bar)
		{
			FlurryAndroid.logEvent("FB score: barlocation", false);
			PlayerPrefs.SetInt("FBBar", GameStatus.HighScore);
		}
		else if (GameStatus.instance.LevelID == eLevelID.Winter)
		{         
			FlurryAndroid.logEvent("FB score: winterlocation", false);
			PlayerPrefs.SetInt("FBWinter", GameStatus.HighScore);
		}
		Facebook.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// ResetScale goes to the quit dialog on every Escape, before either branch runs.
			YesNoDialogL.BroadcastMessage("ResetScale", SendMessageOptions.DontRequireReceiver);
			// During play, Escape toggles a dialog. On the try-again screen it loads the Menu
			// scene directly.
			if(!GameStatus.instance.tryAgain)
			{
				if(!yesno_mode)
				{
					// The first press opens the quit dialog, pauses the game and blocks game
					// input.
					yesno_mode = true;
					YesNoDialogL.BroadcastMessage("Open", SendMessageOptions.DontRequireReceiver);
					time_scale = Time.timeScale;
					Time.timeScale = 0;
					yes_no_option = 2;
					GameStatus.instance.block = true;
				} else
				{
					
					// Closing the restart dialog sets allowTryAgain back to true, because pressing
					// Restart had set it to false.
					if(yes_no_option == 1)
					{
						YesNoDialogR.BroadcastMessage("Close", SendMessageOptions.DontRequireReceiver);
						if(!GameStatus.instance.tryAgain)
						{
							GameStatus.instance.allowTryAgain = true;
						}
					}
					else if(yes_no_option == 2)
					{
							YesNoDialogL.BroadcastMessage("Close", SendMessageOptions.DontRequireReceiver);
					}
					
					Time.timeScale = time_scale;
					GameStatus.instance.block = false;
					yesno_mode = false;
				}
			} else
			{
				Application.LoadLevel("Menu");
			}
		}
		
		// A mouse-down only records and animates the press; the action itself waits for
		// TakeButtonAction. With no dialog open, Restart is tested only during play.
		if(Input.GetMouseButtonDown(0))
		{
			
			RaycastHit hit;
			hit = new RaycastHit();
			
			if(!yesno_mode)
			{
				if(!GameStatus.instance.tryAgain)
				{
					if(RestartButton.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
					{
						RestartButton.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
						GameStatus.instance.allowTryAgain = false;
						ButtonNumber = 1;
					} 
					if(IAPButton.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
					{
						IAPButton.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
						GameStatus.instance.allowTryAgain = false;
						ButtonNumber = 2;
					}
				}
				else
				{
				
					// On the try-again screen, IAP closes every visible overlay element and goes
					// to the menu after 0.7 s. Setting yesno_mode sends later clicks to the dialog
					// branch, which ignores them on this screen.
					if(IAPButton.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
					{
						IAPButton.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
						TryAgain.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
						
						if(ChallengeFriends.active)
							ChallengeFriends.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
						if(Twitter.active)
							Twitter.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
						if(Facebook.active)
							Facebook.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);

						Invoke ("GoToMenu", 0.7f);
						yesno_mode = true;
					}
				}
				if(Mute.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
				{
					Mute.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
					ButtonNumber = 3;
				}
				// TryAgain acts at once on press instead of going through ButtonNumber.
				if(TryAgain.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
				{
					TryAgainFunc();
				}
				// Share and challenge buttons are tested only while active, so hidden ones cannot
				// be pressed.
				if(Twitter.active && Twitter.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
				{
					Twitter.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
					ButtonNumber = 5;
				}
				if(Facebook.active && Facebook.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
				{
					Facebook.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
					ButtonNumber = 6;
				}
				if(ChallengeFriends.active && ChallengeFriends.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
				{
					ChallengeFriends.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
					ButtonNumber = 4;
				}
			}
			else
			{
				// With a dialog open, only its Yes and No buttons respond, and only during play.
				if(!GameStatus.instance.tryAgain)
				{
					if(YesButtonL.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
					{
						YesButtonL.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
						YesNoDialogL.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
						// The time scale is restored before the Invoke, because a 0.7 s delay on
						// scaled time would not elapse at a time scale of 0.
						Time.timeScale = time_scale;
						Invoke ("GoToMenu", 0.7f);
					} 
					if(YesButtonR.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
					{
						YesButtonR.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
						YesNoDialogR.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
						// Confirming a restart copies this session's local high score into the
						// saved one, sets both ball counters to zero and sets the HiScoreStampUsed
						// flag to 0.
						GameStatus.HighScore = GameStatus.instance.HighScore_Local;
						Time.timeScale = time_scale;
						GameStatus.BallsNo = 0;
						GameStatus.instance.BallsNo_Local = 0;
						PlayerPrefs.SetInt("HiScoreStampUsed", 0);
						Invoke ("Reset", 0.7f);
						
					}
					if(NoButtonL.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
					{
						NoButtonL.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
						YesNoDialogL.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
						Time.timeScale = time_scale;
						// The No buttons resume play and reset both allowTryAgain and block.
						// Closing with Escape resets only block.
						yesno_mode = false;
						if(!GameStatus.instance.tryAgain)
						{
							GameStatus.instance.allowTryAgain = true;
							GameStatus.instance.block = false;
						}
					}
					if(NoButtonR.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
					{
						NoButtonR.BroadcastMessage ("pressButton", SendMessageOptions.DontRequireReceiver);
						YesNoDialogR.BroadcastMessage ("Close", SendMessageOptions.DontRequireReceiver);
						Time.timeScale = time_scale;
						yesno_mode = false;
						if(!GameStatus.instance.tryAgain)
						{
							GameStatus.instance.allowTryAgain = true;
							GameStatus.instance.block = false;
						}
					} 
				}
			}
		}

	
		// The release message goes to the button stored at press time, even if the pointer has
		// moved off it. ButtonNumber is not cleared here.
		if(Input.GetMouseButtonUp(0) && !yesno_mode)
		{
			switch (ButtonNumber)
			{
				case 1:
					RestartButton.BroadcastMessage ("releaseButton", SendMessageOptions.DontRequireReceiver);
				break;
				
				case 2:
					IAPButton.BroadcastMessage ("releaseButton", SendMessageOptions.DontRequireReceiver);
				break;
				
				case 3:
					Mute.BroadcastMessage ("releaseButton", SendMessageOptions.DontRequireReceiver);
				break;
				
				case 4:
					ChallengeFriends.BroadcastMessage ("releaseButton", SendMessageOptions.DontRequireReceiver);
				break;
				
				case 5:
					Twitter.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
				break;
				
				case 6:
					Facebook.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
				break;
				
			}
		}
	}
	
	/// <summary>
	/// Carries out the button stored at mouse-down, then sets ButtonNumber to 0, so a repeated call
	/// does nothing until the next press. Restart and IAP open their dialogs at original scale and
	/// pause the game. Any value other than 1, 2, 3, 5 or 6 only clears it.
	/// </summary>
	public void TakeButtonAction()
	{
		
		switch (ButtonNumber)
		{
			case 1:
				YesNoDialogR.BroadcastMessage ("SetOriginalScale", SendMessageOptions.DontRequireReceiver);
				NoButtonR.BroadcastMessage ("SetOriginalScale", SendMessageOptions.DontRequireReceiver);
				yesno_mode = true;
				YesNoDialogR.BroadcastMessage ("Open", SendMessageOptions.DontRequireReceiver);
				time_scale = Time.timeScale;
				Time.timeScale = 0;
				GameStatus.instance.block = true;
				yes_no_option = 1;
			break;
			
			case 2:
				YesNoDialogL.BroadcastMessage ("SetOriginalScale", SendMessageOptions.DontRequireReceiver);
				NoButtonL.BroadcastMessage ("SetOriginalScale", SendMessageOptions.DontRequireReceiver);
				yesno_mode = true;
				YesNoDialogL.BroadcastMessage ("Open", SendMessageOptions.DontRequireReceiver);

				time_scale = Time.timeScale;
				GameStatus.instance.block = true;
				Time.timeScale = 0;
				yes_no_option = 2;
			break;
			
			case 3:
				// Flips MuteSound between 0 and 1: 1 - 1 gives 0, and 1 - 0 gives 1.
				GameStatus.MuteSound = 1 - GameStatus.MuteSound;
				
				if(GameStatus.MuteSound == 1)
				{
					AudioListener.volume = 0;
				} else
				{
					AudioListener.volume = 1;
				}
				break;
			case 5:
				TwitterFunc();
				break;
			case 6:
				FacebookFunc();
				break;
			
		}
		ButtonNumber = 0;
	}
	
	void GoToMenu()
	{
		GameStatus.instance.Restart("Menu");
	}
	
	void Reset()
	{
		GameStatus.instance.ReloadLevel();
	}
	
	/// <summary>
	/// When the app resumes (bPause is false), the wrapper's re-registration is called.
	/// </summary>
	private void OnApplicationPause (bool bPause)
	{
		if(false == bPause)
		{
			EtceteraWrapper.RegisterAgainToUrbanAirShip();
		}	
	}
}
