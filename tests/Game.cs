using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on a fresh save file.</summary>
public static class Game
{
	public static void Start(string scene = "MainMenu")
	{
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "hd-prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Restart(scene);
	}

	/// <summary>A new run of the start on the same save file.</summary>
	public static void Restart(string scene = "MainMenu")
	{
		EngineHost.Reset();
		Scenes.RegisterAll();
		EngineHost.LoadScene(scene);
		EngineHost.RunFrames(3);
	}

	public static void Tap(string name)
	{
		Assert.Null(EngineHost.Tap(name));
	}

	public static void Drag(string name, string to)
	{
		Assert.Null(EngineHost.Drag(name, to));
	}

	public static string Show()
	{
		return EngineHost.Show();
	}
}
