/*
 * Grows the dialog from zero to its starting local scale and shrinks it back, with a four-state
 * machine driven from Update. The scale is the starting scale times timer / _FadeInOutTime, with
 * no curve. Visible is false while SCALE_OUT runs, and the timer uses Time.deltaTime, so it
 * follows Time.timeScale.
 */
using UnityEngine;

public class DialogScaleInOut : DialogInOut
{
	protected enum EState
	{
		HIDE_SCALE,
		SCALE_IN,
		ACTIVE,
		SCALE_OUT
	}

	public float _FadeInOutTime = 0.5f;

	protected EState m_eState;

	protected float m_fTimer;

	protected Transform m_COTransform;

	/// <summary>
	/// Full-size scale, captured in Awake before SetVisible can set the scale to zero.
	/// </summary>
	protected Vector3 m_vInitScale;

	public override bool Visible
	{
		get
		{
			return m_eState == EState.ACTIVE || m_eState == EState.SCALE_IN;
		}
		set
		{
			if (value)
			{
				gameObject.SetActive(true);
				if (m_eState == EState.HIDE_SCALE || m_eState == EState.SCALE_OUT)
				{
					m_eState = EState.SCALE_IN;
				}
			}
			else if (m_eState == EState.ACTIVE || m_eState == EState.SCALE_IN)
			{
				m_eState = EState.SCALE_OUT;
			}
		}
	}

	public override bool IsActive
	{
		get
		{
			return m_eState == EState.ACTIVE;
		}
	}

	private void Awake()
	{
		m_COTransform = transform;
		m_vInitScale = m_COTransform.localScale;
		SetVisible(!_HideOnAwake);
	}

	private void Start()
	{
	}

	private void Update()
	{
		switch (m_eState)
		{
		case EState.SCALE_IN:
			UpdateScaleIn();
			break;
		case EState.SCALE_OUT:
			UpdateScaleOut();
			break;
		}
	}

	protected virtual void UpdateScaleOut()
	{
		m_fTimer -= Time.deltaTime;
		if (m_fTimer > 0f)
		{
			// Linear: at 0.25 s of a 0.5 s shrink, the scale is half the initial scale.
			SetScale(m_fTimer / _FadeInOutTime);
			return;
		}
		m_fTimer = 0f;
		SetScale(0f);
		m_eState = EState.HIDE_SCALE;
		if (_EvEndHiding != null)
		{
			_EvEndHiding();
		}
	}

	protected virtual void UpdateScaleIn()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer < _FadeInOutTime)
		{
			SetScale(m_fTimer / _FadeInOutTime);
			return;
		}
		m_fTimer = _FadeInOutTime;
		SetScale(1f);
		m_eState = EState.ACTIVE;
		if (_EvEndShowing != null)
		{
			_EvEndShowing();
		}
	}

	protected virtual void SetScale(float fScale)
	{
		m_COTransform.localScale = m_vInitScale * fScale;
	}

	public void SetVisible(bool bVisible)
	{
		if (bVisible)
		{
			SetScale(1f);
			m_eState = EState.ACTIVE;
			gameObject.SetActive(true);
			m_fTimer = _FadeInOutTime;
		}
		else
		{
			SetScale(0f);
			m_eState = EState.HIDE_SCALE;
			gameObject.SetActive(false);
			m_fTimer = 0f;
		}
	}

	/// <summary>
	/// Takes the current scale as the new full size and reapplies the timer fraction once Awake has
	/// set m_COTransform. Called mid-scale, the partial size becomes the new full size: a scale of
	/// 0.5 at timer 0.25 of 0.5 is then redrawn as 0.25.
	/// </summary>
	public void UpdateInitScale()
	{
		m_vInitScale = transform.localScale;
		print("Init Scale = " + m_vInitScale);
		if (m_COTransform)
		{
			SetScale(m_fTimer / _FadeInOutTime);
		}
	}
}
