/*
 * Offers a static helper that hands an address to Application.OpenURL for the platform to open.
 */
using UnityEngine;

public class IDTools : MonoBehaviour
{
	public static void OpenWWW(string aWWWAdress)
	{
		const string prefixHTTP = "http://itunes.apple.com";
		string prefix = string.Empty;

		if(prefixHTTP.Length <= aWWWAdress.Length)
			prefix = aWWWAdress.Substring(0, prefixHTTP.Length);
		
		Application.OpenURL(aWWWAdress);
	}
}
