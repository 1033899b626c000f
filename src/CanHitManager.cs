using System;
using UnityEngine;

/// <summary>
/// The mini game's manager, on its own table reported to the "minicans" board. When a run is lost it
/// keeps the best run in CK3HiScore and announces the game over once; Continue starts a new run.
/// </summary>
public class CanHitManager : MonoBehaviour
{
	public static event Action EventGameOver;

	public string _Level = "MiniGame";

	private bool m_bGameOver = false;

	private void Awake()
	{
		DialogGameOver.EventBtnContinuePressed += EvBtnContinuePressed;
	}

	private void OnDestroy()
	{
		DialogGameOver.EventBtnContinuePressed -= EvBtnContinuePressed;
	}

	private void Update()
	{
		if (m_bGameOver || GameStatus.instance == null || !GameStatus.instance.tryAgain)
		{
			return;
		}
		m_bGameOver = true;

		if (GameStatus.instance.Points_Local > PlayerPrefs.GetInt("CK3HiScore", 0))
		{
			PlayerPrefs.SetInt("CK3HiScore", GameStatus.instance.Points_Local);
		}

		if (EventGameOver != null)
		{
			EventGameOver();
		}
	}

	private void EvBtnContinuePressed()
	{
		GameStatus.instance.Restart(_Level);
	}
}
