using UnityEngine;

/// <summary>
/// The scene's source of one-shot sound effects; silent while effects are toggled off.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioEffectManager : MonoBehaviour
{
	public void PlayOnecSound(AudioClip clip)
	{
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot(clip);
	}
}
