/*
 * A draggable shovel card that removes a placed non-soldier unit from the tile it is dropped on.
 * InitSingleton builds the one instance from a resource prefab under a GUI slot. On drop, the
 * mouse ray is tested against the tile layer and the hit collider's name is parsed as x:y. For an
 * occupied tile, the matching unit and area are stored, the handler is subscribed and the shovel
 * window opens. The removal happens only when OnDestroyUnit_event is raised later. The handler
 * then destroys the unit, frees the tile and unsubscribes itself.
 */
using UnityEngine;

public class ShovelCard : DragableObject {

	// Singleton
	private static ShovelCard instance;

	private MonsterBeh destroyItem;
	private TileArea destroyArea;

	#region Constructor
	/// <summary>
	/// This getter does not create the instance. Before InitSingleton runs, it logs an error and
	/// returns null.
	/// </summary>
	public static ShovelCard Get_instance {
		get {
			if(instance == null) {
				Debug.LogError("ShovelCard is null");
			}
			return instance;
		}
	}
	#endregion

	/// <summary>
	/// Use to init singleton of this class. REMEMBER to call not in other class's constructor functions.
	/// </summary>
	public static void InitSingleton() {
		if(instance == null) {
			var go = Instantiate(Resources.Load("Prototypes/GUI/Shovel_card", typeof(GameObject))) as GameObject;
			// The card is parented to slot 8 of the GUI's support card transforms, so that array
			// must hold at least nine entries.
			go.transform.parent = GUIManager.GetInstance.supportCard_transform[8];
			go.transform.localPosition = new Vector3(0f, -1.3f, 0f);
			go.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			go.name = "Shovel";
			go.layer = LayerMask.NameToLayer("GUI");
			instance = go.GetComponent<ShovelCard>();
			instance.sprite.SetSprite( "Shovel" );
			instance.sprite.scale = new Vector3(0.4f, 0.4f, 1f);
		}
	}

	#region Event
	public event System.Action destroyUnit_event;
	public virtual void OnDestroyUnit_event() {
		if(destroyUnit_event != null) {
			destroyUnit_event();
		}
	}
	#endregion
	/// <summary>
	/// Clears the stored target unit and area and unsubscribes the handler, so the next drop starts
	/// from a clean state.
	/// </summary>
	public void RemoveDestroyUnitEvent() {
		this.destroyItem = null;
		this.destroyArea = null;
		this.destroyUnit_event -= Handle_destroyUnit_event;
	}
	protected override void ImplementDraggableObject () {
		base.ImplementDraggableObject ();

		Ray displayRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit displayHit;

		if(Physics.Raycast(displayRay, out displayHit, float.PositiveInfinity, 1 << OrthographicTilemapEngine.TILE_LAYER)) {
			if(displayHit.collider.tag == "WalkingTable") {
				// Tile colliders must be named in the form "x:y". For example, "3:5" gives x 3 and
				// y 5. Any other form makes int.Parse or the index throw.
				string[] nameColliderSplit = displayHit.collider.name.Split(':');
				TileArea area = new TileArea() {
					x = int.Parse(nameColliderSplit[0]),
					y = int.Parse(nameColliderSplit[1]),
					numSlotWidth = 1,
					numSlotHeight = 1
				};
				bool isEmpty = TileBeh.CheckTileStatus(area, false);

				if(_isDropObject) {
					if(!isEmpty) {
						// Only traps and walls hold tiles, one to a tile, so one unit matches and
						// the handler is subscribed once; soldiers hold no tile.
						foreach(MonsterBeh item in UnitManager.GetInstance.list_ofUnits) {
							if(item.stat.unitType != Status.UnitType.soldier && item.tileArea.x == area.x && item.tileArea.y == area.y) {
								destroyItem = item;
								destroyArea = area;
								destroyUnit_event += Handle_destroyUnit_event;
								GUIManager.GetInstance.SetActiveShovelWindow(item);
							}
						}
					}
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
	private void Handle_destroyUnit_event () {
		UnitManager.GetInstance.list_ofUnits.Remove( this.destroyItem );
		GameObject.Destroy( this.destroyItem.gameObject );
		TileBeh.SetEmptyArea( this.destroyArea );
		RemoveDestroyUnitEvent();
	}
	protected override void OnMouseDrag () {
		base.OnMouseDrag ();
		sprite.SetSprite("Shovel_drag");
		this.transform.localScale = Vector3.one * 2f;
	}
	protected override void OnMouseUpAsButton () {
		base.OnMouseUpAsButton ();
		sprite.SetSprite("Shovel");
		this.transform.localScale = originalScale;
	}
}
