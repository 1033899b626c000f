/*
 * Runs the main menu as a singleton state machine in which action selects what Update advances
 * each frame: 0 slides in, 1 idles, 2 shrinks the pressed button, 3 slides out, 4 runs the
 * button's result and 5 grows the button back. checkClick raycasts the buttons on each mouse-down,
 * records the hit in button and buttonNr, and calls push. The push then either bounces back
 * through release or hides the menu, after which doAction returns to idle, and TakeButtonAction
 * calls show to bring the menu back. News downloads and remote notifications only raise a flag,
 * which Update turns into HideAndShowNews once the menu is still and buttonNr is 0.
 */
using UnityEngine;
using System;
using System.Collections;
public class Container : MonoBehaviour {
	
	// Create a singleton; you can access this instance any time via Container.instance:
	public static Container instance = null;
	public Vector3 ShowPos;
	public Vector3 HidePos;
	/// <summary>
	/// Starts at 1, the idle state, with Start placing the menu at ShowPos.
	/// </summary>
	public int action = 1;
	public float lightFactor = 0.1f;
	int state;
	/// <summary>
	/// Records what the last click hit: 1 play, 2 winter play, 3 highscores, 4 extras/news, 5
	/// preview, 6 extra stuff, 100 close banner, 101 promo banner. show() resets it to 0.
	/// </summary>
	int buttonNr;
	float startTime;
	/// <summary>
	/// The container's own scale from Awake, used as the unpressed scale of whichever button is
	/// pressed.
	/// </summary>
	Vector3 oScale;
	
	GameObject button;
	public BlackStrip[] Buttons;
	public GameObject PlayButton;
	public GameObject WinterPlayButton;
	public GameObject HighscoresButton;
	public GameObject PromoBanner;
	public GameObject CloseBannerButton;
	public GameObject BuyExtraStuff_Android;
	public GameObject ExtrasButton;
	public GameObject CK2Preview;
	public GameObject Baner;
	public GameObject Screen1;
	public GameObject Screen2;
	public GameObject Exclamation;
	public GameObject ExclamationPromo;
	public Light light1;
	public Camera camera;
	
	public ButtonsWlot backButton;
	public IDNews _IDNews;
	
	public bool ScreenInMotion;
	
	public static int SelectedBanner;
	/// <summary>
	/// Set by the news callbacks and consumed in Update, so the news screen opens only between
	/// animations.
	/// </summary>
	private bool m_bShowNews = false;
	
	bool turnOffBaner = false;
	
	void Awake() { 
		instance = this;
		oScale = transform.localScale;
        // Both subscriptions are undone in OnDestroy with equivalent delegates, which match
        // because they share target and method.
        IDNews.EventTextureDownloaded += new System.Action<int>(EvNewsDownloaded);
        EtceteraWrapper.EventRemoteNotificationReceived += EvRemoteNotificationReceived;
	}
    void OnDestroy()
    {
        IDNews.EventTextureDownloaded -= new System.Action<int>(EvNewsDownloaded);
        EtceteraWrapper.EventRemoteNotificationReceived -= EvRemoteNotificationReceived;
    }

