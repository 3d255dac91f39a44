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
		if (PlayerPrefs.FilePath.StartsWith(Path.GetTempPath()))
			File.Delete(PlayerPrefs.FilePath);
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "hd-prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Restart(scene);
	}

	/// <summary>A new run of the start on the same save file: the game's shared tables start afresh too.</summary>
	public static void Restart(string scene = "MainMenu")
	{
		EngineHost.Reset();
		ManualManager.unlockUnitCards_list.Clear();
		ManualManager.All_heroesData_dict = ManualManager.All_helperUnitsData_Dict = SelectHelperStage.HelperCardDataDict = null;
		UnitManager.ShareUnitConfig = null;
		HeroesManager.SharedHeroConfig = null;
		BattleNames.SelectedBattleMode = "Challenge Mode";
		BossStatConfig.BossLV = 1;
		CountingTimeBeh.countingTimeBeh_list.Clear();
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
		string error = EngineHost.Tap(name);
		Assert.True(error == null, error);
	}

	public static void Drag(string name, string to)
	{
		string error = EngineHost.Drag(name, to);
		Assert.True(error == null, error);
	}

	public static string Show()
	{
		return EngineHost.Show();
	}
}
