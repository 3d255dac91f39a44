// Stand-in for the AdMob ad plugin: records whether a banner would show; nothing is shown.
public static class AdMob_androidConfig
{
	public static bool Initialized;

	public static void Init() { Initialized = true; }
}

public static class AdMob_androidPlugin
{
	public static bool BannerShowing;

	public static void ShowBannerView() { BannerShowing = true; }

	public static void HideBannerView() { BannerShowing = false; }
}
