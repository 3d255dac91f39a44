/*
 * Drives one fighter on the field: a Monster that moves toward -x and the world tree, or a Unit
 * that moves toward +x, with a unit type such as soldier, wall, trap or untrap. A spawner runs
 * Init, which builds the HUD and attack effect, plays Idle and then starts walking. From then on,
 * Update moves the character and picks targets each frame from the wave, unit, boss and hero
 * lists. Attack plays the attack animation and subscribes a completion handler that deals damage,
 * fires a bullet or applies a trap effect, then returns to Idle. On death the character leaves its
 * list, pays rewards if it is a Monster, and is destroyed when its death animation ends.
 */
using tk2dRuntime.TileMap;
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

public class MonsterBeh : Base_CharacterBeh
{
	
	//--------------------------------------------------------------------------------
	//- public field
	public TileArea tileArea;
	/// <summary>
	/// Set the first time StartWalking runs. Until then, Update skips base.Update and all movement
	/// and targeting, and later StartWalking calls skip Walk.
	/// </summary>
	public bool _isStartWalking = false;
	
	//--------------------------------------------------------------------------------
	//- private field
	private Vector2 hpBarSize;
	private bool flip = false;
	
	//--------------------------------------------------------------------------------
	private List<Base_CharacterBeh> list_of_enemey = new List<Base_CharacterBeh>();
	public int monsterCategory;

	// add soul object
	private GameObject soul_prefab;
	// add coin object
	private GameObject coin_prefabs;

	/// <summary>
	/// Cached in Start. MonsterDestroyTarget measures the x gap to it, so Start must have run
	/// before a Monster walks.
	/// </summary>
	private WorldTreeBeh worldTree;
	
	//---------------------------------------------------
	protected override void Start() {
		base.Start();

		worldTree = WorldTreeBeh.GetInstance;
		// Routes the world tree's broken event to the base class handler.
		worldTree.worldTreeBroken_event += base.Handle_worldTreeBroken_event;
		
		// Prefabs are loaded by Resources path. The soul is spawned on death or when a Unit
		// reaches the goal, and the coin by DropCoin.
		soul_prefab =
			Resources.Load("ParticleFX/VioletSoul", typeof(GameObject)) as GameObject;
		coin_prefabs = Resources.Load("Stages/Coin", typeof(GameObject)) as GameObject;

	}
	
	private void OnStartInit(){
		// HPBar
		hpbar_offsetPos = (tag == "Monster") ? new Vector3(0, -0.4f, -0.2f) : new Vector3(0, -1.1f, -0.2f);
		// The HUD must exist before its data is set. The attack effect transform must exist before
		// CheckFlip or CreateAttackEffect use gameEffect_transform.
		CreateHUD();
		InitailizeHUDData();
		
		// Attack
		CreateAttackEffectTransform();
		
		// Default
		Idle();
	}
	
	/// <summary>
	/// Waits one physics step after setup before walking.
	/// </summary>
	internal IEnumerator Init() {
		OnStartInit();
		
		yield return new WaitForFixedUpdate();
		StartWalking();
	}
	
	/// <summary>
	/// Delays walking by time seconds. WaveBeh passes the monster's column index j here, so j 3
	/// starts walking three seconds after setup.
	/// </summary>
	internal IEnumerator Init(float time) {
		OnStartInit();
		
		yield return new WaitForSeconds(time);
		StartWalking();
	}
	
	/// <summary>
	/// Walk runs only on the first call, but the state is set to Active on every call, which also
	/// lifts the default-state guard in Update.
	/// </summary>
	private void StartWalking() {
		if(!_isStartWalking) Walk();
		characterStatus = CharacterState.Active;
		
		_isStartWalking = true;
	}
	//----------------------------------------------
	// Level Up Function
	internal override void LevelUP() {
		// Adds a fixed step per level by unit type and, for soldiers, by attribute. For example,
		// an Agility soldier with attack 40 and maxHP 500 goes to 52 and 600. Walls gain only
		// defense and maxHP, and traps only attack, attack speed and defense. Other types change
		// only their level here, apart from whatever base.LevelUP does.
		base.LevelUP();
		stat.level++;
		
		if (stat.unitType == Status.UnitType.soldier) {
			if (stat.attributes == Status.Attributes.Strength) {
				stat.attack += 10;
				stat.attackSpeed += 0.01f;
				stat.defense += 1;
				stat.maxHP += 150;
				stat.regen += 0.5f;
			}else if (stat.attributes == Status.Attributes.Agility) {
				stat.attack += 12;
				stat.attackSpeed += 0.05f;
				stat.defense += 0.6f;
				stat.maxHP += 100;
				stat.regen += 0.3f;
			}else if (stat.attributes == Status.Attributes.Intelligence) {
				stat.attack += 15;
				stat.attackSpeed += 0.01f;
				stat.defense += 0.5f;
				stat.maxHP += 100;
				stat.regen += 0.3f;
			}
		}else if (stat.unitType == Status.UnitType.wall) {
			stat.defense += 1;
			stat.maxHP += 200;
		}else if (stat.unitType == Status.UnitType.trap) {
			stat.attack += 50;
			stat.attackSpeed += 0.1f;
			stat.defense += 0.5f;
		}
	}
	
