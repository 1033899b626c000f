/*
 * Slides the dialog's world position between two stored points along an animation curve, using a
 * four-state machine. The Visible setter only switches the state. Update advances the timer,
 * SetPos maps timer / _MoveTime through _Anim, and the end of each slide settles the state and
 * fires the end event. The starting state is applied in Start, after Awake has cached the
 * transform and path.
 */
using UnityEngine;

public class DialogMoveFromTo : DialogInOut
{
	protected enum EState
	{
		HIDE,
		MOVE_IN,
		ACTIVE,
		MOVE_OUT
	}

	public Vector3 _PositionFrom;

	public Vector3 _PositionTo;

	public AnimationCurve _Anim;

	public float _MoveTime = 0.5f;

	protected EState m_eState;

	protected float m_fTimer;

	protected Transform m_COTransform;

	protected Vector3 m_vDir;

	public override bool Visible
	{
		get
		{
			return m_eState != EState.HIDE;
		}
		set
		{
			if (value)
			{
				gameObject.SetActive(true);
				if (m_eState == EState.HIDE || m_eState == EState.MOVE_OUT)
				{
					m_eState = EState.MOVE_IN;
				}
			}
			else if (m_eState == EState.ACTIVE || m_eState == EState.MOVE_IN)
			{
				m_eState = EState.MOVE_OUT;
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
		m_vDir = _PositionTo - _PositionFrom;
	}

	private void Start()
	{
		// Runs after Awake has set m_COTransform and m_vDir, which SetPos needs; until then the
		// state is the default HIDE.
		SetVisible(!_HideOnAwake);
	}

	private void Update()
	{
		switch (m_eState)
		{
		case EState.MOVE_IN:
			UpdateMoveIn();
			break;
		case EState.MOVE_OUT:
			UpdateMoveOut();
			break;
		}
	}

	private void UpdateMoveOut()
	{
		m_fTimer -= GameInput.DeltaTimeNoScale;
		if (m_fTimer > 0f)
		{
			SetPos(m_fTimer / _MoveTime);
			return;
		}
		m_fTimer = 0f;
		SetPos(0f);
		m_eState = EState.HIDE;
		if (_EvEndHiding != null)
		{
			_EvEndHiding();
		}
	}

	private void UpdateMoveIn()
	{
		m_fTimer += GameInput.DeltaTimeNoScale;
		if (m_fTimer < _MoveTime)
		{
			// With _MoveTime 0.5 and 0.1 s elapsed, the curve is sampled at 0.2.
			SetPos(m_fTimer / _MoveTime);
			return;
		}
		m_fTimer = _MoveTime;
		SetPos(1f);
		m_eState = EState.ACTIVE;
		if (_EvEndShowing != null)
		{
			_EvEndShowing();
		}
	}

	protected virtual void SetPos(float fPos)
	{
		// Writes world position, so moving a parent doesn't move the path; curve values above 1
		// overshoot _PositionTo.
		m_COTransform.position = _PositionFrom + m_vDir * _Anim.Evaluate(fPos);
	}

	public void SetVisible(bool bVisible)
	{
		if (bVisible)
		{
			SetPos(1f);
			m_eState = EState.ACTIVE;
			gameObject.SetActive(true);
			m_fTimer = _MoveTime;
		}
		else
		{
			SetPos(0f);
			m_eState = EState.HIDE;
			gameObject.SetActive(false);
			m_fTimer = 0f;
		}
	}

	public override void Reset()
	{
		SetVisible(false);
	}

	[ContextMenu("Save Vector From")]
	public void SaveVectorFrom()
	{
		// Stores world position, matching what SetPos writes.
		_PositionFrom = transform.position;
	}

	[ContextMenu("Set Vector From")]
	public void SetVectorFrom()
	{
		transform.position = _PositionFrom;
	}

	[ContextMenu("Save Vector To")]
	public void SaveVectorTo()
	{
		_PositionTo = transform.position;
	}

	[ContextMenu("Set Vector To")]
	public void SetVectorTo()
	{
		transform.position = _PositionTo;
	}
}
