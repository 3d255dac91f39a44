// Stand-in for HOTween: tweens that move a target's named property or field over game time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
		internal object endValue;
		internal EaseType? easeType;

		protected ABSTweenPlugin(object endVal, EaseType? easeType)
		{
			endValue = endVal;
			this.easeType = easeType;
		}

		// The value at eased factor e (1 = the end value exactly) from the start and current values.
		internal abstract object Evaluate(object start, object current, float e);
	}

	internal class PlugValue : ABSTweenPlugin
	{
		public PlugValue(object endVal) : base(endVal, null) { }

		internal override object Evaluate(object start, object current, float e)
		{
			if (e == 1) return start is float ? Convert.ToSingle(endValue) : endValue;
			if (start is Vector3) return (Vector3)start + ((Vector3)endValue - (Vector3)start) * e;
			if (start is Color) return (Color)start + ((Color)endValue - (Color)start) * e;
			return (float)start + (Convert.ToSingle(endValue) - (float)start) * e;
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3X : ABSTweenPlugin
	{
		public PlugVector3X(float endVal, EaseType easeType) : base(endVal, easeType) { }

		internal override object Evaluate(object start, object current, float e)
		{
			Vector3 v = (Vector3)current;
			float s = ((Vector3)start).x, end = (float)endValue;
			return new Vector3(e == 1 ? end : s + (end - s) * e, v.y, v.z);
		}
	}

	public class PlugVector3Y : ABSTweenPlugin
	{
		public PlugVector3Y(float endVal, EaseType easeType) : base(endVal, easeType) { }

		internal override object Evaluate(object start, object current, float e)
		{
			Vector3 v = (Vector3)current;
			float s = ((Vector3)start).y, end = (float)endValue;
			return new Vector3(v.x, e == 1 ? end : s + (end - s) * e, v.z);
		}
	}
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		/// <summary>
		/// This stub has only ten ease types, while HOTween itself also has others, such as
		/// EaseInOutQuad and the cubic, elastic and bounce eases.
		/// </summary>
		Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInExpo, EaseInBack, EaseOutBack, EaseInOutBack
	}

	/// <summary>
	/// Only Prop, Ease and OnComplete exist in this stub. HOTween's TweenParms also offers settings
	/// such as loops, a delay and update callbacks.
	/// </summary>
	public class TweenParms
	{
		internal List<KeyValuePair<string, ABSTweenPlugin>> props = new List<KeyValuePair<string, ABSTweenPlugin>>();
		internal EaseType easeType = HOTween.defEaseType;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			props.Add(new KeyValuePair<string, ABSTweenPlugin>(propName, endVal as ABSTweenPlugin ?? new PlugValue(endVal)));
			return this;
		}

		public TweenParms Ease(EaseType easeType) { this.easeType = easeType; return this; }

		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}

	/// <summary>
	/// Unlike HOTween's Tweener, this one has no public play, pause or kill calls. It runs until it
	/// ends or its target is destroyed.
	/// </summary>
	public class Tweener
	{
		internal object target;
		internal float duration, elapsed;
		internal TweenParms parms;
		MemberInfo[] members;
		object[] starts;

		object Get(int i) { return members[i] is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)members[i]).GetValue(target); }

		// Moves the target on by dt seconds; true when the tween has reached its end.
		internal bool Step(float dt)
		{
			if (members == null) {
				members = parms.props.ConvertAll(kv => (MemberInfo)target.GetType().GetProperty(kv.Key) ?? target.GetType().GetField(kv.Key)).ToArray();
				starts = new object[members.Length];
				for (int i = 0; i < members.Length; i++) starts[i] = Get(i);
			}
			elapsed += dt;
			float t = duration > 0 ? Mathf.Min(elapsed / duration, 1) : 1;
			for (int i = 0; i < members.Length; i++) {
				ABSTweenPlugin plug = parms.props[i].Value;
				float e = t == 1 ? 1 : HOTween.Ease(plug.easeType ?? parms.easeType, t);
				object value = plug.Evaluate(starts[i], Get(i), e);
				if (members[i] is PropertyInfo p) p.SetValue(target, value); else ((FieldInfo)members[i]).SetValue(target, value);
			}
			return t == 1;
		}
	}

	public static class HOTween
	{
		public static EaseType defEaseType = EaseType.EaseOutQuad;
		static List<Tweener> tweens = new List<Tweener>();

		static HOTween() { EngineHost.FrameUpdate += Update; }

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener tweener = new Tweener { target = p_target, duration = p_duration, parms = p_parms };
			tweens.Add(tweener);
			return tweener;
		}

		public static bool IsTweening(object p_target)
		{
			return tweens.Exists(tweener => tweener.target == p_target);
		}

		// Runs once a frame: a tween whose target was destroyed is dropped silently.
		static void Update()
		{
			foreach (Tweener tweener in tweens.ToArray()) {
				if (tweener.target is UnityEngine.Object obj && obj == null) { tweens.Remove(tweener); continue; }
				if (!tweener.Step(Time.deltaTime)) continue;
				tweens.Remove(tweener);
				if (tweener.parms.onComplete != null) tweener.parms.onComplete();
			}
		}

		internal static float Ease(EaseType ease, float t)
		{
			const float s = 1.70158f, s2 = s * 1.525f, halfPi = Mathf.PI / 2;
			switch (ease) {
			case EaseType.EaseInSine: return 1 - Mathf.Cos(t * halfPi);
			case EaseType.EaseOutSine: return Mathf.Sin(t * halfPi);
			case EaseType.EaseInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
			case EaseType.EaseInQuad: return t * t;
			case EaseType.EaseOutQuad: return -t * (t - 2);
			case EaseType.EaseInExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			case EaseType.EaseInBack: return t * t * ((s + 1) * t - s);
			case EaseType.EaseOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			case EaseType.EaseInOutBack:
				t *= 2;
				if (t < 1) return 0.5f * t * t * ((s2 + 1) * t - s2);
				t -= 2; return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
			default: return t;
			}
		}
	}
}
