using UnityEngine;

/// <summary>
/// A card that follows the mouse while dragged; on release the subclass decides what the drop does.
/// </summary>
public class DragableObject : MonoBehaviour {

	public tk2dSprite sprite;

	protected bool _canDragaable = true;
	protected bool _isDraggable;
	protected bool _isDropObject;

	protected Vector3 originalPos;
	protected Vector3 originalScale;

	private int _layer;

	protected virtual void Start () {
		originalPos = transform.localPosition;
		originalScale = transform.localScale;
	}

	/// <summary>A drop is decided in the next Update, after the release handlers have run.</summary>
	protected virtual void Update () {
		if (_isDropObject) {
			ImplementDraggableObject ();
			gameObject.layer = _layer;
		}
	}

	protected virtual void OnMouseDown () {
	}

	protected virtual void OnMouseDrag () {
		if (!_canDragaable)
			return;
		if (!_isDraggable) {
			_isDraggable = true;
			// Out of the raycasts' way, so they find what lies under the card.
			_layer = gameObject.layer;
			gameObject.layer = 2;
		}
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		transform.position = new Vector3 (pos.x, pos.y, transform.position.z);
	}

	protected virtual void OnMouseUp () {
		_isDropObject = _isDraggable;
	}

	protected virtual void OnMouseUpAsButton () {
	}

	protected virtual void ImplementDraggableObject () {
	}
}
