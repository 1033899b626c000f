/*
 * Fades a set of renderers in and out by changing the alpha of their material colours, driven by a
 * four-state machine that Update advances each frame. Awake copies each renderer's material and
 * base colour, and SetBlend turns a 0..1 progress value into alpha through _Animation. Setting
 * Visible only picks the next state; the fade itself runs in UpdateFadeInGlow or UpdateFadeOutGlow
 * on unscaled time. SetVisible jumps straight to fully shown or hidden. _EvEndShowing and
 * _EvEndHiding fire when a fade finishes, and a finished fade-out also deactivates the GameObject.
 */
using UnityEngine;


public class DialogFadeInOut : DialogInOut
{
	public AnimationCurve _Animation;

	public float _FadeInOutTime = 0.5f;

    public Renderer[] _Renderers;
	
	protected EState m_eState = EState.HIDE_GLOW;

	/// <summary>
	/// Both fades share this timer, which runs from 0 to _FadeInOutTime. Reversing midway resumes
	/// from the current level: fading in to 0.3 of 0.5 and then hiding starts the fade-out at blend
	/// 0.6, so it takes 0.3 s.
	/// </summary>
	private float m_fTimer = 0.0f;
	
	private Material[] m_COMaterials;

	private Color[] m_vColor;


	/// <summary>
	/// Reset on every show and on reaching ACTIVE_GLOW; nothing in this class reads it.
	/// </summary>
	protected float m_fActiveTimer = 0.0f;

	protected enum EState
	{
		HIDE_GLOW = 0,
		FADE_IN_GLOW = 1,
		ACTIVE_GLOW = 2,
		FADE_OUT_GLOW = 3,
	}

    public override bool Visible
	{
		get
		{
			return m_eState != EState.HIDE_GLOW;
		}
		set
		{
			if(value)
			{
				// The object must be active so that Update runs the fade.
				gameObject.SetActive(true);
				m_fActiveTimer = 0.0f;
				
				// Showing while already fading in or active leaves the state unchanged.
				if(m_eState == EState.HIDE_GLOW || m_eState == EState.FADE_OUT_GLOW)
				{
					m_eState = EState.FADE_IN_GLOW;
				}
			}
			else
			{
				// Hiding while already hidden or fading out does nothing.
				if(m_eState == EState.ACTIVE_GLOW || m_eState == EState.FADE_IN_GLOW)
				{
					m_eState = EState.FADE_OUT_GLOW;
				}
			}
		}
	}
  
	public override bool IsActive
    {
        get
        {
			return (m_eState == EState.ACTIVE_GLOW);
        }
    }

    void Awake()
	{
		m_COMaterials = new Material[_Renderers.Length];
		m_vColor = new Color[_Renderers.Length];

        for(int nI = 0; nI < m_COMaterials.Length; ++nI)
		{
			// Renderer.material gives a per-renderer instance, so the shared material is not
			// faded.
			m_COMaterials[nI] = _Renderers[nI].material;
            m_vColor[nI] = _Renderers[nI].material.GetColor("_Color");
		}

        // With _HideOnAwake true, the object is deactivated straight away.
        SetVisible(!_HideOnAwake);
	}

    void Start()
    {

    }

    void Update()
    {
		switch(m_eState)
		{
			case EState.HIDE_GLOW:
			{
				break;
			}
			case EState.FADE_IN_GLOW:
			{
				UpdateFadeInGlow();
				break;
			}
			case EState.ACTIVE_GLOW:
			{
				UpdateActive();
				break;
			}
			case EState.FADE_OUT_GLOW:
			{
				UpdateFadeOutGlow();
				break;
			}
		}
	}

    void UpdateFadeOutGlow()
	{
		// Uses unscaled time, so fades still run while Time.timeScale is 0.
		m_fTimer -= GameInput.DeltaTimeNoScale;

		if(m_fTimer > 0.0f)
		{
			SetBlend(m_fTimer / _FadeInOutTime);
		}
        else
		{
			m_fTimer = 0.0f;

			SetBlend(0.0f);
			m_eState = EState.HIDE_GLOW;

			if(_EvEndHiding != null)
			{
				_EvEndHiding();
			}

			gameObject.SetActive(false);
		}
	}

	void UpdateFadeInGlow()
	{
		m_fTimer += GameInput.DeltaTimeNoScale;

		if(m_fTimer < _FadeInOutTime)
		{
			SetBlend(m_fTimer / _FadeInOutTime);
		}
        else
		{
			// Clamped so that a later fade-out starts from full alpha.
			m_fTimer = _FadeInOutTime;
		
			SetBlend(1.0f);
			m_eState = EState.ACTIVE_GLOW;
		
			m_fActiveTimer = 0.0f;

			if(_EvEndShowing != null)
			{
				_EvEndShowing();
			}
		}
	}

	protected virtual void UpdateActive()
	{

	}

	void SetBlend(float fBlend)
	{
        for(int nI = 0; nI < m_COMaterials.Length; ++nI)
		{
			// Only alpha changes; RGB keeps the colour read in Awake.
			m_vColor[nI].a = _Animation.Evaluate(fBlend);
            m_COMaterials[nI].SetColor("_Color", m_vColor[nI]);
		}
	}
    
    /// <summary>
    /// Applies the end state at once and raises neither callback.
    /// </summary>
    public void SetVisible(bool bVisible)
	{
		if(bVisible)
		{
			SetBlend(1.0f);
        	m_eState = EState.ACTIVE_GLOW;
			gameObject.SetActive(true);
			m_fTimer = _FadeInOutTime;
		}
		else
		{
			SetBlend(0);
			m_eState = EState.HIDE_GLOW;
            gameObject.SetActive(false);
			m_fTimer = 0;
		}
	}
	
	public override void Reset()
	{
		SetVisible(false);
	}
	
	[ContextMenu("Find Renderers")]
	public void FindRenderers()
	{
		// Collects only MeshRenderers on this object and its children.
		_Renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
	}
}
