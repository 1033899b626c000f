using System;
using UnityEngine;

/// <summary>
/// Asks whether to leave the mini game for the main menu; shown when Escape is pressed on the game
/// over dialog. Yes announces it and returns to the menu, No and Escape hide the panel.
/// </summary>
public class DialogStagePanel : TDialog
{
	public static event Action EventYesBackToMainMenuPressed;

	private string m_strNameLastBtnPressed = string.Empty;

	public override void Awake()
	{
		base.Awake();

		DialogGameOver.EventESCPressed += EvGameOverESCPressed;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		DialogGameOver.EventESCPressed -= EvGameOverESCPressed;
	}

	private void EvGameOverESCPressed()
	{
		TSingleton<DialogManager>.singleton.ShowDialog(name);
	}

	/// <summary>
	/// _Buttons holds the yes button first, then the no button.
	/// </summary>
	protected override void ButtonPressed(string strName, int nTouchID, Vector3 vPos, Camera coCamera)
	{
		if (strName == "Yes" || strName == "No")
		{
			m_strNameLastBtnPressed = strName;
			_Buttons[strName == "Yes" ? 0 : 1].BroadcastMessage("pressButton", SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void EvMouseButtonUp(int nID, Vector3 vPos, Camera coCamera)
	{
		switch (m_strNameLastBtnPressed)
		{
			case "Yes":
			{
				_Buttons[0].BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
				if (EventYesBackToMainMenuPressed != null)
				{
					EventYesBackToMainMenuPressed();
				}
				TSingleton<DialogManager>.singleton.HideDialog(name);
				GameStatus.instance.Restart("Menu");
				break;
			}
			case "No":
			{
				_Buttons[1].BroadcastMessage("releaseButton", SendMessageOptions.DontRequireReceiver);
				TSingleton<DialogManager>.singleton.HideDialog(name);
				break;
			}
		}
		m_strNameLastBtnPressed = string.Empty;
	}

	public override void EvKeyESCPressed()
	{
		TSingleton<DialogManager>.singleton.HideDialog(name);
	}
}
