/*
 * Drives the main menu through the Game and EngineHost hosts. Each test starts the game, taps
 * buttons by name, and checks the printed scene from Game.Show, live objects or saved values.
 * Game.Restart shows that settings and a wiped save carry into a fresh start. EngineHost.Wait
 * gives slides and scene loads time to finish before a check.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void PlayLeadsToTheWorldMap()
	{
		Game.Start();
		Assert.Contains("scene: MainMenu", Game.Show());
		Assert.True(AdMob_androidConfig.Initialized);
		// On a fresh start with default settings, the background music must be playing and
		// unmuted.
		AudioSource music = GameObject.Find("AudioBackground").audio;
		Assert.True(music.isPlaying && !music.mute);
		Game.Tap("play_button");
		EngineHost.Wait(1f);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsAreKeptForTheNextStart()
	{
		Game.Start();
		Game.Tap("setting_button");
		Game.Tap("music_button");
		Game.Tap("effects_button");
		// Both toggles start on, so one tap each turns them off. Muting music also mutes the live
		// background source.
		Assert.Contains("text: Music : Off", Game.Show());
		Assert.Contains("text: Effects : Off", Game.Show());
		Assert.True(GameObject.Find("AudioBackground").audio.mute);
		Game.Restart();
		// After the restart both static toggles come back off, and the settings label still reads
		// Off until it is tapped again.
		Assert.False(Mz_BaseScene.ToggleMusicAudio);
		Assert.False(Mz_BaseScene.ToggleEffectAudio);
		Game.Tap("setting_button");
		Assert.Contains("text: Music : Off", Game.Show());
		Game.Tap("music_button");
		Assert.Contains("text: Music : On", Game.Show());
	}

	[Fact]
	public void ResetWipesTheSave()
	{
		Game.Start();
		SaveManager.GetInstance.gold = 500;
		SaveManager.GetInstance.teamData.selectedHeroes = "[\"Saber\"]";
		SaveManager.GetInstance.Save();
		Game.Tap("setting_button");
		Game.Tap("resetProgress_button");
		EngineHost.Wait(1f);
		// reset_button belongs to the confirm window that resetProgress_button opens. Once it is
		// tapped, that window is gone.
		Game.Tap("reset_button");
		EngineHost.Wait(1f);
		Assert.DoesNotContain("button: reset_button", Game.Show());
		Game.Restart();
		Assert.Equal(0, SaveManager.GetInstance.gold);
		// The 500 gold and the saved hero list written before the reset come back as 0 and empty
		// after a restart.
		Assert.Equal(string.Empty, SaveManager.GetInstance.teamData.selectedHeroes);
	}

	[Fact]
	public void EscapeOpensTheLeaveWindowOnlyOnTheBareMenu()
	{
		Game.Start();
		Game.Tap("aboutus_button");
		// While the about panel is open, Escape must not open the leave window.
		EngineHost.KeyEscape();
		EngineHost.Wait(1.2f);
		Assert.DoesNotContain("confirmNoBT", Game.Show());
		Game.Tap("back_button");
		EngineHost.KeyEscape();
		EngineHost.Wait(1.2f);
		// On the bare menu, Escape slides the leave window to this local position.
		Assert.Equal(new Vector3(0, 0, -4), GameObject.Find("leaveGameWindow").transform.localPosition);
		Game.Tap("confirmNoBT");
		EngineHost.Wait(1.2f);
		Assert.DoesNotContain("confirmNoBT", Game.Show());
		EngineHost.KeyEscape();
		EngineHost.Wait(1.2f);
		Game.Tap("confirmYesBT");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void CreditsRollUpAndPauseWhileHeld()
	{
		Game.Start();
		Game.Tap("aboutus_button");
		System.IO.StringWriter printed = new System.IO.StringWriter();
		System.IO.TextWriter stdout = System.Console.Out;
		// OpenURL lines are printed to the console, so stdout is captured to count them. It is
		// restored before the assertion, so a failing count does not leave the console redirected.
		System.Console.SetOut(printed);
		Game.Tap("developmentForum");
		Game.Tap("likeUs_button");
		System.Console.SetOut(stdout);
		Assert.Equal(2, printed.ToString().Split("OpenURL: http").Length - 1);
		Game.Tap("credit_button");
		Transform credit = GameObject.Find("credit").transform;
		EngineHost.Wait(1f);
		float y = credit.localPosition.y;
		// In one second the credit roll rises past 0.5.
		Assert.True(y > 0.5f);
		// Holding the pointer down pauses the roll: over the next second it may move less than
		// 0.1.
		EngineHost.MouseDown(Vector3.zero);
		EngineHost.Wait(1f);
		Assert.True(credit.localPosition.y - y < 0.1f);
		EngineHost.MouseUp();
		Game.Tap("closeCreditUI_button");
		Assert.Contains("button: back_button", Game.Show());
	}
}
