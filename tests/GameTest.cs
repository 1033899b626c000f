using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the device does, on a fresh persistent folder with a fixed seed
/// (which picks a promo banner over the menu), and drives it with a player's input.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Host.Start(m_Data, null, 1);
	}

	/// <summary>No script logged an error or threw.</summary>
	public void Dispose()
	{
		Directory.Delete(m_Data, true);
		Assert.Empty(EngineHost.Errors);
	}

	protected static List<string> History { get { return EngineHost.History; } }

	/// <summary>Past the loader to the menu, the promo banner closed if one was picked, the strips in.</summary>
	protected static void ToMenu()
	{
		Host.Wait(4.5f);
		if (Host.Find("CloseBanner") != null)
			Assert.True(Host.Tap("CloseBanner"));
		Host.Wait(1.5f);
	}

	protected static void ToScene(string name)
	{
		Host.Wait(3f);
		Application.LoadLevel(name);
		Host.Wait(1.5f);
	}

	/// <summary>A throw straight at the cans, or one that goes off the side of the table.</summary>
	protected static void Throw(bool straight)
	{
		Assert.True(Host.Swipe("Ball", straight ? 0 : 300, straight ? 200 : 100));
		Host.Wait(2.5f);
	}

	/// <summary>One ball at the cans, the rest off the table, until the run is lost.</summary>
	protected static int LoseRun()
	{
		Throw(true);
		while (GameStatus.instance.BallsNo_Local > 0)
			Throw(false);
		Host.Wait(3f);
		Assert.True(GameStatus.instance.tryAgain);
		return GameStatus.instance.Points_Local;
	}

	protected static void KnockAllCans()
	{
		foreach (GameObject go in EngineHost.Objects)
			if (go.GetComponent<Puszka>() != null)
				go.transform.position = new Vector3(0, -20, 0);
		Host.Frame(false);
	}

	protected static int Count(string line) { return History.FindAll(l => l == line).Count; }
}
