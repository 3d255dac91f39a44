using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A released soul floats up from where it was set and is removed when it arrives.
/// </summary>
public class ReleaseSoul : MonoBehaviour
{
	public void setPositionSoul(Vector3 pos, GameObject soul)
	{
		soul.transform.position = pos + Vector3.back;
		HOTween.To(soul.transform, 1f, new TweenParms().Prop("position", pos + new Vector3(0, 3f, -1f))
			.OnComplete(() => Destroy(soul)));
	}
}
