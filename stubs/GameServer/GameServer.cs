// Stand-in for the game server: the current events (Event Mode) are fetched from GameServer/events.json.
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

namespace Parse
{
	public static class GameServer
	{
		public static List<string> GetCurrentEvents()
		{
			return JsonReader.Deserialize<List<string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "events.json")));
		}
	}
}
