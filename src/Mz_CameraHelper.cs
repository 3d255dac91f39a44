/*
 * Screen aspect ratio, and a float comparison with a tolerance of 0.01.
 */
using UnityEngine;

public static class Mz_CameraHelper
{
	public static float GetCurrentRatio { get { return (float)Screen.width / Screen.height; } }

	public static bool IsApproximately(float a, float b)
	{
		return Mathf.Abs(a - b) < 0.01f;
	}
}
