/*
 * Runs the upgrade panel, where the player spends experience to raise the level of a hero or a
 * support unit. Left/right buttons or a horizontal drag change the selected card index.
 * SlideCardToTargetPos then swaps the three card sprites, refreshes the stat texts through the
 * Syncronize methods and tweens the cards into three fixed slots. Those methods store the level,
 * max level and next-level cost, which CheckedCanEnableLevelUpButton and the level-up handler read
 * afterwards. Update is empty, so drag input is handled only when UpdateUpgradeState is called
 * from elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class UpgradeStatGUI : MonoBehaviour {
	
	#region Private Variable
	/// <summary>
	/// Cached instance, filled lazily from GUIManager on the first GetInstance read.
	/// </summary>
	private static UpgradeStatGUI _Instance = null;
	/// <summary>
	/// Chooses whether the cards and stats come from the hero list or the support unit configs; set
	/// by the hero and support buttons.
	/// </summary>
	private UpgradeType upgradeType = UpgradeType.hero;
	
	
	/// <summary>
	/// Count of card sprites refreshed on each slide; the hero branch indexes both cardSprites and
	/// createHeroList up to it, so each needs at least three entries.
	/// </summary>
	private int heroCardNumber = 3;
	/// <summary>
	/// True only from a press that hit a collider tagged "Card" until its release, and only then
	/// are drag positions tracked.
	/// </summary>
	private bool _isTouchCard = false;

	
	/// <summary>
	/// Index into the hero lists; its value 0, 1 or 2 also picks which rotation of the three
	/// sprites SlideCardToTargetPos tweens into the slots.
	/// </summary>
	private int currentHeroCardID = 0;
	/// <summary>
	/// Index into supportCardNames_Array for the selected support unit.
	/// </summary>
	private int currentHelperCardID = 0;

	/// <summary>
	/// Snapshot of the dict_unitNamePairID keys, rebuilt on every slide in support mode, so its
	/// order follows the dictionary's key order.
	/// </summary>
	private string[] supportCardNames_Array;


	/// <summary>
	/// Press position, or zero when the press missed a card; MoveCard compares its x with the
	/// release position kept in lastPos.
	/// </summary>
	private Vector3 clickPos = Vector3.zero;
	private Vector3 currentPos = Vector3.zero;
	private Vector3 lastPos = Vector3.zero;
	
	
	/// <summary>
	/// Experience cost of the shown card's next level; zero marks a dead hero and keeps the
	/// level-up button disabled.
	/// </summary>
	private double currentRequireExp = 0;
	private int currentMaxLevel = 0;
	private int currentLevel = 0;
	#endregion
	
	#region Inspector Variable
	public tk2dSprite[] cardSprites;
	/// <summary>
	/// Anchors whose local positions are the tween targets for the three card sprites.
	/// </summary>
	public Transform[] fixedCardTransforms = new Transform[3];
	
	public tk2dSpriteCollectionData hero_cardCollection;
	public tk2dSpriteCollectionData support_cardCollection;
	
	public tk2dTextMesh exp_textmesh;
	public tk2dTextMesh requireExp_textmesh;
	public tk2dTextMesh lv_textmesh;
	public tk2dTextMesh maxHP_textmesh;
	public tk2dTextMesh attack_textmesh;
	public tk2dTextMesh atk_speed_textmesh;
	public tk2dTextMesh defense_textmesh;
	
	public Mz_GuiButtonBeh left_button;
	public Mz_GuiButtonBeh right_button;
	public Mz_GuiButtonBeh hero_button;
	public Mz_GuiButtonBeh support_button;
	public Mz_GuiButtonBeh back_button;
	public Mz_GuiButtonBeh levelUp_button;
	#endregion
	
	#region Properties
	/// <summary>
	/// Resolved through GUIManager on first access rather than assigned in Awake.
	/// </summary>
	public static UpgradeStatGUI GetInstance {
		get {
			if(_Instance == null) {
				_Instance = GUIManager.GetInstance.upgradeStatGUI;
			}
			
			return _Instance;
		}
	}
	#endregion
	
	
	
	#region Build in function
	/// <summary>
	/// The panel starts hidden; OnEnable runs each time something activates it.
	/// </summary>
	void Awake () {
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Both indices reset on every showing, while upgradeType keeps the mode from the previous
	/// visit.
	/// </summary>
	void OnEnable () {
		currentHeroCardID = 0;
		currentHelperCardID = 0;
		
		
		SlideCardToTargetPos();
		
		RefreshExpTextmesh();
		
		//show gui animation
		HOTween.To(transform, 0.5f, new TweenParms().Prop("position", new Vector3(0, 0, -25)).Ease(EaseType.EaseInSine));
	}

	/// <summary>
	/// Handlers are subscribed once, on the first activation, so reopening the panel does not add
	/// duplicates.
	/// </summary>
	void Start () {
		back_button.clickEvent 				+= Back_buttonclick_event;
		hero_button.clickEvent 					+= Hero_buttonclick_event;
		support_button.clickEvent 				+= Support_buttonclick_event;
		levelUp_button.clickEvent 				+= LevelUp_buttonclick_event;
		
		left_button.clickEvent 					+= Left_buttonclick_event;
		right_button.clickEvent 				+= Right_buttonclick_event;
	}

	void Update () {
	}
	#endregion
	
	#region Event Callback
	/// <summary>
	/// Spends the cost, levels the selected stat, then resyncs the texts so currentRequireExp holds
	/// the next level's cost before the button is rechecked against the new balance.
	/// </summary>
	private void LevelUp_buttonclick_event (object sender, System.EventArgs e){
		
		// The cast drops any fractional part of the cost.
		GUIManager.GetInstance.RemoveExp((int)currentRequireExp);
		
		RefreshExpTextmesh();
		
		
		if(upgradeType == UpgradeType.hero) {
			HeroesManager.Get_Instance.list_heroBeh[currentHeroCardID].LevelUP();
			SyncronizeHeroCardStat();
		}
		else if(upgradeType == UpgradeType.support) {
			// Levels the shared config for that unit name, which later syncs and spawned units
			// read.
			UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames_Array[currentHelperCardID]].LevelUP();
			GUIManager.GetInstance.UpdateCostOfSupportCards(supportCardNames_Array[currentHelperCardID]);
			
			//update unit in the battle
			for(int i = 0; i < UnitManager.GetInstance.list_ofUnits.Count; i++) {
				// Units already in battle whose name matches the selected card are levelled too,
				// so they keep up with the config.
				string battleUnitName = UnitManager.GetInstance.list_ofUnits[i].name;
				
				if(battleUnitName == supportCardNames_Array[currentHelperCardID])
					UnitManager.GetInstance.list_ofUnits[i].stat.LevelUP();
			}
			SyncronizeSupportCardStat();
		}
		
		CheckedCanEnableLevelUpButton();
	}
	
	/// <summary>
	/// Only the hero index is reset here; it still drives the card rotation in support mode.
	/// </summary>
	private void Support_buttonclick_event (object sender, System.EventArgs e){
		upgradeType = UpgradeType.support;
		currentHeroCardID = 0;
		SlideCardToTargetPos();
	}
	
	private void Hero_buttonclick_event (object sender, System.EventArgs e){
		upgradeType = UpgradeType.hero;
		currentHeroCardID = 0;
		SlideCardToTargetPos();
	}
	
	/// <summary>
	/// Restores the normal GUI and game state first, then slides the panel up and deactivates it
	/// only when the 0.5 s tween completes.
	/// </summary>
	private void Back_buttonclick_event (object sender, System.EventArgs e){
		GUIManager.GetInstance.currentState = GUIManager.GUI_state.normal;

		BattleStage.GetInstance.SetActiveGameState(true);
		
		HOTween.To(transform, 0.5f, new TweenParms().Prop("position", new Vector3(0, 25, -25)).Ease(EaseType.EaseOutSine).OnComplete( () => {
			this.gameObject.SetActive(false);
		}));
	}
	
	private void Left_buttonclick_event(object sender, System.EventArgs e) {
		MoveCardToLeft();
	}

	
	private void Right_buttonclick_event(object sender, System.EventArgs e) {
		MoveCardToRight();
	}
	#endregion
	
	#region Custom function
	private Touch touch;
	/// <summary>
	/// Editor and web builds read the mouse, iOS and Android read the first touch; each phase is
	/// handled only when the ray hits some collider.
	/// </summary>
	public void UpdateUpgradeState() {
		RaycastHit hitSlot;
		if(Application.isEditor || Application.isWebPlayer) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    		if(Physics.Raycast(ray, out hitSlot)) {
				if(Input.GetMouseButtonDown(0)) {
					if(hitSlot.collider.tag == "Card") {
						_isTouchCard = true;
						clickPos = Input.mousePosition;
					}
					else {
						// A press off a card leaves clickPos and currentPos at zero, so its
						// release gives lastPos equal to clickPos and MoveCard does nothing.
						clickPos = Vector3.zero;
					}
					
					// Clearing lastPos starts each gesture with no previous release.
					lastPos = Vector3.zero;
					currentPos = clickPos;
				}
				else if(Input.GetMouseButton(0)) {
					if(_isTouchCard) {
						currentPos = Input.mousePosition;
					}
				}
				else if(Input.GetMouseButtonUp(0)) {
					_isTouchCard = false;
					
					// Example: press a card at x=400, drag, release at x=250; lastPos.x 250 <
					// clickPos.x 400, so MoveCard calls MoveCardToLeft.
					lastPos = currentPos;
					currentPos = Vector3.zero;
					
					MoveCard();
				}
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount > 0) {
				touch = Input.GetTouch(0);
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
	    		if(Physics.Raycast(ray, out hitSlot)) {

					if(touch.phase == TouchPhase.Began) {
						if(hitSlot.collider.tag == "Card") {
							_isTouchCard = true;
							clickPos = touch.position;
						}
						else {
							clickPos = Vector3.zero;
						}
						
						lastPos = Vector3.zero;
						currentPos = clickPos;
					}
					else if(touch.phase == TouchPhase.Moved) {
						if(_isTouchCard) {
						
	                        currentPos = touch.position;
							// Example: deltaTime 1/60 and fixedDeltaTime 0.02 give 0.01, so a
							// 100-pixel finger move shifts the cards 1 unit; the slide tween on
							// release pulls them back to their slots.
							float dragScale = Time.deltaTime * Time.fixedDeltaTime * 30;


							Vector2 touchDeltaPos = touch.deltaPosition;
							
							
							cardSprites[0].transform.position += new Vector3(touchDeltaPos.x * dragScale, 0, 0);
							cardSprites[1].transform.position += new Vector3(touchDeltaPos.x * dragScale, 0, 0);
							cardSprites[2].transform.position += new Vector3(touchDeltaPos.x * dragScale, 0, 0);
							
						}
					}
					else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						_isTouchCard = false;
						
						lastPos = currentPos;
						currentPos = Vector3.zero;
						
						MoveCard();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Equal x values, as from a tap without dragging, change nothing.
	/// </summary>
	private void MoveCard() {
		if(lastPos.x < clickPos.x) {
			MoveCardToLeft();
		}
		else if(lastPos.x > clickPos.x) {
			MoveCardToRight();
		}
	}
	
	/// <summary>
	/// Steps back and wraps; with three heroes index 0 becomes 2.
	/// </summary>
	private void MoveCardToLeft() {
		if(currentHeroCardID > 0)
			currentHeroCardID--;
		else if(currentHeroCardID == 0) {
			// The hero index wraps over createHeroList in both modes because it also chooses the
			// card rotation.
			currentHeroCardID = HeroesManager.Get_Instance.createHeroList.Count-1;
		}

		// In support mode the helper index steps too, wrapping over the dictionary count, e.g. 0
		// becomes Count-1.
		if(upgradeType == UpgradeType.support)
			currentHelperCardID = currentHelperCardID > 0 ? --currentHelperCardID : GUIManager.GetInstance.dict_unitNamePairID.Count - 1;
		
		
		SlideCardToTargetPos();
	}
	
	/// <summary>
	/// Steps forward and wraps, so the last index becomes 0.
	/// </summary>
	private void MoveCardToRight() {
		if(currentHeroCardID < HeroesManager.Get_Instance.createHeroList.Count-1)
			currentHeroCardID++;
		else if(currentHeroCardID == HeroesManager.Get_Instance.createHeroList.Count-1) {
			currentHeroCardID = 0;
		}
		
		if(upgradeType == UpgradeType.support)
			currentHelperCardID = currentHelperCardID < GUIManager.GetInstance.dict_unitNamePairID.Count - 1 ? ++currentHelperCardID : 0;
		
		SlideCardToTargetPos();
	}
	
	/// <summary>
	/// Swaps the sprite images and stat texts first, then tweens the sprites into their slot
	/// positions for the current index.
	/// </summary>
	private void SlideCardToTargetPos() {
		if(upgradeType == UpgradeType.hero) {
			for(int i = 0; i < heroCardNumber; i++) {
				//update sprite
				cardSprites[i].SetSprite(hero_cardCollection, HeroesManager.Get_Instance.createHeroList[i]);
			}
		
			SyncronizeHeroCardStat();
		}
		else if(upgradeType == UpgradeType.support) {
			// Rebuilt each time so the array length always matches the dictionary.
			supportCardNames_Array = new string[GUIManager.GetInstance.dict_unitNamePairID.Count];
			GUIManager.GetInstance.dict_unitNamePairID.Keys.CopyTo(supportCardNames_Array, 0);
			
			// In support mode all three sprites show the same selected unit.
			for(int i = 0; i < heroCardNumber; i++) {
				//update sprite
				cardSprites[i].SetSprite(support_cardCollection, supportCardNames_Array[currentHelperCardID]);
			}
			
			SyncronizeSupportCardStat();
		}
		
		
		float AnimationTime = 0.5f;
		
		
		
		// For index k, cardSprites[k] goes to slot 0 and the next two, wrapping round, fill slots
		// 1 and 2; e.g. k=2 puts sprite 2, 0, 1 into slots 0, 1, 2. Other index values start no
		// tween.
		if(currentHeroCardID == 0) {
			HOTween.To(cardSprites[0].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[0].localPosition));
			HOTween.To(cardSprites[1].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[1].localPosition));
			HOTween.To(cardSprites[2].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[2].localPosition));
		}
		else if(currentHeroCardID == 1) {
			HOTween.To(cardSprites[1].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[0].localPosition));
			HOTween.To(cardSprites[2].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[1].localPosition));
			HOTween.To(cardSprites[0].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[2].localPosition));
		}
		else if(currentHeroCardID == 2) {
			HOTween.To(cardSprites[2].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[0].localPosition));
			HOTween.To(cardSprites[0].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[1].localPosition));
			HOTween.To(cardSprites[1].transform, AnimationTime, new TweenParms().Prop("localPosition", fixedCardTransforms[2].localPosition));
		}
		
		
		
		// The selection changed, so the button is rechecked against the new card's cost and level.
		CheckedCanEnableLevelUpButton();
		
	}
	
	private void SyncronizeHeroCardStat() {
		
		List<HeroBeh> heroBeh = HeroesManager.Get_Instance.list_heroBeh;
		
		// A dead hero shows dashes and gets a zero cost, which keeps the level-up button disabled.
		if(heroBeh[currentHeroCardID].characterStatus != Base_CharacterBeh.CharacterState.Dead) {
			//update lv
			currentLevel = heroBeh[currentHeroCardID].stat.level;
			currentMaxLevel = heroBeh[currentHeroCardID].stat.maxLevel;
			
			lv_textmesh.text = "Level : " + currentLevel + " / " + currentMaxLevel;
			lv_textmesh.Commit();
			
			//update other stat
			maxHP_textmesh.text = "MaxHp : " + heroBeh[currentHeroCardID].stat.maxHP.ToString();
			maxHP_textmesh.Commit();
			
			attack_textmesh.text = "Attack : " + heroBeh[currentHeroCardID].stat.attack.ToString();
			attack_textmesh.Commit();
			
			atk_speed_textmesh.text = "Atk Speed : " + heroBeh[currentHeroCardID].stat.attackSpeed.ToString();
			atk_speed_textmesh.Commit();
			
			defense_textmesh.text = "Defense : " + heroBeh[currentHeroCardID].stat.defense.ToString();
			defense_textmesh.Commit();
			
			//update upgrade exp
			currentRequireExp = ExpManager.GetInstance.Get_NextExp(currentLevel, "Hero");
			requireExp_textmesh.text = "Require Exp : " + currentRequireExp.ToString("n0");
			requireExp_textmesh.Commit();
		}
		else {
			lv_textmesh.text = "Level : -";
			lv_textmesh.Commit();
			
			//update other stat
			maxHP_textmesh.text = "MaxHp : -";
			maxHP_textmesh.Commit();
			
			attack_textmesh.text = "Attack : -";
			attack_textmesh.Commit();
			
			atk_speed_textmesh.text = "Atk Speed : -";
			atk_speed_textmesh.Commit();
			
			defense_textmesh.text = "Defense : -";
			defense_textmesh.Commit();
			
			//update upgrade exp
			requireExp_textmesh.text = "Hero is not available";
			requireExp_textmesh.Commit();
			
			currentRequireExp = 0;
		}
	}

	
	/// <summary>
	/// Reads every value from the config entry named by the selected key, using the same fields
	/// shown for heroes.
	/// </summary>
	private void SyncronizeSupportCardStat() {
		//update lv
		currentMaxLevel = UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames_Array[currentHelperCardID]].maxLevel;
		currentLevel = UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames_Array[currentHelperCardID]].level;
		lv_textmesh.text = "Level : " + currentLevel + " / " + currentMaxLevel;
		lv_textmesh.Commit();
		
		//update other stat
		maxHP_textmesh.text = "MaxHp : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames_Array[currentHelperCardID]].maxHP.ToString();
		maxHP_textmesh.Commit();
		
		attack_textmesh.text = "Attack : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames_Array[currentHelperCardID]].attack.ToString();
		attack_textmesh.Commit();
		
		atk_speed_textmesh.text = "Atk Speed : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames_Array[currentHelperCardID]].attackSpeed.ToString();
		atk_speed_textmesh.Commit();
		
		defense_textmesh.text = "Defense : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames_Array[currentHelperCardID]].defense.ToString();
		defense_textmesh.Commit();
		
		//update upgrade exp
		currentRequireExp = ExpManager.GetInstance.Get_NextExp(currentLevel, "Unit");
		requireExp_textmesh.text = "Require Exp : " + currentRequireExp.ToString("n0");
		requireExp_textmesh.Commit();
	}
	
	/// <summary>
	/// Enables the button only when the balance covers a non-zero cost and the level is below max.
	/// Example: 500 exp, cost 300, level 4/5 enables it; at 5/5 it turns grey with a warning.
	/// </summary>
	private void CheckedCanEnableLevelUpButton() {
		if(GUIManager.GetInstance.exp_score >= currentRequireExp && currentRequireExp != 0) {
			if(currentLevel < currentMaxLevel) {
				levelUp_button.collider.enabled = true;
				levelUp_button.sprite.color = Color.white;
			}
			else {
				Debug.LogWarning("Current level is max level");
				
				levelUp_button.collider.enabled = false;
				levelUp_button.sprite.color = Color.grey;
			}
		}
		else {
			levelUp_button.collider.enabled = false;
			levelUp_button.sprite.color = Color.grey;
		}
	}

	/// <summary>
	/// Shows the current experience balance; called on opening and after each spend.
	/// </summary>
	private void RefreshExpTextmesh() {
		exp_textmesh.text = "Exp:" + GUIManager.GetInstance.exp_score.ToString();
		exp_textmesh.Commit();
	}
	#endregion
	
	#region Enum
	/// <summary>
	/// Mode values stored in upgradeType.
	/// </summary>
	public enum UpgradeType {
		hero, support
	}
	#endregion
}
