using System;
using UnityEngine;

/// <summary>
/// A named dialog run by DialogManager. Showing and hiding pass to its DialogInOut animation, whose
/// ends come back as EvEndShowing and EvEndHiding; a press is raycast through the camera onto the
/// colliders under the dialog and handed on as ButtonPressed with the name of the button hit.
/// </summary>
public class TDialog : MonoBehaviour
{
	public DialogInOut _DialogInOut;

	public bool _IsModal;

	public GameObject[] _Buttons;

	public event Action<string> EvDialogEndHiding;

	public event Action<string> EvDialogDestroyed;

	public bool IsModal
	{
		get
		{
			return _IsModal;
		}
	}

	/// <summary>
	/// Without an animation the dialog is shown and hidden by activating its object, and hiding ends
	/// at once.
	/// </summary>
	public virtual bool Visible
	{
		get
		{
			return _DialogInOut != null ? _DialogInOut.Visible : gameObject.activeSelf;
		}
		set
		{
			if (_DialogInOut != null)
			{
				_DialogInOut.Visible = value;
			}
			else
			{
				gameObject.SetActive(value);
				if (!value)
				{
					EvEndHiding();
				}
			}
		}
	}

	public virtual bool IsActive
	{
		get
		{
			return _DialogInOut == null || _DialogInOut.IsActive;
		}
	}

	public virtual void Awake()
	{
		if (_DialogInOut != null)
		{
			_DialogInOut._EvEndShowing += EvEndShowing;
			_DialogInOut._EvEndHiding += EvEndHiding;
		}
	}

	public virtual void OnDestroy()
	{
		if (EvDialogDestroyed != null)
		{
			EvDialogDestroyed(name);
		}
	}

	public virtual void EvEndShowing()
	{
	}

	public virtual void EvEndHiding()
	{
		if (EvDialogEndHiding != null)
		{
			EvDialogEndHiding(name);
		}
	}

	public virtual void EvGotFocus()
	{
	}

	public virtual void EvLostFocus()
	{
	}

	public virtual void EvKeyESCPressed()
	{
	}

	/// <summary>
	/// The nearest collider under the dialog (not the dialog's own) that the press hits names the
	/// button pressed.
	/// </summary>
	public virtual void EvMouseButtonDown(int nID, Vector3 vPos, Camera coCamera)
	{
		Ray ray = coCamera.ScreenPointToRay(vPos);
		RaycastHit hit;
		Collider coHit = null;
		float fNearest = float.PositiveInfinity;
		foreach (Collider coCollider in GetComponentsInChildren<Collider>())
		{
			if (coCollider.gameObject != gameObject && coCollider.Raycast(ray, out hit, fNearest))
			{
				fNearest = hit.distance;
				coHit = coCollider;
			}
		}
		if (coHit != null)
		{
			ButtonPressed(coHit.name, nID, vPos, coCamera);
		}
	}

	public virtual void EvMouseButton(int nID, Vector3 vPos, Camera coCamera)
	{
	}

	public virtual void EvMouseButtonUp(int nID, Vector3 vPos, Camera coCamera)
	{
	}

	public virtual void EvMouseClick(int nID, Vector3 vPos, Camera coCamera)
	{
	}

	protected virtual void ButtonPressed(string strName, int nTouchID, Vector3 vPos, Camera coCamera)
	{
	}
}
