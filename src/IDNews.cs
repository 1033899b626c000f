using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the news from _URLNews: a text whose first line is the news version and whose second is
/// the address of its picture (relative to the news). The picture goes on the news screen, then
/// listeners get the version.
/// </summary>
public class IDNews : MonoBehaviour
{
	public static event Action<int> EventTextureDownloaded;

	public string _URLNews;

	public Renderer _NewsScreen;

	private int m_nNewsVersion = -1;

	/// <summary>
	/// -1 until the news is loaded.
	/// </summary>
	public int NewsVersion
	{
		get
		{
			return m_nNewsVersion;
		}
	}

	private void Start()
	{
		StartCoroutine(LoadNews());
	}

	private IEnumerator LoadNews()
	{
		WWW coNews = new WWW(_URLNews);
		yield return coNews;

		int nVersion;
		string[] vLines = coNews.text.Split('\n');
		if (!string.IsNullOrEmpty(coNews.error) || vLines.Length < 2 || !int.TryParse(vLines[0].Trim(), out nVersion))
		{
			print("Nie udalo sie pobrac newsa: " + coNews.error);
			yield break;
		}

		WWW coPicture = new WWW(new Uri(new Uri(_URLNews), vLines[1].Trim()).ToString());
		yield return coPicture;
		if (!string.IsNullOrEmpty(coPicture.error))
		{
			print("Nie udalo sie pobrac obrazka newsa: " + coPicture.error);
			yield break;
		}

		_NewsScreen.material.mainTexture = coPicture.texture;
		m_nNewsVersion = nVersion;
		if (EventTextureDownloaded != null)
		{
			EventTextureDownloaded(nVersion);
		}
	}
}
