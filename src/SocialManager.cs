using UnityEngine;
using System;
using Prime31;
using System.IO;
using System.Diagnostics;

public class SocialManager : MonoBehaviour
{
	public	string					facebookLink;
	public	string					facebookAndroidLink;
	public	string					facebookLinkToImage;
	public	string					twitterAppLink;
	public	string					twitterAndroidAppLink;
	private byte[]					imageData;
	private string					pathToScreenshot;	
	
	public static Action EventFacebookMessageSent;
	public static Action EventTwitterMessageSent;

	public static SocialManager	singleton;
	private bool					m_bAttachScreenshot;

	public static bool isFacebookInstalled = true;
	public static bool isTwitterInstalled = true;	

	static string					m_strTextToTwit = String.Empty;
	static string					m_strTextToWall = String.Empty;
	
	// Use this for initialization
	void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
		
			DontDestroyOnLoad(gameObject);

			if (SystemInfo.processorCount > 1)
				m_bAttachScreenshot = true;

#if UNITY_ANDROID
			FacebookManager.dialogCompletedWithUrlEvent += EvANDROID_FacebookSucceededEvent;
			FacebookManager.dialogFailedEvent += EvFacebookFailedEvent;

			FacebookManager.preLoginSucceededEvent += EvANDROID_FacebookPreLoginSucceeded;
			FacebookManager.sessionOpenedEvent += EvANDROID_FacebookSessionOpened;
			FacebookManager.loginFailedEvent += EvANDROID_FacebookLoginFailed;
			FacebookManager.reauthorizationSucceededEvent += EvANDROID_FacebookReauthorizationSucceeded;
			FacebookManager.graphRequestCompletedEvent += EvANDROID_FacebookGraphRequestCompleted;
			FacebookManager.graphRequestFailedEvent += EvANDROID_FacebookGraphRequestFailed;			
			FacebookManager.reauthorizationFailedEvent += EvANDROID_FacebookReauthorizationFailed;

			TwitterManager.loginSucceededEvent += EvAndroid_TwitterLogged;
			TwitterManager.loginFailedEvent += EvAndroid_TwitterLoginFailed;
			TwitterManager.requestDidFinishEvent += EvAndroid_TwitterSucceededEvent;
			TwitterManager.requestDidFailEvent += EvTwitterFailedEvent;

			EtceteraAndroidManager.alertButtonClickedEvent += EvTwitterAccepted;

			TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
			FacebookAndroid.init( true );			
#endif					
		}
		else
		{	
			Destroy(gameObject);
		}
	}
	
	void OnDestroy()
	{	
		if (singleton == this)
		{
			if (TwitterAndroid.isLoggedIn())
			{
				TwitterAndroid.logout();
			}
			
			if (FacebookAndroid.isSessionValid())
			{
				FacebookAndroid.logout();
			}

			FacebookManager.dialogCompletedWithUrlEvent -= EvANDROID_FacebookSucceededEvent;
			FacebookManager.dialogFailedEvent -= EvFacebookFailedEvent;
			
			FacebookManager.preLoginSucceededEvent -= EvANDROID_FacebookPreLoginSucceeded;
			FacebookManager.sessionOpenedEvent -= EvANDROID_FacebookSessionOpened;
			FacebookManager.loginFailedEvent -= EvANDROID_FacebookLoginFailed;
			FacebookManager.reauthorizationSucceededEvent -= EvANDROID_FacebookReauthorizationSucceeded;
			FacebookManager.graphRequestCompletedEvent -= EvANDROID_FacebookGraphRequestCompleted;
			FacebookManager.graphRequestFailedEvent -= EvANDROID_FacebookGraphRequestFailed;			
			FacebookManager.reauthorizationFailedEvent -= EvANDROID_FacebookReauthorizationFailed;
			
			TwitterManager.loginSucceededEvent -= EvAndroid_TwitterLogged;
			TwitterManager.loginFailedEvent -= EvAndroid_TwitterLoginFailed;
			TwitterManager.requestDidFinishEvent -= EvAndroid_TwitterSucceededEvent;
			TwitterManager.requestDidFailEvent -= EvTwitterFailedEvent;
			EtceteraAndroidManager.alertButtonClickedEvent -= EvTwitterAccepted;			
		}
	}

	void CheckSupported()
	{
		isFacebookInstalled = IDToolkit.singleton.isAppInstalled("com.facebook.katana");
		isTwitterInstalled = IDToolkit.singleton.isAppInstalled("com.twitter.android");
	}	
	
	void Start()
	{
		CheckSupported();
	}
	
	void OnApplicationPause(bool bPause)
	{
		if (bPause == false)
			CheckSupported();
	}

	public void LaunchFacebook(string strTextToWall)
	{
		m_strTextToWall = strTextToWall;
		m_strTextToTwit = String.Empty;
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
#if UNITY_ANDROID
			if (!FacebookAndroid.isSessionValid())
			{
				EtceteraAndroid.hideProgressDialog();
				FacebookAndroid.loginWithReadPermissions( new string[] {  } );
			}
			else
			{
				EtceteraAndroid.hideProgressDialog();
				FacebookSendMessage();
			}
#endif
		}
		else
		{
			EtceteraAndroid.showToast( LocalizationManager.singleton.GetText("CK1_SYS_010"), true );
		}			
	}
	
	void FacebookSendMessage()
	{
		if (m_strTextToWall != null)
		{	
			pathToScreenshot = string.Empty;

			CaptureScreenshot();

			string strTitle = LocalizationManager.singleton.GetText("CK1_SYS_001");
			
#if UNITY_ANDROID
			string strButton = LocalizationManager.singleton.GetText("CK1_SYS_007");
			string strCancel = LocalizationManager.singleton.GetText("CK1_SYS_008");
			EtceteraAndroid.showAlert( strTitle, m_strTextToWall, strButton, strCancel );
#endif
		}
	}
	
	void completionHandler( string param1, object param2)
	{
	}

	void EvANDROID_FacebookSucceededEvent( string url )
	{
	}

	void EvANDROID_FacebookSessionOpened()
	{
	}

	void EvANDROID_FacebookPreLoginSucceeded()
	{
		if (m_strTextToWall != string.Empty)
		{
			FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_stream" }, FacebookSessionDefaultAudience.EVERYONE);
		}
	}

	// Failed to login.  Check the error or do something different here if you want
	void EvANDROID_FacebookLoginFailed( P31Error error )
	{
		EtceteraAndroid.showToast( "Facebook: "+error.message, true );
	}

	void EvANDROID_FacebookGraphRequestCompleted( object obj )
	{
	}

	void EvANDROID_FacebookGraphRequestFailed( P31Error error )
	{
	}

	void EvANDROID_FacebookReauthorizationSucceeded()
	{
		if (m_strTextToWall != string.Empty)
		{
			FacebookSendMessage();
		}
	}

	void EvANDROID_FacebookReauthorizationFailed( P31Error error )
	{
	}
	
	void EvFacebookFailedEvent( P31Error error )
	{
		EtceteraAndroid.showToast( LocalizationManager.singleton.GetText("CK1_SYS_013"), true );
	}	
	
	void EvFacebookComposerCompletedEvent( bool success )
	{
	}
	
	public void LaunchTwitter(string strTextToTwit)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			m_strTextToTwit = strTextToTwit;
			m_strTextToWall = String.Empty;
			
#if UNITY_ANDROID
			EtceteraAndroid.hideProgressDialog();
			if (!TwitterAndroid.isLoggedIn())
			{
				TwitterAndroid.showLoginDialog();
			}
			else
			{
				TwittMessage();
			}
