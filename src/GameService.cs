/// <summary>
/// The online game service; GameEventManager asks it for the events only while connected.
/// </summary>
public class GameService
{
	static GameService instance;
	public static GameService GetInstance { get { if (instance == null) InitSingleton(); return instance; } }

	public bool isConnected;

	public static void InitSingleton()
	{
		if (instance == null)
			instance = new GameService();
		instance.isConnected = true;
	}
}
