/*
 * Menu controller. Start fades a white overlay out. Each action method picks a target scene and
 * board, stores the board under SelectedBoard and schedules LoadGame, which fades the overlay back
 * in; once it is opaque, Update loads target_level. Update also turns clicks on the Back, upsell
 * Yes and upsell No colliders into pressButton and releaseButton messages. Escape hands control to
 * the Container while upsell is set and quits otherwise.
 */
using UnityEngine;

public class MenuGUI : MonoBehaviour
{	
	public static MenuGUI instance = null;
	
	public Camera GUICamera;
	
	public GameObject Fader;
	
	public GameObject Upsell;
	public GameObject UpsellButtonYes;
	public GameObject UpsellButtonNo;
	
	public GameObject CanKnockdown2;
	
	private bool IAP_ANDROID;
	public bool IAP_1;
	
	private string[] AndroidSKUS = { 
		"pl.lorlarix.canknockdownfull"
	};	
	
	public Container Container;
	
	public GameObject BackButton;
	
	public GameObject Extras_Screen;
	public GameObject WinterPlay_screen;
	
	public GameObject GooglePlusIcon;
	
	/// <summary>
	/// fade is the overlay alpha and fade_dir is added to it every frame; zero means no fade is
	/// running. The fade is per frame, so its length depends on frame rate.
	/// </summary>
	private float fade = 1;
	private float fade_dir = -0.15f;
	private string target_level;
	
	public AudioSource Click;
	
	public AudioSource GlosTla1;
	
	public Light light;
	
	public bool upsell = false;
	
	void Awake(){
		instance = this;
		IAP_1 = true;
	}
	void Start(){
        FlurryAndroid.logEvent("Menu started");
		// Scans every AudioSource in the scene. If several are named "Glos Tla" the last one found
		// is kept; if none is, GlosTla1 keeps its Inspector value.
		Object[] podkasiBulk = FindObjectsOfType(typeof(AudioSource));
		for(int i = 0; i != podkasiBulk.Length; i++){
			if(podkasiBulk[i].name == "Glos Tla"){
				GlosTla1 = (AudioSource)podkasiBulk[i];
			}
		}
	
		if(ReklamyManaga.instance)
		{
			ReklamyManaga.instance.HideBanner();	
		}
		
       if(PlayerPrefs.GetInt("IAP_1", 0) == 1){
               IAP_1 = true;
       }
	   
		// Fade out from opaque: at -0.15 per frame, alpha drops below zero on the seventh frame (1
		// - 1.05), and the Fader is then hidden.
		fade = 1;
		fade_dir = -0.15f;
		PlayerPrefs.SetInt("HiScoreStampUsed", 0);
		PlayerPrefs.SetInt("NoHiScoreStamp", 0);
		PlayerPrefs.SetInt("FirstRound", 1);
	}
	
	
	/// <summary>
	/// Remembers which button mouse down hit (1 Back, 2 Yes, 3 No, 0 none) so that mouse up
	/// releases the same one.
	/// </summary>
	private int ButtonNumber = 0;
	
	void Update(){
	  
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// While upsell is set, Escape acts only when the Container is not in motion, so
			// presses during a transition are ignored.
			if(upsell == true)
			{
				if(Container.instance.ScreenInMotion==false)
				{
                    light.animation.Stop();
                    light.animation["light_menu_off"].speed = 1;
                    light.animation["light_menu_off"].time = 0;
                    light.animation.Play("light_menu_off");
					
					Container.TakeButtonAction();
				}
				
			}
			else
			{ 
				Application.Quit();
			}
			
		}
	
		if(fade_dir > 0 || fade_dir < 0)
		{
			fade += fade_dir;
			if(fade < 0)
			{
			    fade_dir = 0;
				Fader.SetActiveRecursively(false);
			}
			// Alpha above 1 ends a fade-in started by LoadGame, and the scene load happens only at
			// this point.
			if(fade > 1)
			{
			    fade_dir = 0;
			    if(target_level == "Level 1" || target_level == "Level 2")
				{
					PlayerPrefs.SetInt("LevelFirstStart", 1);
				}
				GameStatus.AchievementsStrikesNo=0;
			    Application.LoadLevel(target_level);
		    }
			Color col = Color.white;
			col.a = fade;
			
			Fader.renderer.material.SetColor("_Color", col);
		}
	
