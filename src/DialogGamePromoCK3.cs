using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Promo dialog for the sequel with a slider, two link buttons and a back button. It freezes game
/// time while visible.
/// </summary>
public class DialogGamePromoCK3 : TDialog
{
	public string _URLGameIsOut;
    public string _URLGameIsOutAndroid;
	public string _URLMoreInfoAboutGame;
    public string _IOSAppID;

    public LocalizationTextMesh _TextLearnMore;
    public ImageSliderComponent _ImageSlider;

    public static event System.Action EventEndHiding;
	public static event System.Action EventBtnPlayPressed;
	public static event Action EvBtnBackToMainMenuPressed;

    private float m_fSavedScale = 2.0f;
    private string m_strNameLastBtnPressed = string.Empty;

	/// <summary>
	/// Always true, so both link buttons open the game-is-out link (_URLGameIsOutAndroid on Android).
	/// </summary>
	private bool m_bGameIsOut = true;
	private bool m_bSliderEnabled = false;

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
                // The previous scale is saved here and restored in EvEndHiding. A second show
                // while visible would save 0.
                m_fSavedScale = Time.timeScale;
                Time.timeScale = 0;
			}
		}
	}

    #endregion

    #region Public methods

	public override void Awake()
	{
		base.Awake();

		FadeMiniGame.EventEndHiding += EvFadeEndHiding;

		m_bGameIsOut = true;
	
	}
        
    public override void OnDestroy()
	{
		base.OnDestroy();

        FadeMiniGame.EventEndHiding -= EvFadeEndHiding;
	}

	protected override void ButtonPressed(string strName, int nTouchID, Vector3 vPos, Camera coCamera)
	{
        if(string.IsNullOrEmpty(m_strNameLastBtnPressed))
        {
            m_strNameLastBtnPressed = strName;
            m_nPressedTouchID = nTouchID;

            switch(strName)
            {
                case "LearnMore":
                {
                    // Buttons are picked by index: 0 promo, 1 learn more, 3 back. _Buttons must
                    // hold at least four entries.
                    _Buttons[1].BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                    break;
                }
				case "PromoCK3":
				{
					_Buttons[0].BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                    break;
                }
				case "Back":
                {
                    _Buttons[3].BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                    break;
                }
                case "Slider":
                {
                    m_bSliderEnabled = true;
                    _ImageSlider.EvStartDrag(vPos);

                    break;
                }
            }
        }
	}

	public override void EvMouseButton(int nID, Vector3 vPos, Camera coCamera)
	{
        base.EvMouseButton(nID, vPos, coCamera);

        if(m_bSliderEnabled && (nID == m_nPressedTouchID))
		{
			_ImageSlider.Drag(vPos, coCamera);
		}

	}

	public override void EvMouseButtonUp(int nID, Vector3 vPos, Camera coCamera)
	{
        base.EvMouseButtonUp(nID, vPos, coCamera);

        // Release is handled only for the touch that made the press.
        if(! string.IsNullOrEmpty(m_strNameLastBtnPressed) && (m_nPressedTouchID == nID))
        {
            switch(m_strNameLastBtnPressed)
            {
                case "LearnMore":
                {
					FlurryWrapper.logEvent("Btn Learn More Pressed");
                    _Buttons[1].BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);

                    StartCoroutine(EvBtnLearnMorePressed());
                    GameInput.IsActive = false;

                    break;
                }
				case "PromoCK3":
				{
					FlurryWrapper.logEvent("Btn Promo CK3 Pressed");
					_Buttons[0].BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
					// Both link buttons share the same delayed coroutine, which turns input back
					// on after opening the link.
					StartCoroutine(EvBtnLearnMorePressed());
					GameInput.IsActive = false;

					break;
				}
				case "Back":
                {
                    _Buttons[3].BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);

					// Raised without a null check, so this throws if nothing is subscribed.
					EvBtnBackToMainMenuPressed();

                    break;
                }
                case "Slider":
                {
                    m_bSliderEnabled = false;
                    _ImageSlider.EvEndDrag(vPos);

                    break;
                }
            }

            m_strNameLastBtnPressed = string.Empty;
        }
	}


    protected IEnumerator EvBtnLearnMorePressed()
	{
		float time = 0f;

		// Counts unscaled time because Time.timeScale is 0 while shown.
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

	public override void EvKeyESCPressed()
	{
		if(EvBtnBackToMainMenuPressed != null)
		{
			EvBtnBackToMainMenuPressed();
		}
	}
    
    #endregion
}
