/// <summary>The experience that the next level costs a hero or a helper unit.</summary>
public class ExpManager
{
	private static ExpManager _Instance;
	public static ExpManager GetInstance
	{
		get
		{
			if (_Instance == null)
				InitSingleton();
			return _Instance;
		}
	}

	public static void InitSingleton()
	{
		if (_Instance == null)
			_Instance = new ExpManager();
	}

	/// <summary>Hero: 250 * level^2, Unit: 150 * level^2; 0 (not upgradable) for anything else.</summary>
	public double Get_NextExp(int level, string kind)
	{
		if (kind == "Hero")
			return 250.0 * level * level;
		if (kind == "Unit")
			return 150.0 * level * level;
		return 0;
	}
}
