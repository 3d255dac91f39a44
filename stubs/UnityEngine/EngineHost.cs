// Stand-in for the Unity engine: EngineHost, the driver that runs the frame loop, scenes and mouse input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static int assetDepth;
		static List<MonoBehaviour> pending;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingLevel;
		static readonly List<KeyValuePair<GameObject, string>> mouseMessages = new List<KeyValuePair<GameObject, string>>();
		static GameObject pressed;
		internal static readonly List<string> guiText = new List<string>();
		internal static bool recordGUI;

		public static float FrameTime = 1f / 30f;
		public static bool QuitRequested;
		public static int ErrorCount;
		public static event Action FrameUpdate;

		// ---- scenes ----
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("unknown scene " + name);
			// Old objects are destroyed and the new scene is built at once inside this call; Unity
			// does not finish a scene load inside the call that asks for it.
			foreach (var g in Live().Where(g => g.transform.parent == null && !g.dontDestroy).ToArray()) DestroyNow(g);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0f;
			Build(build);
		}
		internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

		// Awake/OnEnable of objects made inside a builder wait until the outermost builder returns.
		internal static void Build(Action a)
		{
			if (pending != null) { a(); return; }
			var q = pending = new List<MonoBehaviour>();
			try { a(); } finally { pending = null; }
			foreach (var b in q) Wake(b);
		}
		internal static GameObject BuildAsset(Func<GameObject> build)
		{
			assetDepth++;
			try { return build(); } finally { assetDepth--; }
		}

		internal static IEnumerable<GameObject> Live()
		{
			for (int i = 0; i < objects.Count; i++) { var g = objects[i]; if (!g.destroyed && !g.asset) yield return g; }
		}
		internal static bool PathMatch(Transform t, string path)
		{
			var parts = path.Split('/').Where(p => p.Length > 0).ToArray();
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != parts[i]) return false;
			return !path.StartsWith("/") || t == null;
		}

		// ---- life cycle ----
		internal static void Attach(Component c)
		{
			var g = c.gameObject;
			g.comps.Add(c);
			var b = c as MonoBehaviour;
			if (b == null || g.asset) return;
			behaviours.Add(b);
			if (g.activeInHierarchy) { if (pending != null) pending.Add(b); else Wake(b); }
		}
		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.isOn && !b.destroyed && b.gameObject.activeInHierarchy) { b.isOn = true; Call(b, "OnEnable"); }
		}
		static void Sleep(MonoBehaviour b)
		{
			StopRoutines(b);
			if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
		}
		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (g.asset || g.destroyed || was == g.activeInHierarchy) return;
			var bs = g.Tree(true).SelectMany(x => x.comps).OfType<MonoBehaviour>().ToArray();
			if (was) { foreach (var b in bs) Sleep(b); return; }
			foreach (var b in bs) if (pending != null) pending.Add(b); else Wake(b);
		}
		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (!b.awoken || b.destroyed || b.gameObject.asset || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) { if (!b.isOn) { b.isOn = true; Call(b, "OnEnable"); } }
			else if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			var g = o as GameObject;
			if (g != null) {
				var tree = g.Tree(true).ToArray();
				var bs = tree.SelectMany(x => x.comps).OfType<MonoBehaviour>().ToArray();
				foreach (var b in bs) Sleep(b);
				foreach (var b in bs) if (b.awoken) { b.awoken = false; Call(b, "OnDestroy"); }
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
				return;
			}
			var mb = o as MonoBehaviour;
			if (mb != null) {
				Sleep(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			if (o is Transform) { DestroyNow(((Transform)o).gameObject); return; }
			var comp = o as Component;
			if (comp != null) comp.gameObject.comps.Remove(comp);
			o.destroyed = true;
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo Method(Type t, string name, int args)
		{
			var key = (t, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var k = t; found == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (var m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args) { found = m; break; }
			return methods[key] = found;
		}
		internal static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
		{
			object[] args = null;
			var ps = m.GetParameters();
			if (ps.Length == 1) {
				var pt = ps[0].ParameterType;
				if (arg == null) { if (pt.IsValueType) arg = Activator.CreateInstance(pt); }
				else if (!pt.IsInstanceOfType(arg)) { try { arg = Convert.ChangeType(arg, pt); } catch (Exception) { } }
				args = new[] { arg };
			}
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
		internal static object Call(MonoBehaviour b, string name)
		{
			var m = Method(b.GetType(), name, 0);
			return m == null ? null : Invoke(b, m, null);
		}
		/// <summary>
		/// A message no behaviour on the object handles is dropped silently, unlike Unity's
		/// SendMessage, which by default logs an error when nothing receives it.
		/// </summary>
		internal static void Send(GameObject g, string name, object value)
		{
			foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) {
				if (b.destroyed) continue;
				var m = (value != null ? Method(b.GetType(), name, 1) : null) ?? Method(b.GetType(), name, 0) ?? Method(b.GetType(), name, 1);
				if (m != null) Invoke(b, m, value);
			}
		}
		public static void SendToAll(string message, object arg)
		{
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) {
					var m = Method(b.GetType(), message, arg == null ? 0 : 1) ?? Method(b.GetType(), message, arg == null ? 1 : 0);
					if (m != null) Invoke(b, m, arg);
				}
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e, string name)
		{
			var c = new Coroutine { owner = b, name = name };
			if (e == null) { c.done = true; return c; }
			if (b.destroyed || b.gameObject.asset || !b.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(e);
			routines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopRoutines(MonoBehaviour b) { foreach (var c in routines) if (c.owner == b) c.done = true; }
		static void Step(Coroutine c)
		{
			c.waitUntil = 0f; c.resumeFrame = 0;
			while (!c.done) {
				if (c.stack.Count == 0) { c.done = true; return; }
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
		static void RunRoutines()
		{
			foreach (var c in routines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Time.frameCount < c.resumeFrame || Time.time + 1e-4f < c.waitUntil) continue;
				Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var comp = original as Component;
			var src = original as GameObject ?? comp?.gameObject;
			if (src == null) {
				var copy = (Object)original.Clone();
				copy.id = NewId();
				return copy;
			}
			GameObject made = null;
			Build(() => {
				// An object that came from a registered builder is rebuilt by calling that builder
				// again instead of being copied, so changes made to the loaded original are not
				// carried into the copy; Unity copies the object as it stands.
				made = src.builder != null ? src.builder() : CloneTree(src);
				made.name = src.name + "(Clone)";
			});
			return comp == null ? made : made.GetComponent(comp.GetType());
		}
		static int NewId() { return new Object().id; }
		static GameObject CloneTree(GameObject src)
		{
			var map = new Dictionary<Object, Object>();
			var made = new List<Component>();
			GameObject root = CloneObject(src, null, map, made);
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (var c in made) {
				for (var t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (f.IsInitOnly) continue;
						var v = f.GetValue(c);
						Object to;
						if (v is Object && map.TryGetValue((Object)v, out to)) f.SetValue(c, to);
						else if (v is Object[] arr && arr.Any(x => x != null && map.ContainsKey(x))) {
							var na = (Object[])arr.Clone();
							for (int i = 0; i < na.Length; i++) if (na[i] != null && map.TryGetValue(na[i], out to)) na[i] = to;
							f.SetValue(c, na);
						}
					}
			}
			foreach (var c in made) Attach(c);
			return root;
		}
		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.active = src.active;
			map[src] = g;
			map[src.transform] = g.transform;
			var t = g.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (var c in src.comps) {
				if (c is Transform || c.destroyed) continue;
				var n = (Component)c.Clone();
				n.id = NewId();
				n.gameObject = g;
				if (n is MonoBehaviour b) { b.awoken = b.started = b.isOn = false; }
				map[c] = n;
				made.Add(n);
			}
			foreach (var ch in src.transform.children) CloneObject(ch.gameObject, t, map, made);
			return g;
		}

		// ---- the frame ----
		public static void Frame()
		{
			Time.Advance(FrameTime);
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			var msgs = mouseMessages.ToArray();
			mouseMessages.Clear();
			foreach (var m in msgs) if (m.Key && m.Key.activeInHierarchy) Send(m.Key, m.Value, null);
			var snap = behaviours.ToArray();
			foreach (var b in snap)
				if (!b.started && b.isOn && !b.destroyed) {
					b.started = true;
					var r = Call(b, "Start") as IEnumerator;
					if (r != null) b.StartCoroutine(r);
				}
			// This loop calls Start and Update but no LateUpdate or FixedUpdate, which Unity calls
			// each frame or physics step.
			foreach (var b in snap) if (b.started && b.isOn && !b.destroyed) Call(b, "Update");
			RunRoutines();
			try { FrameUpdate?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			foreach (var d in destroyQueue.ToArray())
				if (Time.time + 1e-4f >= d.Value) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadScene(l); }
		}
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Wait(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		// ---- mouse and keys ----
		static GameObject FindTarget(string name)
		{
			// A player presses what is on the screen: a match in view is preferred to one out of it.
			var all = Live().Where(g => g.activeInHierarchy && PathMatch(g.transform, name))
				.OrderBy(g => OnScreen(ScreenPointOf(g)) ? 0 : 1).ToArray();
			return all.FirstOrDefault(g => g.collider != null && g.collider.enabled) ?? all.FirstOrDefault();
		}
		static bool OnScreen(Vector3 p)
		{
			return p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
		}
		static Vector3 ScreenPointOf(GameObject g)
		{
			var c = g.collider;
			var p = c != null ? c.bounds.center : g.transform.position;
			var cam = Camera.main;
			var s = cam != null ? cam.WorldToScreenPoint(p) : p;
			return new Vector3(s.x, s.y, 0f);
		}
		static void Press(GameObject g, Vector3 at)
		{
			Input.mousePosition = at;
			Input.held = true;
			Input.downFrame = Time.frameCount + 1;
			pressed = g != null && g.collider != null && g.collider.enabled ? g : null;
			if (pressed != null) mouseMessages.Add(new KeyValuePair<GameObject, string>(g, "OnMouseDown"));
			Frame();
		}
		static void Release(bool asButton)
		{
			Input.held = false;
			Input.upFrame = Time.frameCount + 1;
			if (pressed != null) {
				mouseMessages.Add(new KeyValuePair<GameObject, string>(pressed, "OnMouseUp"));
				if (asButton) mouseMessages.Add(new KeyValuePair<GameObject, string>(pressed, "OnMouseUpAsButton"));
			}
			pressed = null;
			Frame();
		}
		static bool Over(GameObject g)
		{
			var cam = Camera.main;
			var c = g ? g.collider : null;
			float d;
			return cam != null && c != null && c.bounds.IntersectRay(cam.ScreenPointToRay(Input.mousePosition), out d);
		}
		public static string Tap(string name)
		{
			var g = FindTarget(name);
			if (g == null) return "no active object called " + name;
			Press(g, ScreenPointOf(g));
			Frame(); // a click holds the button for a frame at least
			Release(true);
			RunFrames(3);
			return null;
		}
		public static string Drag(string name, string to)
		{
			var g = FindTarget(name);
			if (g == null) return "no active object called " + name;
			var t = FindTarget(to);
			if (t == null) return "no active object called " + to;
			Vector3 a = ScreenPointOf(g), b = ScreenPointOf(t);
			Press(g, a);
			for (int i = 1; i <= 10; i++) {
				Input.mousePosition = Vector3.Lerp(a, b, i / 10f);
				// OnMouseDrag is sent only on these moving frames, not on the frame Press runs or
				// the extra frame a Tap holds; Unity sends it on every frame the button is held
				// after a press on the collider.
				if (pressed != null) mouseMessages.Add(new KeyValuePair<GameObject, string>(g, "OnMouseDrag"));
				Frame();
			}
			Release(Over(g));
			RunFrames(3);
			return null;
		}
		public static void MouseDown(Vector3 screenPos)
		{
			Input.mousePosition = screenPos;
			var cam = Camera.main;
			RaycastHit hit;
			GameObject g = null;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit)) g = hit.collider.gameObject;
			Press(g, screenPos);
		}
		public static void MouseUp()
		{
			var cam = Camera.main;
			RaycastHit hit;
			bool over = pressed != null && cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.gameObject == pressed;
			Release(over);
		}
		public static void KeyEscape()
		{
			Input.keyFrame = Time.frameCount + 1;
			Input.key = KeyCode.Escape;
			Frame();
		}

		// ---- screen text ----
		public static string Show()
		{
			var sb = new StringBuilder();
			sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
			var live = Live().Where(g => g.activeInHierarchy).ToArray();
			foreach (var g in live)
				foreach (var c in g.comps)
					if (c is IShownText st && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled) && !string.IsNullOrEmpty(st.ShownText))
						sb.Append("text: ").Append(st.ShownText).Append('\n');
			guiText.Clear();
			recordGUI = true;
			// OnGUI runs only here, once each time Show is called, to collect labels; Unity calls
			// it every frame, once or more per GUI event.
			try { foreach (var b in behaviours.ToArray()) if (b.isOn && !b.destroyed) Call(b, "OnGUI"); }
			finally { recordGUI = false; }
			foreach (var l in guiText) sb.Append("label: ").Append(l).Append('\n');
			foreach (var g in live) {
				var col = g.collider;
				if (col == null || !col.enabled || g.layer == 2) continue;
				if (g.comps.OfType<MonoBehaviour>().Any(b => Method(b.GetType(), "OnMouseDown", 0) != null || Method(b.GetType(), "OnMouseUp", 0) != null
					|| Method(b.GetType(), "OnMouseUpAsButton", 0) != null || Method(b.GetType(), "OnMouseDrag", 0) != null))
					sb.Append("button: ").Append(g.name).Append('\n');
			}
			return sb.ToString();
		}

		// ---- quit, reset ----
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			QuitRequested = true;
		}
		public static void Reset()
		{
			foreach (var g in Live().Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
			foreach (var g in objects) g.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroyQueue.Clear();
			mouseMessages.Clear();
			pending = null;
			assetDepth = 0;
			pressed = null;
			pendingLevel = null;
			QuitRequested = false;
			ErrorCount = 0;
			Resources.ClearCache();
			Time.Reset();
			Input.Reset();
			Random.seed = Random.DefaultSeed;
			Screen.width = 1280; Screen.height = 720;
			Application.loadedLevelName = "";
		}
	}
}
