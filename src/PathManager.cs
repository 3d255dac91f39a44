using System.Collections.Generic;

/// <summary>
/// Prefab paths of the attackers (keyed by pattern) and of the bosses (indexed like
/// BossStatConfig.bossStatList; the big boss uses the Asmodius prefab).
/// </summary>
public static class PathManager
{
	public static Dictionary<int, string> PATH_MONSTERS_DICT = new Dictionary<int, string>() {
		{ 1, "Prototypes/Monsters/Goblin" },
		{ 2, "Prototypes/Monsters/Orc" },
		{ 3, "Prototypes/Monsters/DarkArcher" },
		{ 4, "Prototypes/Monsters/Bat" },
		{ 5, "Prototypes/Monsters/Digger" },
	};

	public static string[] PATH_BOSSES = {
		"Prototypes/Bosses/Barphomet",
		"Prototypes/Bosses/Drider",
		"Prototypes/Bosses/Asmodius",
		"Prototypes/Bosses/Asmodius",
	};
}
