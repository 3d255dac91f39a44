using UnityEngine;

/// <summary>
/// Stretches a full-screen object's width from the 16:9 layout to the current screen ratio.
/// </summary>
public static class Mz_ResizeScale
{
	public static void ResizingScale(Transform target)
	{
		Vector3 scale = target.localScale;
		target.localScale = new Vector3(scale.x * Mz_CameraHelper.GetCurrentRatio / (16f / 9f), scale.y, scale.z);
	}
}
