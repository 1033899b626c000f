using UnityEngine;

public class ReklamyManaga : MonoBehaviour
{
	public static ReklamyManaga instance;

	public  bool InterstitialAllowed;
	public bool showInterstitial;
	private bool adsDisabled;
	
	string publisherIdIPAD     = "YOUR_ADMOB_PUBLISHER_ID_IPAD";
	string publisherIdIPHONE   = "YOUR_ADMOB_PUBLISHER_ID_IPHONE";
	string publisherAndroid    = "YOUR_ADMOB_PUBLISHER_ID_ANDROID";	
	string publisherAndroidInterstitial    = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	
	// API Keys for Flurry
	private string flurryApiKeyIOS     = "YOUR_FLURRY_API_KEY_IOS";
	private string flurryApiKeyAndroid = "YOUR_FLURRY_API_KEY_ANDROID";

	DeviceOrientation devOrient;
	
	public static event System.Action EventBannerNotActive;
	public static event System.Action EventBannerActive;
	
	public void HideBanner()
	{
		PlayerPrefs.SetInt("iAds",0);
		AdMobAndroid.destroyBanner();
		if (EventBannerNotActive != null)
			EventBannerNotActive();
	}

	// Use this for initialization
	void Awake()
	{
		instance = this;
		
		PlayerPrefs.SetInt("iAds",0);
	}
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);
		
		if (PlayerPrefs.GetInt("IAP_1",0) == 1 || PlayerPrefs.GetInt("IAP_ANDROID",0) == 1)
		{
			adsDisabled = true;
		}
		
		devOrient = Input.deviceOrientation;
		
		if(!adsDisabled)
		{
#if UNITY_ANDROID
			AdMobAndroid.init(publisherAndroid);
			
			string[] testDeviceId = { "YOUR_TEST_DEVICE_ID" };
		
			AdMobAndroid.setTestDevices(testDeviceId);
			AdMobAndroid.requestInterstital(publisherAndroidInterstitial);
			
			showInterstitial = false;
#endif
		}
		
		FlurryAndroid.onStartSession(flurryApiKeyAndroid, false, false, false);
		
		FlurryAndroid.logEvent("Game started", false);
		if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("WelcomeData",0) == 0)
		{
			FlurryAndroid.logEvent("Fresh install", false);
			PlayerPrefs.SetInt("WelcomeData",1);
		}
	}

	void OnEnable()
	{
		AdMobAndroidManager.receivedAdEvent += adViewDidReceiveAd;
		AdMobAndroidManager.failedToReceiveAdEvent += adViewDidFailToReceiveAd;
	}

	void OnDisable()
	{
		AdMobAndroidManager.receivedAdEvent -= adViewDidReceiveAd;
		AdMobAndroidManager.failedToReceiveAdEvent -= adViewDidFailToReceiveAd;
	}

	void adViewDidReceiveAd()
	{
		adViewDidChange(true);
	}

	void adViewDidFailToReceiveAd(string error)
	{
		adViewDidChange(false);
	}
	
	void OnLevelWasLoaded(int level)
	{
		if (showInterstitial) 
		{
			HideBanner();
			
#if UNITY_ANDROID
			AdMobAndroid.displayInterstital();
			AdMobAndroid.requestInterstital(publisherAndroidInterstitial);
#endif
			showInterstitial = false;
		}
		
		if (PlayerPrefs.GetInt("IAP_ANDROID",0) == 1)
		{
			adsDisabled = true;
		}
	}
	
	void adViewDidChange(bool adDidShow)
	{
		if (adDidShow)
		{
			PlayerPrefs.SetInt("iAds",1);
			
			if (EventBannerActive != null)
				EventBannerActive();
		}
		else
		{
			HideBanner();
			ShowBanner();
		}

	}
	
	public void ShowBanner()
	{
		if(!adsDisabled && PlayerPrefs.GetInt("iAds",0) == 0)
		{
#if UNITY_ANDROID
		
			AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
			AdMobAndroid.hideBanner(false);
#endif
			
		}
	}
	
	public bool ShowInterstitial()
	{
		if (!adsDisabled)
		{
			showInterstitial = false;
		
#if UNITY_ANDROID	
			if (AdMobAndroid.isInterstitalReady())
			{
				showInterstitial = true;
			}
#endif
		}
		
		return showInterstitial;
	}

	public void DisableAds()
	{
		HideBanner();
		adsDisabled = true;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
