/*
 * Base behaviour for the game's scenes. A scene change uses the enum member's name as the level
 * name. The audio toggles persist in PlayerPrefs, and InitializeAudio builds the background and
 * effect audio objects, muting music from the saved setting. Each frame, Update raises
 * escapeCommandEvent, caches the first touch and tracks a mouse drag that subclasses act on in
 * MovingCameraTransform.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every stage: scene changes, escape key, background audio and the mouse drag that pans the camera.
/// </summary>
public class Mz_BaseScene : MonoBehaviour
{
	public enum ScenesInstance { MainMenu, WorldMap, SelectHero, SelectHelper, BattleStage };

	public static bool ToggleMusicAudio { get { return PlayerPrefs.GetInt("ToggleMusicAudio", GUIOptionsManager.AUDIO_ON_ID) == GUIOptionsManager.AUDIO_ON_ID; } }
	public static bool ToggleEffectAudio { get { return PlayerPrefs.GetInt("ToggleEffectAudio", GUIOptionsManager.AUDIO_ON_ID) == GUIOptionsManager.AUDIO_ON_ID; } }

	public event Action escapeCommandEvent;

	public AudioClip background_clip;
	protected GameObject audioBackground_Obj;
	public AudioEffectManager audioEffect;

	protected Touch touch;
	protected bool _isDragMove;
	protected Vector3 currentMousePos;
	protected Vector3 originalPos;

	public IEnumerator GotoOtherStage(ScenesInstance nextScene)
	{
		// Loads synchronously by the member's name, so WorldMap loads the level named "WorldMap";
		// the coroutine then ends at once.
		Application.LoadLevel(nextScene.ToString());
		yield break;
	}

	protected void InitializeAudio()
	{
		if (audioBackground_Obj == null)
		{
			audioBackground_Obj = new GameObject("AudioBackground");
			audioBackground_Obj.AddComponent<AudioSource>();
		}
		// Applies the saved music setting on every call, even when the object already existed.
		audioBackground_Obj.audio.mute = !ToggleMusicAudio;
		if (audioEffect == null)
			audioEffect = new GameObject("AudioEffect").AddComponent<AudioEffectManager>();
	}

	public void SetToggleMusicAudio()
	{
		// Flips the stored flag by writing the opposite of the current value. With nothing saved,
		// the value reads as on, so the first call writes off.
		PlayerPrefs.SetInt("ToggleMusicAudio", ToggleMusicAudio ? GUIOptionsManager.AUDIO_OFF_ID : GUIOptionsManager.AUDIO_ON_ID);
		PlayerPrefs.Save();
		if (audioBackground_Obj != null)
			audioBackground_Obj.audio.mute = !ToggleMusicAudio;
	}

	public void SetToggleEffectsAudio()
	{
		PlayerPrefs.SetInt("ToggleEffectAudio", ToggleEffectAudio ? GUIOptionsManager.AUDIO_OFF_ID : GUIOptionsManager.AUDIO_ON_ID);
		PlayerPrefs.Save();
	}

	public virtual void OnInput(string nameInput) { }

	protected virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && escapeCommandEvent != null)
			escapeCommandEvent();

		if (Input.touchCount > 0)
			touch = Input.GetTouch(0);

		// A press on empty space (no collider under the mouse) starts a drag of the camera.
		if (Input.GetMouseButtonDown(0))
		{
			originalPos = currentMousePos = Input.mousePosition;
			// With no main camera, _isDragMove stays false and no drag starts.
			_isDragMove = Camera.main != null && !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition));
		}
		else if (Input.GetMouseButton(0))
		{
			if (_isDragMove)
			{
				currentMousePos = Input.mousePosition;
				MovingCameraTransform();
			}
		}
		else
			_isDragMove = false;
	}

	protected virtual void MovingCameraTransform() { }

	protected virtual void OnDestroy()
	{
		escapeCommandEvent = null;
	}

	protected virtual void OnApplicationPause(bool pauseStatus) { }

	protected virtual void OnApplicationQuit() { }
}
