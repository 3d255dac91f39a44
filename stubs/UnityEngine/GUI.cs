// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout); labels and window titles go to EngineHost.Show.
namespace UnityEngine
{
	public class GUISkin : Object { }
	public sealed class GUILayoutOption { }

	public class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		internal static void Record(string text) { if (EngineHost.recordGUI && !string.IsNullOrEmpty(text)) EngineHost.guiText.Add(text); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Record(text); func(id); return clientRect; }
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
