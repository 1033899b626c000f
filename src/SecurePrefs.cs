using UnityEngine;

/// <summary>
/// The values that earlier versions of the game kept, each in PlayerPrefs under its key with the
/// prefix below.
/// </summary>
public static class SecurePrefs
{
	private const string Prefix = "SecurePrefs_";

	public static int GetInt(string strKey, int nDefault)
	{
		return PlayerPrefs.GetInt(Prefix + strKey, nDefault);
	}
}
