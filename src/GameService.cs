using System.Collections.Generic;

/// <summary>
/// The online game service: connects through ParseManager when the map wakes and holds the current events.
/// </summary>
public class GameService
{
	static GameService instance;
	public static GameService GetInstance { get { if (instance == null) InitSingleton(); return instance; } }

	public List<string> currentEvents;

	public static void InitSingleton()
	{
		instance = new GameService();
		instance.currentEvents = ParseManager.GetInstance.GetCurrentEvents();
	}
}