#endif
		}
		else
		{
			EtceteraAndroid.showToast( LocalizationManager.singleton.GetText("CK1_SYS_010"), true );
		}
	}
	
	void TwittMessage()
	{
		if (m_strTextToTwit != string.Empty)
		{
			pathToScreenshot = string.Empty;

			CaptureScreenshot();
		
			string strTitle = LocalizationManager.singleton.GetText("CK1_SYS_003");
			
			string strButton = LocalizationManager.singleton.GetText("CK1_SYS_007");
			string strCancel = LocalizationManager.singleton.GetText("CK1_SYS_008");
			EtceteraAndroid.showAlert( strTitle, m_strTextToTwit, strButton, strCancel );
		}		
	}	

	void TwitterSendMessage()
	{
		if (m_strTextToTwit.Length > 0)
		{
			pathToScreenshot = string.Empty;

			CaptureScreenshot();
		
			string strTitle = LocalizationManager.singleton.GetText("CK1_SYS_003");
			
			string strButton = LocalizationManager.singleton.GetText("CK1_SYS_007");
			string strCancel = LocalizationManager.singleton.GetText("CK1_SYS_008");
			EtceteraAndroid.showAlert( strTitle, m_strTextToTwit, strButton, strCancel );
		}
	}	

	// Fired after a succesful login (which will only have blocked if we had to go through browser login flow)
	void EvAndroid_TwitterLogged( string strUserName )
	{
		if (m_strTextToTwit != string.Empty)
		{
			TwittMessage();
		}
	}
	
	void EvAndroid_TwitterInitialized()
	{
		if (!TwitterAndroid.isLoggedIn())
		{
			TwitterAndroid.showLoginDialog();
		}
		else
		{
			TwittMessage();
		}
	}
	
	void EvAndroid_TwitterLoginFailed( string error )
	{
		EtceteraAndroid.showToast( "Twitter: "+error, true );
	}
	
	void EvAndroid_TwitterSucceededEvent( object response )
	{
		EtceteraAndroid.showToast( LocalizationManager.singleton.GetText("CK1_SYS_014"), true );
	}
	
	void EvTwitterFailedEvent( object response )
	{
		EtceteraAndroid.showToast( LocalizationManager.singleton.GetText("CK1_SYS_013"), true );
	}
	
	void EvTwitterAccepted( string strTextButton )
	{
		if (m_strTextToTwit.Length > 0 && strTextButton == LocalizationManager.singleton.GetText("CK1_SYS_007"))
		{
			if(EventTwitterMessageSent != null)
				EventTwitterMessageSent();
			
			twitterAndroidAppLink = "http://app.example/download";
			string strMsg = m_strTextToTwit + "\n" + twitterAndroidAppLink;
			if (imageData != null)
			{
				TwitterAndroid.postStatusUpdate( strMsg, imageData );
			}
			else
			{
				TwitterAndroid.postStatusUpdate( strMsg );
			}
		}
		
		if (m_strTextToWall.Length > 0 && strTextButton == LocalizationManager.singleton.GetText("CK1_SYS_007"))
		{
			if(EventFacebookMessageSent != null)
				EventFacebookMessageSent();
		
			if (pathToScreenshot.Length > 0)
			{
				string strMsg = m_strTextToWall + "\n" + facebookAndroidLink;
				Facebook.instance.postImage(imageData, strMsg, completionHandler);
			}
			else
			{			
				Facebook.instance.postMessageWithLinkAndLinkToImage(m_strTextToWall, facebookAndroidLink, string.Empty, facebookLinkToImage, string.Empty, completionHandler);
			}
		}
	}	
	
	void CaptureScreenshot()
	{
		pathToScreenshot = string.Empty;
		
		if (m_bAttachScreenshot == false)
			return;
				
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			int nWidth = Screen.width;
			int nHeight = Screen.height;
			
			// scale to height = 1024 (for speed)
			const int nMaxHeight = 1024;
			if (nHeight > nMaxHeight)
			{
				nWidth = nWidth * nMaxHeight / nHeight;
				nHeight = nMaxHeight;
			} 

		Texture2D screenshot = new Texture2D( nWidth, nHeight, TextureFormat.ARGB32, false);	
			
		RenderTexture renderTexture = RenderTexture.GetTemporary( nWidth, nHeight, 16, RenderTextureFormat.ARGB32);
		
		Camera camera = Camera.main;
		
		camera.targetTexture = renderTexture;
		camera.Render();
		
		RenderTexture.active = renderTexture;
		
		screenshot.ReadPixels(new Rect(0, 0, nWidth, nHeight), 0, 0);
		
		JPGEncoder jpegConverter = new JPGEncoder(screenshot, 50);
		jpegConverter.doEncoding();

		imageData = jpegConverter.GetBytes();
		
		RenderTexture.ReleaseTemporary(renderTexture);
		RenderTexture.active = null;
 		camera.targetTexture = null;
		
		Destroy(screenshot);

		pathToScreenshot = Application.persistentDataPath + "/screenshot.jpg";
		File.WriteAllBytes(pathToScreenshot,imageData);
	}
			else
				imageData = null;
	}	
	
	[Conditional("ENABLE_LOGS")]
	void Log(string message)
	{
		UnityEngine.Debug.Log("*** SocialManager: " + message);
	}	
}
