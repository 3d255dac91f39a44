/*
 * Runs the helper-card selection scene: it shows the cards in a horizontally paged strip, lets the
 * player unlock cards and buy extra card slots with gold, and saves the chosen helpers before
 * moving to the world map. Start wires the buttons, sizes the clipping camera for the screen ratio
 * and shows the gold. It then starts two coroutines: LoadCardBehFormListOfCardsT fills the
 * per-card lookups keyed by unit name, and InitPurChaseButtons restores unlocked cards, bought
 * slots and the saved team once those lookups exist. Each purchase reads and changes SaveManager's
 * gold, then persists through SaveManager.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using JsonFx.Json;
using UnityEngine;

public class SelectHelperStage : Mz_BaseScene {
	/// <summary>
	/// Cached component, found lazily by GetInstance and cleared in OnDestroy so that a later load
	/// of the scene looks it up again.
	/// </summary>
	private static  SelectHelperStage  Instance = null;
	
	public static Dictionary<string, object>  HelperCardDataDict;
	
	/// <summary>
	/// Unlock price in coins for each unit name. Every key must also be a loaded card name, because
	/// Handle_loadCardObjFromTransformAnchorComplete_Event indexes unlockBTTextmesh_Dict with these
	/// keys and throws KeyNotFoundException on a missing one.
	/// </summary>
	public readonly  Dictionary<string, int>  unlockCardPrices_Dict = new  Dictionary<string, int>() {
		{ UnitManager.Bowman		,700		},
		{ UnitManager.Spearman		,500		},
		{ UnitManager.Swordman		,0			},
		{ UnitManager.Wizard		,1200		},
		{ UnitManager.Mud			,1000		},
		{ UnitManager.Mole			,1500		},
		{ UnitManager.PunjiTraps	,2000		},
		{ UnitManager.BarrierSpikes	,3000		},
	};	
	
	/// <summary>
	/// Parent of all card objects, whose children are found by unit name; tweens and dragging move
	/// it along x to change page.
	/// </summary>
	public Transform  cards_transform;
	
	/// <summary>
	/// Local position captured in Start; the drag code keeps y and z at these values.
	/// </summary>
	Vector3  oriCardPos;
	
	/// <summary>
	/// These four lookups are filled together by LoadCardBehFormListOfCardsT, keyed by unit name.
	/// </summary>
	Dictionary< string, CardBeh >  cardBeh_Dict = new  Dictionary< string, CardBeh >();
	
	Dictionary< string, Mz_GuiButtonBeh >  unlock_BT_Dict = new  Dictionary< string, Mz_GuiButtonBeh >();
	Dictionary< string, tk2dTextMesh >  unlockBTTextmesh_Dict = new  Dictionary< string, tk2dTextMesh> ();
	Dictionary< string, tk2dTextMesh >  levelTextmesh_Dict = new  Dictionary< string, tk2dTextMesh> ();
	
	/// <summary>
	/// With the clamp in the right-arrow handler, currentPage stays 0 or 1.
	/// </summary>
	readonly int amountCardPages = 2;
	
	int currentPage = 0;
	
	/// <summary>
	/// True while a tween moves cards_transform; arrow clicks are ignored then, and each tween's
	/// OnComplete sets it back to false.
	/// </summary>
	bool _onMovingCard = false;
	
	/// <summary>
	/// Raised once by LoadCardBehFormListOfCardsT after all card lookups are filled.
	/// </summary>
	event System.Action  loadCardObjFromTransformAnchorComplete_Event;
	
	/// <summary>
	/// Keys of bought slots ("first" to "fourth"); ManagePurchasedInfo replaces it with saved data
	/// and each purchase appends to it.
	/// </summary>
	internal List<string>  list_purchasedSlot = new List<string>();
	
	public static SelectHelperStage GetInstance
	{
		get{
			if(Instance==null){
				// Throws NullReferenceException if no object has the GameController tag.
				GameObject _gameObj = GameObject.FindGameObjectWithTag ("GameController");
				Instance = _gameObj.GetComponent< SelectHelperStage>();
			}
			return Instance;
		}
	}

	protected override void OnDestroy ()  {
		base.OnDestroy ();
		Instance = null;
	}
	
	public Camera  clipingCamera;
	
	public Mz_GuiButtonBeh  selectLeft_button;
	public Mz_GuiButtonBeh  selectRight_button;
	
	public Mz_GuiButtonBeh  back_button;
	public Mz_GuiButtonBeh  play_button;
	
	public tk2dTextMesh  coin_textmesh;
	public Mz_GuiButtonBeh   cancel_button;
	public Mz_GuiButtonBeh   buy_button;
	public tk2dTextMesh  confirmationTextmesh;
	
	public GameObject  	unlockCardWindowUI;
	System.EventHandler  buyCard_event;
	System.EventHandler  cancelCard_event;
	
	void Start() {
		AdMob_androidPlugin.ShowBannerView ();
		
		if(HelperCardDataDict!=null){
			HelperCardDataDict.Clear();
		}
		
		// The drag bounds run from x 0 down to -20.8, the x values of pages 0 and 1.
		oriCardPos = cards_transform.localPosition;
		cardTStartPosX = 0.0f;
		cardTEndPosX = -20.8f;
		
		selectLeft_button.clickEvent += selectLeft_button_click_event;
		selectRight_button.clickEvent += selectRight_button_click_event;
		back_button.clickEvent += back_button_click_event;
		
		play_button.clickEvent += DoneButton_click_event;
		play_button.sprite.color = Color.grey;
		play_button._isEnable = false;
		
		escapeCommandEvent += Handle_escapeCommandEvent;
		
		InitializeAudio();
		
		AdjustCameraCliping();
		
		SynchronizeCoinData();
		
		// InitPurChaseButtons runs up to its first yield, then the loading loop runs in full; when
		// InitPurChaseButtons resumes a frame later, the card lookups it indexes are already
		// filled.
		StartCoroutine_Auto (InitPurChaseButtons());
		
		// The event is raised only after the load coroutine's one-frame yield, so this handler is
		// attached in time.
		loadCardObjFromTransformAnchorComplete_Event += Handle_loadCardObjFromTransformAnchorComplete_Event;
		
		StartCoroutine_Auto (LoadCardBehFormListOfCardsT ());
	}
	
	
	
	
	void Handle_loadCardObjFromTransformAnchorComplete_Event ()
	{
		// Writes each price onto that card's unlock-button label.
		foreach (KeyValuePair<string, int> _pair in unlockCardPrices_Dict) {
			unlockBTTextmesh_Dict[_pair.Key].text = _pair.Value.ToString ();
			unlockBTTextmesh_Dict[_pair.Key].Commit ();
		}
	}
	
	System.Collections.IEnumerator  LoadCardBehFormListOfCardsT()
	{
		// Each unit name needs a child of that name with Unlock_BT/TextMesh1 and Level_TextMesh
		// below it. Otherwise Find returns null and the next call throws. Add also throws on a
		// duplicate name.
		foreach (string item in UnitManager.AllUnitName_List) {
			Transform cardT = cards_transform.Find(item);
			Transform unlockButtonT = cardT.Find("Unlock_BT");
			Transform unlockBTTextmeshT = unlockButtonT.Find("TextMesh1");
			Transform lv_label_T = cardT.Find("Level_TextMesh");
			
			CardBeh  cardBeh = cardT.GetComponent < CardBeh >();
			// Every card starts inactive with its level label hidden; InitPurChaseButtons turns
			// unlocked ones back on.
			cardBeh.SetActiveStatus(false);
			cardBeh_Dict.Add(item, cardBeh);
			
			Mz_GuiButtonBeh unlock_BT = unlockButtonT.GetComponent < Mz_GuiButtonBeh >();
			unlock_BT_Dict.Add (item, unlock_BT);
			
			tk2dTextMesh textmesh = unlockBTTextmeshT.GetComponent < tk2dTextMesh >();
			unlockBTTextmesh_Dict.Add (item, textmesh);

			tk2dTextMesh levelTextmesh = lv_label_T.GetComponent < tk2dTextMesh >();
			levelTextmesh_Dict.Add (item, levelTextmesh);
			lv_label_T.gameObject.SetActive(false);
		}
		
		// Unlock clicks are hooked one frame later, after every lookup holds its card.
		yield return null;
		
		foreach (var item in unlock_BT_Dict) {
			item.Value.clickEvent += Handle_UnlockBT_click_event;
		}
		
		if(loadCardObjFromTransformAnchorComplete_Event != null){
			loadCardObjFromTransformAnchorComplete_Event();
		}
	}
	
	
	System.Collections.IEnumerator  RefreshLevelTextmeshOfCharacter()
	{
		// In debug mode a UnitConfig is created when none is shared, so that the loop below can
		// read levels.
		if(Main.RuntimeMode == Main.EnumRuntimeMode.DebugMode){
			Debug.LogWarning("Runing with debug mode !");
			if(UnitManager.ShareUnitConfig == null){
				UnitManager.ShareUnitConfig = new UnitConfig(true);
			}
		}
		
		// Only unlocked cards get a label; for example, level 2 of max 5 gives "Lv: 2/5".
		foreach (string _name in ManualManager.unlockUnitCards_list) {
			int _lv = UnitManager.ShareUnitConfig.unitsConfig_Dict[_name].level;
			int _maxLv = UnitManager.ShareUnitConfig.unitsConfig_Dict[_name].maxLevel;
			
			levelTextmesh_Dict[_name].text = "Lv: " + _lv + "/" + _maxLv;
		}
		
		yield return null;
	}
	
	System.Collections.IEnumerator  InitBattleCardTeam()
	{
		Base_SelectedCardBox.GetInstance.Init ();
		
		// Reads the JSON array of names that DoneButton_click_event wrote. Each name the box
		// accepts has its card on the strip set inactive.
		string[] savedHelpers = JsonFx.Json.JsonReader.Deserialize< string[] >( SaveManager.GetInstance.teamData.selectedHelperList );
		
		if(savedHelpers!=null && savedHelpers.Length!=0){
			foreach (string _name in savedHelpers) {
				bool _isSuccess = Base_SelectedCardBox.GetInstance.AddCard(_name);
				if(_isSuccess){
					cardBeh_Dict[_name].SetActiveStatus(false);
				}
			}	
		}
		
		yield return null;
	}
		
	/// <summary>
	/// Sets the clipping viewport by screen ratio (4:3, 3:2, 16:9, 16:10); the wider the screen,
	/// the narrower the centred rect. At 1.5 it spans x 0.15 to 0.85. Any other ratio keeps the
	/// camera's existing rect.
	/// </summary>
	void AdjustCameraCliping ()
	{
		float posY = 0.095f;
		float height = 0.8f;

		if (Mz_CameraHelper.IsApproximately (Mz_CameraHelper.GetCurrentRatio, 1.3333334f)) {
			clipingCamera.rect = new Rect (0.100f, posY, 0.8f, height);
		} else if (Mz_CameraHelper.IsApproximately (Mz_CameraHelper.GetCurrentRatio, 1.5f)) {
			clipingCamera.rect = new Rect (0.150f, posY, 0.7f, height);
		} else if (Mz_CameraHelper.IsApproximately (Mz_CameraHelper.GetCurrentRatio, 1.7777778f)) {
			clipingCamera.rect = new Rect (0.200f, posY, 0.6f, height);
		} else if (Mz_CameraHelper.IsApproximately (Mz_CameraHelper.GetCurrentRatio, 1.6f)) {
			clipingCamera.rect = new Rect (0.165f, posY, 0.67f, height);
		}
	}
	
	
	/// <summary>
	/// Escape leads to the same SelectHero scene as the back button.
	/// </summary>
	void  Handle_escapeCommandEvent ()
	{
		StartCoroutine_Auto (GotoOtherStage (Mz_BaseScene.ScenesInstance.SelectHero));
	}
	
	void SynchronizeCoinData()
	{
		coin_textmesh.text = SaveManager.GetInstance.gold.ToString();
		coin_textmesh.Commit();
	}
	
	internal void  ActiveUnAvailableCard(string _name)
	{
		cardBeh_Dict[_name].SetActiveStatus(true);
	}
	
	void  Handle_UnlockBT_click_event (object sender, System.EventArgs e)
	{
		// The unlock button's parent is the card object, and its name is the unit name used as the
		// key everywhere.
		Mz_GuiButtonBeh _button = sender as Mz_GuiButtonBeh;
		print ("@! Unlocking card click: "+  _button.transform.parent.name);
		unlockCardWindowUI.SetActive(true);
		unlockCardWindowMechanism( _button.transform.parent.name );
	}
	
	void  DoneButton_click_event (object sender, System.EventArgs e)
	{
		// Saved as a JSON array that InitBattleCardTeam reads back when the scene next opens.
		string _json = JsonWriter.Serialize( SupportCardBox.selectedSupportCards.Keys );
		SaveManager.GetInstance.teamData.selectedHelperList = _json;
		SaveManager.GetInstance.SaveTeamData();
		
		StartCoroutine_Auto ( GotoOtherStage(Mz_BaseScene.ScenesInstance.WorldMap) );
	}
	
	void  back_button_click_event (object sender, System.EventArgs e)
	{
		StartCoroutine_Auto ( GotoOtherStage(Mz_BaseScene.ScenesInstance.SelectHero) );
	}
	
	void  selectRight_button_click_event (object sender, System.EventArgs e)
	{
		if(_onMovingCard==true){
			return;
		}
		
		// The page is recomputed from the real position because dragging may have moved the strip.
		// For example, x = -15 gives 0.72, rounded to 1, so right does nothing and left tweens to
		// page 0.
		currentPage = Mathf.RoundToInt(cards_transform.localPosition.x / -20.8f);
		if(currentPage < amountCardPages-1 ){
			currentPage+=1;
			MoveRight();
		}
	}
	
	void  selectLeft_button_click_event (object sender, System.EventArgs e)
	{
		if(_onMovingCard==true){
			return;
		}
		
		currentPage = Mathf.RoundToInt(cards_transform.localPosition.x / -20.8f);
		if(currentPage>0){
			currentPage-=1;
			MoveLeft();
		}
	}
	
	void  MoveLeft()
	{
		Vector3 _pos = cards_transform.localPosition;
		
		HOTween.To(cards_transform, 1.0f,
			new TweenParms().Prop("localPosition", new Vector3(-20.8f * currentPage, _pos.y, _pos.z))
			.Ease(EaseType.EaseInOutSine)
			.OnComplete( ()=>{ _onMovingCard=false;} ) 
		);
		
		// The flag is set after the 1-second tween starts, and its OnComplete clears it.
		_onMovingCard = true;
	}
	
	void  MoveRight()
	{
		Vector3 _pos = cards_transform.localPosition;
		HOTween.To(cards_transform, 1.0f,
			new TweenParms().Prop("localPosition", new Vector3(-20.8f * currentPage, _pos.y, _pos.z))
			.Ease(EaseType.EaseInOutSine)
			.OnComplete( ()=>{ _onMovingCard=false;} ) 
		);
		
		_onMovingCard = true;
	}
	
	void  unlockCardWindowMechanism( string _name )
	{
		confirmationTextmesh.text = "Do you want to buy one card\n \"" + _name +  "\" for " + unlockCardPrices_Dict[_name]  +" coin ?";
		confirmationTextmesh.Commit();
		
		//---- cancel button
		cancel_button.clickEvent -= cancelCard_event;
		cancelCard_event = delegate {
			// Cancel also detaches the buy handler, so a later buy click cannot unlock this card.
			buy_button.clickEvent -= buyCard_event;
			unlockCardWindowUI.SetActive(false);
		};
		cancel_button.clickEvent += cancelCard_event;
		
		// Buying is enabled only when the gold covers the price; otherwise the buy button is
		// greyed and its collider turned off.
		if(SaveManager.GetInstance.gold >= unlockCardPrices_Dict[_name]){
			
			buy_button.clickEvent -= buyCard_event;
			buyCard_event = delegate {
				// The handler detaches itself first, so one confirmation unlocks the card once.
				buy_button.clickEvent -= buyCard_event;
				
				SaveManager.GetInstance.gold -= unlockCardPrices_Dict[_name];
				
				ManualManager.unlockUnitCards_list.Add(_name);
				
				cardBeh_Dict[_name].SetActiveStatus(true);
				
				// Once unlocked, the card's unlock button is unhooked and hidden, the same state
				// InitPurChaseButtons restores at startup.
				unlock_BT_Dict[_name].clickEvent -= Handle_UnlockBT_click_event;
				unlock_BT_Dict[_name].gameObject.SetActive(false);
				
				// Turn on Level Label.
				levelTextmesh_Dict[_name].gameObject.SetActive(true);
				
				PrepareSaveUnlockedHelperCard();
				
				SynchronizeCoinData();
				
				StartCoroutine_Auto( RefreshLevelTextmeshOfCharacter() );
				
				unlockCardWindowUI.SetActive(false);
			};
			
			buy_button.sprite.color = Color.white;
			buy_button.collider.enabled = true;
			buy_button.clickEvent += buyCard_event;

			
		}else{
			buy_button.sprite.color = Color.grey;
			buy_button.collider.enabled = false;
		}
	}
	
	void  PrepareSaveUnlockedHelperCard()
	{
		// The whole unlocked list is written to team data as a JSON array each time.
		string _json = JsonWriter.Serialize( ManualManager.unlockUnitCards_list );
		SaveManager.GetInstance.teamData.unlockedHelperCard_List = _json;
		print ("Serialize Unlocked Helper Card Data: " + _json);
		SaveManager.GetInstance.SaveTeamData();
	}
	
	
	#region -------- for selecting card manually
	protected override void Update ()
	{
		base.Update ();
		UpdateTouch();
	}
	
	/// <summary>
	/// On phones, a single-finger move scrolls by the finger's x delta. In the editor, a held mouse
	/// scrolls by last minus current x, and the stored positions reset when the button is released.
	/// </summary>
	protected void UpdateTouch()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android ||
					Application.platform == RuntimePlatform.WP8Player) 
		{
		    if(Input.touchCount == 1) {
		        touch = Input.GetTouch (0);
		        if(touch.phase == TouchPhase.Moved) {
					float deltaX = touch.deltaPosition.x;
					ScrollingCardPos(ref deltaX);
		        }
		    }
		}
		else {
			if(Application.isEditor){
				#region checkmouse UP variable
				// Reassigned every frame and called at the end, after the drag step of that frame.
				checkMouseUP = () => {
					if(Input.GetMouseButtonUp(0)){
						lastMousePos = Vector3.zero;
						currentMousePos = Vector3.zero;
					}
				};
				#endregion
				
				#region
				if(Input.GetMouseButtonDown(0)){
					currentMousePos = Input.mousePosition;
					lastMousePos = Input.mousePosition;
				}
				
				if(Input.GetMouseButton(0)){
					currentMousePos = Input.mousePosition;
					float deltaX = lastMousePos.x - currentMousePos.x ;
					ScrollingCardPos(ref deltaX);
					lastMousePos = currentMousePos;
				}
				checkMouseUP();
				#endregion
			}
		}
	}
	
	Vector3  lastMousePos;
	
	System.Action   checkMouseUP;
	
	float  cardTStartPosX;
	float  cardTEndPosX;
	
	/// <summary>
	/// Inside the bounds, x lerps toward x + delta by a fraction of 10 × deltaTime; at deltaTime
	/// 0.02 and delta 30, that is 0.2 × 30 = 6 units. Both bound checks use the position read
	/// before the lerp, so an overshoot is tweened back in 0.5 s on the next call.
	/// </summary>
	void ScrollingCardPos(ref float deltaPos)
	{
		float _spd = 10.0f;
		Vector3 _localCardTPos = cards_transform.localPosition;
		
		if ( _localCardTPos.x <= cardTStartPosX && _localCardTPos.x >= cardTEndPosX ) {
			cards_transform.localPosition = Vector3.Lerp(_localCardTPos, new Vector3(_localCardTPos.x + deltaPos, oriCardPos.y, oriCardPos.z), _spd * Time.deltaTime);
		}
		
		// Past the start bound, the strip tweens back to x 0, and the flag blocks the arrows
		// meanwhile.
		if(_localCardTPos.x > cardTStartPosX){
			_onMovingCard = true;
			HOTween.To( cards_transform, 0.5f,  
					new TweenParms()
						.Prop("localPosition", new Vector3(cardTStartPosX, oriCardPos.y, oriCardPos.z))
						.OnComplete( () => { _onMovingCard=false; } ) );
		}
		
		if(_localCardTPos.x < cardTEndPosX){
			_onMovingCard = true;
			HOTween.To( cards_transform, 0.5f,  
					new TweenParms()
						.Prop("localPosition", new Vector3(cardTEndPosX, oriCardPos.y, oriCardPos.z))
						.OnComplete( () => { _onMovingCard=false; } ) );
		}
	}
	#endregion
	
	#region ********* For purchasing
	/// <summary>
	/// Needs four non-null entries; InitPurChaseButtons maps them by index to the keys first to
	/// fourth.
	/// </summary>
	public Mz_GuiButtonBeh[]  purchaseSlotBTs = new Mz_GuiButtonBeh[4];
	
	Dictionary<string, Mz_GuiButtonBeh>  dict_ofPurchaseSlotButton = new Dictionary<string, Mz_GuiButtonBeh>();
	
	Dictionary<string, int>  dict_ofPurchaseSlotPrice = new Dictionary<string, int>();
	
	//--- Instance of Window components
	public GameObject  purchaseCardWindow;
	public Mz_GuiButtonBeh  confirmPurchaseBT;
	public Mz_GuiButtonBeh  cancelPurchaseBT;
	public tk2dTextMesh purchaseSlotTextInfo;
	
	System.EventHandler   confirmPurchaseBT_clickEvent;
	System.EventHandler   cancelPurchaseBT_clickEvent;
	
	System.Collections.IEnumerator  InitPurChaseButtons()
	{
		foreach (Mz_GuiButtonBeh _button in purchaseSlotBTs){
			_button.clickEvent += PurchaseButton_clickEvent;
		}
		
		// Each button's GameObject name must equal its key, because PurchaseButton_clickEvent
		// looks up prices by that name.
		string first = "first", second = "second", third = "third", fourth = "fourth";
		
		dict_ofPurchaseSlotButton.Add(first, purchaseSlotBTs[0]);
		dict_ofPurchaseSlotButton.Add(second, purchaseSlotBTs[1]);
		dict_ofPurchaseSlotButton.Add(third, purchaseSlotBTs[2]);
		dict_ofPurchaseSlotButton.Add(fourth, purchaseSlotBTs[3]);
		
		dict_ofPurchaseSlotPrice.Add(first, 5000);
		dict_ofPurchaseSlotPrice.Add(second, 15000);
		dict_ofPurchaseSlotPrice.Add(third, 50000);
		dict_ofPurchaseSlotPrice.Add(fourth, 100000);
		
		// Hides the buttons of slots already bought.
		ManagePurchasedInfo();
		yield return null;

		// After the yield the card lookups are filled, so every unlocked card is shown with its
		// level label and without its unlock button.
		for (int i = 0; i < ManualManager.unlockUnitCards_list.Count; i++) {
			cardBeh_Dict[ManualManager.unlockUnitCards_list[i] ].SetActiveStatus(true);
			unlock_BT_Dict[ ManualManager.unlockUnitCards_list[i] ].clickEvent -= Handle_UnlockBT_click_event;
			unlock_BT_Dict[ ManualManager.unlockUnitCards_list[i] ].gameObject.SetActive(false);
			
			levelTextmesh_Dict[ ManualManager.unlockUnitCards_list[i] ].gameObject.SetActive(true);
		}
		
		// The team and the level labels are restored only after the unlock state is applied.
		StartCoroutine_Auto( InitBattleCardTeam() );
		StartCoroutine_Auto( RefreshLevelTextmeshOfCharacter() );
	}
	
	void ManagePurchasedInfo ()
	{   
		// Reads the JSON array of slot keys that SavePurchasedSlotData writes.
		string[] savedSlots = JsonReader.Deserialize<string[]>( SaveManager.GetInstance.purchasedInfo.purchasedCardSlots );
		if (savedSlots != null && savedSlots.Length != 0) {
			
			list_purchasedSlot = new List<string>( savedSlots );
			
			foreach (string _buttonKey in list_purchasedSlot){
				dict_ofPurchaseSlotButton[_buttonKey].gameObject.SetActive(false);
			}
		}   
	}
	
	void  PurchaseButton_clickEvent (object sender, System.EventArgs e)
	{
		// The button's GameObject name is the slot key.
		Mz_GuiButtonBeh _button = sender as Mz_GuiButtonBeh;
		
		SetActivePurchaseWindow(_button.name);
	}
	
	
	void SetActivePurchaseWindow( string _slotName )
	{
		purchaseCardWindow.SetActive(true);
		
		int price = dict_ofPurchaseSlotPrice[_slotName];
		purchaseSlotTextInfo.text = "Do you want to buy one card slot\n for "+ price + " coin ?";
		purchaseSlotTextInfo.Commit();
		
		// Comfirmation button
		if(SaveManager.GetInstance.gold >= price){
			
			confirmPurchaseBT.clickEvent -= confirmPurchaseBT_clickEvent;
			confirmPurchaseBT_clickEvent = delegate {
				// Detaches itself first so one confirmation buys the slot once.
				confirmPurchaseBT.clickEvent -= confirmPurchaseBT_clickEvent;

				SaveManager.GetInstance.gold -= price;
				list_purchasedSlot.Add(_slotName);
				dict_ofPurchaseSlotButton[_slotName].gameObject.SetActive(false);
				
				SavePurchasedSlotData();
				SynchronizeCoinData();
				
				purchaseCardWindow.SetActive(false);
			};
			
			confirmPurchaseBT.sprite.color = Color.white;
			confirmPurchaseBT.collider.enabled = true;
			confirmPurchaseBT.clickEvent += confirmPurchaseBT_clickEvent;

		}else{
			confirmPurchaseBT.sprite.color = Color.grey;
			confirmPurchaseBT.collider.enabled = false;
		}
		
		// Cancel button
		cancelPurchaseBT.clickEvent -= cancelPurchaseBT_clickEvent;
		// Cancel detaches both its own handler and the confirm handler before closing the window.
		cancelPurchaseBT_clickEvent = delegate {
			cancelPurchaseBT.clickEvent -= cancelPurchaseBT_clickEvent;
			
			confirmPurchaseBT.clickEvent -= confirmPurchaseBT_clickEvent;
			purchaseCardWindow.SetActive(false);
		};
		cancelPurchaseBT.clickEvent += cancelPurchaseBT_clickEvent;
	}
	
	void SavePurchasedSlotData ()
	{
		// Saves the full list of bought slot keys.
		string _json = JsonWriter.Serialize( list_purchasedSlot );
		SaveManager.GetInstance.purchasedInfo.purchasedCardSlots = _json;
		SaveManager.GetInstance.Save();
	}
	
	#endregion
	
}