	//--------------------------------------------------------------------------------
	//- private function
	protected override void Update () { 
		// Nothing runs until characterStatus leaves the enum's default value; StartWalking moves
		// it by setting Active.
		if (characterStatus == default(CharacterState)) return;
			
		// base.Update runs only after walking has started.
		if (_isStartWalking) base.Update(); // monster dead to hell
		
		// start walking or idle
		if (_isStartWalking && animState == AnimationState.walk) {
			// Monsters walk toward -x and Units toward +x at walkSpeed world units per second. At
			// walkSpeed 2 and 0.02 s per frame, that is 0.04 units.
			if (gameObject.tag == "Monster") {
				transform.Translate (Vector3.left * (Time.deltaTime * stat.walkSpeed), Space.World);
			}else if (gameObject.tag == "Unit") {
				transform.Translate (Vector3.right * (Time.deltaTime * stat.walkSpeed), Space.World);
			}
			// if tag is unit auto move right.
			if (gameObject.tag == "Unit") {
				UnitDestroyTarget();
			}else {
				MonsterDestroyTarget();
			}
			// Always update Animation FlipX
			if (tag == "Monster") {
				CheckFlip(false);
			}else {
				CheckFlip(false);
			}
		}//---Attacking/Idle---
		else if (animState == AnimationState.attack 
				|| animState == AnimationState.idle) {
			// Gradually turn towards the opponent Monster or Unit
			if (targetEnemy != null) {
				// While attacking or idle, the character faces its target. A Monster flips when
				// its target is to its right; a Unit flips when its target is not to its right.
				if(targetEnemy.transform.position.x > transform.position.x){
					if (tag == "Monster") CheckFlip(true);
					else CheckFlip(false);
				}else {
					if (tag == "Monster") CheckFlip(false);
					else CheckFlip(true);
				}
			}
			// if tag is unit auto move right.
			if (gameObject.tag == "Unit") {
				UnitDestroyTarget();
			}else {
				MonsterDestroyTarget();
			}
		}//---end
	}
	
	/// <summary>
	/// Faces the character through one of two render paths. A tk2d sprite toggles FlipX. Otherwise
	/// a Spine skeleton mirrors its scale x from the stored original and mirrors the attack effect
	/// offset x to match. With neither, nothing happens.
	/// </summary>
	protected void CheckFlip(bool myFlip) {
		// using in tk2dSpriteAnamtion
		if (animationManager.animatedSprite != null){
			if (animationManager.animatedSprite.Sprite != null) {
				// flip face
				animationManager.animatedSprite.Sprite.FlipX = myFlip;
			}else Debug.LogWarning("animationManager.animatedSprite.Sprite is null");
		}// using in SpineAnim
		else if (animationManager.spineAnim) {
			if (myFlip) {
				// Mirroring from original_animationScale rather than the current scale keeps
				// repeated calls from flipping back and forth. An attackEffectPos x of 0.5 becomes
				// -0.5.
				animationManager.animation_data_obj.transform.localScale = new Vector3(animationManager.original_animationScale.x * -1,
					animationManager.original_animationScale.y,animationManager.original_animationScale.z);
				gameEffect_transform.localPosition = new Vector3(-stat.attackEffectPos.x,stat.attackEffectPos.y,stat.attackEffectPos.z);
			}else {
				animationManager.animation_data_obj.transform.localScale = animationManager.original_animationScale;
				gameEffect_transform.localPosition = new Vector3(stat.attackEffectPos.x,stat.attackEffectPos.y,stat.attackEffectPos.z);
			}
		}
	}
	
