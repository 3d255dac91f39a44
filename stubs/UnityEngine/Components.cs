// Stand-in for the Unity engine: Camera, colliders and raycasts, renderers, audio, assets and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main {
			get {
				foreach (var g in EngineHost.Live())
					if (g.CompareTag("MainCamera") && g.activeInHierarchy) { var c = g.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}

		/// <summary>
		/// Always orthographic: orthographic and rect are ignored and aspect is always screen width
		/// over height, while Unity projects a perspective camera through its field of view and
		/// maps points into the camera's rect.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var t = transform;
			float h = orthographicSize * 2f, w = h * aspect;
			return t.position + t.right * ((p.x / Screen.width - 0.5f) * w) + t.up * ((p.y / Screen.height - 0.5f) * h) + t.forward * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var t = transform;
			Vector3 d = p - t.position;
			float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3((Vector3.Dot(d, t.right) / w + 0.5f) * Screen.width, (Vector3.Dot(d, t.up) / h + 0.5f) * Screen.height, Vector3.Dot(d, t.forward));
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer;

		internal static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			var b = c.bounds;
			float d;
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance) return false;
			hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			return true;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var g in EngineHost.Live()) {
				if ((layerMask & (1 << g.layer)) == 0 || !g.activeInHierarchy) continue;
				foreach (var c in g.GetComponents<Collider>()) {
					RaycastHit h;
					if (c.enabled && Hit(c, ray, distance, out h)) hits.Add(h);
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "GUI" };
		public static int NameToLayer(string layerName) { int i = Array.IndexOf(names, layerName); return string.IsNullOrEmpty(layerName) ? -1 : i; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }

	public class Texture2D : Object { }

	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text { get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public static int OneShotCount;
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Nothing plays, so isPlaying stays true after Play with a clip; in Unity it turns false
		/// when a clip that does not loop ends.
		/// </summary>
		public void Play() { if (clip != null) playing = true; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// Only counts the call; the clip and volume are ignored, where Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { OneShotCount++; }
	}

	public class ParticleEmitter : Component
	{
		public Vector3 worldVelocity;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		public static void Register(string path, Func<GameObject> build) { builders[path] = build; templates.Remove(path); }
		internal static void ClearCache() { templates.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			var type = systemTypeInstance ?? typeof(Object);
			Func<GameObject> build;
			if (builders.TryGetValue(path, out build)) {
				GameObject t;
				if (!templates.TryGetValue(path, out t) || t.destroyed) {
					t = EngineHost.BuildAsset(build);
					t.builder = build;
					templates[path] = t;
				}
				if (type.IsAssignableFrom(typeof(GameObject))) return t;
				return typeof(Component).IsAssignableFrom(type) ? t.GetComponent(type) : null;
			}
			// Without a registered builder, only a TextAsset read from disk is given, and only
			// when the type asked is Object; Unity also loads a TextAsset asked for by its own
			// type.
			return type == typeof(Object) ? ReadText(path) : null;
		}
		static TextAsset ReadText(string path)
		{
			string root = Application.dataPath;
			if (!Directory.Exists(root)) return null;
			foreach (var res in Directory.GetDirectories(root, "Resources", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal)) {
				string full = Path.Combine(res, path), dir = Path.GetDirectoryName(full);
				if (!Directory.Exists(dir)) continue;
				string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
				if (file != null) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			}
			return null;
		}
	}
}
