/*
 * Drives the main menu. Awake subscribes to the static button events on Container and the login
 * event on EtceteraWrapper, and OnDestroy removes the same handlers. It keeps an exclamation mark
 * placed after the news text, stores the login token and runs the promo banner. A banner is shown
 * by loading the selected entry's texture into the PromoBanner material and playing a fade-in with
 * BlackStrip.freeze set. Pressing or closing it plays the fade-out and deactivates the banner 0.1
 * s later.
 */
using System;
using UnityEngine;

public class DialogMainMenu : MonoBehaviour
{
	[Serializable]
	public class AndroidBtn
	{
		public Transform _Button;

		public Vector3 _NewLocalPos;
	}

	[Serializable]
	public class BannerData
	{
		public string _ProjectName;

		public string _IOSAppID;

		public string _URLGame;

		public string _URLGameAndroid;

		public Texture2D _Texture;

		public Vector2 _TextureOffset = Vector2.zero;

		public Vector2 _TextureScale = Vector2.one;
	}

	public GameObject _BtnNews;

	public GameObject _BtnScores;

	public string _URLDateReleaseCK3;

	public GameObject _IAP_IOS;

	public GameObject _IAP_ANDROID;

	public GameObject _BtnGameCenter;

	public Transform _ExclamationMark;

	public LocalizationTextMesh _TextNews;

	public AndroidBtn[] _AndroidNewsButtons;

	public GameObject _AndroidNews;

	public GameObject _iOSNews;

	public GameObject BannerAnim;

	public BannerData[] _Banners;

	/// <summary>
	/// Position captured before any shift; each text-size update offsets from it, so shifts don't
	/// add up.
	/// </summary>
	private Vector3 m_vExclamationMarkInitPos;

	public static event Action EventFailedToDownloadReleaseDate;

	private void Awake()
	{
		m_vExclamationMarkInitPos = _ExclamationMark.localPosition;
		EvBtnInAppPressed();
		_TextNews.EventTextSizeUpdated += EvNewsTextSizeUpdated;
		Destroy(_IAP_IOS);
		EtceteraWrapper.RegisterAgainToUrbanAirShip();
		Container.EventBtnInAppPressed += EvBtnInAppPressed;
		Container.EventBtnNewsPressed += EvBtnNewsPressed;
		Container.EventPromoBannerPressed += EvPromoBannerPressed;
		Container.EventBtnCloseBannerPressed += EvBtnCloseBannerPressed;
		Container.EventPromoBannerSelected += EvPromoBannerSelected;
		EtceteraWrapper.EventDidLogInToUA += EvDidLogInToUA;
	}

	/// <summary>
	/// The events are static, so without these removals they would keep calling handlers on a
	/// destroyed menu.
	/// </summary>
	private void OnDestroy()
	{
		Container.EventBtnInAppPressed -= EvBtnInAppPressed;
		Container.EventBtnNewsPressed -= EvBtnNewsPressed;
		Container.EventPromoBannerPressed -= EvPromoBannerPressed;
		Container.EventBtnCloseBannerPressed -= EvBtnCloseBannerPressed;
		Container.EventPromoBannerSelected -= EvPromoBannerSelected;
		EtceteraWrapper.EventDidLogInToUA -= EvDidLogInToUA;
	}

	private void Start()
	{
	}

	private void EvDidLogInToUA(string strToken)
	{
		print("Zarejestrowalem sie z Tokenem = " + strToken);
		PlayerPrefs.SetString("UA_TOK", strToken);
	}

	private void OnApplicationPause(bool bPause)
	{
		// Registration repeats on each resume (bPause false), not when pausing.
		if (!bPause)
		{
			EtceteraWrapper.RegisterAgainToUrbanAirShip();
		}
	}

	private void EvNewsTextSizeUpdated()
	{
		// The offset is the text width plus 0.5 units to the right: a width of 3 puts the mark 3.5
		// right of its start.
		_ExclamationMark.localPosition = m_vExclamationMarkInitPos + Vector3.right * (_TextNews.BoundsSize.x + 0.5f);
	}

	private void EvBtnInAppPressed()
	{
	}

	private void EvBtnNewsPressed()
	{
		_iOSNews.SetActive(false);
		_AndroidNews.SetActive(true);
	}

	private void EvPromoBannerSelected(int selected)
	{
		ShowBanner(selected);
	}

	private void ShowBanner(int show)
	{
		// Only the sign of show matters: a positive value shows the entry picked by
		// Container.SelectedBanner, and zero or below hides.
		if (show > 0)
		{
			// Banner numbers are 1-based; 0 and below clamp to the first entry, a number above the
			// count to the last.
			int nBanner = Mathf.Clamp(Container.SelectedBanner - 1, 0, _Banners.Length - 1);
			BannerData bannerData = _Banners[nBanner];
			Container.instance.PromoBanner.renderer.material.SetTexture("_MainTex", bannerData._Texture);
			Container.instance.PromoBanner.renderer.material.SetTextureOffset("_MainTex", bannerData._TextureOffset);
			Container.instance.PromoBanner.renderer.material.SetTextureScale("_MainTex", bannerData._TextureScale);
			BlackStrip.freeze = true;
			foreach (AnimationState state in BannerAnim.animation)
			{
				state.speed *= 5f;
			}
			BannerAnim.animation.Play("BannerFadeIn");
		}
		else if (BlackStrip.freeze)
		{
			BannerAnim.animation.Play("BannerFadeOut");
		}
		else
		{
			BannerAnim.SetActive(false);
		}
	}

	private void EvPromoBannerPressed()
	{
		int nBanner = Mathf.Clamp(Container.SelectedBanner - 1, 0, _Banners.Length - 1);
		BannerData bannerData = _Banners[nBanner];
		Application.OpenURL(bannerData._URLGameAndroid);
		ShowBanner(0);
		// Invoke looks up HideBanner by name, so renaming that method silently stops the delayed
		// hide.
		Invoke("HideBanner", 0.1f);
		// Cleared only after ShowBanner(0), so that call still sees freeze set and plays the
		// fade-out instead of deactivating at once.
		BlackStrip.freeze = false;
	}

	private void EvBtnCloseBannerPressed()
	{
		ShowBanner(0);
		Invoke("HideBanner", 0.1f);
		BlackStrip.freeze = false;
	}

	private void HideBanner()
	{
		BannerAnim.SetActive(false);
	}
}
