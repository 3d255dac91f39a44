// Stand-in for the Facebook SDK: a sign-in service that initialises but never logs in.
public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	public static bool IsLoggedIn { get { return false; } }

	public static void Init(InitDelegate onInitComplete)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (callback != null) callback(new FBResult("", "Facebook login is not available here."));
	}
}
