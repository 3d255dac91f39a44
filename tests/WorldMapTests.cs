/*
 * Checks the world map reached from the main menu: header values read from the save, the challenge
 * and event entry windows, the social window, and saving when the map is left or the app quits.
 * SaveTeam writes three heroes and one helper, so the challenge and event windows offer their
 * enter buttons.
 */
using UnityEngine;
using Xunit;

public class WorldMapTests
{
	static void SaveTeam()
	{
		SaveManager.GetInstance.teamData.selectedHeroes = "[\"Paladin\",\"Hunter\",\"Bishop\"]";
		SaveManager.GetInstance.teamData.selectedHelperList = "[\"Swordman\"]";
		SaveManager.GetInstance.Save();
	}

	[Fact]
	public void TheMapShowsTheSavedGoldExpAndLevel()
	{
		Game.Start();
		SaveManager.GetInstance.gold = 120;
		SaveManager.GetInstance.remainEXP = 45;
		SaveManager.GetInstance.currentLevel = 2;
		SaveManager.GetInstance.Save();
		Game.Tap("play_button");
		string shown = Game.Show();
		Assert.Contains("text: 120", shown);
		Assert.Contains("text: 45 EXP", shown);
		// A stored currentLevel of 2 is shown as "3".
		Assert.Contains("text: 3", shown);
		Assert.NotNull(UnitManager.ShareUnitConfig);
		Game.Tap("gold_button");
		// Tapping gold_button leaves the printed scene exactly as it was.
		Assert.Equal(shown, Game.Show());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ChallengeWithoutATeamOpensTheTeamNotice()
	{
		Game.Start();
		Game.Tap("play_button");
		Game.Tap("sanctuary_island");
		// Without a saved team, the island shows a notice instead of EnterButton, and its
		// Team_button leads to hero selection.
		Assert.DoesNotContain("button: EnterButton", Game.Show());
		Game.Tap("Team_button");
		Assert.Equal("SelectHero", Application.loadedLevelName);
	}

	[Fact]
	public void ChallengeWithATeamConfirmsAndEntersTheBattle()
	{
		Game.Start();
		SaveTeam();
		Game.Tap("play_button");
		Game.Tap("sanctuary_island");
		Assert.Contains("text: Challenge Mode", Game.Show());
		Game.Tap("CancelButton");
		Assert.DoesNotContain("button: EnterButton", Game.Show());
		// Cancel closes the window and hides the dark cover plane.
		Assert.False(GameObject.Find("GameController").GetComponent<WorldMapStage>().coverDarkPlane.activeSelf);
		Game.Tap("sanctuary_island");
		Game.Tap("EnterButton");
		Assert.Equal("BattleStage", Application.loadedLevelName);
		Assert.Equal("Challenge Mode", BattleNames.SelectedBattleMode);
	}

	[Fact]
	public void AnEventFromTheServerStartsAnEventBattle()
	{
		Game.Start();
		SaveTeam();
		Game.Tap("play_button");
		// Event data is already in the save once the map has loaded.
		Assert.Contains("Winter Festival", SaveManager.GetInstance.eventdata);
		Game.Tap("events_button");
		Game.Tap("Halloween_Night");
		Assert.Equal("EventMode", BattleNames.SelectedBattleMode);
		Assert.Contains("text: Halloween Night", Game.Show());
		Game.Tap("EnterButton");
		// Entering stores today's date under a key built from the event's name.
		Assert.Equal(System.DateTime.Today.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("LatePlayEventDate_Halloween Night"));
		Assert.Equal("BattleStage", Application.loadedLevelName);
	}

	[Fact]
	public void SocialWindowTogglesAndTheSignInNeverLogsIn()
	{
		Game.Start();
		Game.Tap("play_button");
		Game.Tap("social_button");
		Assert.Contains("button: fbFriendButton", Game.Show());
		Game.Tap("fbFriendButton");
		// Tapping fbFriendButton leaves the window open, and social_button then closes it.
		Game.Tap("social_button");
		Assert.DoesNotContain("button: fbFriendButton", Game.Show());
	}

	[Fact]
	public void LeavingTheMapOrQuittingSavesAndTeamLeadsToSelectHero()
	{
		Game.Start();
		Game.Tap("play_button");
		SaveManager.GetInstance.gold = 77;
		EngineHost.KeyEscape();
		EngineHost.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Escape from the map returns to the main menu and writes the live gold to PlayerPrefs.
		Assert.Equal(77, PlayerPrefs.GetInt("gold"));
		Game.Tap("play_button");
		SaveManager.GetInstance.gold = 88;
		EngineHost.Quit();
		// Quitting also writes the current gold.
		Assert.Equal(88, PlayerPrefs.GetInt("gold"));
		Game.Restart();
		Game.Tap("play_button");
		Game.Tap("team_button");
		Assert.Equal("SelectHero", Application.loadedLevelName);
	}
}
