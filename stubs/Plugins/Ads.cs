// Stands in for the AdMob plugin: a blank ad is served on each request while online; offline, the
// request fails after a network timeout. Banners and interstitials shown, hidden and destroyed are
// recorded.
using System;
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroidManager
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;

	internal static void Received() { StandIns.Later(() => { if (receivedAdEvent != null) receivedAdEvent(); }); }

	internal static void Failed(string error) { StandIns.Later(() => { if (failedToReceiveAdEvent != null) failedToReceiveAdEvent(error); }, 10f); }
}

public static class AdMobAndroid
{
	static bool s_Banner;
	static bool s_InterstitialReady;

	/// <summary>
	/// The publisher id and test devices are ignored here, while the plugin passes both on to the
	/// native AdMob SDK.
	/// </summary>
	public static void init(string publisherId) {}

	public static void setTestDevices(string[] testDevices) {}

	static void Serve()
	{
		if (StandIns.Online)
			AdMobAndroidManager.Received();
		else
			AdMobAndroidManager.Failed("No fill: network error");
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		s_Banner = StandIns.Online;
		if (s_Banner)
			EngineHost.Record("ad", "banner " + type + " at " + placement + " shown");
		Serve();
	}

	public static void hideBanner(bool shouldHide)
	{
		if (s_Banner)
			EngineHost.Record("ad", shouldHide ? "banner hidden" : "banner visible");
	}

	public static void destroyBanner()
	{
		if (s_Banner)
			EngineHost.Record("ad", "banner destroyed");
		s_Banner = false;
	}

	public static void refreshAd()
	{
		if (s_Banner)
			Serve();
	}

	public static void requestInterstital(string unitId) { s_InterstitialReady = StandIns.Online; }

	public static bool isInterstitalReady() { return s_InterstitialReady; }

	public static void displayInterstital()
	{
		if (!s_InterstitialReady)
			return;
		s_InterstitialReady = false;
		EngineHost.Record("ad", "interstitial shown");
	}
}
