using System;
using UnityEngine;

/// <summary>
/// A tappable button: raises clickEvent, or, with no handler, passes its name to the scene's OnInput.
/// </summary>
public class Mz_GuiButtonBeh : MonoBehaviour
{
	public event EventHandler clickEvent;
	public tk2dSprite sprite;
	public bool _isEnable = true;

	void OnMouseUpAsButton()
	{
		if (!_isEnable)
			return;
		if (clickEvent != null)
		{
			clickEvent(this, EventArgs.Empty);
			return;
		}
		GameObject controller = GameObject.FindGameObjectWithTag("GameController");
		Mz_BaseScene scene = controller != null ? controller.GetComponent<Mz_BaseScene>() : null;
		if (scene != null)
			scene.OnInput(gameObject.name);
	}
}