	void Start () {
		startTime = Time.realtimeSinceStartup;
		transform.localPosition = ShowPos;
		
		TextMesh WinterPlayText = (TextMesh) WinterPlayButton.GetComponent(typeof(TextMesh));
		WinterPlayText.text = LocalizationManager.singleton.GetText("CK1_007");
		
		if (PlayerPrefs.GetInt("PROMO_CK3", 0) == 0)
		{
			ExclamationPromo.SetActive(true);
		}
		else 
		{
			ExclamationPromo.SetActive(false);
		}
		
		// Sizes the promo banner from the GUI camera's orthographic size and doubles its depth.
		// For example, size 5 gives 0.45, 0.45, 0.9.
		Vector3 newScale = Vector3.one*MenuGUI.instance.GUICamera.orthographicSize*0.09f;
		newScale.z *= 2f;
		PromoBanner.transform.localScale = newScale;
		
		// Puts the close button at the banner's corner (center plus extents), pulled inward by 1.5
		// of its own extents and set 0.1 lower in z.
		Vector3 closePos = PromoBanner.transform.position + PromoBanner.renderer.bounds.extents;
		closePos -= CloseBannerButton.renderer.bounds.extents * 1.5f;
		closePos.z -= 0.1f;
		CloseBannerButton.transform.position = closePos;
		
		// newPromo can hold only on a run where BannerDisplayed was not yet 1 and neither purchase
		// flag is set, because the key is set to 1 right after being read.
		bool newPromo = PlayerPrefs.GetInt("BannerDisplayed",0) != 1;
		newPromo &= !(PlayerPrefs.GetInt("IAP_ANDROID", 0)==1);
		newPromo &= !(PlayerPrefs.GetInt("IAP_1", 0) == 1);
		PlayerPrefs.SetInt("BannerDisplayed",1);
		
		SelectedBanner = 0;
		
		if (newPromo)
		{
			// The int overload of Random.Range excludes the maximum, so rand is 0 or 1. When it is
			// 1 the banner is 2, 3 or 4; otherwise it stays 0.
			float rand = UnityEngine.Random.Range(0,2);
			if (rand == 1)
				SelectedBanner = UnityEngine.Random.Range(0,3) + 2;
		}
		
		EventPromoBannerSelected(SelectedBanner);
		
		if (PlayerPrefs.GetInt("IAP_ANDROID", 0) == 1)
		{
			print ("BuyExtraStuff_Android.SetActiveRecursively(false)");
			BuyExtraStuff_Android.SetActiveRecursively(false);
		}
		else 
		{
			print ("BuyExtraStuff_Android.SetActiveRecursively(true)");
			BuyExtraStuff_Android.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Starting the slide-in also clears buttonNr, which lets a pending news request proceed once
	/// motion stops.
	/// </summary>
	public void show()
	{
		ScreenInMotion = true;
		buttonNr = 0;
		startTime = Time.realtimeSinceStartup;
		action = 0;
		state = 0;
	}
	/// <summary>
	/// push, release, hide, waitForClick and Action each restart the clock and state, so the chosen
	/// iteration begins at its first step.
	/// </summary>
	public void push()
	{
		startTime = Time.realtimeSinceStartup;
		action = 2;
		state = 0;
	}
	public void release()
	{
		startTime = Time.realtimeSinceStartup;
		action = 5;
		state = 0;
	}
	public void hide()
	{
		ScreenInMotion = true;
		startTime = Time.realtimeSinceStartup;
		action = 3;
		state = 0;
	}
    /// <summary>
    /// Opens the news screen the same way an Extras click does, then clears ShowNewsOnStart and the
    /// pending flag so it runs once.
    /// </summary>
    public void HideAndShowNews()
    {
        Sounds.instance.click_in.Play();
        button = ExtrasButton.gameObject;
        Screen1.SetActiveRecursively(true);
        Screen2.SetActiveRecursively(false);

        push();

        light1.animation.Stop();
        // Plays the light clip backwards from its last frame.
        light1.animation["light_menu_off"].speed = -1;
        light1.animation["light_menu_off"].time = light1.animation["light_menu_off"].length;
        light1.animation.Play("light_menu_off");

        // buttonNr 4 makes doAction show the back button after the menu slides out.
        buttonNr = 4;
        MenuGUI.instance.upsell = true;

        //wazna linijka by neznany czas czekal ze ustaione tez wczytane
        if (_IDNews.NewsVersion != -1)
            PlayerPrefs.SetInt("NewsVersion", _IDNews.NewsVersion);

        PlayerPrefs.SetInt("ShowNewsOnStart", 0);
        m_bShowNews = false;
        if(EventBtnNewsPressed != null)
        {
            EventBtnNewsPressed();
        }
    }
	public void waitForClick()
	{
		startTime = Time.realtimeSinceStartup;
		action = 1;
		state = 0;
	}
	public void Action()
	{
		startTime = Time.realtimeSinceStartup;
		action = 4;
		state = 0;
	}
	/// <summary>
	/// State 0 resets the button scales and jumps to HidePos. State 1 eases to ShowPos over 2
	/// seconds of real time, then goes idle with both screens off.
	/// </summary>
	void show_iteration() {
		switch (state) {
		case 0:
			PlayButton.transform.localScale = Vector3.one;
			WinterPlayButton.transform.localScale = Vector3.one;
			HighscoresButton.transform.localScale = Vector3.one;
			ExtrasButton.transform.localScale = Vector3.one;
			BuyExtraStuff_Android.transform.localScale = Vector3.one;
			CK2Preview.transform.localScale = Vector3.one;
			
			transform.localPosition = HidePos;
			state ++;
			ScreenInMotion = true;
			break;
		case 1:
			float timer = Time.realtimeSinceStartup - startTime;
			float t = Mathf.Clamp01(timer / 2f);
			// With the quintic ease-out the menu covers about 97 percent of the way after 1
			// second, since t 0.5 gives 0.96875.
			transform.localPosition = Vector3.Lerp( HidePos, ShowPos, easing_function1(t) );
			if (t == 1) {
				transform.localPosition = ShowPos;
				Screen1.SetActiveRecursively(false);
				Screen2.SetActiveRecursively(false);
				waitForClick();
				ScreenInMotion = false;
			}
			break;
		}
	}
	/// <summary>
	/// Mirror of show_iteration: slides out over 2 seconds, then Action hands over to doAction.
	/// </summary>
	void hide_iteration() {
		switch (state) {
		case 0:
			transform.localPosition = ShowPos;
			state ++;
			ScreenInMotion = true;
			break;
		case 1:
			float timer = Time.realtimeSinceStartup - startTime;
			float t = Mathf.Clamp01(timer / 2f);
			transform.localPosition = Vector3.Lerp( ShowPos, HidePos, easing_function1(t) );
			if (t == 1) {
				transform.localPosition = HidePos;
				Action();
				ScreenInMotion = false;
			}
			break;
		}
	}
	/// <summary>
	/// Grows the pressed button from 0.75 of oScale back to oScale in 0.2 seconds, then runs
	/// doAction.
	/// </summary>
	void releaseButton_iteration() {
		switch (state) {
		case 0:
			float timer = Time.realtimeSinceStartup - startTime;
			float t = Mathf.Clamp01( timer / 0.2f );
			button.transform.localScale = Vector3.Lerp( oScale*0.75f, oScale, easing_function1(t) );
			if (t == 1) {
				button.transform.localScale = oScale;
				Action();
			}
			break;
		}
	}
	void pushButton_iteration() {
		if (button == null)
			return;
		switch (state) {
		case 0:
			float timer = Time.realtimeSinceStartup - startTime;
			float t = Mathf.Clamp01(timer / 0.2f);
			button.transform.localScale = Vector3.Lerp( oScale, oScale*0.75f, easing_function1(t) );
			if (t == 1) {
				button.transform.localScale = oScale*0.75f;
                // The highscores button, matched by object name, and the banner buttons (100 and
                // above) only bounce back. Other buttons slide the whole menu out first.
                if (button.name == "3 Highscores" || buttonNr >= 100)
                    release();
                else hide();
			}
			break;
		}
	}
	void checkClick() {
		// Runs every frame whatever action is, and each collider is tested on its own. One click
		// that hits overlapping colliders runs all their handlers, and the last one sets button
		// and buttonNr.
		if (Input.GetMouseButtonDown(0)) {
			
			RaycastHit hit = new RaycastHit();
			
			// Casts a ray from the camera through the mouse position, tested against this collider
			// only, up to 100 units.
			if (PlayButton.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
				Sounds.instance.click_in.Play();
                Screen1.SetActiveRecursively(false);
                Screen2.SetActiveRecursively(false);
                button = PlayButton.gameObject;

                PlayButton.animation.Stop();
				
                push();
                buttonNr = 1;
                MenuGUI.instance.Play_Action();
			}
			
			if (WinterPlayButton.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
                print("WinterPlayButton pressed");
				
				if (!MenuGUI.instance.IAP_1)
					FlurryAndroid.logEvent("Button pressed: iAP",false);
				else 
					FlurryAndroid.logEvent("Button pressed: WinterPlay",false);	
				
				Sounds.instance.click_in.Play();
                // Proceeds only if already purchased or the network is reachable. Screen2 is shown
                // only when not purchased.
                if (MenuGUI.instance.IAP_1 || Application.internetReachability != NetworkReachability.NotReachable)
                {
                    button = WinterPlayButton.gameObject;
					if (!MenuGUI.instance.IAP_1)
                    	Screen2.SetActiveRecursively(true);
					else
						Screen2.SetActiveRecursively(false);
                    Screen1.SetActiveRecursively(false);
    
                    light1.animation.Stop();
                    light1.animation["light_menu_off"].speed = -1;
                    light1.animation["light_menu_off"].time = light1.animation["light_menu_off"].length;
                    light1.animation.Play("light_menu_off");

                    push();
                    buttonNr = 2;
                    MenuGUI.instance.WinterPlay_Action();
                    if (EventBtnInAppPressed != null)
                    {
                        EventBtnInAppPressed();
                    }
                }
			}
			if (CloseBannerButton.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
				EventBtnCloseBannerPressed();
				Screen1.SetActiveRecursively(false);
                Screen2.SetActiveRecursively(false);
				Sounds.instance.click_in.Play();
                buttonNr = 100;
                button = CloseBannerButton.gameObject;
                push();
			}
			
			if (PromoBanner.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
				EventPromoBannerPressed();
				Screen1.SetActiveRecursively(false);
                Screen2.SetActiveRecursively(false);
				Sounds.instance.click_in.Play();
                buttonNr = 101;
                button = null;
                push();
			}
			
			if (HighscoresButton.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
				Sounds.instance.click_in.Play();
				button = HighscoresButton.gameObject;
	            Screen1.SetActiveRecursively(false);
	            Screen2.SetActiveRecursively(false);
	            push();
                buttonNr = 3;
			}
			if (ExtrasButton.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
				FlurryAndroid.logEvent("Button pressed: Extras",false);
				Sounds.instance.click_in.Play();
				button = ExtrasButton.gameObject;
				Screen1.SetActiveRecursively(true);
				Screen2.SetActiveRecursively(false);
				push();
				
				light1.animation.Stop();
				light1.animation["light_menu_off"].speed = -1;
				light1.animation["light_menu_off"].time = light1.animation["light_menu_off"].length;
				light1.animation.Play("light_menu_off");
				// buttonNr 4 marks the news screen as open, so the news callbacks clear
				// ShowNewsOnStart instead of queuing it. The saved NewsVersion keeps
				// EvNewsDownloaded from raising Exclamation for versions already seen.
				buttonNr = 4;
				MenuGUI.instance.upsell = true;

                //wazna linijka by neznany czas czekal ze ustaione tez wczytane
                if (_IDNews.NewsVersion != -1)
                    PlayerPrefs.SetInt("NewsVersion", _IDNews.NewsVersion);
                
                if(EventBtnNewsPressed != null)
                {
                    EventBtnNewsPressed();
                }
			}
			if (CK2Preview.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
				FlurryAndroid.logEvent("Button pressed: CK3Preview",false);

				// Once set, Start keeps ExclamationPromo hidden on later launches.
				PlayerPrefs.SetInt("PROMO_CK3",1);

				Sounds.instance.click_in.Play();
				button = CK2Preview.gameObject;
				Screen1.SetActiveRecursively(false);
				Screen2.SetActiveRecursively(false);
				push();
	            buttonNr = 5;
	            MenuGUI.instance.CanKnockdown3_Action();
			}	
			
			if(Baner.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) 
			{
				if (EventBtnBannerPressed != null)
				{
					EventBtnBannerPressed();
				}
				// The banner is destroyed at the top of the next Update, not inside the click
				// handling.
				turnOffBaner = true;
			}
			if (BuyExtraStuff_Android.collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100)) 
			{
				print ("Buy Extra Stuff");
				FlurryAndroid.logEvent("Button pressed: BuyExtraStuff_Android",false);
				Sounds.instance.click_in.Play();
				button = BuyExtraStuff_Android.gameObject;
				// Screen2 is shown only while IAP_1 has not been bought.
				if (PlayerPrefs.GetInt("IAP_1", 0) == 0)
				{
                    Screen2.SetActiveRecursively(true);
                }
                else 
                {
                    Screen2.SetActiveRecursively(false);
                }
				Screen1.SetActiveRecursively(false);

                light1.animation.Stop();
                light1.animation["light_menu_off"].speed = -1;
                light1.animation["light_menu_off"].time = light1.animation["light_menu_off"].length;
                light1.animation.Play("light_menu_off");

				push();
                buttonNr = 6;
                MenuGUI.instance.upsell = true;
                if (EventBtnInAppPressed != null)
                {
                    EventBtnInAppPressed();
                }
			}
		}
	}
	
	/// <summary>
	/// Every listed buttonNr returns to idle. Only 3 and 4 do more: 3 opens highscores, and 4 pops
	/// in the back button and hides the news Exclamation.
	/// </summary>
	void doAction() {
		switch (buttonNr) {
		case 1:
			action = 1;
			break;
		case 2:
			action = 1;
			break;
		case 3:
			MenuGUI.instance.Highscores_Action();
			action = 1;
			break;
		case 4:
			backButton.gameObject.SetActiveRecursively(true);
			backButton.transform.localScale = Vector3.zero;
			backButton.SetVisible();
			backButton.StartGrow();
			
			Exclamation.SetActiveRecursively(false);
			action = 1;
			break;
		case 5: // CannonKnockdown 2
			action = 1;
			break;
		case 6: // BuyExtraStuff_Android
			action = 1;
            break;
        case 100: // Close Reklama
            action = 1;
            break;
        case 101:  //Otwarcie reklamy
            action = 1;
            break;
		}
	}
	
	/// <summary>
	/// Matches the TakeButtonAction message that the animated buttons broadcast to their client.
	/// </summary>
	public void TakeButtonAction()
	{
		show();
		MenuGUI.instance.upsell = false;
		backButton.gameObject.SetActiveRecursively(false);
	
	}
	
	/// <summary>
	/// Quintic ease-out: the terms sum to 1-(1-t)^5 for t clamped to 0..1.
	/// </summary>
	float easing_function1(float t) {
		t = Mathf.Clamp01(t);
		float b = 0;
		float c = 1f;
		float d = 40;
		
		t = t*d;
		
		float ts = t/d;
		t = ts;
		float tc = ts*t;
		float tse = tc*t;
		
		return b+c*(tse*tc + -5*tc*tc + 10*tse + -10*tc + 5*t);
	}
	
	public static string GetMasterPath() 
	{
		string path = Application.dataPath.Substring(0, Application.dataPath.Length-5);
		path = path.Substring(0, path.LastIndexOf('/'));
		
		path = "/data/data/pl.lorlarix.pottery/";
		
		return path;
	}
	
	/// <summary>
	/// Stacks active strips from the last array entry upward, 2 units apart starting at y -11, so
	/// three active strips get -11, -9 and -7. Each strip's start, stop and android copies get the
	/// same y, so its own slide stays in that row.
	/// </summary>
	public void BlackStripsOrder()
	{
		float offset = -13.0f;
		for(int i=instance.Buttons.Length - 1;i>= 0;i--)
		{
			if(instance.Buttons[i].active)
			{
				offset += 2.0f;
				Vector3 pos = instance.Buttons[i].transform.localPosition;
				pos.y = offset;
				instance.Buttons[i].transform.localPosition = pos;
				
				instance.Buttons[i].start.y = offset;
				instance.Buttons[i].stop.y = offset;
				instance.Buttons[i].start_adnroid.y = offset;
				instance.Buttons[i].stop_adnroid.y = offset;
			}
		}
	}
	
	void Update() {
		// While the extra-stuff button is active, hides it as soon as IAP_ANDROID is 1. Once
		// hidden, this check no longer runs.
		if (BuyExtraStuff_Android.activeSelf)
		{
			if (PlayerPrefs.GetInt("IAP_ANDROID", 0) == 1)
				BuyExtraStuff_Android.SetActiveRecursively(false);
			else
				BuyExtraStuff_Android.SetActiveRecursively(true);
		}
	    BlackStripsOrder();
		if (turnOffBaner)
		{
			turnOffBaner = false;
			AdMobAndroid.destroyBanner();
	
		}
		checkClick();
        // A queued news request waits until no slide is running and no button has been handled
        // since the last show.
        if (!ScreenInMotion && m_bShowNews && buttonNr == 0)
        {
            //w tym czasie czeka az bedzie news
            HideAndShowNews();
        }

		
		switch (action) {
		case 0: show_iteration();
			break;
		case 2: pushButton_iteration();
			break;
		case 3: hide_iteration();
			break;
		case 4: doAction();
			break;
		case 5: releaseButton_iteration();
			break;
		}
	}
    #region Event
    /// <summary>
    /// Static, so listeners subscribe without a Container reference.
    /// </summary>
    public static event Action EventPromoBannerPressed;
    public static event Action EventBtnCloseBannerPressed;
    public static event Action<int> EventPromoBannerSelected;
    public static event Action EventBtnBannerPressed;
    public static event Action EventBtnInAppPressed;
    public static event Action EventBtnNewsPressed;

    private void EvNewsDownloaded(int nNewsVersion)
    {
        // A missing NewsVersion reads as -1, so any downloaded version of 0 or more raises
        // Exclamation.
        if (PlayerPrefs.GetInt("NewsVersion", -1) < nNewsVersion)
        {
            Exclamation.SetActiveRecursively(true);
        }

        // ShowNewsOnStart 1 asks to open news. If the news screen is already open (buttonNr 4),
        // the request is just cleared.
        if (PlayerPrefs.GetInt("ShowNewsOnStart", 0) == 1)
        {
            if (buttonNr != 4)
            {
                //flaga dlatego ze news moze przyjsc w czsie pokazywania menu, w czasie animacji,
                //wtedy dojdzie do wyjatku jak nie obsluzymy wszystkich czsow tutaj
                m_bShowNews = true;
            }
            else
            {
                PlayerPrefs.SetInt("ShowNewsOnStart", 0);
            }
        }
    }

    private void EvRemoteNotificationReceived(IDictionary vDictionary)
    {
        // Treated like a news request, whatever the payload.
        if (buttonNr != 4)
        {
            m_bShowNews = true;
        }
        else
        {
            PlayerPrefs.SetInt("ShowNewsOnStart", 0);
        }
    }
    #endregion
}
