using System.Collections.Generic;

/// <summary>
/// The connection to the game server (Parse), which holds the current events.
/// </summary>
public class ParseManager
{
	static ParseManager instance;
	public static ParseManager GetInstance { get { if (instance == null) InitSingleton(); return instance; } }

	public static void InitSingleton()
	{
		if (instance == null)
			instance = new ParseManager();
	}

	public List<string> GetCurrentEvents()
	{
		return Parse.GameServer.GetCurrentEvents();
	}
}
