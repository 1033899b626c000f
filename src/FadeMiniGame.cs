using UnityEngine;

/// <summary>
/// The full-screen fade of the promo scenes: it fades out when its scene starts and tells the
/// dialogs when it is done; going back to the main menu fades it in and then loads the menu.
/// </summary>
public class FadeMiniGame : DialogFadeInOut
{
	public static event System.Action EventEndHiding;

	public string _MenuLevel = "Menu";

	private void Start()
	{
		_EvEndHiding += EvFadeOutEnded;
		_EvEndShowing += EvFadeInEnded;
		DialogGamePromoCK3.EvBtnBackToMainMenuPressed += EvBackToMainMenu;
		Visible = false;
	}

	private void OnDestroy()
	{
		DialogGamePromoCK3.EvBtnBackToMainMenuPressed -= EvBackToMainMenu;
	}

	private void EvFadeOutEnded()
	{
		if (EventEndHiding != null)
		{
			EventEndHiding();
		}
	}

	private void EvBackToMainMenu()
	{
		Visible = true;
	}

	private void EvFadeInEnded()
	{
		Application.LoadLevel(_MenuLevel);
	}
}
