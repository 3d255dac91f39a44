/*
 * Makes a card draggable and, on each drag step, casts a ray forward from the card's position to
 * find where it was dropped. Dropping on the object tagged SelectedCardBox asks the box singleton
 * to add the card by its GameObject name, and the card is greyed out when that succeeds. A
 * selected card dropped anywhere else asks the box to remove it. An unselected card dropped
 * elsewhere snaps back to its original position.
 */
using UnityEngine;

public class CardBeh : DragableObject {

	internal bool _isSelected;

	[SerializeField]
	private bool _allowCardRollbackToOldPos;

	protected override void Start () {
		base.Start ();
		_canDragaable = true;
	}

	protected override void Update () {
		base.Update ();
	}

	/// <summary>
	/// False turns off dragging and the collider, so the card can no longer be clicked, and tints
	/// it grey. True restores all three.
	/// </summary>
	internal void SetActiveStatus(bool _status) {
		if(!_status) {
			this._canDragaable = false;
			this.collider.enabled = false;
			sprite.color = Color.grey;
		} else {
			if(_status) {
				this._canDragaable = true;
				this.collider.enabled = true;
				sprite.color = Color.white;
			}
		}
	}

	protected override void ImplementDraggableObject () {
		base.ImplementDraggableObject ();

		Ray debugRay = new Ray(this.transform.position, Vector3.forward);
		Debug.DrawRay(debugRay.origin, Vector3.forward * 100, Color.red);
		RaycastHit displayHit;
		if(Physics.Raycast(debugRay, out displayHit, 100f)) {
			if(displayHit.collider.tag == "SelectedCardBox") {
				if(_isDropObject) {
					_isDropObject = false;
					_isDraggable = false;

					if(_allowCardRollbackToOldPos) {
						this.transform.localPosition = originalPos;
						this.gameObject.layer = LayerMask.NameToLayer("TransparentFX"); // for drag
					}
					bool result = Base_SelectedCardBox.GetInstance.AddCard(this.gameObject.name);
					if(result) {
						SetActiveStatus(false);
					}
				}
			} else {
				if(_isSelected) {
					if(_isDropObject) {
						Debug.Log("Drop card on ther collider object.");
						Base_SelectedCardBox.GetInstance.RemoveCard(this.gameObject.name);
					}
				} else { // not selectd
					if(_isDropObject) {
						this.transform.localPosition = originalPos;
						_isDropObject = false;
						_isDraggable = false;		
						this.gameObject.layer = LayerMask.NameToLayer("TransparentFX"); // for drag
					}
				}
			}
		} else {
			if(_isSelected) {
				if(_isDropObject) {
					Debug.Log("Drop card on ther collider object.");
					Base_SelectedCardBox.GetInstance.RemoveCard(this.gameObject.name);
				}
			} else { // not selectd
				if(_isDropObject) {
					this.transform.localPosition = originalPos;
					_isDropObject = false;
					_isDraggable = false;			
					this.gameObject.layer = LayerMask.NameToLayer("TransparentFX"); // for drag
				}
			}
		}
	}
	
	protected override void OnMouseDown () {
		base.OnMouseDown ();
		// Records the pre-drag position on every press so the drop branches can restore it.
		originalPos = this.transform.localPosition;
		sprite.color = Color.grey;
	}

	protected override void OnMouseUp () {
		base.OnMouseUp ();
		sprite.color = Color.white;
	}

	protected override void OnMouseUpAsButton () {
		base.OnMouseUpAsButton ();
		sprite.color = Color.white;
	}
}
