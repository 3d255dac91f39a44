using UnityEngine;

/// <summary>
/// Registers the game's scenes and prefabs with the engine, as the build settings and the
/// Resources folders would in the editor.
/// </summary>
public static class Scenes
{
	static bool registered;

	public static void RegisterAll()
	{
		if (registered)
			return;
		registered = true;
		EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
		EngineHost.RegisterScene("WorldMap", WorldMapScene.Build);
		EngineHost.RegisterScene("SelectHero", SelectHeroScene.Build);
		EngineHost.RegisterScene("SelectHelper", SelectHelperScene.Build);
		EngineHost.RegisterScene("BattleStage", BattleStageScene.Build);
		MenuPrefabs.Register();
		BattlePrefabs.Register();
	}
}
