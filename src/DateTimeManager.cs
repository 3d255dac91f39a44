using System;

/// <summary>
/// Today's date as the game reads it (the date the map was entered).
/// </summary>
public class DateTimeManager
{
	static DateTimeManager instance;
	public static DateTimeManager GetInstance { get { if (instance == null) InitSingleton(); return instance; } }

	public DateTime today;

	public static void InitSingleton()
	{
		instance = new DateTimeManager();
		instance.today = DateTime.Today;
	}

	public string TodayText { get { return today.ToString("yyyy-MM-dd"); } }
}
