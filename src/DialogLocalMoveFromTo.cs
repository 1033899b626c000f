/*
 * Slides the dialog's local position between two stored points along an animation curve, using a
 * four-state machine. The Visible setter only switches the state. Update then advances a timer
 * each frame, and SetPos maps timer / _MoveTime through _Anim onto the path. Reaching either end
 * settles the state and fires the matching end event, while SetVisible jumps straight to an end
 * with no event.
 */
using UnityEngine;

public class DialogLocalMoveFromTo : DialogInOut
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

	/// <summary>
	/// Offset from _PositionFrom to _PositionTo, computed once in Awake; later edits to either
	/// endpoint leave the path unchanged until Awake runs again.
	/// </summary>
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
				// Reversing mid-slide keeps m_fTimer, so the dialog turns back from where it is:
				// hiding 0.2 s into a 0.5 s slide takes 0.2 s to get back.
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
		// Both fields must be set before SetVisible, because SetPos reads them.
		m_COTransform = transform;
		m_vDir = _PositionTo - _PositionFrom;
		SetVisible(!_HideOnAwake);
	}

	private void Start()
	{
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
		// The timer is clamped and the curve sampled at exactly 0, leaving the dialog on the start
		// point; the GameObject itself stays active.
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
		// fPos runs 0..1 and the curve's output scales the whole path, so from (0,-10,0) to
		// (0,0,0) a curve value of 0.5 gives (0,-5,0) and values above 1 overshoot.
		m_COTransform.localPosition = _PositionFrom + m_vDir * _Anim.Evaluate(fPos);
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
		_PositionFrom = transform.localPosition;
	}

	[ContextMenu("Set Vector From")]
	public void SetVectorFrom()
	{
		transform.localPosition = _PositionFrom;
	}

	[ContextMenu("Save Vector To")]
	public void SaveVectorTo()
	{
		_PositionTo = transform.localPosition;
	}

	[ContextMenu("Set Vector To")]
	public void SetVectorTo()
	{
		transform.localPosition = _PositionTo;
	}
}