	//-----------------------------
	// Destination Tower(flag)
	private void UnitDestroyTarget() {
		// if position > 14. set destroy.
		if (gameObject.transform.position.x > 14) {
			// killed unit to heal
			stat.hp = 0;
			
			// add soul
			GameObject soulObj = Instantiate(soul_prefab) as GameObject;
			soulObj.AddComponent<ReleaseSoul>();
			soulObj.GetComponent<ReleaseSoul>().setPositionSoul(transform.position, soulObj);
			// A Unit past x 14 sets its hp to 0, releases a soul at its position and credits 5
			// souls, with no target search.
			GUIManager.GetInstance.AddSoul(5);
		}else if (stat.unitType != Status.UnitType.wall) {
			// Walls skip the search, so a wall Unit picks no target in this path.
			FindEnemyInRange();
		}
	}
	//-----------------------------
	// Destination Tower(flag)
	private void MonsterDestroyTarget() {
		// Monster find enemy
		float _distant = transform.position.x - worldTree.transform.position.x;
		// The gap is signed. A Monster at x 5 with the tree at x -3 and range 2 has a gap of 8 and
		// keeps searching. Any Monster at or left of tree x plus range targets the tree.
		if (_distant <= stat.range) {
			targetEnemy = worldTree;
			Attack();
		}else FindEnemyInRange();
	}
	
	//-------------------------------------------------
	// detect all monster in range
	private void FindEnemyInRange() {
		// A live target still in range is kept and attacked, and the search ends. A dead target is
		// dropped so a new one can be picked below. A live target that is out of range stays set
		// and falls through to the scan.
		if (targetEnemy != null) {
			// monster attack if monster still alive
			if (targetEnemy.characterStatus != CharacterState.Dead) {
				float distant = Vector2.Distance(targetEnemy.transform.position, transform.position);
				if (distant <= stat.range) {
					Attack();
					return;
				}
			}// monster stop
			else if (targetEnemy.characterStatus == CharacterState.Dead) {
				Exit();
			}
		}
		
		// find targets in range.
		if (gameObject.tag == "Unit") {
			// Units scan every wave Monster. When no target is set, the first acceptable one in
			// range is taken. Each Monster checked may trigger Attack or Walk in turn.
			for (int i=0; i<WaveController.GetInstance.monsterBehList.Count; i++) {
				MonsterBeh targetBeh = WaveController.GetInstance.monsterBehList[i];
				float distant = Vector2.Distance(targetBeh.transform.position, transform.position);
				
				if (distant <= stat.range) {
					if (targetEnemy == null) {
						// Melee soldiers and traps take only a Monster in their own TilePosY row.
						// A trap skips flyers, and the Mole trap also skips untrap Monsters. A
						// non-melee Unit takes the first Monster in range.
						if (stat.rangeType == Status.RangeType.Melee) {
							if (stat.unitType == Status.UnitType.soldier) {
								if (TilePosY == targetBeh.TilePosY) {
									targetEnemy = targetBeh;
								}else continue;
							}else if (stat.unitType == Status.UnitType.trap) { // flying monsters and untrap (for Mole) no attack by trap
								if (targetBeh.stat.rangeType == Status.RangeType.Fly) continue;
								if (targetBeh.stat.unitType == Status.UnitType.untrap && name == UnitManager.Mole) continue;
								if (targetBeh.TilePosY == TilePosY) {
									targetEnemy = targetBeh;
								}else continue;
							}
						}else {
							targetEnemy = targetBeh;
						}
					}
					// Attack acts on targetEnemy, which may be an earlier target rather than this
					// Monster.
					if (animState != AnimationState.dead) Attack();
				}else if (distant > stat.range) {
					// An out-of-range Monster clears the target only if it is that target.
					// Otherwise the Unit returns to walking, which Walk ignores while it is
					// already walking.
					if (targetEnemy == targetBeh) Exit();
					else Walk();
				}
			}
			
			// soldiers also fight bosses
			if (stat.unitType == Status.UnitType.soldier) {
				// Only soldiers also check bosses, with no row or type rule. A boss becomes the
				// target only when no Monster did.
				for (int k=0; k<WaveController.GetInstance.bossBehList.Count; k++) {
					Base_CharacterBeh bossBeh = WaveController.GetInstance.bossBehList[k];
					float distant = Vector2.Distance(bossBeh.transform.position, transform.position);
					
					if (distant <= stat.range) {
						if (targetEnemy == null) targetEnemy = bossBeh;
						if (animState != AnimationState.dead) Attack();
					}else if (distant > stat.range) {
						if (targetEnemy == bossBeh) Exit();
						else Walk();
					}
				}
			}
		}else if (gameObject.tag == "Monster") {
			// add all enemies into list
			list_of_enemey.Clear();
			// The buffer is rebuilt on each call from all units plus the heroes that are not Dead.
			// Contains keeps each object listed once. With no enemies at all, the Monster walks.
			for (int i=0; i<UnitManager.GetInstance.list_ofUnits.Count; i++) {
				MonsterBeh unitBeh = UnitManager.GetInstance.list_ofUnits[i];
				if (!list_of_enemey.Contains(unitBeh)) {
					list_of_enemey.Add(unitBeh);
				}
			}
			
			for (int j=0; j<HeroesManager.Get_Instance.list_heroBeh.Count; j++) {
				HeroBeh heroBehObj = HeroesManager.Get_Instance.list_heroBeh[j];
				if (!list_of_enemey.Contains(heroBehObj) && heroBehObj.characterStatus != CharacterState.Dead) {
					list_of_enemey.Add(heroBehObj);
				}
			}
			
			if (list_of_enemey.Count > 0) {
				for (int k=0; k<list_of_enemey.Count; k++) {
					Base_CharacterBeh targetBeh = list_of_enemey[k];
					float distant = Vector2.Distance(targetBeh.transform.position, transform.position);

					if (distant <= stat.range) {
						if (targetEnemy == null) {
							// For a Monster with no target, a non-trap enemy is taken by a melee
							// Monster only in its own row, by a ranged one anywhere, and by a
							// flyer unless it is a wall.
							if (targetBeh.stat.unitType != Status.UnitType.trap) {
								if (stat.rangeType == Status.RangeType.Melee) {
									if (TilePosY == targetBeh.TilePosY) targetEnemy = targetBeh;
									else continue;
								}else if (stat.rangeType == Status.RangeType.Range) {
									targetEnemy = targetBeh;
								}else if (stat.rangeType == Status.RangeType.Fly) {
									if (targetBeh.stat.unitType == Status.UnitType.wall) continue;
									targetEnemy = targetBeh;
								}
							}else if (targetBeh.stat.unitType == Status.UnitType.trap) {
								// Traps are taken only by melee untrap Monsters in their own row;
								// every other Monster passes them by.
								if (stat.unitType == Status.UnitType.untrap) {
									if (stat.rangeType == Status.RangeType.Melee) {
										if (TilePosY == targetBeh.TilePosY) targetEnemy = targetBeh;
										else continue;
									}else Debug.LogWarning("this is untrap monster and this is not malee rangeType.");
								}else continue;
							}
						}
						
						if (animState != AnimationState.dead) Attack();
					}else if (distant > stat.range) {
						// An out-of-range enemy is dropped if it is the target. Otherwise the
						// Monster walks when it has no target or is not in the attack state.
						if (targetEnemy == targetBeh) Exit();
						else if (targetEnemy == null) Walk();
						else if (animState != AnimationState.attack) Walk();
					}
				}
			}else Walk();
		}
	}
	