	if(Input.GetMouseButtonDown(0)) {
		RaycastHit hit = new RaycastHit();
		
		// Each button is tested separately with a 100-unit ray from the GUI camera; if several are
		// hit, the last one sets ButtonNumber.
		if(BackButton.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition),out hit,100)) {
                BackButton.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                light.animation.Stop();
                light.animation["light_menu_off"].speed = 1;
                light.animation["light_menu_off"].time = 0;
                light.animation.Play("light_menu_off");
				ButtonNumber=1;
        }
		
		if(UpsellButtonYes.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition),out hit,100)) {
                UpsellButtonYes.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                TitleScreen.purchase_requested = true;
                Sounds.instance.click_in.Play();
                UpsellButtonYes.animation.Stop();
                light.animation.Stop();
                light.animation["light_menu_off"].speed = 1;
                light.animation["light_menu_off"].time = 0;
                light.animation.Play("light_menu_off");
				ButtonNumber=2;
			
				// The purchase is requested only when billingSupportedEvent is 1 and IAP_ANDROID
				// is still 0; the press effects above run either way.
				if(PlayerPrefs.GetInt("billingSupportedEvent", 0) == 1 && PlayerPrefs.GetInt("IAP_ANDROID", 0) == 0 ) {
						GoogleIAB.purchaseProduct(AndroidSKUS[0]);
				}	
		}		

	   if(UpsellButtonNo.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition),out hit,100)) {
                UpsellButtonNo.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                light.animation.Stop();
                light.animation["light_menu_off"].speed = 1;
                light.animation["light_menu_off"].time = 0;
                light.animation.Play("light_menu_off");
				ButtonNumber=3;
       }
		
	 }
	 if(Input.GetMouseButtonUp(0)) {
		switch(ButtonNumber){
			case 1:
      		  BackButton.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
			  ButtonNumber=0;
			  break;
			case 2:
			  UpsellButtonYes.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
			  ButtonNumber=0;
			  break;			
			case 3:
			  UpsellButtonNo.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
			  // Releasing No clears upsell, so Escape quits the app again instead of going to the
			  // Container.
			  upsell = false;
			  ButtonNumber=0;
			  break;
		}
	 }
}
	
	/// <summary>
	/// Starts the fade-in from transparent. Seven frames at +0.15 reach 1.05, and Update then loads
	/// target_level.
	/// </summary>
	void LoadGame(){
		Fader.SetActiveRecursively(true);
		fade = 0;
		fade_dir = 0.15f;
		Color col = Color.white;
		col.a = fade;
		Fader.renderer.material.SetColor("_Color", col);
	}

	/// <summary>
	/// Sets target_level and delays LoadGame by 0.15 s. The challenge lookup gets the board name
	/// and that board's stored score, read from HighScore1 here.
	/// </summary>
	public void Minigame_Action(){
		target_level = "MiniGame";
		string selectedBoard="minicans";
		PlayerPrefs.SetString("SelectedBoard", selectedBoard);
        int hiscore   = PlayerPrefs.GetInt("HighScore1", 0);
		if(TSingleton<TGameCenterWrapper>.singleton)
		{
        	 TSingleton<TGameCenterWrapper>.singleton.RetrieveFriendToBeatAndChallenge(selectedBoard, hiscore);
		}
		Invoke("LoadGame",0.15f);
		
	}	
	
	public void CanKnockdown3_Action(){
		target_level = "promoCK3";
		Invoke("LoadGame",0.15f);
	}
	
	public void Play_Action(){
		target_level = "Level 1";
		string selectedBoard="barlocation";
		PlayerPrefs.SetString("SelectedBoard", selectedBoard);
		
        int hiscore   = PlayerPrefs.GetInt("CK3HiScore", 0);
        if(TSingleton<TGameCenterWrapper>.singleton)
		{
        	TSingleton<TGameCenterWrapper>.singleton.RetrieveFriendToBeatAndChallenge(selectedBoard, hiscore);
		}
		
		if(GlosTla1)
			GlosTla1.Play();
		Invoke("LoadGame",0.15f);
	}

	public void WinterPlay_Action(){
		// upsell is set even when IAP_1 is false, so Escape then goes to the Container instead of
		// quitting.
		upsell = true;

	  if  ( IAP_1 == true) {
		target_level = "Level 2";
		string selectedBoard="winterlocation";
		PlayerPrefs.SetString("SelectedBoard", selectedBoard);
        int hiscore   = PlayerPrefs.GetInt("HighScore2", 0);
		if(TSingleton<TGameCenterWrapper>.singleton)
		{
        	TSingleton<TGameCenterWrapper>.singleton.RetrieveFriendToBeatAndChallenge(selectedBoard, hiscore);
		}
		Invoke("LoadGame",0.15f);
	  }

		
	}	
	
	public void Extras_Action(){
			 upsell = true;
			 
				Extras_Screen.SetActiveRecursively(true);
		
	}
	
	public void Highscores_Action(){
		
		if(TSingleton<TGameCenterWrapper>.singleton!=null)
		{
			// Because of ||, CheckInternetConnection runs, and may show its toast, only when the
			// player is not already authenticated.
			if( TSingleton<TGameCenterWrapper>.singleton.isAvailableAndAuthenticated() || CheckInternetConnection() )
			{
				TSingleton<TGameCenterWrapper>.singleton.showLeaderboards();
			}
		}
		
		
	}

	/// <summary>
	/// Returns true unless Unity reports the network as not reachable; when it is not reachable, it
	/// shows a localized toast before returning false.
	/// </summary>
	public static bool CheckInternetConnection() { 
		bool res  = Application.internetReachability != NetworkReachability.NotReachable;
		if(!res)
		{
			EtceteraAndroid.showToast(TSingleton<LocalizationManager>.singleton.GetText("CK1_SYS_010"), true);
		}
		return res;
	}
}
