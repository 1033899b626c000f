/*
 * Runs the game-over panel, with Continue, challenge, Twitter and Facebook buttons. Awake reads
 * which social features are available and stores each button's authored slot. When CanHitManager
 * raises EventGameOver, the panel shows the share buttons whose rules pass, stacks them in a
 * column under Continue and then broadcasts Open. A press stores the first button name and plays
 * its press animation; the release runs the action for that name and clears it. A finished Twitter
 * or Facebook post saves the current high score, which hides that button until the score is
 * beaten.
 */
using UnityEngine;

using System;


public class DialogGameOver : TDialog
{
    public GameObject _DialogGameOver;
    public GameObject _BtnChallenge;
    public GameObject _BtnTwitter;
    public GameObject _BtnFacebook;
    public GameObject _BtnContinue;

    public static event Action EventBtnContinuePressed;
    public static event Action EventBtnTwitterPressed;
    public static event Action EventBtnFacebookPressed;
	public static event Action EventBtnChallengePressed;
	public static event Action EventESCPressed;

	/// <summary>
	/// Snapshot of a ButtonsWlot's delay, start and end. Set writes them back and puts the button
	/// at its start.
	/// </summary>
	public class SlotData
	{
		public float _Delay;
		public Vector3 _StartPos;
		public Vector3 _EndPos;
		
		public SlotData(ButtonsWlot coBtnWlot)
		{
			_Delay = coBtnWlot.Delay;
			_StartPos = coBtnWlot.start;
			_EndPos = coBtnWlot.end;
		}
		
		public void Set(ButtonsWlot coBtnWlot)
		{
			coBtnWlot.Delay = _Delay;
			coBtnWlot.start = _StartPos;
			coBtnWlot.end = _EndPos;
			
			// Resetting pos and the transform makes the button animate again from its start.
			coBtnWlot.pos = _StartPos;
			coBtnWlot.transform.localPosition = _StartPos;
		}
	}


    /// <summary>
    /// Filled in Awake in order Continue, challenge, Twitter, Facebook; EvGameOver reads only index
    /// 0.
    /// </summary>
    private SlotData[] m_tSlots;

	private string challengeFriendsAlert = "Send a challenge to all your Game Center friends?";

	private bool m_bCanChallenge = true;
	private bool m_bCanTwitt = true;
	private bool m_bCanPostFacebook = true;

	private string m_strNameLastBtnPressed = string.Empty;

    private string m_strTwitterLinkiOS = "http://itunes.apple.com/us/app/can-knockdown/id407255671?mt=8";
    private string m_strTwitterLinkAndroid = "http://bit.ly/l2SLQH";

	#region Properties

    #endregion

    #region Public methods

    public override void Awake()
	{
		base.Awake();

		// These availability flags are read once here and reused on every game over.
		m_bCanChallenge = TSingleton<TGameCenterWrapper>.singleton.SystemAllowChallenges;

		challengeFriendsAlert = TSingleton<LocalizationManager>.singleton.GetText("CK1_040");

        m_bCanTwitt = SocialManager.isTwitterInstalled;
        m_bCanPostFacebook = SocialManager.isFacebookInstalled;

		// Starting visibility only; EvGameOver adds the high-score check.
		_BtnChallenge.SetActive(m_bCanChallenge);
        _BtnTwitter.SetActive(m_bCanTwitt);
        _BtnFacebook.SetActive(m_bCanPostFacebook);

        // Each subscription is removed in OnDestroy, so a destroyed dialog is not left on static
        // events.
        CanHitManager.EventGameOver += EvGameOver;
        DialogStagePanel.EventYesBackToMainMenuPressed += EvQuitStage;

        SocialManager.EventTwitterMessageSent += EvTwitterMessageSent;
        SocialManager.EventFacebookMessageSent += EvFacebookMessageSent;

		// Captured before any layout, so the slots keep the authored positions.
		m_tSlots = new SlotData[4];

		m_tSlots[0] = new SlotData(_BtnContinue.GetComponent<ButtonsWlot>());
		m_tSlots[1] = new SlotData(_BtnChallenge.GetComponent<ButtonsWlot>());
		m_tSlots[2] = new SlotData(_BtnTwitter.GetComponent<ButtonsWlot>());
		m_tSlots[3] = new SlotData(_BtnFacebook.GetComponent<ButtonsWlot>());

	}
  
