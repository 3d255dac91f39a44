/*
 * Runs a hero-selection screen. It indexes each card's behaviour and level label by card name,
 * restores the saved team into the selected-card box, greys the cards that box accepted and writes
 * level labels. A swipe, or a mouse drag in the editor or web player, rotates a five-card carousel
 * by tweening each card onto one of five reference slots. Play stores the selected and unselected
 * hero names as JSON, saves the team data and opens the helper scene; Back and Escape open the
 * world map. The lookups in InitializeBattleCardTeam depend on the two loader coroutines being
 * started before it in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using JsonFx.Json;

public class SelectHeroesStage : Mz_BaseScene {

	//Const
	public const string SELECT_CARD_BOX = "SelectedCardBox"; 
	/// <summary>
	/// Sets the carousel size for the loops and the index wrap, so cards_transform and
	/// originalCardTransforms each need at least five entries.
	/// </summary>
	public const int AMOUNT_OF_CARDS = 5;

	/// <summary>
	/// Cached singleton that GetInstance fills lazily and OnDestroy clears.
	/// </summary>
	private static SelectHeroesStage instance;

	public GameObject selectedCardBox_object;
	public Transform[] cards_transform;
	/// <summary>
	/// Target poses for the carousel: with current index c, card (c + k) mod 5 tweens to the
	/// localPosition and localScale of slot k.
	/// </summary>
	public Transform[] originalCardTransforms = new Transform[AMOUNT_OF_CARDS];
	/// <summary>
	/// Keyed by card GameObject name, so names stored in the saved team data must match card names
	/// exactly.
	/// </summary>
	private Dictionary<string, CardBeh> _cardBeh_dict = new Dictionary<string, CardBeh>();
	private Dictionary<string, tk2dTextMesh> _levelTextmesh_dict = new Dictionary<string, tk2dTextMesh>();

	/// <summary>
	/// Index of the card placed on slot 0; MoveLeft and MoveRight keep it within 0..4.
	/// </summary>
	private int _currentSelectedCard = 0;

	public Mz_GuiButtonBeh play_button;
	public Mz_GuiButtonBeh back_button;

	/// <summary>
	/// Mouse position in viewport units (0..1), so editor swipe thresholds are fractions of the
	/// screen.
	/// </summary>
	private Vector3 mousePos;

	private List<string> unSelectedHeroes_list = new List<string>();

	/// <summary>
	/// Serialized by the Play handler, and its contents decide which hero names are written as
	/// unselected.
	/// </summary>
	internal List<string> selectedHeroes_list = new List<string>();
	
	//---- Begin Service Properties ---------------------------------------------------------------------<<
	#region Service Properties
	public static SelectHeroesStage GetInstance {
		get {
			// Needs a scene object tagged GameController that carries this component; otherwise
			// _go or the component is null.
			if (instance == null) {
				GameObject _go = GameObject.FindGameObjectWithTag ("GameController");
				instance = _go.GetComponent<SelectHeroesStage> ();	
			}
			
			return instance;
		}
	}
	#endregion
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		// Clearing the cache makes the next scene instance search again instead of returning a
		// destroyed object.
		instance = null;
	}
	//---- End Service Properties ---------------------------------------------------------------------<<

	// Use this for initialization
	private void Start () 
	{
		AdMob_androidPlugin.ShowBannerView();

		InitializeAudio ();
		play_button.clickEvent += HandlePlay_buttonclick_event;
		back_button.clickEvent += HandleBack_buttonclick_event;

		escapeCommandEvent += Handle_escapeCommandEvent;

		// Play starts greyed and disabled.
		play_button.sprite.color = Color.grey;
		play_button._isEnable = false;

		// Each coroutine runs synchronously up to its first yield, so both dictionaries are filled
		// before InitializeBattleCardTeam reads them in the same frame.
		StartCoroutine_Auto (LoadCardBehFromCardTransform());
		StartCoroutine_Auto (LoadLevelTextmeshFromCardTransform());
		StartCoroutine_Auto (InitializeBattleCardTeam());
	}
	
	IEnumerator LoadCardBehFromCardTransform()
	{
		foreach (Transform cardT in cards_transform) {
			// Dictionary.Add throws if two cards share a name.
			_cardBeh_dict.Add (cardT.name, cardT.GetComponent<CardBeh>());
		}
		yield return null;
	}
	
	IEnumerator LoadLevelTextmeshFromCardTransform()
	{
		foreach (Transform cardT in cards_transform) {
			// Each card needs a child named Level_TextMesh; if it is missing, Find returns null
			// and GetComponent throws.
			Transform textmeshT = cardT.Find ("Level_TextMesh");
			_levelTextmesh_dict.Add (cardT.name, textmeshT.GetComponent<tk2dTextMesh>());
		}
		yield return null;
	}
	
	IEnumerator InitializeBattleCardTeam()
	{
		// The box is initialised before the saved heroes are added to it.
		Base_SelectedCardBox.GetInstance.Init ();
		// The saved value is a JSON array of hero names, for example ["A","B"]; a null or empty
		// array skips the restore.
		string[] _selectedHeroes = JsonReader.Deserialize<string[]> (SaveManager.GetInstance.teamData.selectedHeroes);
		
		if (_selectedHeroes != null && _selectedHeroes.Length != 0) {
			foreach (string _selectedHero in _selectedHeroes) {
				// Only heroes the box accepts get their card greyed, and each accepted name must
				// be a card key or the indexer throws.
				bool _addSuccess = Base_SelectedCardBox.GetInstance.AddCard (_selectedHero);
				if (_addSuccess) {
					_cardBeh_dict[_selectedHero].SetActiveStatus (false);
				}
			}
		}
		// Yields one frame before the level labels are written.
		yield return null;
		
		foreach (KeyValuePair<string, object> _kv_hero_data in ManualManager.All_heroesData_dict) {
			// A value of 3 gives the label "Lv: 3"; every key in All_heroesData_dict must name a
			// card.
			_levelTextmesh_dict[_kv_hero_data.Key].text = "Lv: "+ _kv_hero_data.Value;
			// Commit pushes the new text to the tk2d mesh; without it the label keeps its old
			// text.
			_levelTextmesh_dict[_kv_hero_data.Key].Commit();
		}
	}

	/// <summary>
	/// Rebuilds unSelectedHeroes_list as every name in AllHeroNames_List that is absent from the
	/// given list, keeping AllHeroNames_List order.
	/// </summary>
	private void AssignUnSelectHeroesList (ref List<string> _selectedHeroes)
	{
		unSelectedHeroes_list.Clear ();
		for (int i=0; i<HeroesManager.AllHeroNames_List.Count; i++) {
			if (!_selectedHeroes.Contains (HeroesManager.AllHeroNames_List[i])){
				unSelectedHeroes_list.Add (HeroesManager.AllHeroNames_List[i]);
			}
		}
	}
		
	private void HandlePlay_buttonclick_event (object sender, EventArgs e)
	{
		// The unselected list is rebuilt from the current selection first, then both lists are
		// stored, then the data is saved, and only after that does the scene change start.
		AssignUnSelectHeroesList (ref selectedHeroes_list);

		string _unSelect_heroes_string = JsonWriter.Serialize (unSelectedHeroes_list);
		SaveManager.GetInstance.teamData.unSelectHeroes = _unSelect_heroes_string;

		string _selectedHeroes_string = JsonWriter.Serialize (selectedHeroes_list);
		SaveManager.GetInstance.teamData.selectedHeroes = _selectedHeroes_string;

		SaveManager.GetInstance.SaveTeamData ();
		StartCoroutine_Auto (GotoOtherStage (ScenesInstance.SelectHelper));

	}
	
	private void HandleBack_buttonclick_event (object sender, EventArgs e)
	{
		StartCoroutine_Auto (GotoOtherStage (ScenesInstance.WorldMap));
	}

	private void Handle_escapeCommandEvent ()
	{
		StartCoroutine_Auto (GotoOtherStage (ScenesInstance.WorldMap));

	}

	// Update is called once per frame
	protected override void Update () 
	{
		base.Update ();

		ImplementTouchPostion ();
	}

	protected void ImplementTouchPostion ()
	{
		// On devices the thresholds are in pixels, while the editor and web branch uses viewport
		// units.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				// Only the first touch is tracked.
				touch = Input.GetTouch (0);
				Ray ray = Camera.main.ScreenPointToRay (touch.position);
				
				if (touch.phase == TouchPhase.Began) {
					originalPos = touch.position;
					currentMousePos = originalPos;
				}
				
				if (touch.phase == TouchPhase.Moved) {
					currentMousePos = touch.position;
					// During a drag the cards follow the finger; ChangeCardsPosition later snaps
					// them back onto the slots.
					MoveCardPosition ();
				} 
				
				if (touch.phase == TouchPhase.Ended) {
					// Example: touch starts at x=300 and ends at x=200, so _distX is -100 and
					// _dist is at least 100, which is over 50 and calls MoveLeft. Vertical motion
					// also counts toward _dist.
					float _dist = Vector2.Distance (currentMousePos, originalPos);
					float _distX = currentMousePos.x - originalPos.x;
					
					if (_distX < 0) {
						if (_dist > 50)
							MoveLeft ();
					} else if (_distX > 0) {
						if (_dist > 50)
							MoveRight ();
					}
				}
			}
		} else if (Application.isWebPlayer || Application.isEditor) {
			mousePos = Camera.main.ScreenToViewportPoint (Input.mousePosition);

			if (Input.GetMouseButtonDown (0)) {
				originalPos = mousePos;
				currentMousePos = originalPos;
				// Returning on the press frame skips the hold and release checks until the next
				// frame.
				return;
			}

			if (Input.GetMouseButton (0)) {
				currentMousePos = mousePos;
				_isDragMove = true;
				// _isDragMove and MovingCameraTransform come from the base scene class.
				MovingCameraTransform();
			}

			if (Input.GetMouseButtonUp(0))
			{
				_isDragMove = true;
				// Example: a press at x=0.6 and a release at x=0.35 give _distX -0.25 and _dist
				// above 0.2, so MoveLeft runs.
				float _dist = Vector2.Distance (currentMousePos, originalPos);
				float _distX = currentMousePos.x - originalPos.x;

					if (_distX < 0) {
						if (_dist > 0.2f)
							MoveLeft ();
					} else if (_distX > 0) {
						if (_dist > 0.2f)
							MoveRight ();
					}

				// Both points are reset so the next gesture starts clean.
				originalPos = Vector3.zero;
				currentMousePos = Vector3.zero;
			}
		}
	}

	private void MoveCardPosition ()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Scales the per-frame finger delta by both the frame time and the fixed timestep to
			// get a small local offset.
			float dragScale = 5f * Time.deltaTime * Time.fixedDeltaTime;
			Vector2 touchDelta = touch.deltaPosition;
			for (int i=0; i<AMOUNT_OF_CARDS; i++) {
				// Subtracting the negated delta adds it, so the cards move along x in the finger's
				// direction while y and z stay unchanged.
				cards_transform [i].localPosition -= new Vector3 (-touchDelta.x * dragScale, 0, 0);
			}
		}
	}

	protected void MoveLeft ()
	{
		// Wraps from 4 back to 0 so the carousel cycles.
		if (_currentSelectedCard < AMOUNT_OF_CARDS - 1) {
			_currentSelectedCard++;
		} else {
			_currentSelectedCard = 0;
		}

		ChangeCardsPosition ();
	}
	
	protected void MoveRight ()
	{
		// Wraps from 0 up to 4.
		if (_currentSelectedCard > 0) {
			_currentSelectedCard--;
		} else {
			_currentSelectedCard = AMOUNT_OF_CARDS - 1;
		}
		
		ChangeCardsPosition ();
	}

	protected void ChangeCardsPosition ()
	{
		// Every case applies the same rotation over 0.5 seconds. For example, with index 2 card 2
		// goes to slot 0, card 3 to slot 1, card 4 to slot 2, card 0 to slot 3 and card 1 to slot
		// 4.
		switch (_currentSelectedCard) {
		case 0:
			HOTween.To (cards_transform [0], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [0].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [0].transform.localScale));
			HOTween.To (cards_transform [1], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [1].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [1].transform.localScale));
			HOTween.To (cards_transform [2], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [2].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [2].transform.localScale));
			HOTween.To (cards_transform [3], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [3].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [3].transform.localScale));
			HOTween.To (cards_transform [4], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [4].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [4].transform.localScale));
			break;
		case 1:
			HOTween.To (cards_transform [1], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [0].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [0].transform.localScale));
			HOTween.To (cards_transform [2], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [1].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [1].transform.localScale));
			HOTween.To (cards_transform [3], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [2].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [2].transform.localScale));
			HOTween.To (cards_transform [4], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [3].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [3].transform.localScale));
			HOTween.To (cards_transform [0], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [4].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [4].transform.localScale));
			break;
		case 2:
			HOTween.To (cards_transform [2], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [0].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [0].transform.localScale));
			HOTween.To (cards_transform [3], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [1].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [1].transform.localScale));
			HOTween.To (cards_transform [4], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [2].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [2].transform.localScale));
			HOTween.To (cards_transform [0], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [3].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [3].transform.localScale));
			HOTween.To (cards_transform [1], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [4].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [4].transform.localScale));
			break;
		case 3:
			HOTween.To (cards_transform [3], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [0].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [0].transform.localScale));
			HOTween.To (cards_transform [4], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [1].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [1].transform.localScale));
			HOTween.To (cards_transform [0], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [2].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [2].transform.localScale));
			HOTween.To (cards_transform [1], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [3].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [3].transform.localScale));
			HOTween.To (cards_transform [2], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [4].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [4].transform.localScale));
			break;
		case 4:
			HOTween.To (cards_transform [4], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [0].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [0].transform.localScale));
			HOTween.To (cards_transform [0], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [1].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [1].transform.localScale));
			HOTween.To (cards_transform [1], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [2].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [2].transform.localScale));
			HOTween.To (cards_transform [2], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [3].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [3].transform.localScale));
			HOTween.To (cards_transform [3], 0.5f, new TweenParms ()
			           .Prop ("localPosition", originalCardTransforms [4].transform.localPosition)
			           .Prop ("localScale", originalCardTransforms [4].transform.localScale));
			break;
		// MoveLeft and MoveRight keep the index within 0..4, so this branch does nothing.
		default:
			break;
		}
	}

	/// <summary>
	/// Sets the named card's active status back to true, undoing the greying done in
	/// InitializeBattleCardTeam; the name must be a card key or the indexer throws.
	/// </summary>
	public void ActiveUnAvailableCard (string _cardName)
	{
		_cardBeh_dict [_cardName].SetActiveStatus (true);
	}
}
