/*
 * Keeps a name-keyed registry of dialogs, the opened dialogs ordered bottom to top, and the one
 * dialog with focus. Showing or focusing a dialog moves it to the top, but while a modal dialog
 * has focus a non-modal one is slotted just under it. Mouse presses go to a modal focus, or else
 * to the active dialog hit by a raycast on the dialog layer; hold and release go to the focus. A
 * dialog that finishes hiding leaves the list and focus passes to the new top; with _SortDialogs,
 * list order sets depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : TSingleton<DialogManager>
{
	public static Action<TDialog> EventDialogOpened;

	public Camera _Camera;

	public bool _SortDialogs;

	public int _DialogLayer = 8;

	public TDialog[] _Dialogs;

	/// <summary>
	/// Keyed by GameObject name; a second dialog with the same name is logged and not registered.
	/// </summary>
	private Dictionary<string, TDialog> m_vDialogs = new Dictionary<string, TDialog>();

	/// <summary>
	/// Ordered bottom to top; SetFocusOn keeps the focused dialog last.
	/// </summary>
	private List<TDialog> m_vOpenedDialogs = new List<TDialog>();

	private TDialog m_coFocusDialog;

	public int NumOpenedDialogs
	{
		get
		{
			return m_vOpenedDialogs.Count;
		}
	}

	public int NumDialogs
	{
		get
		{
			return m_vDialogs.Count;
		}
	}

	public TDialog this[string name]
	{
		get
		{
			return m_vDialogs[name];
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (singleton != this)
		{
			return;
		}
		for (int i = 0; i < _Dialogs.Length; i++)
		{
			AddDialog(_Dialogs[i]);
			// Counts as open at start if active and either without a DialogInOut or not set to
			// hide on awake.
			if (_Dialogs[i].gameObject.activeSelf && ((_Dialogs[i]._DialogInOut == null) || (_Dialogs[i]._DialogInOut != null && !_Dialogs[i]._DialogInOut.HideOnAwake)))
			{
				m_vOpenedDialogs.Add(_Dialogs[i]);
			}
		}
		if (m_vOpenedDialogs.Count > 0)
		{
			// Focus is assigned directly, so this first dialog gets no EvGotFocus call.
			m_coFocusDialog = m_vOpenedDialogs[0];
		}
	}

	private void Update()
	{
	}

	public void AddDialog(TDialog coNewDialog)
	{
		if (!m_vDialogs.ContainsKey(coNewDialog.name))
		{
			m_vDialogs.Add(coNewDialog.name, coNewDialog);
			coNewDialog.EvDialogEndHiding += EvDialogEndHiding;
			coNewDialog.EvDialogDestroyed += RemoveDialog;
		}
		else
		{
			print("Istnieje juz dialog o nazwie = " + coNewDialog.name);
		}
	}

	public void RemoveDialog(string strDialogName)
	{
		if (m_vDialogs.ContainsKey(strDialogName))
		{
			// Only the name map changes; m_vOpenedDialogs and the focus are left as they are.
			m_vDialogs.Remove(strDialogName);
		}
	}

	public void ShowDialogAt(string strDialogName, Vector3 vPos)
	{
		if (m_vDialogs.ContainsKey(strDialogName))
		{
			m_vDialogs[strDialogName].transform.position = vPos;
			ShowDialog(strDialogName);
		}
		else
		{
			print("Error - Nie ma dialogu o nazwie = " + strDialogName);
		}
	}

	public void ShowDialog(string strDialogName)
	{
		print("Show Dialog -> " + strDialogName);
		if (m_vDialogs.ContainsKey(strDialogName))
		{
			m_vDialogs[strDialogName].Visible = true;
			// The dialog takes focus unless a modal dialog holds it and the new one isn't modal.
			if (m_coFocusDialog == null || !m_coFocusDialog.IsModal || m_vDialogs[strDialogName]._IsModal)
			{
				if (!m_vOpenedDialogs.Contains(m_vDialogs[strDialogName]))
				{
					m_vOpenedDialogs.Add(m_vDialogs[strDialogName]);
				}
				SetFocusOn(m_vDialogs[strDialogName]);
				if (EventDialogOpened != null)
				{
					EventDialogOpened(m_vDialogs[strDialogName]);
				}
			}
			else
			{
				if (m_vOpenedDialogs.Contains(m_vDialogs[strDialogName]))
				{
					m_vOpenedDialogs.Remove(m_vDialogs[strDialogName]);
				}
				// Inserting one below the top keeps the modal dialog last: with [A, M] and M
				// modal, showing B gives [A, B, M].
				m_vOpenedDialogs.Insert(m_vOpenedDialogs.Count - 1, m_vDialogs[strDialogName]);
				if (_SortDialogs)
				{
					SimpleDialogSortZPlus();
				}
				if (EventDialogOpened != null)
				{
					EventDialogOpened(m_vDialogs[strDialogName]);
				}
			}
		}
		else
		{
			print("Error - Nie ma dialogu o nazwie = " + strDialogName);
		}
	}

	public void HideDialog(string strDialogName)
	{
		if (m_vDialogs.ContainsKey(strDialogName))
		{
			m_vDialogs[strDialogName].Visible = false;
		}
		else
		{
			print("Error - Nie ma dialogu o nazwie = " + strDialogName);
		}
	}

	public bool IsDialogVisible(string strDialogName)
	{
		if (m_vDialogs.ContainsKey(strDialogName))
		{
			return m_vDialogs[strDialogName].Visible;
		}
		print("Error - Nie ma dialogu o nazwie = " + strDialogName);
		return false;
	}

	public bool HasFocus(string strDialogName)
	{
		if (m_coFocusDialog != null && m_coFocusDialog.name == strDialogName)
		{
			return true;
		}
		return false;
	}

	public void EvKeyBackPressed()
	{
		if (m_coFocusDialog && m_coFocusDialog.IsActive)
		{
			m_coFocusDialog.EvKeyESCPressed();
		}
	}

	public void EvDialogEndHiding(string strDialogName)
	{
		m_vOpenedDialogs.Remove(m_vDialogs[strDialogName]);
		if (m_coFocusDialog == null || m_vDialogs[strDialogName] != m_coFocusDialog)
		{
			return;
		}
		// Clearing focus first makes SetFocusOn skip EvLostFocus on the dialog that just hid.
		m_coFocusDialog = null;
		if (m_vOpenedDialogs.Count > 0)
		{
			SetFocusOn(m_vOpenedDialogs[m_vOpenedDialogs.Count - 1]);
		}
	}

	public bool EvMouseButtonDown(int nID, Vector3 vPos)
	{
		// A modal focus receives every press, on it or not, and the press is reported as handled.
		if (m_coFocusDialog && m_coFocusDialog.IsModal)
		{
			m_coFocusDialog.EvMouseButtonDown(nID, vPos, _Camera);
			return true;
		}
		Ray ray = _Camera.ScreenPointToRay(GameInput.GetPosition(nID));
		RaycastHit hitInfo;
		// The mask 1 << _DialogLayer limits hits to that layer (default 8 gives 256); the ray
		// comes from GameInput.GetPosition(nID), not vPos.
		if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, 1 << _DialogLayer))
		{
			TDialog coDialog = hitInfo.transform.GetComponent<TDialog>();
			// A hit dialog takes focus only if IsActive; otherwise the press is reported as not
			// handled.
			if (coDialog && coDialog.IsActive)
			{
				SetFocusOn(coDialog);
				m_coFocusDialog.EvMouseButtonDown(nID, vPos, _Camera);
				return true;
			}
			return false;
		}
		return false;
	}

	public bool EvMouseButtonUp(int nID, Vector3 vPos, bool bClicked)
	{
		// Release goes to the focused dialog wherever the pointer is, and a click is delivered
		// before the button-up.
		if (m_coFocusDialog)
		{
			if (bClicked)
			{
				m_coFocusDialog.EvMouseClick(nID, vPos, _Camera);
			}
			m_coFocusDialog.EvMouseButtonUp(nID, vPos, _Camera);
			return true;
		}
		return false;
	}

	public bool EvMouseButton(int nID, Vector3 vPos)
	{
		if (m_coFocusDialog)
		{
			m_coFocusDialog.EvMouseButton(nID, vPos, _Camera);
			return true;
		}
		return false;
	}

	private void SetFocusOn(TDialog coDialog)
	{
		if (m_coFocusDialog == coDialog)
		{
			return;
		}
		if (m_coFocusDialog)
		{
			m_coFocusDialog.EvLostFocus();
		}
		m_coFocusDialog = coDialog;
		if (m_coFocusDialog)
		{
			m_coFocusDialog.EvGotFocus();
			print("Ustawilem focus -> " + m_coFocusDialog.name);
			// Moves the new focus to the top of the opened list if it isn't already there.
			if (m_vOpenedDialogs[m_vOpenedDialogs.Count - 1] != m_coFocusDialog)
			{
				m_vOpenedDialogs.Remove(m_coFocusDialog);
				m_vOpenedDialogs.Add(m_coFocusDialog);
			}
			if (_SortDialogs && m_vOpenedDialogs.Count > 1)
			{
				SimpleDialogSortZPlus();
			}
		}
	}

	private void SimpleDialogSortZPlus()
	{
		// The camera's depth range is split into Count + 2 slices, and entry i sits (i + 2) slices
		// short of the far plane, so later entries are nearer. With far 100, near 0 and three
		// dialogs, the slice is 20 and the depths are 60, 40 and 20.
		float fSliceDepth = (_Camera.far - _Camera.near) / (m_vOpenedDialogs.Count + 2);
		Vector3 vPos;
		Vector3 cameraPosition = _Camera.transform.position;
		for (int i = 0; i < m_vOpenedDialogs.Count; i++)
		{
			vPos = m_vOpenedDialogs[i].transform.position;
			// Only z changes, set to the z part of the forward offset plus the camera's z; x and y
			// stay as they were.
			vPos.z = (_Camera.transform.forward * (_Camera.far - (i + 2) * fSliceDepth)).z + cameraPosition.z;
			m_vOpenedDialogs[i].transform.position = vPos;
		}
	}

	private void DialogSort()
	{
		// Uses the same slicing, but rebuilds each position from its screen point at depth 0 plus
		// the forward offset, so x and y can change too.
		float fSliceDepth = (_Camera.far - _Camera.near) / (m_vOpenedDialogs.Count + 2);
		Vector3 vPos;
		for (int i = 0; i < m_vOpenedDialogs.Count; i++)
		{
			vPos = _Camera.WorldToScreenPoint(m_vOpenedDialogs[i].transform.position);
			vPos.z = 0f;
			vPos = _Camera.ScreenToWorldPoint(vPos);
			vPos += _Camera.transform.forward * (_Camera.far - (i + 2) * fSliceDepth);
			m_vOpenedDialogs[i].transform.position = vPos;
		}
	}
}
