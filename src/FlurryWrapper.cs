/// <summary>
/// Analytics events of the dialogs, handed on to Flurry.
/// </summary>
public static class FlurryWrapper
{
	public static void logEvent(string strEvent)
	{
		FlurryAndroid.logEvent(strEvent, false);
	}
}
