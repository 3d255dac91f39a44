/*
 * Runs a console-driven session: it registers the scenes, loads MainMenu and advances three
 * frames. It then reads one command per line until input ends or a quit is requested, passes each
 * command to EngineHost and prints any error text it returns. If input ends first, it quits on its
 * own.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads MainMenu through the engine stand-in and reads typed commands, one a line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.RegisterAll();
		EngineHost.LoadScene("MainMenu");
		EngineHost.RunFrames(3);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Splitting on null separators breaks on any whitespace and drops empty pieces, so "
			// tap   ok " gives ["tap", "ok"].
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string error = null;
			float seconds;
			switch (words[0])
			{
				case "tap" when words.Length == 2: error = EngineHost.Tap(words[1]); break;
				case "drag" when words.Length == 3: error = EngineHost.Drag(words[1], words[2]); break;
				case "key" when words.Length == 2 && words[1] == "escape": EngineHost.KeyEscape(); break;
				// A wait whose number does not parse, such as "wait abc", falls through to default
				// and is reported as unknown.
				case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds): EngineHost.Wait(seconds); break;
				case "show" when words.Length == 1: Console.WriteLine(EngineHost.Show()); break;
				case "quit" when words.Length == 1: EngineHost.Quit(); break;
				default: error = "unknown command: " + line.Trim(); break;
			}
			if (error != null)
				Console.WriteLine(error);
		}
		if (!EngineHost.QuitRequested)
			EngineHost.Quit();
	}
}
