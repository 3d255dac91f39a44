public static class BattleNames
{
	/// <summary>"Challenge Mode" or "EventMode".</summary>
	public static string SelectedBattleMode = "Challenge Mode";
}
