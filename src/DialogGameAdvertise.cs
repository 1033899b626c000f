using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Promotional dialog with an image slider, a learn-more link and a one-time notify button. It
/// freezes game time while visible.
/// </summary>
public class DialogGameAdvertise : TDialog
{
	public string _URLGameIsOut;
    public string _URLGameIsOutAndroid;
	public string _URLMoreInfoAboutGame;

	public GameObject _BtnNotifyMe;
    public LocalizationTextMesh _TextLearnMore;
	public ImageSliderComponent _ImageSlider;
    public DialogLocalMoveFromTo _BtnNotifyMeFromTo;

    public static event System.Action EventEndHiding;
	public static event System.Action EventBtnPlayPressed;


    private float m_fSavedScale = 2.0f;
    private string m_strNameLastBtnPressed = string.Empty;

	private bool m_bBtnNotifyPressed = false;
	private bool m_bSliderEnabled = false;

	private bool m_bGameIsOut = false;

    private int m_nPressedTouchID;

    #region Properties

    public override bool Visible
	{
		get
		{
			return base.Visible;
		}
		set
		{
			base.Visible = value; 
			if(value)
			{
                // The previous time scale is saved here and restored only in EvEndHiding, so a
                // second show while visible would save 0 over it.
                m_fSavedScale = Time.timeScale;
                Time.timeScale = 0;
				_BtnNotifyMeFromTo.SetVisible(! m_bBtnNotifyPressed);
			}
		}
	}

    #endregion

    #region Public methods

	public override void Awake()
	{
		base.Awake();

		FadeMiniGame.EventEndHiding += EvFadeEndHiding;
		EtceteraWrapper.EventRemoteRegistrationDidSucceed += EvRemoteRegistrationDidSucceed;

		m_bGameIsOut = PlayerPrefs.GetInt("GameIsOut", 0) == 1;

		// The flag is written as 1 before being read, so m_bBtnNotifyPressed is always true after
		// Awake and the notify button starts hidden.
		PlayerPrefs.SetInt("BtnNotifyPressed", 1);

		m_bBtnNotifyPressed = PlayerPrefs.GetInt("BtnNotifyPressed", 0) == 1;
	
	}
        
    public override void OnDestroy()
	{
		base.OnDestroy();

		FadeMiniGame.EventEndHiding -= EvFadeEndHiding;
		EtceteraWrapper.EventRemoteRegistrationDidSucceed -= EvRemoteRegistrationDidSucceed;
	}

	void Start()
    {
		if(m_bGameIsOut)
		{
			_TextLearnMore.Text = TSingleton<LocalizationManager>.singleton.GetText("CK1_005");
		}

	}

    void Update()
    {

    }

	protected override void ButtonPressed(string strName, int nTouchID, Vector3 vPos, Camera coCamera)
	{
        // Only one button is tracked at a time; later presses are ignored until the same touch is
        // released.
        if(string.IsNullOrEmpty(m_strNameLastBtnPressed))
        {
            m_strNameLastBtnPressed = strName;
            m_nPressedTouchID = nTouchID;

            switch(strName)
            {
                case "LearnMore":
                {
                    _Buttons[1].BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);

                    break;
                }
                case "PlayMiniGame":
                {
                    _Buttons[0].BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);

                    break;
                }
                case "Slider":
                {
                    m_bSliderEnabled = true;
                    _ImageSlider.EvStartDrag(vPos);

                    break;
                }
                case "NotifyMe":
                {
                    _BtnNotifyMe.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);

                    break;
                }
            }
        }
	}

	public override void EvMouseButton(int nID, Vector3 vPos, Camera coCamera)
	{
        base.EvMouseButton(nID, vPos, coCamera);

        // Drag is forwarded only for the touch that started the slider drag.
        if(m_bSliderEnabled && (nID == m_nPressedTouchID))
		{
			_ImageSlider.Drag(vPos, coCamera);
		}

	}

	public override void EvMouseButtonUp(int nID, Vector3 vPos, Camera coCamera)
	{
        base.EvMouseButtonUp(nID, vPos, coCamera);

        // Release is handled only for the touch that made the press, then the tracked name is
        // cleared.
        if(! string.IsNullOrEmpty(m_strNameLastBtnPressed) && (m_nPressedTouchID == nID))
        {
            switch(m_strNameLastBtnPressed)
            {
                case "LearnMore":
                {
                    FlurryWrapper.logEvent("Btn Learn More Pressed");
                    _Buttons[1].BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);

                    StartCoroutine(EvBtnLearnMorePressed());
                    // Input stays off until the coroutine has opened the link and switched it back
                    // on.
                    GameInput.IsActive = false;

                    break;
                }
                case "PlayMiniGame":
                {
                    _Buttons[0].BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);

                    if(EventBtnPlayPressed != null)
                    {
                        EventBtnPlayPressed();
                    }

                    Visible = false;
                    _ImageSlider.Enable = false;

                    break;
                }
                case "Slider":
                {
                    m_bSliderEnabled = false;
                    _ImageSlider.EvEndDrag(vPos);

                    break;
                }
                case "NotifyMe":
                {
                    // Registration and the stored flag happen only once per install.
                    if(! m_bBtnNotifyPressed)
                    {
                        FlurryWrapper.logEvent("BtnNotifyPressed");
                        EtceteraWrapper.RegisterToUrbanAirShip();

                        _BtnNotifyMeFromTo.Visible = false;

                        m_bBtnNotifyPressed = true;

                        PlayerPrefs.SetInt("BtnNotifyPressed", 1);
                    }

                    break;
                }
            }

            m_strNameLastBtnPressed = string.Empty;
        }
	}


    protected IEnumerator EvBtnLearnMorePressed()
	{
		float time = 0f;

		// Waits 0.2 s of unscaled time, since Time.timeScale is 0 while the dialog is shown, so
		// the button release can be seen before leaving the app.
		while(time < 0.2f)
		{
			yield return null;
			time += GameInput.DeltaTimeNoScale;
		}

		if(m_bGameIsOut)
		{
#if UNITY_ANDROID
			Application.OpenURL(_URLGameIsOutAndroid);
#else
			Application.OpenURL(_URLGameIsOut);
#endif
		}
		else
		{
			Application.OpenURL(_URLMoreInfoAboutGame);
		}

		GameInput.IsActive = true;
		
		yield break;
	}


	public override void EvEndHiding()
	{
		base.EvEndHiding();

        // Restores the time scale saved when the dialog was shown.
        Time.timeScale = m_fSavedScale;

		if(EventEndHiding != null)
		{
			EventEndHiding();
		}
	}

	void OnApplicationPause(bool bPause)
	{
		if(! bPause)
		{
			// po powrocie z background'u
			EtceteraWrapper.RegisterAgainToUrbanAirShip();
		}
	}

    public override void EvEndShowing()
    {
        base.EvEndShowing();
		_ImageSlider.Enable = true;
    }

	#endregion
	
	#region Private methods

	private void EvFadeEndHiding()
	{
        TSingleton<DialogManager>.singleton.ShowDialog("CK3Zajawka");
	}
	
	private void EvRemoteRegistrationDidSucceed()
	{
		FlurryWrapper.logEvent("DidRegisterToUA");
	}


	public override void EvKeyESCPressed()
	{
		if(EventBtnPlayPressed != null)
		{
			EventBtnPlayPressed();
		}
		
		Visible = false;
		_ImageSlider.Enable = false;
	}
    
    #endregion
}
