/// <summary>
/// Global runtime mode switch; starts as ReleaseMode and is publicly writable.
/// </summary>
public static class Main
{
	public enum EnumRuntimeMode { DebugMode, ReleaseMode };

	public static EnumRuntimeMode RuntimeMode = EnumRuntimeMode.ReleaseMode;
}
