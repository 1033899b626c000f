// The start: `dotnet run --project example [--data DIR] [--seed N]` starts the game at scene 0 and reads
// commands, one a line, from standard input, printing what a player would see and hear.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	const string Help = "commands: wait SECONDS | tap NAME | swipe NAME DX DY | key Escape | load SCENE | minigame | pause | resume | net off|wifi|mobile | alert BUTTON | push TEXT | show | quit";

	public static int Main(string[] args)
	{
		// Saved data goes under the system temp folder unless --data names another folder.
		string data = Path.Combine(Path.GetTempPath(), "game-data");
		int seed = 1;
		// Arguments are read as flag/value pairs. A flag in the last position has no value and is
		// ignored. An unparsable --seed leaves seed at 0, not 1, because int.TryParse writes 0
		// when it fails.
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data")
				data = args[i + 1];
			else if (args[i] == "--seed")
				int.TryParse(args[i + 1], out seed);

		bool quit = false;
		// The callback prints every line the game reports. A line starting with "quit:" sets the
		// captured quit flag, so the read loop ends after the command that caused it.
		Host.Start(data, line =>
		{
			Console.WriteLine(line);
			quit |= line.StartsWith("quit:");
		}, seed);
		Console.WriteLine(Help);

		string command;
		while (!quit && (command = Console.ReadLine()) != null)
		{
			// Splitting into at most two pieces keeps names with spaces whole: "tap 1 Play" gives
			// "tap" and "1 Play".
			string[] words = command.Trim().Split(new char[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
			float number;
			switch (words[0])
			{
				case "":
					break;
				case "wait":
					// Invariant culture means "0.5" is read the same on every locale. A missing or
					// bad number waits one second.
					Host.Wait(float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 1f);
					break;
				case "tap":
					if (!Host.Tap(rest))
						Console.WriteLine("nothing called " + rest + " is on the screen");
					break;
				case "swipe":
					// The last two words are dx and dy, and everything before them is the name.
					// For example, "swipe 1 Play -100 0" swipes "1 Play" by -100, 0.
					string[] parts = rest.Split(' ');
					float dx, dy;
					if (parts.Length < 3 || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
						|| !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
						Console.WriteLine("swipe NAME DX DY");
					else if (!Host.Swipe(string.Join(" ", parts, 0, parts.Length - 2), dx, dy))
						Console.WriteLine("nothing called that is on the screen");
					break;
				case "key":
					// Escape is sent whatever words follow "key".
					Host.Frame(false, KeyCode.Escape);
					break;
				case "load":
					Application.LoadLevel(rest);
					Host.Frame(false);
					break;
				case "minigame":
					if (MenuGUI.instance == null)
						Console.WriteLine("the mini game is entered from the menu");
					else
						MenuGUI.instance.Minigame_Action();
					Host.Frame(false);
					break;
				case "pause":
				case "resume":
					// Unlike most commands, pause and resume step no frame.
					EngineHost.Pause(words[0] == "pause");
					break;
				case "net":
					// Any value other than off or mobile, including none, selects the local area
					// network.
					EngineHost.SetNetwork(rest == "off" ? NetworkReachability.NotReachable : rest == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork);
					break;
				case "alert":
					if (!EtceteraAndroid.PressAlertButton(rest))
						Console.WriteLine("no alert has a button " + rest);
					Host.Frame(false);
					break;
				case "push":
					if (!UrbanAirship.Deliver(new Hashtable { { "alert", rest } }))
						Console.WriteLine("the device is not registered for notifications");
					Host.Frame(false);
					break;
				case "show":
					foreach (string line in Host.Show())
						Console.WriteLine(line);
					break;
				case "quit":
					quit = true;
					break;
				default:
					Console.WriteLine(Help);
					break;
			}
		}
		PlayerPrefs.Save();
		return 0;
	}
}
