/*
 * Lazily creates one Facebook helper. Creating it starts FB.Init, whose callback sets isInit.
 * CallFBLogin logs the login's error, or its text when there is none.
 */
using UnityEngine;

public class MzFacebookIntegration
{
	static MzFacebookIntegration instance;
	public static MzFacebookIntegration GetInstance { get { if (instance == null) InitSingleton(); return instance; } }

	public bool isInit;

	public static void InitSingleton()
	{
		if (instance != null)
			return;
		instance = new MzFacebookIntegration();
		FB.Init(() => instance.isInit = true);
	}

	public void CallFBLogin()
	{
		FB.Login("email,publish_actions", result => Debug.Log("FB login: " + (result.Error ?? result.Text)));
	}
}