	// Attack
	private void Attack(){
		// With no live target, the completion listener of the active render path is removed, so an
		// attack already under way applies no damage.
		if (targetEnemy == null || targetEnemy.characterStatus == CharacterState.Dead) {
			//--- set listener ---
			if (animationManager.animatedSprite) animationManager.animatedSprite.AnimationCompleted -= AttackAnimComplete_delegate;
			else animationManager.animationComplete_Event -= Handle_skeletonAnimated_attackComplete;
			return;
		}
		
		// Character is not Dead and have target.
		if (animState != AnimationState.dead && targetEnemy) {
			// await for attack animation complete, then apply dmg and play idle anim after complete attack anim
			animState = AnimationState.attack;
			// using in tk2dSpriteAnamtion
			if (animationManager.animatedSprite) {
				// if animation name that already in attack name animation.
				if (animationManager.animatedSprite.IsPlaying(CharacterAnimationManager.List_animations.Attack.ToString())) return;
				// Returning while Attack already plays keeps one completion subscription per play;
				// the handler removes itself when it fires.
				animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Attack);
				
				//--- set listener ---
				animationManager.animatedSprite.AnimationCompleted += AttackAnimComplete_delegate;
			}
			// using in SpineAnim
			else if (animationManager.spineAnim) {
				// if animation name that already in attack name animation.
				if (animationManager.spineAnim.state.Animation.Name == CharacterAnimationManager.List_animations.Attack.ToString()
					&& !animationManager.spineAnim.state.IsComplete()) return;
				// The Spine attack is given stat.attackSpeed, and a new one starts only once the
				// current Attack animation has completed.
				animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Attack, false, stat.attackSpeed);
				
				//--- set listener ---
				animationManager.animationComplete_Event += Handle_skeletonAnimated_attackComplete;
			}
		}
	}
	
	// Exit
	private void Exit(){
		targetEnemy = null;
	}
	
	// Animation State
	private void Walk(){
		// Stunned or dead characters never start walking. The already-walking check stops the walk
		// animation from restarting every frame.
		if (currentEffectStatus != CharacterEffectState.stunning && animState != AnimationState.dead
			&& animState != AnimationState.walk) {
			animState = AnimationState.walk;
			// using in tk2dSpriteAnamtion
			if (animationManager.animatedSprite){
				animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Walk);
			}// using in SpineAnim
			else if (animationManager.spineAnim) {
				animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Walk, true);
			}
		}
	}
	
	//----------------------------------------------------------
	private void Idle(){
		// A dead character keeps its death animation, and Idle is ignored.
		if (animState != AnimationState.dead) {
			animState = AnimationState.idle;
			// using in tk2dSpriteAnamtion
			if (animationManager.animatedSprite){
				animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Idle);
			}// using in SpineAnim
			else if (animationManager.spineAnim) {
				animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Idle, true);
			}
		}
	}
	
	// AttackAnimComplete_delegate
	private void Handle_skeletonAnimated_attackComplete (object sender, EventArgs e) {
		//--- remove listener ---
		animationManager.animationComplete_Event -= Handle_skeletonAnimated_attackComplete;
		
		// apply dmg and play idle anim after complete attack anim
		if (targetEnemy) {
			// When an attack effect is named, damage waits for the bullet: PreparingAttackEffect
			// fires it, and Handle_ShotTargetComplete_event applies damage and Idle when the shot
			// completes. Without an effect, damage or the trap effect applies at once, followed by
			// Idle.
			if (stat.attackEffectName != string.Empty) {
				PreparingAttackEffect();
			}else {
				//---------------------------------------
				// trap deal dmg directly
				if (stat.unitType == Status.UnitType.trap) BridgeAttackEnemyEffect();
				// untrap deal to target to untrap if touch any type of traps.
				else if (stat.unitType == Status.UnitType.untrap && targetEnemy.stat.unitType == Status.UnitType.trap) {
					// An untrap attacker hitting a trap calls UnTrap on it instead of dealing
					// damage.
					targetEnemy.UnTrap();
				}
				// unit deal dmg directly
				else targetEnemy.ReceiveDamage(stat.attack);
				// after attack
				Idle();
			}
		}else Idle();
	}
	
	// attack listener delegate
	private void AttackAnimComplete_delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//--- remove listener ---
		animationManager.animatedSprite.AnimationCompleted -= AttackAnimComplete_delegate;
		
		// apply dmg and play idle anim after complete attack anim
		if (targetEnemy) {
			// Same steps as the Spine handler above, for tk2d sprites.
			if (stat.attackEffectName != string.Empty) {
				PreparingAttackEffect();
			}else {
				//--------------------------------------- trap deal dmg directly
				if (stat.unitType == Status.UnitType.trap) BridgeAttackEnemyEffect();
				else if (stat.unitType == Status.UnitType.untrap && targetEnemy.stat.unitType == Status.UnitType.trap) targetEnemy.UnTrap();
				// unit deal dmg directly
				else targetEnemy.ReceiveDamage(stat.attack);
				Idle();
			}
		}else Idle();
	}
	
	// ShotTargetComplete EventHandler
	private void Handle_ShotTargetComplete_event (object sender, EventArgs e) {
		// apply damage to targets
		if (targetEnemy != null) {
			// SendMessage with DontRequireReceiver raises no error if the target has no
			// ReceiveDamage method.
			targetEnemy.SendMessage("ReceiveDamage", stat.attack, SendMessageOptions.DontRequireReceiver);
			Idle();
		}
	}
	
	//----------------------------------------- Prepare Attack Effect
	private void PreparingAttackEffect() {
		// The bullet aims at the target's CENTER_OF_MASS child; if there is none, no bullet is
		// fired.
		Transform targetTransform = targetEnemy.transform.Find (CENTER_OF_MASS);
		if(targetTransform != null){
			GameObject _target = targetTransform.gameObject;
			GameObject clone = CreateAttackEffect();
			clone.name = stat.attackEffectName;
			
			//--- sent to CreateBullet ---
			BulletBeh bulletBeh = clone.GetComponent<BulletBeh>();
			// Release gets the aim object, and the subscription brings damage back here when the
			// shot completes.
			bulletBeh.Release(ref _target);
			bulletBeh.ShotTargetComplete_event += Handle_ShotTargetComplete_event;
		}
	}
		
	// Attack Unit
	private GameObject CreateAttackEffect() {
		GameObject clone = null;
		
		clone = GameEffectManager.Instance.CreateBulletEffect( stat.attackEffectName , gameEffect_transform.position );
		
		// Vector3.back moves the bullet one unit along -z from the effect point, so z 0 becomes
		// -1.
		clone.transform.position += Vector3.back;
		
		return clone;
	}
	
	//----------------------------------------- Unit And Monster Bridge Effect
	// bridge effect
	private void BridgeAttackEnemyEffect () {
		// Traps act by object name. PunjiTraps deal attack damage, Mud applies slow with a power
		// of 0, and Mole applies rebound carrying the attack value. Other names do nothing.
		if (gameObject.name == UnitManager.PunjiTraps) {
			targetEnemy.ReceiveDamage (stat.attack);
		}else if (gameObject.name == UnitManager.Mud) {
			targetEnemy.BridgeEffect (CharacterEffectState.slow, 0, stat.level, 3);
		}else if (gameObject.name == UnitManager.Mole) {
			targetEnemy.BridgeEffect (CharacterEffectState.rebound, stat.attack, stat.level, 3);
		}
	}
	
	// call when dead animation complate
	protected override void OnDeadAnimationState() {
		base.OnDeadAnimationState ();
		
		if (gameObject.tag == "Monster") {
			// A Monster's death removes it from the wave list, spawns a soul, credits dropSoul
			// souls and givenEXP experience, and counts a kill.
			WaveController.GetInstance.monsterBehList.Remove (this);
			
			// add soul
			GameObject soulObj = Instantiate(soul_prefab) as GameObject;
			soulObj.AddComponent<ReleaseSoul>();
			soulObj.GetComponent<ReleaseSoul>().setPositionSoul(transform.position, soulObj);
			GUIManager.GetInstance.AddSoul(stat.dropSoul);
			GUIManager.GetInstance.AddExp(stat.givenEXP);
			SaveManager.GetInstance.monsterKills++;
			
			// Random.Range with int bounds returns 0 to 99, so values 0 to 5 drop a coin: six in a
			// hundred, a 6% chance.
			int randomChance = UnityEngine.Random.Range(0,100);
			if(randomChance <= 5)
				DropCoin();
			
		}else if (gameObject.tag == "Unit") {
			// A Unit only leaves the unit list and gives no rewards.
			UnitManager.GetInstance.list_ofUnits.Remove (this);
		}
	}
	
	
	// ----- attack event complate -----
	protected override void Handle_deadAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		base.Handle_deadAnimationComplete (animator, clip);
		
		// remove wall or trap
		if (stat.unitType == Status.UnitType.trap || stat.unitType == Status.UnitType.wall) {
			// Traps and walls clear their tileArea through TileBeh before the object is destroyed.
			TileBeh.SetEmptyArea(tileArea);
		}
		
		//---------------------------------------
		// set Destroy
		Destroy(hud_hpbar);
		// The HP bar is destroyed along with the character.
		Destroy(gameObject);
	}
	
	// anim complete
	protected override void Handle_skeletonAnimated_deadComplete (object sender, EventArgs e) {
		base.Handle_skeletonAnimated_deadComplete(sender, e);
		
		// remove wall or trap
		if (stat.unitType == Status.UnitType.trap || stat.unitType == Status.UnitType.wall) {
			// Same cleanup as the tk2d handler above, for Spine.
			TileBeh.SetEmptyArea(tileArea);
		}
		
		//---------------------------------------
		// set Destroy
		Destroy(hud_hpbar);
		Destroy(gameObject);
	}
	
	//-------------------------
	private void DropCoin()
	{
		GameObject clone = Instantiate(coin_prefabs) as GameObject;
		// The coin appears at the Monster's position, 6 units further along -z.
		clone.transform.position = transform.position + new Vector3(0,0,-6);
	}
}
