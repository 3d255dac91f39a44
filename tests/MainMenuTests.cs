using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void PlayLeadsToTheWorldMap()
	{
		Game.Start();
		Assert.Contains("scene: MainMenu", Game.Show());
		Game.Tap("play_button");
		EngineHost.Wait(1f);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}
}
