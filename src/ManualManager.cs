/*
 * Runs the unit manual screen: it shows a strip of hero or helper cards, a model and stat panel
 * for the selected unit, and a level-up window where saved EXP is spent. At startup the saved JSON
 * level maps are read from SaveManager, or seeded at level 1 and saved if empty. The shared
 * HeroesConfig and UnitConfig are then rebuilt by replaying level-ups from a fresh config.
 * Selecting a card goes through ReceiveMessage, which sets curCharacterSelected and curTypeSelect
 * for the level-up path. Closing the level-up window writes levels back and rebuilds the configs
 * again. Update handles horizontal drag scrolling of the card strip by mouse or first touch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

using JsonFx.Json;

	/// <summary>
	/// Scene singleton attached to the "ManualUI_anchor" object. Its level data and unlocked card
	/// list are static, so they outlive the instance and are visible to other code.
	/// </summary>
	public class ManualManager : MonoBehaviour
	{
		/// <summary>
		/// Only hero and support are ever assigned to curTypeSelect or branched on here. The other
		/// values match none of the if/else branches.
		/// </summary>
		public enum ManualType
		{
			hero,
			support,
			monster,
			boss
		}
		
		/// <summary>
		/// Names of helper units whose level-up button is enabled in ReceiveMessage. It is filled
		/// only by LoadUnlockedCardFormLocalSave and is not written back to the save here.
		/// </summary>
		public static List<string> unlockUnitCards_list = new List<string>();
		
		
		private const string ManualObjPath = "ManualObjs/";
		private static ManualManager _Instance;
		/// <summary>
		/// Logs an error when no instance is registered but still returns null, so callers need
		/// InitSingleton (or a live instance) first.
		/// </summary>
		public static ManualManager GetInstance { get {
				if(_Instance == null){
					Debug.LogError("ManualManager instance is null.");
				}
				return _Instance;
			}}
		
		/// <summary>
		/// GameObject.Find only finds active objects, so "ManualUI_anchor" must exist and be active
		/// with a ManualManager on it when this runs. Later calls do nothing while an instance is
		/// registered.
		/// </summary>
		public static void InitSingleton(){
			if(_Instance == null){
				GameObject anchorObj = GameObject.Find("ManualUI_anchor");
				_Instance = anchorObj.GetComponent<ManualManager>();
			}
		}
		
		
		/// <summary>
		/// Defaults to hero, the first enum value. ReceiveMessage, SyncStatusTextmesh,
		/// SyncCharacterIcon, the upgrade handler and the close handler all branch on it. It must
		/// be set before ReceiveMessage is called.
		/// </summary>
		ManualType curTypeSelect;
		
		// tk2d collection
		public tk2dSpriteCollectionData heroCardSpriteCollData;
		public tk2dSpriteCollectionData helperCardSpriteCollData;
		
		
		
		/// <summary>
		/// ReceiveMessage indexes this with the selected hero name, so every name in
		/// HeroesManager.AllHeroNames_List needs an entry here. A missing key throws
		/// KeyNotFoundException.
		/// </summary>
		public Dictionary<string, string> heroesPrefabPath_Dict = new Dictionary<string, string>() {
												{"Paladin", ManualObjPath + "Heroes/Paladin_animObj"},
												{"Bishop", ManualObjPath + "Heroes/Bishop_animObj"},
												{"Hunter", ManualObjPath + "Heroes/Hunter_animObj"},
												{"Saber", ManualObjPath + "Heroes/Saber_animObj"}, 
												{"Witch", ManualObjPath + "Heroes/Witch_animObj"}};
		
		/// <summary>
		/// Keyed by the UnitManager name constants. Each name shown in support mode must have a
		/// Resources path here for ReceiveMessage to load its model.
		/// </summary>
		public Dictionary<string, string> pathOfHelperPrefab_dict = new Dictionary<string, string>() {
												{UnitManager.Bowman, ManualObjPath + "Helpers/Archer_animObj"},
												{UnitManager.Spearman, ManualObjPath + "Helpers/Spearman_animObj"},
												{UnitManager.Swordman, ManualObjPath + "Helpers/Swordman_animObj"},
												{UnitManager.Wizard, ManualObjPath + "Helpers/Wizard_animObj"},
												{UnitManager.Mole, ManualObjPath + "Helpers/Mole_animObj"},
												{UnitManager.Mud, ManualObjPath + "Helpers/Mud_animObj"},
												{UnitManager.PunjiTraps, ManualObjPath + "Helpers/Spikywood_animObj"},
												{UnitManager.BarrierSpikes, ManualObjPath + "Helpers/Wall_animObj"}};
		
		
		
		
		
		// Keep data of current unit.
		private LevelUpWindowData levelUpWindowData;

		
		
		/// <summary>
		/// Hero name to saved level, boxed as the JSON reader produced it. It is replaced on every
		/// Get_HeroesData, so it mirrors the last parsed save string.
		/// </summary>
		public static Dictionary<string, object> All_heroesData_dict;
		public static Dictionary<string, object> All_helperUnitsData_Dict;
		/// <summary>
		/// Each name's card "Level" label, rebuilt whenever that card set is instantiated. The
		/// Sync...LevelTextmesh methods walk these to refresh the labels.
		/// </summary>
		Dictionary<string, tk2dTextMesh> heroeslevelTextMesh_dict = new Dictionary<string, tk2dTextMesh>();
		Dictionary<string, tk2dTextMesh> unitsLevelTextmesh_dict = new Dictionary<string, tk2dTextMesh>();
		/// <summary>
		/// True only between a press that hit a "Card"-tagged collider and the release. Drag frames
		/// move the strip only while it is set.
		/// </summary>
		bool _isTouchCard = false;
		/// <summary>
		/// Card instances parented under cardsTransform. ClearCardObjlist destroys and empties them
		/// before each rebuild.
		/// </summary>
		List<GameObject> cardsObjList = new List<GameObject>(); 
		List<tk2dSprite> cardSpriteList = new List<tk2dSprite>(); 
		
		// profile 
		public Transform profileGroupT; // parent of all prefs.
		/// <summary>
		/// At most one model exists at a time: ReceiveMessage destroys the old instance before
		/// creating the next.
		/// </summary>
		GameObject characterObjInstance; // character prefade. contain only animation of character.
		public Transform characterTransform; // target to contain character.
		public Transform cardsTransform;	// target to contain all cards
		/// <summary>
		/// Strip position when the current drag began, used as the baseline for how far the strip
		/// may follow the pointer. After a snap it is set to the snap target.
		/// </summary>
		Vector3 oldCardsTransformPos = Vector3.zero;
		
		/// <summary>
		/// Count of names + 1 − 5. The left scroll bound is −5 × this value. Example: 8 names give
		/// 4, so the strip may scroll to x = −20, four card widths of 5 units.
		/// </summary>
		int remainMovecard = 0;
		
		
		/// <summary>
		/// Name chosen by ReceiveMessage. It is the key used for stat, icon and level-up lookups in
		/// the current type's config.
		/// </summary>
		string curCharacterSelected;
		// status text mesh.
		public tk2dTextMesh range_textmesh;
		public tk2dTextMesh maxHP_textmesh;
		public tk2dTextMesh attack_textmesh;
		public tk2dTextMesh atk_speed_textmesh;
		public tk2dTextMesh defense_textmesh;
		
		public Mz_GuiButtonBeh skill1_button;
		public Mz_GuiButtonBeh skill2_button;
		public Mz_GuiButtonBeh hero_button;
		public Mz_GuiButtonBeh support_button;
		public Mz_GuiButtonBeh back_button;
		
		public Mz_GuiButtonBeh levelUpButton;
		public Mz_GuiButtonBeh evolveButton;

		// skill window
		public GameObject skillWindowGroup;
		public Mz_GuiButtonBeh closeSkillWindow_button;
		public tk2dSprite skillIcon_sprite;
		
		public tk2dTextMesh headerSkill_textmesh;
		public tk2dTextMesh descriptionSkill_textmesh;
		public tk2dTextMesh damage_textmesh;
		public tk2dTextMesh cooldown_textmesh;
		
		
		// Level up window
		public GameObject levelUpWindow;
		public tk2dTextMesh headerTextmesh;
		public tk2dSprite characterIcon;
		
		
		public Mz_GuiButtonBeh closeLevelUpWindowButton;
		
		public Mz_GuiButtonBeh upgradeButton;
		
		// card scrolling input
		Touch touch;
		/// <summary>
		/// Screen position where the press started. It is zero when the press did not hit a card.
		/// </summary>
		Vector3 clickPos = Vector3.zero;
		Vector3 currentPos = Vector3.zero;
		/// <summary>
		/// Pointer position from the previous drag frame. Comparing it with currentPos decides
		/// whether the drag moves right or left this frame.
		/// </summary>
		Vector3 lastPos = Vector3.zero;
		
		/// <summary>
		/// The lambdas are kept in fields so the same delegate can later be removed with -=. A new
		/// lambda would not match the one already attached.
		/// </summary>
		System.EventHandler skill2_button_click_event;
		System.EventHandler closeSkillWindow_button_click_event;
		System.EventHandler skill1_button_click_event;
		
		void OnDestroy(){
			// Clears the static reference so GetInstance does not hand out a destroyed component,
			// and so InitSingleton can register a new one.
			_Instance = null;
		}
		
		
		void Awake(){
			// Awake runs before Start and before any click, so the window data is cached before
			// SyncStatusTextmesh or the upgrade handler read it.
			levelUpWindowData = levelUpWindow.GetComponent<LevelUpWindowData>();
		}
		
		void OnEnable(){
			

		}
		
		
		/// <summary>
		/// Start hooks the button handlers once per component lifetime, records the strip's start
		/// position and starts the data loading coroutines. Each coroutine runs synchronously up to
		/// its first yield.
		/// </summary>
		void Start () {
			oldCardsTransformPos = cardsTransform.position;
			
			back_button.clickEvent += Back_buttonclick_event;	// assign event
			hero_button.clickEvent += Hero_buttonclick_event;
			support_button.clickEvent += Support_buttonclick_event;
			levelUpButton.clickEvent += LevelUpButtonClickEvent;
			evolveButton.clickEvent += EvolveButtonclick_event;
			
			
			// The evolve button is hidden as soon as the screen starts.
			evolveButton.gameObject.SetActive(false);
			
			// The static maps may hold data from an earlier instance. Clearing them here is
			// followed by replacement in the init coroutines.
			if(All_heroesData_dict != null)	All_heroesData_dict.Clear();
			if(All_helperUnitsData_Dict != null) All_helperUnitsData_Dict.Clear();

			// The save parsing and seeding below happen now. The Get_ calls that rebuild the
			// shared configs run after the yield, on a later frame, so stats read in this frame
			// come from whatever config existed before.
			StartCoroutine(InitAllHeroTeamData());
			StartCoroutine(InitAllHelperData());
			
			StartCoroutine(LoadUnlockedCardFormLocalSave());
			
		}
		
		/// <summary>
		/// If the saved hero map is missing or empty, every hero in AllHeroNames_List is seeded at
		/// level 1 and saved at once. After one frame, Get_HeroesData parses the save string and
		/// rebuilds stats.
		/// </summary>
		IEnumerator InitAllHeroTeamData(){
			Dictionary<string, object> dict_allHeroData = JsonReader.Deserialize<Dictionary<string, object>>(SaveManager.GetInstance.teamData.allHeroesDataDict);
			if(dict_allHeroData != null && dict_allHeroData.Count != 0 ){
				All_heroesData_dict = dict_allHeroData;	
			}
			else {
				dict_allHeroData = new Dictionary<string, object>();
				// Seeding level 1 means the replay loop in Get_HeroesData performs zero level-ups
				// for these heroes, leaving base stats.
				foreach(string name in HeroesManager.AllHeroNames_List){		// set lv 1 for all hero
					dict_allHeroData.Add(name, 1);
				}
				All_heroesData_dict = dict_allHeroData;
				string json_allHeroData = JsonWriter.Serialize(dict_allHeroData);
				SaveManager.GetInstance.teamData.allHeroesDataDict = json_allHeroData;
				
				SaveManager.GetInstance.SaveTeamData();
			}
			yield return null;
			
			Get_HeroesData();
		}
		
		/// <summary>
		/// Helper counterpart of InitAllHeroTeamData. It seeds every name in
		/// UnitManager.AllUnitName_List at level 1 when nothing is saved, then rebuilds
		/// UnitManager.ShareUnitConfig a frame later.
		/// </summary>
		IEnumerator InitAllHelperData(){
			
			Dictionary<string, object> _dictAllHelperData = JsonReader.Deserialize<Dictionary<string, object>>(SaveManager.GetInstance.teamData.allhelperDataDict);
			
			if(_dictAllHelperData != null && _dictAllHelperData.Count != 0 ){
				All_helperUnitsData_Dict = _dictAllHelperData;	
			}
			else {
				_dictAllHelperData = new Dictionary<string, object>();
				foreach(string name in UnitManager.AllUnitName_List){
					_dictAllHelperData.Add(name, 1);
				}

				All_helperUnitsData_Dict = _dictAllHelperData;
				string json_allHelperUnitData = JsonWriter.Serialize(_dictAllHelperData);
				SaveManager.GetInstance.teamData.allhelperDataDict = json_allHelperUnitData;
				
				SaveManager.GetInstance.SaveTeamData();
			}
			
			
			yield return null;
			
			
			
			Get_HelperUnitsData();
		}
		
		
		/// <summary>
		/// Rebuilds hero stats from the save string, not from the in-memory map. A fresh
		/// HeroesConfig(true) replaces the shared one, then each hero gets HeroLevelUp called level
		/// − 1 times. Example: a saved level of 3 runs i = 1 and i = 2, so two level-ups from base.
		/// Because the config is recreated first, repeated calls do not stack level-ups.
		/// </summary>
		void Get_HeroesData(){
			Debug.Log("Get heroes data: " + SaveManager.GetInstance.teamData.allHeroesDataDict);
			// get Dict.
			All_heroesData_dict = JsonReader.Deserialize<Dictionary<string, object>>(SaveManager.GetInstance.teamData.allHeroesDataDict);
			
			// set stat
			HeroesManager.SharedHeroConfig = null;
			HeroesManager.SharedHeroConfig = new HeroesConfig(true);
			foreach(var heroName in All_heroesData_dict){
				object obj_level = null;
				// The key comes from iterating the same map, so TryGetValue succeeds. The (int)
				// unboxing needs the stored value to be a boxed int, and every saved name must
				// exist in dict_heroStat.
				if(All_heroesData_dict.TryGetValue(heroName.Key, out obj_level) == true){
					for(int i = 1; i < (int)obj_level; i++){
						HeroesManager.SharedHeroConfig.dict_heroStat[heroName.Key].HeroLevelUp();
					}
				}
			}
		}
		
		/// <summary>
		/// Writes one entry per name in AllHeroNames_List, taking the current level from the shared
		/// config. Saved names therefore match the current list, and any other saved names are
		/// dropped. The JSON is persisted immediately.
		/// </summary>
		void Set_HeroesData(){
			
			Dictionary<string, object> temp_Dict = new Dictionary<string, object>();
			foreach(string heroName in HeroesManager.AllHeroNames_List){
				temp_Dict.Add(heroName, HeroesManager.SharedHeroConfig.dict_heroStat[heroName].level); 
			}
			
			// set data.
			string json_allHeroData = JsonWriter.Serialize(temp_Dict);
			SaveManager.GetInstance.teamData.allHeroesDataDict = json_allHeroData;
			Debug.Log("Set: " + SaveManager.GetInstance.teamData.allHeroesDataDict);
			SaveManager.GetInstance.SaveTeamData();
		}
		
		/// <summary>
		/// Same replay as Get_HeroesData for helper units: a fresh UnitConfig(true), then LevelUP
		/// called saved level − 1 times per unit. Each saved name must be a key in
		/// unitsConfig_Dict.
		/// </summary>
		void Get_HelperUnitsData(){
			Debug.Log("Get : " + SaveManager.GetInstance.teamData.allhelperDataDict);
			
			// get Dict.
			All_helperUnitsData_Dict = JsonReader.Deserialize<Dictionary<string, object>>(SaveManager.GetInstance.teamData.allhelperDataDict);
			
			// set stat
			UnitManager.ShareUnitConfig = null;
			UnitManager.ShareUnitConfig = new UnitConfig(true);
			foreach(var unitName in All_helperUnitsData_Dict){
				object obj_level = null;
				if(All_helperUnitsData_Dict.TryGetValue(unitName.Key, out obj_level) == true){
					for(int i = 1; i < (int)obj_level; i++){
						UnitManager.ShareUnitConfig.unitsConfig_Dict[unitName.Key].LevelUP();
					}
				}
			}
		}
		
		
		/// <summary>
		/// Persists every helper's current level from UnitManager.ShareUnitConfig as JSON, keyed by
		/// AllUnitName_List.
		/// </summary>
		void Set_HelperUnitsData(){
			Dictionary<string, object> temp_Dict = new Dictionary<string, object>();
			foreach(string unitName in UnitManager.AllUnitName_List){
				temp_Dict.Add(unitName, UnitManager.ShareUnitConfig.unitsConfig_Dict[unitName].level); 
			}
			
			// set data.
			string json_allHelperUnitData = JsonWriter.Serialize(temp_Dict);
			SaveManager.GetInstance.teamData.allhelperDataDict = json_allHelperUnitData;
			print("Set: " + SaveManager.GetInstance.teamData.allhelperDataDict);
			SaveManager.GetInstance.SaveTeamData();	
		}
		
		/// <summary>
		/// Replaces the static unlock list with the saved JSON array. When nothing deserializes,
		/// only the Swordman is unlocked. This fallback is not saved.
		/// </summary>
		IEnumerator LoadUnlockedCardFormLocalSave(){
			unlockUnitCards_list.Clear();
			string[] savedCards = JsonReader.Deserialize<string[]>(SaveManager.GetInstance.teamData.unlockedHelperCard_List);
			Debug.Log("unlockedHelperCard_List: " + SaveManager.GetInstance.teamData.unlockedHelperCard_List);
			if(savedCards != null){
				foreach(string card in savedCards){
					unlockUnitCards_list.Add(card);
				}
			}
			else {
				unlockUnitCards_list.Add(UnitManager.Swordman);
			}
			
			yield return null;
		}
		

		
		/// <summary>
		/// curTypeSelect must be set first because ReceiveMessage branches on it. The card-building
		/// coroutine instantiates all cards before returning, then ReceiveMessage selects the first
		/// hero. The list must not be empty.
		/// </summary>
		void Hero_buttonclick_event(object sender, System.EventArgs e){
			curTypeSelect = ManualType.hero;
			
			StartCoroutine(InitHeroCardUI());
			
			ReceiveMessage(HeroesManager.AllHeroNames_List[0]);
			// Example: 5 hero names give (5 + 1) − 5 = 1, so the strip may scroll left to x = −5.
			remainMovecard = (HeroesManager.AllHeroNames_List.Count + 1) - 5;
		}
		
		
		
		/// <summary>
		/// Helper mode: same order as the hero button, with the card set and model taken from
		/// UnitManager.AllUnitName_List.
		/// </summary>
		void Support_buttonclick_event(object sender, System.EventArgs e){
			curTypeSelect = ManualType.support;
			
			StartCoroutine(InitHelperCardUI());
			
			ReceiveMessage(UnitManager.AllUnitName_List[0]);
			remainMovecard = (UnitManager.AllUnitName_List.Count + 1) - 5;
		}
		
		void EvolveButtonclick_event(object sender, System.EventArgs e){
		
		}
		
		/// <summary>
		/// Opening the level-up window does not check here whether the selected unit can be
		/// upgraded. That check runs once the window has slid into view.
		/// </summary>
		void LevelUpButtonClickEvent(object sender, System.EventArgs e){
			SetActiveLevelUpWindow(true);
		}
		
		
		
		void Back_buttonclick_event(object sender, System.EventArgs e){
			CloseThisObject();
		}
		
		/// <summary>
		/// Slides the book up to y = 25 over half a second. Only when the tween completes does it
		/// return the world map to its general state and deactivate this object, so the slide stays
		/// visible.
		/// </summary>
		internal void CloseThisObject(){
			TweenDelegate.TweenCallback callback = ()=>{
				// change scene state.
				WorldMapStage.GetInstance.curSceneState = WorldMapStage.SceneState.general;
				WorldMapStage.GetInstance.SyncDisplayTextmeshLabel();
				gameObject.SetActive(false);
				
			};
			
			HOTween.To(transform, 0.5f, new TweenParms().Prop("position", new Vector3(0f, 25f, -25f)).Ease(EaseType.EaseOutSine).OnComplete(callback));
		}
		
		/// <summary>
		/// Slides the book to y = 0, then acts as if the hero button were pressed. Each opening
		/// therefore rebuilds the hero cards and selects the first hero.
		/// </summary>
		internal void OpenManualBook(){
			HOTween.To(transform, 0.5f, new TweenParms().Prop("position", new Vector3(0f, 0f, -25f)).Ease(EaseType.EaseInSine).OnComplete(()=>{
						Hero_buttonclick_event(this, System.EventArgs.Empty);
					}));
		}
		
		
		
		/// <summary>
		/// Destroys the previous cards, then creates one card per hero, named after the hero, with
		/// its sprite from heroCardSpriteCollData. Cards sit 5 units apart starting at x = −10: i =
		/// 0 → −10, i = 4 → 10. Skill buttons are shown because heroes have skills.
		/// </summary>
		IEnumerator InitHeroCardUI(){
			ClearCardObjlist();
			heroeslevelTextMesh_dict.Clear();
			
			skill1_button.gameObject.SetActive(true);
			skill2_button.gameObject.SetActive(true);
			
			for(int i = 0; i < HeroesManager.AllHeroNames_List.Count; i++){
				GameObject card = Instantiate(Resources.Load("ManualObjs/ManualCard", typeof(GameObject))) as GameObject;
				card.transform.parent = cardsTransform;
				card.transform.localPosition = new Vector3(-10 + (5f * i), -7.25f, 0);
				cardsObjList.Add(card);
				
				tk2dSprite sprite = card.GetComponent<tk2dSprite>();
				sprite.SetSprite(heroCardSpriteCollData, HeroesManager.AllHeroNames_List[i]);
				
				card.name = HeroesManager.AllHeroNames_List[i];
				// seek level textmesh
				Transform lvTextmesh_T = card.transform.Find("Level");
				tk2dTextMesh levelTextmesh = lvTextmesh_T.GetComponent<tk2dTextMesh>();
				heroeslevelTextMesh_dict.Add(HeroesManager.AllHeroNames_List[i], levelTextmesh);
				
				
			}
			// Level labels are filled one frame after the cards are created.
			yield return null;
			SyncHeroesLevelTextmesh();
		}
		
		/// <summary>
		/// Helper version of InitHeroCardUI. It hides both skill buttons, since skill data is read
		/// only from the hero ability config.
		/// </summary>
		IEnumerator InitHelperCardUI(){
			ClearCardObjlist();
			unitsLevelTextmesh_dict.Clear();
			skill1_button.gameObject.SetActive(false);
			skill2_button.gameObject.SetActive(false);
			
			for(int i = 0; i < UnitManager.AllUnitName_List.Count; i++){
				GameObject card = Instantiate(Resources.Load("ManualObjs/ManualCard", typeof(GameObject))) as GameObject;
				card.transform.parent = cardsTransform;
				card.transform.localPosition = new Vector3(-10 + (5f * i), -7.25f, 0);
				cardsObjList.Add(card);
				
				tk2dSprite sprite = card.GetComponent<tk2dSprite>();
				sprite.SetSprite(helperCardSpriteCollData, UnitManager.AllUnitName_List[i]);
				
				card.name = UnitManager.AllUnitName_List[i];
				// seek level textmesh
				Transform lvTextmesh_T = card.transform.Find("Level");
				tk2dTextMesh levelTextmesh = lvTextmesh_T.GetComponent<tk2dTextMesh>();
				unitsLevelTextmesh_dict.Add(UnitManager.AllUnitName_List[i], levelTextmesh);
			}
			
			yield return null;
			
			SyncHelperUnitsLevelTextmesh();
			
		}
		
		/// <summary>
		/// Sets each hero card label to "Lv: n" from the shared config. Commit makes tk2d rebuild
		/// the mesh with the new text.
		/// </summary>
		void SyncHeroesLevelTextmesh(){
			foreach(var item in heroeslevelTextMesh_dict){
				heroeslevelTextMesh_dict[item.Key].text = "Lv: " + HeroesManager.SharedHeroConfig.dict_heroStat[item.Key].level;
				heroeslevelTextMesh_dict[item.Key].Commit();
			}
		}
		
		void SyncHelperUnitsLevelTextmesh(){
			foreach(var item in unitsLevelTextmesh_dict){
				unitsLevelTextmesh_dict[item.Key].text = "Lv: " + UnitManager.ShareUnitConfig.unitsConfig_Dict[item.Key].level;
				unitsLevelTextmesh_dict[item.Key].Commit();
			}
		}
		
		/// <summary>
		/// DestroyImmediate removes the old cards within this frame, before the new set is
		/// instantiated under the same parent.
		/// </summary>
		void ClearCardObjlist(){
			foreach(GameObject obj in cardsObjList){
				DestroyImmediate(obj);
			}
			cardsObjList.Clear();
		}
		
		
		
		
		
		
		/// <summary>
		/// Editor and web builds read the mouse; Android and iPhone read the first touch. Presses
		/// and drags are processed only while the ray hits some collider. During a drag the strip
		/// does not track the pointer exactly: it moves at 60 units per second toward the pointer's
		/// travel since the press, within x ∈ [−5 × remainMovecard, 5]. On release outside that
		/// range it tweens back inside.
		/// </summary>
		void Update () {
			
			if(Application.isEditor || Application.isWebPlayer){
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit)){
					if(Input.GetMouseButtonDown(0) ){
						// A press on a card starts a drag and records its baseline. A press
						// elsewhere zeroes clickPos. lastPos is reset to zero, so the first drag
						// frame with any positive x counts as a rightward move.
						if(hit.collider.tag == "Card"){
							_isTouchCard = true;
							clickPos = Input.mousePosition;
							oldCardsTransformPos = cardsTransform.position;
						}
						else clickPos = Vector3.zero;
						lastPos = Vector3.zero;
					}
				
					else if(Input.GetMouseButton(0)){
						if(_isTouchCard){
								currentPos = Input.mousePosition;
								// Both positions are turned into world units, so the allowed
								// travel matches the on-screen pointer movement.
								Vector3 wClick = Camera.main.ScreenToWorldPoint(clickPos);
								Vector3 wCurrent = Camera.main.ScreenToWorldPoint(currentPos);
							
								// Moving right: the strip steps right while it is behind baseline
								// + pointer travel and x < 5. Example: baseline 0, travel 3 →
								// target 3; at 60 units/s and 1/60 s per frame it moves 1 unit per
								// frame until it passes 3.
								if((currentPos.x) > lastPos.x){
									float wCompare = wCurrent.x - wClick.x;
									Vector3 compareUDPos = oldCardsTransformPos + new Vector3(wCompare, 0, 0);
									if(cardsTransform.position.x < compareUDPos.x){
										if(cardsTransform.position.x < 5){
											cardsTransform.transform.Translate(Vector3.right * 60f * Time.deltaTime);
										}
									}
									
								}
								else if((currentPos.x)< lastPos.x){
									float wCompare = wClick.x - wCurrent.x;
									Vector3 compareUDPos = oldCardsTransformPos - new Vector3(wCompare, 0, 0);
									if(cardsTransform.position.x > compareUDPos.x){
										// Left bound: the strip stops stepping once x reaches −5 ×
										// remainMovecard.
										if(cardsTransform.position.x > -5f * remainMovecard){
											cardsTransform.transform.Translate(Vector3.left * 60f * Time.deltaTime);
										}
									}
									
								}
								// Storing this frame's position lets the next frame tell the drag
								// direction.
								lastPos =  currentPos; 
							}
					}
			
					else if(Input.GetMouseButtonUp(0)){
						
						_isTouchCard = false;
						lastPos = currentPos;
						currentPos = Vector3.zero;
					// Past the right edge, the strip snaps to (0, 0, −1). Past the left bound, it
					// snaps one card width inside it. Example: remainMovecard = 4 → bound −20 →
					// target −15.
					if(cardsTransform.position.x > 5f || cardsTransform.position.x < (-5f * remainMovecard)){
							Vector3 comparePos = Vector3.zero;
							if(cardsTransform.position.x > 5){
								comparePos = Vector3.back;
							}
							else if(cardsTransform.position.x < (-5f * remainMovecard) ){
								comparePos =  new Vector3((-5f * remainMovecard) + 5f, 0f, -1f);
							}
							
							HOTween.To(cardsTransform, 0.5f, new TweenParms().Prop("localPosition", comparePos).Ease(EaseType.EaseInOutSine));
							// The snap target becomes the baseline for the next drag.
							oldCardsTransformPos = comparePos;
						}
					}
				}
				// touch on not card object.
				else{
					// A release over no collider also ends the drag and applies the same snap
					// rule.
					if(Input.GetMouseButtonUp(0)){
						_isTouchCard = false;
						if(cardsTransform.position.x > 5f || cardsTransform.position.x < (-5f * remainMovecard)){
							Vector3 comparePos = Vector3.zero;
							if(cardsTransform.position.x > 5){
								comparePos = Vector3.back;
							}
							else if(cardsTransform.position.x < (-5f * remainMovecard) ){
								comparePos =  new Vector3((-5f * remainMovecard) + 5f, 0f, -1f);
							}
							
							HOTween.To(cardsTransform, 0.5f, new TweenParms().Prop("localPosition", comparePos).Ease(EaseType.EaseInOutSine));
							oldCardsTransformPos = comparePos;
						}
					}
				}
			}
			// Iphone
			else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
				// Touch version of the mouse logic above: Began, Moved and Ended/Canceled play the
				// roles of button down, held and up. It acts only when touch 0's ray hits a
				// collider.
				if (Input.touchCount > 0 ) {
					touch = Input.GetTouch(0);
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
				
				
					if(Physics.Raycast(ray, out hit)){
						//if button pressed
						if(touch.phase == TouchPhase.Began ){
							if(hit.collider.tag == "Card"){
								_isTouchCard = true;
								clickPos = touch.position;
								oldCardsTransformPos = cardsTransform.position;
							}
							else clickPos = Vector3.zero;
							lastPos = Vector3.zero;
						}
				
						else if(touch.phase == TouchPhase.Moved){
							if(_isTouchCard){
								currentPos = touch.position;
								Vector3 wClick = Camera.main.ScreenToWorldPoint(clickPos);
								Vector3 wCurrent = Camera.main.ScreenToWorldPoint(currentPos);
							
								if((currentPos.x) > lastPos.x){
									float wCompare = wCurrent.x - wClick.x;
									Vector3 compareUDPos = oldCardsTransformPos + new Vector3(wCompare, 0, 0);
									if(cardsTransform.position.x < compareUDPos.x){
										if(cardsTransform.position.x < 5){
											cardsTransform.transform.Translate(Vector3.right * 60f * Time.deltaTime);
										}
									}
									
								}
								else if((currentPos.x)< lastPos.x){
									float wCompare = wClick.x - wCurrent.x;
									Vector3 compareUDPos = oldCardsTransformPos - new Vector3(wCompare, 0, 0);
									if(cardsTransform.position.x > compareUDPos.x){
										if(cardsTransform.position.x > -5f * remainMovecard){
											cardsTransform.transform.Translate(Vector3.left * 60f * Time.deltaTime);
										}
									}
									
								}
								lastPos =  currentPos; 
							}
						}
			
						//If ended (fingers off the screen)
						else if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended){
							
							_isTouchCard = false;
							lastPos = currentPos;
							currentPos = Vector3.zero;
						
							if(cardsTransform.position.x > 5f || cardsTransform.position.x < (-5f * remainMovecard)){
								Vector3 comparePos = Vector3.zero;
								if(cardsTransform.position.x > 5){
									comparePos = Vector3.back;
								}
								else if(cardsTransform.position.x < (-5f * remainMovecard) ){
									comparePos =  new Vector3((-5f * remainMovecard) + 5f, 0f, -1f);
								}
								
								HOTween.To(cardsTransform, 0.5f, new TweenParms().Prop("localPosition", comparePos).Ease(EaseType.EaseInOutSine));
								oldCardsTransformPos = comparePos;
							}
						}
					}
				}
			}
			
		}
		
		
		void MoveCard(){
			if(lastPos.x < clickPos.x){
				MoveCardToLeft();
			}
			else if (lastPos.x > clickPos.x){
				MoveCardToRight();
			}
			
		}
		void MoveCardToLeft(){
			if(cardsTransform.localPosition.x > 0){
				print("MoveCardToLeft");
			}
			
		}
		
		void MoveCardToRight(){
			if(cardsTransform.localPosition.x > 0){
				print("MoveCardToRight");
			}
			
			
		}
		
		
		/// <summary>
		/// Fills the shared stat labels from the hero's config and points both skill buttons at
		/// this hero. Each button's sprite is set by skill name, so the button sprites' collection
		/// needs a sprite with each skill's name. skills_name needs at least two entries.
		/// </summary>
		void SyncronizeHeroCardStat(string _name){
			maxHP_textmesh.text = "MaxHp : " + HeroesManager.SharedHeroConfig.dict_heroStat[_name].maxHP;
			maxHP_textmesh.Commit();
			
			attack_textmesh.text = "Attack : " + HeroesManager.SharedHeroConfig.dict_heroStat[_name].attack;
			attack_textmesh.Commit();
			
			atk_speed_textmesh.text = "Atk Speed : " + HeroesManager.SharedHeroConfig.dict_heroStat[_name].attackSpeed;
			atk_speed_textmesh.Commit();
			
			defense_textmesh.text = "Defense : " + HeroesManager.SharedHeroConfig.dict_heroStat[_name].defense;
			defense_textmesh.Commit();
			
			range_textmesh.text = "Range : " + HeroesManager.SharedHeroConfig.dict_heroStat[_name].rangeType;
			range_textmesh.Commit();
			
			// The earlier pair is removed before the new one is attached, so each button keeps one
			// handler, for the hero shown, and serves every click.
			skill1_button.clickEvent -= skill1_button_click_event;
			skill2_button.clickEvent -= skill2_button_click_event;
			// The lambda captures _name, so a click opens the description of skill 0 for the hero
			// shown when it was bound.
			skill1_button_click_event = (sender, e)=>{
				ActiveSkillDescriptionWindow(_name, 0);
			};
			skill1_button.sprite.SetSprite(HeroesManager.SharedHeroConfig.dict_heroAbility[_name].skills_name[0]);
			
			skill2_button_click_event = (sender, e)=>{
				ActiveSkillDescriptionWindow(_name, 1);
			};
			skill2_button.sprite.SetSprite(HeroesManager.SharedHeroConfig.dict_heroAbility[_name].skills_name[1]);
			
			skill1_button.clickEvent += skill1_button_click_event;
			skill2_button.clickEvent += skill2_button_click_event;
		}
		
		/// <summary>
		/// Helper stats use the same five labels. The skill buttons are left alone because helper
		/// mode hides them.
		/// </summary>
		void SyncronizeSupportCardStat(string _name){
			range_textmesh.text = "Range : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[_name].rangeType;
			range_textmesh.Commit();
			
            maxHP_textmesh.text = "MaxHp : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[_name].maxHP;
            maxHP_textmesh.Commit();
			
			attack_textmesh.text = "Attack : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[_name].attack;
			attack_textmesh.Commit();
			
			atk_speed_textmesh.text = "Atk Speed : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[_name].attackSpeed;
			atk_speed_textmesh.Commit();
			
			defense_textmesh.text = "Defense : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[_name].defense;
			defense_textmesh.Commit();
		}
		
		
		
		/// <summary>
		/// Selects a unit by name. It swaps the displayed model for the prefab at the name's
		/// Resources path, placed under characterTransform at the prefab's own local position. It
		/// then fills the stat panel and sets the level-up button state for the current type.
		/// </summary>
		internal void ReceiveMessage(string nameInput)
		{
			curCharacterSelected = nameInput;
			
            DestroyImmediate(characterObjInstance);
			if(curTypeSelect == ManualType.hero){
				GameObject loadPrefab = Resources.Load(heroesPrefabPath_Dict[nameInput], typeof(GameObject)) as GameObject;
				
				characterObjInstance = Instantiate(loadPrefab) as GameObject;
				characterObjInstance.transform.parent = characterTransform;
				characterObjInstance.transform.localPosition = loadPrefab.transform.localPosition;
				
				skill1_button.clickEvent -= skill1_button_click_event;
				skill2_button.clickEvent -= skill2_button_click_event;
				
				SyncronizeHeroCardStat(nameInput);
				
				SetActiveLevelUpButton(true);
			}
			else if(curTypeSelect == ManualType.support){
				GameObject loadPrefab = Resources.Load(pathOfHelperPrefab_dict[nameInput], typeof(GameObject)) as GameObject;
				
				characterObjInstance = Instantiate(loadPrefab) as GameObject;
				characterObjInstance.transform.parent = characterTransform;
				characterObjInstance.transform.localPosition = loadPrefab.transform.localPosition;
				
				SyncronizeSupportCardStat(nameInput);
				
				// Helpers not in unlockUnitCards_list get a greyed, disabled level-up button. The
				// hero branch above enables it in every case.
				if(!unlockUnitCards_list.Contains(nameInput)){
					SetActiveLevelUpButton(false);
				}
				else{
					SetActiveLevelUpButton(true);
				}
				
				
			}
		}

		/// <summary>
		/// Colour is only the visual cue; _isEnable is the flag set on the button itself.
		/// </summary>
		void SetActiveLevelUpButton(bool _enable){
			if(_enable){
				levelUpButton.sprite.color = Color.white;
				levelUpButton._isEnable = true;
			}
			else{
				levelUpButton.sprite.color = Color.grey;
				levelUpButton._isEnable = false;
			}
		}
		
		
		/// <summary>
		/// Shows one hero skill. The name, description, damage, cooldown and ability type all come
		/// from parallel arrays at the same index, so each array must have an entry at _id.
		/// </summary>
		void ActiveSkillDescriptionWindow(string _currentHero, int _id){
			skillWindowGroup.SetActive(true);
			
			// Removing the previous delegate before replacing it keeps at most one close handler
			// attached across repeated openings. The new handler removes itself when clicked.
			closeSkillWindow_button.clickEvent -= closeSkillWindow_button_click_event;
			closeSkillWindow_button_click_event = (sender, e) =>{
				closeSkillWindow_button.clickEvent -= closeSkillWindow_button_click_event;
				skillWindowGroup.SetActive(false);
			};
			
			closeSkillWindow_button.clickEvent += closeSkillWindow_button_click_event;
			
			string skillName = HeroesManager.SharedHeroConfig.dict_heroAbility[_currentHero].skills_name[_id];
			string skillDescription = HeroesManager.SharedHeroConfig.dict_heroAbility[_currentHero].skillsDescriptions[_id];
			
			int skillDamage = HeroesManager.SharedHeroConfig.dict_heroAbility[_currentHero].skills_damage[_id];
			float skillCooldown = HeroesManager.SharedHeroConfig.dict_heroAbility[_currentHero].cooldown[_id];
			SkillAbility.AbilityType abilityType = HeroesManager.SharedHeroConfig.dict_heroAbility[_currentHero].abilityTypes[_id];
			
			skillIcon_sprite.SetSprite(skillName);
			
			headerSkill_textmesh.text = skillName;
			headerSkill_textmesh.Commit();
			
			descriptionSkill_textmesh.text = skillDescription;
			descriptionSkill_textmesh.Commit();
			
			string damageType = string.Empty;
			// Ability types not listed leave the prefix empty, so only the number is shown.
			switch(abilityType){
			case SkillAbility.AbilityType.normal:
				damageType = "Damage: ";
				break;
			case SkillAbility.AbilityType.heal:
				damageType = "Heal: ";
				break;
			case SkillAbility.AbilityType.buffByPercent:
				damageType = "Percent: ";
				break;
			case SkillAbility.AbilityType.attackByPercent:
				damageType = "Percent: ";
				break;
			}
			damage_textmesh.text = damageType + skillDamage;
			damage_textmesh.Commit();
			
			// Example: a cooldown of 2.5 shows "Cooldown: 2.5 Sec".
			cooldown_textmesh.text = "Cooldown: " + skillCooldown + " Sec";
			cooldown_textmesh.Commit();

		}
		
		
		/// <summary>
		/// Only true does anything. The profile group slides to y = 25 (PlugVector3Y tweens only
		/// y), and when that finishes the window is shown and its header, icon and buttons are set
		/// up. The -= before each += keeps one handler per button however often the window opens.
		/// </summary>
		void SetActiveLevelUpWindow(bool _active){
			if(_active){
				TweenDelegate.TweenCallback showLevelUpWindow = ()=>{
					
					levelUpWindow.SetActive(true);	// active as completed
					
					SyncExpTextmeshHeader();
					
					SyncCharacterIcon();
					
					closeLevelUpWindowButton.clickEvent -= CloseLevelUpWindowButton_click_event;
					closeLevelUpWindowButton.clickEvent += CloseLevelUpWindowButton_click_event;
					
					CheckedCanEnableLevelUpButton();
					upgradeButton.clickEvent -= UpgradeButton_clickEvent;
					upgradeButton.clickEvent += UpgradeButton_clickEvent;
					
				};
				
				
				HOTween.To(profileGroupT, 0.5f, new TweenParms()
					.Prop("localPosition", new PlugVector3Y(25f, EaseType.EaseInBack))
					
					.OnComplete(showLevelUpWindow));
				
				// Runs right away, before the slide ends, so currentLevel, currentMaxLevel and
				// currentRequireExp are set before CheckedCanEnableLevelUpButton runs in the
				// completion callback.
				SyncStatusTextmesh();
			}
			
		}

		/// <summary>
		/// Copies the selected unit's level and stats into the level-up window and asks ExpManager
		/// for the EXP needed to leave the current level. The "Hero" or "Unit" argument depends on
		/// the type. That cost is stored for the upgrade and the enable check.
		/// </summary>
		void SyncStatusTextmesh(){
			if(curTypeSelect == ManualType.hero){
				levelUpWindowData.currentLevel = HeroesManager.SharedHeroConfig.dict_heroStat[curCharacterSelected].level;
				levelUpWindowData.currentMaxLevel = HeroesManager.SharedHeroConfig.dict_heroStat[curCharacterSelected].maxLevel;
			
				levelUpWindowData.lv_textmesh.text = "Lv: " + levelUpWindowData.currentLevel + " / " + levelUpWindowData.currentMaxLevel;
				levelUpWindowData.lv_textmesh.Commit();
				
				levelUpWindowData.maxHP_textmesh.text = "MaxHp: " + HeroesManager.SharedHeroConfig.dict_heroStat[curCharacterSelected].maxHP.ToString();
				levelUpWindowData.maxHP_textmesh.Commit();
				
				levelUpWindowData.attack_textmesh.text = "ATK: " + HeroesManager.SharedHeroConfig.dict_heroStat[curCharacterSelected].attack.ToString();
				levelUpWindowData.attack_textmesh.Commit();
				
				levelUpWindowData.atk_speed_textmesh.text = "ASP: " + HeroesManager.SharedHeroConfig.dict_heroStat[curCharacterSelected].attackSpeed.ToString();
				levelUpWindowData.atk_speed_textmesh.Commit();
				
				levelUpWindowData.defense_textmesh.text = "DEF: " + HeroesManager.SharedHeroConfig.dict_heroStat[curCharacterSelected].defense.ToString();
				levelUpWindowData.defense_textmesh.Commit();
				
				levelUpWindowData.currentRequireExp = ExpManager.GetInstance.Get_NextExp(levelUpWindowData.currentLevel, "Hero");
				
				// The "n0" format gives group separators and no decimals, e.g. 12500 → "12,500"
				// under an English culture.
				levelUpWindowData.requireExp_textmesh.text = "To the next Lv: " + levelUpWindowData.currentRequireExp.ToString("n0") + " Exp";
				levelUpWindowData.requireExp_textmesh.Commit();
			}
			else if(curTypeSelect == ManualType.support){
				levelUpWindowData.currentMaxLevel = UnitManager.ShareUnitConfig.unitsConfig_Dict[curCharacterSelected].maxLevel;
				levelUpWindowData.currentLevel = UnitManager.ShareUnitConfig.unitsConfig_Dict[curCharacterSelected].level;
				levelUpWindowData.lv_textmesh.text = "Lv: " + levelUpWindowData.currentLevel + " / " + levelUpWindowData.currentMaxLevel;
				levelUpWindowData.lv_textmesh.Commit();
				
				levelUpWindowData.maxHP_textmesh.text = "MaxHp: " + UnitManager.ShareUnitConfig.unitsConfig_Dict[curCharacterSelected].maxHP.ToString();
				levelUpWindowData.maxHP_textmesh.Commit();
				
				levelUpWindowData.attack_textmesh.text = "ATK: " + UnitManager.ShareUnitConfig.unitsConfig_Dict[curCharacterSelected].attack.ToString();
				levelUpWindowData.attack_textmesh.Commit();
				
				levelUpWindowData.atk_speed_textmesh.text = "ASP: " + UnitManager.ShareUnitConfig.unitsConfig_Dict[curCharacterSelected].attackSpeed.ToString();
				levelUpWindowData.atk_speed_textmesh.Commit();
				
				levelUpWindowData.defense_textmesh.text = "DEF: " + UnitManager.ShareUnitConfig.unitsConfig_Dict[curCharacterSelected].defense.ToString();
				levelUpWindowData.defense_textmesh.Commit();
				
				levelUpWindowData.currentRequireExp = ExpManager.GetInstance.Get_NextExp(levelUpWindowData.currentLevel, "Unit");
				
				levelUpWindowData.requireExp_textmesh.text = "To the next Lv: " + levelUpWindowData.currentRequireExp.ToString("n0") + " Exp";
				levelUpWindowData.requireExp_textmesh.Commit();
			}
			
		}
		
		/// <summary>
		/// The icon is taken from the same sprite collection as the cards, so the card sprite names
		/// double as icon names.
		/// </summary>
		void SyncCharacterIcon(){
			if(curTypeSelect == ManualType.hero){
				characterIcon.SetSprite(heroCardSpriteCollData, curCharacterSelected);
			}
			else if(curTypeSelect == ManualType.support){
				characterIcon.SetSprite(helperCardSpriteCollData, curCharacterSelected);
			}
		}
		
		void SyncExpTextmeshHeader(){
			
			// Shows the EXP balance currently held by SaveManager.
			headerTextmesh.text = "You have: " + SaveManager.GetInstance.remainEXP + " Exp.";
			headerTextmesh.Commit();
		}
		
		/// <summary>
		/// Pays the current cost (the cast drops any fraction), levels the unit once, and refreshes
		/// the stat panel, window and card labels. SyncStatusTextmesh loads the new level and next
		/// cost before the enable check. This handler does not check the balance itself; it depends
		/// on the button's collider having been enabled. Levels are saved only when the window
		/// closes.
		/// </summary>
		void UpgradeButton_clickEvent(object sender, System.EventArgs e){
			SaveManager.GetInstance.remainEXP -= (int)levelUpWindowData.currentRequireExp;
			
			SyncExpTextmeshHeader();
			
			if(curTypeSelect == ManualType.hero){
				HeroesManager.SharedHeroConfig.dict_heroStat[curCharacterSelected].HeroLevelUp();
				SyncronizeHeroCardStat(curCharacterSelected);
				SyncStatusTextmesh();
				SyncHeroesLevelTextmesh();
			}
			else if(curTypeSelect == ManualType.support){
				UnitManager.ShareUnitConfig.unitsConfig_Dict[curCharacterSelected].LevelUP();
				SyncronizeSupportCardStat(curCharacterSelected);
				SyncStatusTextmesh();
				SyncHelperUnitsLevelTextmesh();
			}
			
			
			
			CheckedCanEnableLevelUpButton();
		}
		
		/// <summary>
		/// Unhooks both window buttons. It saves the current type's levels, then parses them back,
		/// which rebuilds that config from base by replay. Set must run before Get so Get reads the
		/// new JSON. Finally it hides the window and slides the profile back to y = 0.
		/// </summary>
		void CloseLevelUpWindowButton_click_event(object sender, System.EventArgs e){
			closeLevelUpWindowButton.clickEvent -= CloseLevelUpWindowButton_click_event;
			upgradeButton.clickEvent -= UpgradeButton_clickEvent;
			
			if(curTypeSelect == ManualType.support){
				Set_HelperUnitsData();
				Get_HelperUnitsData();
			}
			else if(curTypeSelect == ManualType.hero){
				Set_HeroesData();
				Get_HeroesData();
			}
			
			// deactive window.
			levelUpWindow.SetActive(false);
			HOTween.To(profileGroupT, 0.5f, new TweenParms()
				.Prop("localPosition", new PlugVector3Y(0f, EaseType.EaseOutBack))
				.OnComplete(()=>{
					
				}));
			
		}
		
		/// <summary>
		/// Enables the upgrade button only when the balance covers a nonzero cost and the unit is
		/// below its max level. Example: balance 100, cost 80, level 3 of 10 → enabled. At level 10
		/// of 10, or with cost 0, it stays disabled. Turning the collider off stops clicks reaching
		/// the button.
		/// </summary>
		void CheckedCanEnableLevelUpButton(){
			if(SaveManager.GetInstance.remainEXP >= levelUpWindowData.currentRequireExp && levelUpWindowData.currentRequireExp != 0){
				if(levelUpWindowData.currentLevel < levelUpWindowData.currentMaxLevel){
					upgradeButton.collider.enabled = true;
					upgradeButton.sprite.color = Color.white;
				}
				else{
					Debug.LogWarning("Current level is max level");
					upgradeButton.collider.enabled = false;
					upgradeButton.sprite.color = Color.grey;
				}
			}
			else{
				upgradeButton.collider.enabled = false;
				upgradeButton.sprite.color = Color.grey;
			}
		}
		
	}
