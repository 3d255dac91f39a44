using UnityEngine;
using Xunit;

public class BattleSmoke
{
	[Fact]
	public void TheBattleStartsWithTheSavedHeroes()
	{
		Game.StartBattle();
		Assert.Equal("BattleStage", Application.loadedLevelName);
		Assert.Equal(3, HeroesManager.Get_Instance.list_heroBeh.Count);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
