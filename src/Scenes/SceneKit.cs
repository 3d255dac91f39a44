/*
 * Creates scene objects in code with placeholder art: one builder makes and places a GameObject,
 * and the others call it and add sprites, text, colliders, buttons, cameras or a controller.
 * Coordinates are world coordinates for an object without a parent and local ones under a parent.
 * Fields that are not public are set through reflection.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Small builders that the scene and prefab code uses to lay out objects with blank art.
/// </summary>
public static class SceneKit
{
	public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject obj = new GameObject(name);
		// A null parent leaves the object at the scene root, so the position set below is in world
		// space.
		if (parent != null)
			obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	/// <summary>
	/// A null GameObject throws here on parent.transform. Callers pass (Transform)null instead,
	/// which also picks the first overload where a bare null would be ambiguous.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		return Obj(name, parent.transform, x, y, z);
	}

	public static tk2dSprite Sprite(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		return Obj(name, parent, x, y, z).AddComponent<tk2dSprite>();
	}

	public static tk2dTextMesh Text(string name, Transform parent, string text, float x = 0, float y = 0, float z = 0)
	{
		tk2dTextMesh textmesh = Obj(name, parent, x, y, z).AddComponent<tk2dTextMesh>();
		textmesh.text = text;
		textmesh.Commit();
		return textmesh;
	}

	public static BoxCollider Box(GameObject obj, float width, float height)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		// Width and height span x and y, and the depth along z is fixed at 0.2.
		box.size = new Vector3(width, height, 0.2f);
		return box;
	}

	/// <summary>A tappable button: blank sprite, collider and Mz_GuiButtonBeh.</summary>
	public static Mz_GuiButtonBeh Button(string name, Transform parent, float x, float y, float z = 0, float width = 1.5f, float height = 1f)
	{
		tk2dSprite sprite = Sprite(name, parent, x, y, z);
		Box(sprite.gameObject, width, height);
		Mz_GuiButtonBeh button = sprite.gameObject.AddComponent<Mz_GuiButtonBeh>();
		// Keeping the sprite on the button lets SlotCardBox.EnableButton grey it out.
		button.sprite = sprite;
		return button;
	}

	/// <summary>The orthographic camera tagged MainCamera, carrying CameraControl.</summary>
	public static Camera MainCamera(float x = 0, float y = 0)
	{
		GameObject obj = Obj("Main Camera", (Transform)null, x, y, -100f);
		obj.tag = "MainCamera";
		Camera camera = obj.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 10f;
		obj.AddComponent<AudioSource>();
		obj.AddComponent<CameraControl>();
		return camera;
	}

	/// <summary>The object tagged GameController that carries the scene's stage class.</summary>
	public static T Controller<T>() where T : Component
	{
		GameObject obj = Obj("GameController", (Transform)null);
		obj.tag = "GameController";
		obj.AddComponent<AudioSource>();
		return obj.AddComponent<T>();
	}

	/// <summary>An inactive panel at local (0, 0, -4).</summary>
	internal static GameObject Window(string name, Transform parent)
	{
		// At z -4 the panel sits in front of buttons at z 0, and it stays hidden until something
		// activates it.
		GameObject window = Obj(name, parent, 0, 0, -4);
		window.SetActive(false);
		return window;
	}

	internal static void SetField(object target, string field, object value)
	{
		// GetField returns null for a wrong name, and the SetValue call then throws
		// NullReferenceException. Private fields such as CardBeh's _allowCardRollbackToOldPos are
		// reached this way.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	internal static AudioClip EmptyClip(string name)
	{
		return AudioClip.Create(name, 1, 1, 44100, false, false);
	}
}
