using System;
using System.Collections;

/// <summary>
/// Registers the device with the push service and hands on what the service answers: the device's
/// token once registered, and the notifications that arrive.
/// </summary>
public static class EtceteraWrapper
{
	public static event Action<string> EventDidLogInToUA;

	public static event Action EventRemoteRegistrationDidSucceed;

	public static event Action<IDictionary> EventRemoteNotificationReceived;

	private static bool s_bRegistered = false;

	private static bool s_bListening = false;

	public static void RegisterToUrbanAirShip()
	{
		if (!s_bListening)
		{
			s_bListening = true;
			UrbanAirship.registrationSucceededEvent += EvRegistrationSucceeded;
			UrbanAirship.notificationReceivedEvent += EvNotificationReceived;
		}
		s_bRegistered = true;
		UrbanAirship.register();
	}

	/// <summary>
	/// Refreshes a registration made before; a device never registered stays so.
	/// </summary>
	public static void RegisterAgainToUrbanAirShip()
	{
		if (s_bRegistered)
		{
			RegisterToUrbanAirShip();
		}
	}

	private static void EvRegistrationSucceeded(string strToken)
	{
		if (EventDidLogInToUA != null)
		{
			EventDidLogInToUA(strToken);
		}
		if (EventRemoteRegistrationDidSucceed != null)
		{
			EventRemoteRegistrationDidSucceed();
		}
	}

	private static void EvNotificationReceived(IDictionary vNotification)
	{
		if (EventRemoteNotificationReceived != null)
		{
			EventRemoteNotificationReceived(vNotification);
		}
	}
}
