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

	/// <summary>From the menu through the map's challenge into the battle, with a saved team.</summary>
	public static void StartBattle(int level = 0, string heroes = "[\"Hunter\",\"Witch\",\"Paladin\"]",
		string helpers = "[\"Swordman\",\"Bowman\",\"PunjiTraps\",\"Mud\"]")
	{
		Start();
		SaveManager.GetInstance.currentLevel = level;
		SaveManager.GetInstance.teamData.selectedHeroes = heroes;
		SaveManager.GetInstance.teamData.selectedHelperList = helpers;
		SaveManager.GetInstance.teamData.unlockedHelperCard_List = helpers;
		SaveManager.GetInstance.Save();
		Tap("play_button");
		Tap("sanctuary_island");
		Tap("EnterButton");
		EngineHost.Wait(0.5f);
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
