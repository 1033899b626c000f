using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, read from the strings file in Resources (one KEY=text line each, "\n"
/// standing for a line break). It lives through scene loads.
/// </summary>
public class LocalizationManager : TSingleton<LocalizationManager>
{
	public string _StringsFile = "Strings";

	private Dictionary<string, string> m_vTexts = new Dictionary<string, string>();

	protected override void Awake()
	{
		base.Awake();
		if (singleton != this)
		{
			return;
		}
		DontDestroyOnLoad(gameObject);

		TextAsset coFile = Resources.Load(_StringsFile) as TextAsset;
		if (coFile == null)
		{
			Debug.LogError("Brak pliku z tekstami = " + _StringsFile);
			return;
		}
		foreach (string strLine in coFile.text.Split('\n'))
		{
			int nSeparator = strLine.IndexOf('=');
			if (nSeparator > 0)
			{
				m_vTexts[strLine.Substring(0, nSeparator).Trim()] = strLine.Substring(nSeparator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	/// <summary>
	/// The text of the key; a key with no text comes back as itself, so it shows where it is missing.
	/// </summary>
	public string GetText(string strKey)
	{
		string strText;
		if (m_vTexts.TryGetValue(strKey, out strText))
		{
			return strText;
		}
		Debug.LogError("Brak tekstu o kluczu = " + strKey);
		return strKey;
	}
}
