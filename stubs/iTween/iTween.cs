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
	bool started;
	float time, elapsed;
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
		// An "easetype" entry in args is ignored and the default always applies; the real iTween
		// uses that entry when it is given.
		tween.easeType = Defaults.easeType;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) { tween.enabled = false; Destroy(tween); }
	}

	void Update()
	{
		if (!started) {
			started = true;
			from = transform.position;
			to = (Vector3)args["position"];
			time = System.Convert.ToSingle(args["time"]);
		}
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Min(elapsed / time, 1) : 1;
		if (t < 1) {
			float e = easeType == EaseType.linear ? t : 1 - Mathf.Pow(2, -10 * t);
			transform.position = from + (to - from) * e;
			return;
		}
		transform.position = to;
		enabled = false;
		Destroy(this);
		if (args["oncomplete"] is string) {
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
