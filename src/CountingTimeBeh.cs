using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts duration down in game time while canUpdatable, shows the whole seconds left, raises
/// countingTimeComplete_event once at zero and then removes itself.
/// </summary>
public class CountingTimeBeh : MonoBehaviour
{
	public static List<CountingTimeBeh> countingTimeBeh_list = new List<CountingTimeBeh>();

	public float duration;
	public tk2dTextMesh displayTimeRemain_Textmesh;
	public bool canUpdatable = true;
	public event Action countingTimeComplete_event;

	private void Update()
	{
		if (!canUpdatable)
			return;
		duration -= Time.deltaTime;
		if (displayTimeRemain_Textmesh) {
			displayTimeRemain_Textmesh.text = Mathf.CeilToInt(Mathf.Max(duration, 0)).ToString();
			displayTimeRemain_Textmesh.Commit();
		}
		if (duration <= 0) {
			if (countingTimeComplete_event != null)
				countingTimeComplete_event();
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		countingTimeBeh_list.Remove(this);
	}
}