    public override void OnDestroy()
	{
		base.OnDestroy();

        CanHitManager.EventGameOver -= EvGameOver;
        DialogStagePanel.EventYesBackToMainMenuPressed -= EvQuitStage;

        SocialManager.EventTwitterMessageSent -= EvTwitterMessageSent;
        SocialManager.EventFacebookMessageSent -= EvFacebookMessageSent;
	}

	protected override void ButtonPressed(string strName, int nTouchID, Vector3 vPos, Camera coCamera)
	{
        // Later presses are ignored until a release. The touch ID is not stored, so the first
        // release of any touch completes the action.
        if(string.IsNullOrEmpty(m_strNameLastBtnPressed))
        {
            m_strNameLastBtnPressed = strName;

            switch(strName)
            {
                case "Continue":
                {
                    _BtnContinue.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                    break;
                }
                case "GC_Challenge":
                {
                    _BtnChallenge.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                    break;
                }
                case "Twitter":
                {
                    _BtnTwitter.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                    break;
                }
                case "Facebook":
                {
                    _BtnFacebook.BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
                    break;
                }
            }
        }
	}
	
	public override void EvMouseButtonUp(int nID, Vector3 vPos, Camera coCamera)
	{
        if(! string.IsNullOrEmpty(m_strNameLastBtnPressed))
        {
            switch(m_strNameLastBtnPressed)
            {
                // Continue raises its event and closes the whole panel rather than playing the
                // release animation.
                case "Continue":
                {
                    if(EventBtnContinuePressed != null)
                    {
                        EventBtnContinuePressed();
                    }

					_DialogGameOver.BroadcastMessage("Close", SendMessageOptions.DontRequireReceiver);

                    break;
                }
                case "GC_Challenge":
                {
                    // The local handler runs first, then the static event, then the release
                    // animation.
                    EvBtnChallengeFriendsPressed();

                    if(EventBtnChallengePressed != null)
                    {
                        EventBtnChallengePressed();
                    }

                    _BtnChallenge.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);

                    break;
                }
                case "Twitter":
                {
                    EvBtnTwitterPressed();

                    if(EventBtnTwitterPressed != null)
                    {
                        EventBtnTwitterPressed();
                    }

                    _BtnTwitter.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);

                    break;
                }
                case "Facebook":
                {
                    EvBtnFacebookPressed();

                    if(EventBtnFacebookPressed != null)
                    {
                        EventBtnFacebookPressed();
                    }
                    
                    _BtnFacebook.BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);

                    break;
                }
            }

            // Cleared for any name, so an unmatched name cannot block later presses.
            m_strNameLastBtnPressed = string.Empty;
        }
	}

    #endregion
    
    #region Private methods

	private void EvGameOver()
	{
        Visible = true;

		// A share button shows only if allowed and the high score is strictly above the score
		// saved at the last share. With CK3HiScore 120 and TwittMinican 120 it stays hidden; with
		// both keys missing, both read 0 and it also stays hidden.
		_BtnTwitter.SetActive(m_bCanTwitt && (PlayerPrefs.GetInt("CK3HiScore", 0) > PlayerPrefs.GetInt("TwittMinican", 0)));
		_BtnFacebook.SetActive(m_bCanPostFacebook && (PlayerPrefs.GetInt("CK3HiScore", 0) > PlayerPrefs.GetInt("FBMinican", 0)));
		_BtnChallenge.SetActive(m_bCanChallenge && (PlayerPrefs.GetInt("CK3HiScore", 0) > PlayerPrefs.GetInt("ChallengeMinican", 0)));

        ButtonsWlot coBtnWlot1 = _BtnContinue.GetComponent<ButtonsWlot>();
        ButtonsWlot coBtnWlot2 = _BtnTwitter.GetComponent<ButtonsWlot>();
        ButtonsWlot coBtnWlot3 = _BtnChallenge.GetComponent<ButtonsWlot>();
        ButtonsWlot coBtnWlot4 = _BtnFacebook.GetComponent<ButtonsWlot>();

        Vector3 vOffset = Vector3.zero;
        Vector3 vSpaceBetween = coBtnWlot3.end - coBtnWlot1.end;
        vSpaceBetween = new Vector3(0, -1.4f, 0);

        // When all three share buttons show, the column moves up one unit so four rows fit. If the
        // saved Continue end is (0,2,0), the ends become Continue (0,3,0), challenge (0,1.6,0),
        // Twitter (1,0.2,0) and Facebook (1,-1.2,0).
        if(_BtnChallenge.activeSelf && _BtnTwitter.activeSelf && _BtnFacebook.activeSelf)
        {
            vOffset = new Vector3(0, 1, 0); 
        }

		// Start and end come from the slot saved in Awake, so the offset does not add up over
		// game overs.
		coBtnWlot1.start = m_tSlots[0]._StartPos + vOffset;
		coBtnWlot1.end = m_tSlots[0]._EndPos + vOffset;

		// Start and end cursors step down by 1.4 for each placed row; a hidden button takes no
		// row, so the buttons below it move up.
		Vector3 vPosCurrent1 = coBtnWlot1.start;
		Vector3 vPosCurrent2 = coBtnWlot1.end;

		vPosCurrent1 += vSpaceBetween;
		vPosCurrent2 += vSpaceBetween;

        if(_BtnChallenge.activeSelf)
        {
			// pos is set to the new start so the slide begins there.
			coBtnWlot3.pos = coBtnWlot3.start = vPosCurrent1;
            coBtnWlot3.end = vPosCurrent2;

			vPosCurrent1 += vSpaceBetween;
			vPosCurrent2 += vSpaceBetween;
        }

        if(_BtnTwitter.activeSelf)
        {
			// Twitter and Facebook sit one unit to the right of the column.
			coBtnWlot2.pos = coBtnWlot2.start = vPosCurrent1 + Vector3.right;
			coBtnWlot2.end = vPosCurrent2 + Vector3.right;

			vPosCurrent1 += vSpaceBetween;
			vPosCurrent2 += vSpaceBetween;
        }

        if(_BtnFacebook.activeSelf)
		{
			coBtnWlot4.pos = coBtnWlot4.start = vPosCurrent1 + Vector3.right;
			coBtnWlot4.end = vPosCurrent2 + Vector3.right;
		}
        
		_BtnContinue.BroadcastMessage("SetOriginalScale", SendMessageOptions.DontRequireReceiver);
                                    
        // Open is sent after layout so the buttons animate from their new positions.
        _DialogGameOver.BroadcastMessage("Open", SendMessageOptions.DontRequireReceiver);
	}

    private void EvQuitStage()
    {
		// Leaving the stage from the stage panel closes this panel.
		_DialogGameOver.BroadcastMessage("Close", SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// ESC only raises the event; the panel stays open here.
	/// </summary>
	public override void EvKeyESCPressed()
	{
		if(EventESCPressed != null)
		{
			EventESCPressed();
		}
	}

    private void EvBtnFacebookPressed()
    {
        // With no network, only a localized toast appears and nothing is posted.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
             EtceteraAndroid.showToast(TSingleton<LocalizationManager>.singleton.GetText("CK1_SYS_010"), true);
        }
        else
        {
            // The progress dialog shows first and the post launches 0.25 s later; IsInvoking stops
            // rapid presses from queueing a second launch.
            EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
			if(! IsInvoking("FacebookDelayed"))
				Invoke("FacebookDelayed", 0.25f);
        }
    }

    void FacebookDelayed()
	{
        
		// The high score fills the template's first placeholder and " - Minigame" the second.
		string strText = string.Format(TSingleton<LocalizationManager>.singleton.GetText("CK1_033") , PlayerPrefs.GetInt("CK3HiScore", 0), " - Minigame");
		SocialManager.singleton.LaunchFacebook(strText);
	}

    private void EvBtnTwitterPressed()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
             EtceteraAndroid.showToast(TSingleton<LocalizationManager>.singleton.GetText("CK1_SYS_010"), true);
        }
        else
        {
            EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
			if(! IsInvoking("TwitterDelayed"))
				Invoke("TwitterDelayed", 0.25f);
        }
    }

	void TwitterDelayed()
	{
		string strMessage = string.Format(TSingleton<LocalizationManager>.singleton.GetText("CK1_039"), PlayerPrefs.GetInt("CK3HiScore", 0), " - Minigame");
		SocialManager.singleton.LaunchTwitter(strMessage);
	}

	private void EvTwitterMessageSent()
	{
		// Saves the current high score as the bar that a later score must beat to show the button
		// again.
		PlayerPrefs.SetInt("TwittMinican", PlayerPrefs.GetInt("CK3HiScore", 0));
		_BtnTwitter.BroadcastMessage("Close", SendMessageOptions.DontRequireReceiver);
	}

	private void EvFacebookMessageSent()
	{
		PlayerPrefs.SetInt("FBMinican", PlayerPrefs.GetInt("CK3HiScore", 0));
		_BtnFacebook.BroadcastMessage("Close", SendMessageOptions.DontRequireReceiver);
	}

	private void EvBtnChallengeFriendsPressed()
    {

	}
    
    #endregion
}
