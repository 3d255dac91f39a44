// Stand-in for iTween: MoveTo moves a GameObject over game time and reports arrival by SendMessage.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	public static class Defaults
	{
		public static EaseType easeType = EaseType.easeOutExpo;
	}

	Hashtable args;
	bool started, isLocal;
	float time, delay, elapsed;
	EaseType easeType;
	Vector3 from, to;

	public static void Init(GameObject target) { }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// A new MoveTo replaces the one that the object is running.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.delay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0;
		object ease = args["easetype"];
		tween.easeType = ease == null ? Defaults.easeType : ease is string ? (EaseType)System.Enum.Parse(typeof(EaseType), (string)ease) : (EaseType)ease;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) { tween.enabled = false; Destroy(tween); }
	}

	Vector3 Position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set { if (isLocal) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		if (!started) {
			started = true;
			from = Position;
			object p = args["position"];
			to = p == null ? from : p is Transform ? (isLocal ? ((Transform)p).localPosition : ((Transform)p).position) : (Vector3)p;
			if (args.Contains("x")) to.x = System.Convert.ToSingle(args["x"]);
			if (args.Contains("y")) to.y = System.Convert.ToSingle(args["y"]);
			if (args.Contains("z")) to.z = System.Convert.ToSingle(args["z"]);
			time = args.Contains("speed") ? Vector3.Distance(from, to) / System.Convert.ToSingle(args["speed"])
				: args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		}
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Min(elapsed / time, 1) : 1;
		if (t < 1) {
			float e = easeType == EaseType.linear ? t : 1 - Mathf.Pow(2, -10 * t);
			Position = from + (to - from) * e;
			return;
		}
		Position = to;
		enabled = false;
		Destroy(this);
		if (args["oncomplete"] is string) {
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
