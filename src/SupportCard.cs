/*
 * A draggable card that spends souls to place a unit on a tile. Each frame, outside its cooldown,
 * the card is white and draggable only while the GUI's soul score covers its cost. On drop, a ray
 * hit on a WalkingTable collider named x:y becomes a one-slot area. The unit type, looked up by
 * the card's name, sets the tile-check mode. A free tile with enough souls starts creation,
 * deducts the cost and begins the delay. Every drop returns the card to its pre-drag position.
 */
using UnityEngine;
using System.Collections;

public class SupportCard : DragableObject {

	public int cost;
	public float delay = 3f;
	private bool _isDelaying;

	protected override void Start() {
		base.Start ();
	}

	protected override void Update() {
		base.Update ();
		
		if( ! _isDelaying ) {
			if( CheckSoul() ) {
				sprite.color = Color.white;
				_canDragaable = true;
			} else {
				sprite.color = Color.grey;
				_canDragaable = false;
			}
		}

	}

	protected override void ImplementDraggableObject () {
		base.ImplementDraggableObject();

		Ray displayRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit displayHit;
		// Here 9 is a bit mask, selecting layers 0 and 3. It is not layer number 9.
		if(Physics.Raycast(displayRay, out displayHit, 1000f, 9)) {
			if(displayHit.collider.tag == "WalkingTable") {
				string[] nameColliderSplit = displayHit.collider.name.Split(':');
				TileArea area = new TileArea() {
					x = int.Parse(nameColliderSplit[0]),
					y = int.Parse(nameColliderSplit[1]),
					numSlotWidth = 1,
					numSlotHeight = 1
				};
				Status.UnitType unitType = UnitManager.ShareUnitConfig.unitsConfig_Dict[ this.name ].unitType;
				bool isOnetiles = false;
				if(unitType == Status.UnitType.soldier) {
					isOnetiles = true;
				}
				bool isEmpty = TileBeh.CheckTileStatus(area, isOnetiles);
				bool isAllowed = CheckSoul();

				if(_isDropObject) {
					if( isEmpty && isAllowed ) {
						Vector3 areaPos = TileBeh.GetAreaPosition(area);
						
						if(unitType == Status.UnitType.soldier) {
							StartCoroutine_Auto( UnitManager.GetInstance.CreateUnitOnWalkableArea(this.gameObject.name, areaPos) );
							GUIManager.GetInstance.RemoveSouls(cost);
							StartCoroutine_Auto( StartingDelay() );
						} else {
							// Non-soldiers mark the tile as occupied before their creation
							// coroutine starts. The soldier branch leaves the tile unmarked.
							TileBeh.SetNoEmptyArea(area);
							StartCoroutine_Auto( UnitManager.GetInstance.CreateTrapOnWalkableArea(this.gameObject.name, areaPos, area) );
							GUIManager.GetInstance.RemoveSouls(cost);
							StartCoroutine_Auto( StartingDelay() );
						}
					}
					area = null;
					_isDropObject = false;
					_isDraggable = false;
					this.transform.localPosition = originalPos;
				}
			} else {
				if(_isDropObject) {
					_isDropObject = false;
					_isDraggable = false;
					this.transform.localPosition = originalPos;
				}
			}
		} else {
			if(_isDropObject) {
				_isDropObject = false;
				_isDraggable = false;
				this.transform.localPosition = originalPos;
			}
		}
		Debug.DrawLine(displayRay.origin, displayHit.point, Color.red);
	}

	private bool CheckSoul() {
		return GUIManager.GetInstance.soulsScore >= cost;
	}

	/// <summary>
	/// Greys out and locks the card for delay seconds. Meanwhile Update skips its soul check, and
	/// afterwards it re-enables the card if souls allow.
	/// </summary>
	protected System.Collections.IEnumerator StartingDelay() {
		sprite.color = Color.grey;
		_canDragaable = false;
		_isDelaying = true;
		yield return new WaitForSeconds(delay);
		_isDelaying = false;
	}
}
