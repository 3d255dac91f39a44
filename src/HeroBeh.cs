/*
 * Runs one player-controlled hero. Each frame it refreshes its icon HUD, walks to a tapped or
 * clicked walking tile through iTween, attacks bosses and monsters in range, turns to face its
 * target, and raises regeneration while inside a fixed x band. Attacks are driven by animation
 * events: when an attack animation completes, it either launches a projectile whose hit event
 * deals the damage or deals the damage at once, then drops to idle so the next frame can start
 * another attack. Only the hero marked Active reads input, and tapping a hero greys out the others
 * in HeroesManager's list. On death the hero hides, and a CountingTimeBeh timer whose length grows
 * with level revives it at full HP.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class HeroBeh : Base_CharacterBeh {
	/// <summary>
	/// Set at the end of Start, after the HUD, effect transform and icon bindings are in place.
	/// </summary>
	internal bool _isReady;

	/// <summary>
	/// Time of the last spring-area check; Update re-checks once more than a second has passed
	/// since it.
	/// </summary>
	float lastTime;
	/// <summary>
	/// World position of the last tapped walking tile; CheckReachToTarget switches to idle once the
	/// hero is close to it.
	/// </summary>
	Vector3 targetPos;
	float distanceToTarget;

	/// <summary>
	/// Regen without the spring bonus. UpdateSpring rebuilds stat.regen from it, so anything that
	/// changes base regen must change this too.
	/// </summary>
	float previousRegen;
	/// <summary>
	/// Created on first entry into the spring area, then shown, hidden and moved rather than
	/// recreated.
	/// </summary>
	GameObject particlelRegen;
	GameObject rebornEffect;

	internal HeroSkillManager heroSkillEffect;

	#region Heroes UI Icon
	Transform heroHPFrameGroupT;
	tk2dSprite heroesIconSprite;
	tk2dSprite hpbarSprite;
	tk2dTextMesh guiHpTextmesh;
	tk2dTextMesh lv_textmesh;

	tk2dTextMesh cooldown_textmesh;
	GameObject cooldown_Obj;
	#endregion
#region flip
	/// <summary>
	/// True means facing right: CheckFlipHero negates the sprite's x scale and mirrors the attack
	/// effect offset.
	/// </summary>
	internal bool flip=false;
	public enum FlipState{
		isLeft,isRight
	}
	public FlipState flipState{
		get;
		private set;
	}
#endregion
	/// <summary>
	/// Kept in a field so the lambda can unsubscribe itself from the timer's completion event.
	/// </summary>
	Action countingComplete_delegate;
	GameObject countingRebornTimerObj;
	#region Unity lifecycle

	protected override void Awake() {
		base.Awake();
		iTween.Init(gameObject);
		// Linear easing gives a constant walking speed, which matches the move time computed as
		// distance / walkSpeed.
		iTween.Defaults.easeType = iTween.EaseType.linear;

		skillManager = GetComponent<HeroSkillManager>();
		heroSkillEffect = (HeroSkillManager)skillManager;
	}

	protected override void Start() {
		base.Start();
		// Captured before any spring bonus is applied, so leaving the spring can restore it.
		previousRegen = stat.regen;

		hpbar_offsetPos = new Vector3(0, -0.8f, 0);

		CreateHUD();
		InitailizeHUDData();
		CreateAttackEffectTransform();
		SetupHeroesIconUI();

		WorldTreeBeh.GetInstance.worldTreeBroken_event += base.Handle_worldTreeBroken_event;
		rebornEffect = Resources.Load("ParticleFX/RebornEffect", typeof(GameObject)) as GameObject;

		_isReady = true;
	}

    /// <summary>
    /// Replaces stat, then replays LevelUP once for each level above 1 stored under this object's
    /// name in ManualManager; e.g. a stored "3" gives two calls. If the name is absent, stat stays
    /// as given. int.Parse throws if the stored value is not an integer string.
    /// </summary>
    internal void SetupStatus(Status newStat) {
        stat = newStat;
        object _level;
        if (ManualManager.All_heroesData_dict != null && ManualManager.All_heroesData_dict.Count != 0 &&
            ManualManager.All_heroesData_dict.TryGetValue(name, out _level))
        {
            int currentLevel = int.Parse(_level.ToString());
            for (int i = 1; i < currentLevel; i++)
            {
                LevelUP();
            }
        }
    }
	/// <summary>
	/// A dead hero skips everything, HUD included. While the world tree has no HP left, only the
	/// base update and the icon refresh run, and the spring check is skipped as well.
	/// </summary>
	protected override void Update() {
		if (characterStatus == CharacterState.Dead) {
			return;
		}
		base.Update();
		UpdateHeroIcon();
		if (WorldTreeBeh.GetInstance.stat.hp <= 0) {
			return;
		} else {
			if (characterStatus == CharacterState.Active) {
				UpdateInput();
			}
			FindEnemyInRange();
			CheckFlipHero();
			CheckReachToTarget();
		}
		
		float deltaRegen = Time.time - lastTime;
		// Once per second or so, an x position from -10 to -6 inclusive counts as standing in the
		// spring.
		if (deltaRegen > 1) {
            if (gameObject.transform.position.x >= -10 && gameObject.transform.position.x <= -6)
            {
                UpdateSpring(true);
            }
            else
            {
                UpdateSpring(false);
            }
			lastTime = Time.time;
		}
	}
	#endregion

	/// <summary>
	/// iTween moves the hero; this only switches the walk animation to idle within 0.2 units of
	/// targetPos. Sprite heroes play Idle once and Spine heroes play it looping.
	/// </summary>
	private void CheckReachToTarget() {
		if (animState == AnimationState.walk) {
			float newDistanceToTarget = Vector2.Distance(transform.position, targetPos);
			if (newDistanceToTarget < 0.2f) {
				if (animState != AnimationState.idle) {
					animState = AnimationState.idle;
					if (animationManager.animatedSprite) {
						animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Idle);
					}
					else if (animationManager.spineAnim) {
						animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Idle, true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// While attacking, the hero faces its target; otherwise it keeps the facing set by the last
	/// move command. The scale and effect offset are reapplied every frame.
	/// </summary>
	protected void CheckFlipHero() {
		
        if (animState == AnimationState.attack && targetEnemy) {
			if (targetEnemy.transform.position.x > transform.position.x) {
				flip = true;
				flipState = FlipState.isRight;
			}
			else {
				flip = false;
				flipState = FlipState.isLeft;
			}
            
		}
		if (flip) {
			
			animationManager.animation_data_obj.transform.localScale = new Vector3(
				animationManager.original_animationScale.x*-1,
				animationManager.original_animationScale.y,
				animationManager.original_animationScale.z
			);

			gameEffect_transform.localPosition = new Vector3(
				stat.attackEffectPos.x*-1, stat.attackEffectPos.y, stat.attackEffectPos.z);
		}
		else {
			animationManager.animation_data_obj.transform.localScale = animationManager.original_animationScale;
			gameEffect_transform.localPosition = stat.attackEffectPos;
		}
	}

	void UpdateInput() {
		// On iPhone and Android only the first touch is read, acting when it begins. In the editor
		// or web player a left mouse press does the same. A ray must hit a collider tagged
		// WalkingTable.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch(0);


				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit;

				if (touch.phase == TouchPhase.Began) {
					if (Physics.Raycast(ray, out hit)) {
						if (hit.collider.tag == "WalkingTable") {
							if (characterStatus == CharacterState.Active) {
								// Moving cancels the current target, so FindEnemyInRange picks a
								// fresh one after the walk ends.
								targetEnemy = null;
								targetPos = hit.collider.transform.position;
								if (targetPos.x > transform.position.x) {
									flip = true;
									flipState = FlipState.isRight;
								}
								else {
									flip = false;
									flipState = FlipState.isLeft;
								}
								distanceToTarget = Vector2.Distance(transform.position, targetPos);
								animState = AnimationState.walk;
								if (animationManager.animatedSprite) {
									animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Walk);
								}
								else if (animationManager.spineAnim) {
									animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Walk, true);
								}
							}

							// Move time is distance over speed; e.g. 4 units at walkSpeed 2 takes
							// 2 seconds.
							iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", distanceToTarget/stat.walkSpeed));
						}
					}
				}
				if (touch.phase == TouchPhase.Ended) {
					_isTouchEnded = true;
				}
			}
		}
		else if (Application.isEditor || Application.isWebPlayer) {
			if (Input.GetMouseButtonDown(0)) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit)) {
					if (hit.collider.tag == "WalkingTable") {
						if (characterStatus == CharacterState.Active) {
							targetEnemy = null;
							targetPos = hit.collider.transform.position;
							if (targetPos.x > transform.position.x) {
								flip = true;
								flipState = FlipState.isRight;
							}
							else {
								flip = false;
								flipState = FlipState.isLeft;
							}
							distanceToTarget = Vector2.Distance(transform.position, targetPos);
							animState = AnimationState.walk;
							if (animationManager.animatedSprite) {
								animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Walk);
							}
							else if (animationManager.spineAnim) {
								animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Walk, true);
							}
						}
						iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", distanceToTarget/stat.walkSpeed));
					}
				}
			}
		}
	}

	/// <summary>
	/// Skipped while walking, so enemies in range do not stop a move. Bosses are scanned before
	/// monsters, so an in-range boss becomes the target first. The target is kept until it leaves
	/// range, and then Exit clears it. Attack can be called for every enemy in range, but it starts
	/// a new swing only when one is not already playing.
	/// </summary>
	void FindEnemyInRange() {
		if (animState == AnimationState.walk) {
			return;
		}

		foreach (var boss in WaveController.GetInstance.bossBehList) {
			float distance = Vector2.Distance(boss.transform.position, transform.position);
			if (distance <= stat.range) {
				if (targetEnemy == null) {
					targetEnemy = boss;
				}
				if (animState != AnimationState.dead) {
					Attack();
				}
			}
			else {
				if (distance > stat.range) {
					if (targetEnemy == boss) {
						Exit();
					}
				}
			}
		}

		foreach (var monster in WaveController.GetInstance.monsterBehList) {
			float distance = Vector2.Distance(monster.transform.position, transform.position);
			if (distance <= stat.range) {
				if (targetEnemy == null) {
					targetEnemy = monster;
				}
				if (animState != AnimationState.dead) {
					Attack();
				}
			}
			else {
				if (distance > stat.range) {
					if (targetEnemy == monster) {
						Exit();
					}
				}
			}
		}
	}

	/// <summary>
	/// Inside the spring, regen is base + 25; e.g. base 2 gives 27. The particle follows the hero
	/// at each check. Outside, the base value is restored.
	/// </summary>
	void UpdateSpring(bool inSpring) {
		if (inSpring == true) {
			if (particlelRegen == null) {
				particlelRegen = Instantiate(Resources.Load("ParticleFX/RegenParticle")) as GameObject;
				particlelRegen.name = gameObject.name + "Regen";
				particlelRegen.transform.position = gameObject.transform.position;
			}
			else {
				particlelRegen.SetActive(true);
				particlelRegen.transform.position = gameObject.transform.position;
			}
			stat.regen = previousRegen + 25;
		}
		else {
			if (particlelRegen != null) {
				particlelRegen.SetActive(false);
			}
			stat.regen = previousRegen;
		}


	}

	/// <summary>
	/// Tapping a hero makes it the active one and sets every other living hero to Idle.
	/// </summary>
	protected override void OnTouchDown() {
		base.OnTouchDown();
		SetActive();
		SetUnActiveOther();
	}
#region Attack

	/// <summary>
	/// Does nothing while walking, dead or casting. If the target is missing or dead, it clears the
	/// target and returns to idle. Otherwise it plays one attack animation at attackSpeed and waits
	/// for its completion event to deal the damage.
	/// </summary>
	void Attack() {
		if (animState == AnimationState.walk || animState == AnimationState.dead || animState == AnimationState.skill) {
			return;
		}
		if (targetEnemy == null || targetEnemy.animState == AnimationState.dead) {
			targetEnemy = null;
			Idle();
			// Removing a handler that is not subscribed is harmless in C#, so this is done
			// unconditionally.
			animationManager.animationComplete_Event -= Handle_skeletonAnimated_attackComplete;
			return;
		}
		if (animState != AnimationState.attack) {
			if (targetEnemy != null) {
				animState = AnimationState.attack;
				animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Attack, false, stat.attackSpeed);
				animationManager.animationComplete_Event += Handle_skeletonAnimated_attackComplete;
			}
			else {
				Debug.Log(animState);
			}
		}
	}

	void Exit() {
		targetEnemy = null;
	}

	void Idle() {
		animState = AnimationState.idle;
		animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Idle, true);
	}

	/// <summary>
	/// Interrupts the current animation and any iTween walk. The skill state blocks Attack until
	/// the skill animation completes. The attack-complete handler is swapped for one that returns
	/// to idle, so a cast cannot also land a normal hit.
	/// </summary>
	internal void CastSkillAnimation(CharacterAnimationManager.List_animations _animationName) {
		animationManager.StopAnimation();
		iTween.Stop(gameObject);
		animState = AnimationState.skill;
		animationManager.PlayAnimationByName(_animationName, false);
		animationManager.animationComplete_Event -= Handle_skeletonAnimated_attackComplete;
		animationManager.animationComplete_Event += Handle_CastSkillComplete;
	}

	internal void CastSkillAnimation(CharacterAnimationManager.List_animations _animationName, float _speed) {
		animationManager.StopAnimation();
		iTween.Stop(gameObject);
		animState = AnimationState.skill;
		animationManager.PlayAnimationByName(_animationName, false, _speed);
		animationManager.animationComplete_Event -= Handle_skeletonAnimated_attackComplete;
		animationManager.animationComplete_Event += Handle_CastSkillComplete;
	}

	void Handle_CastSkillComplete(object sender, EventArgs e) {
		animationManager.animationComplete_Event -= Handle_CastSkillComplete;
		Idle();
	}

	/// <summary>
	/// A one-shot handler for each attack swing. With a named attack effect and a skill manager, it
	/// spawns a projectile aimed at the target's center-of-mass child, and the damage waits for the
	/// projectile's hit event. Without an effect name, the damage is sent at once through
	/// SendMessage, with a sound if music is toggled on. Going idle either way lets
	/// FindEnemyInRange start the next swing, which forms the attack loop.
	/// </summary>
	void Handle_skeletonAnimated_attackComplete(object sender, EventArgs e) {
		animationManager.animationComplete_Event -= Handle_skeletonAnimated_attackComplete;
		if (targetEnemy != null) {
			if (stat.attackEffectName != String.Empty) {
				if (heroSkillEffect != null) {
					GameObject target = targetEnemy.transform.FindChild(CENTER_OF_MASS).gameObject;
					heroSkillEffect.effectName = stat.attackEffectName;
					heroSkillEffect.spawnPoint = gameEffect_transform.localPosition;
					heroSkillEffect.CreateEffect(ref target);
					heroSkillEffect.effect_Instance.name = stat.attackEffectName;
					heroSkillEffect.bulletBeh.Release(ref target);

					heroSkillEffect.bulletBeh.ShotTargetComplete_event += Handle_ShotTargetComplete_event;
				}
			}
			else {
				targetEnemy.SendMessage("ReceiveDamage", stat.attack, SendMessageOptions.DontRequireReceiver);
				if (Mz_BaseScene.ToggleMusicAudio) {
					audio.PlayOneShot(attackEffect_clip);
				}
			}
			Idle();
		}
		else {
			Idle();
		}
	}

	/// <summary>
	/// Damages whatever targetEnemy is when the projectile lands, which can differ from the enemy
	/// it was fired at.
	/// </summary>
	protected void Handle_ShotTargetComplete_event(object sender, EventArgs e) {
		heroSkillEffect.bulletBeh.ShotTargetComplete_event -= Handle_ShotTargetComplete_event;
		if (targetEnemy != null) {
			targetEnemy.SendMessage("ReceiveDamage", stat.attack, SendMessageOptions.DontRequireReceiver);
		}
	}
#endregion

	/// <summary>
	/// Hiding the renderer and disabling the collider keeps the dead hero invisible and out of
	/// touch raycasts until Reborn restores both.
	/// </summary>
	protected override void Handle_skeletonAnimated_deadComplete(object sender, EventArgs e) {
		base.Handle_skeletonAnimated_deadComplete(sender, e);
		animationManager.animation_data_obj.renderer.enabled = false;
		collider.enabled = false;
	}

	protected override void OnDeadAnimationState() {
		base.OnDeadAnimationState();
		characterStatus = CharacterState.Dead;
		UnActiveHero();
		// The reborn delay depends on the level at the moment of death.
		StartCoroutine_Auto(CountingTimeReborn(stat.level));
	}

	/// <summary>
	/// Has no effect on a dead hero. Otherwise it shows the HP bar, recalculates it, brightens the
	/// icon and syncs the skill icons to this hero.
	/// </summary>
	internal void SetActive() {
		if (characterStatus != CharacterState.Dead) {
			characterStatus = CharacterState.Active;
			hud_hpbar.SetActive(true);
			calProcessBar();
			heroesIconSprite.color = Color.white;
			heroSkillEffect.SyncronizeSkillIcons();
		}
	}

	/// <summary>
	/// Dead heroes keep their state; living ones lose Active status, their HP bar and their bright
	/// icon.
	/// </summary>
	internal void SetUnActiveOther() {
		if (characterStatus != CharacterState.Dead) {
			foreach (var hero in HeroesManager.Get_Instance.list_heroBeh) {
				if (hero != this && hero.characterStatus != CharacterState.Dead) {
					hero.characterStatus = CharacterState.Idle;
					hero.hud_hpbar.SetActive(false);
					hero.heroesIconSprite.color = Color.grey;
				}
			}
		}
	}

	void UnActiveHero() {
		hud_hpbar.SetActive(false);
		heroesIconSprite.color = Color.grey;
	}

	/// <summary>
	/// Like SetUnActiveOther but includes this hero, so no living hero is left Active.
	/// </summary>
	void UnActiveAllHero() {
		if (characterStatus != CharacterState.Dead) {
			foreach (var hero in HeroesManager.Get_Instance.list_heroBeh) {
				if (hero.characterStatus != CharacterState.Dead) {
					hero.characterStatus = CharacterState.Idle;
					hero.hud_hpbar.SetActive(false);
					hero.heroesIconSprite.color = Color.grey;
				}
			}
		}
	}

	/// <summary>
	/// Binds the HUD references from the icon group that matches this hero's index (0, 1 or 2) in
	/// HeroesManager's list, using the child names Icon, HP_FRAME, Text_HP, HP_BAR, text_lv and
	/// Cooldown. The HP frame and cooldown display start hidden. UpdateHeroIcon uses these
	/// references every frame.
	/// </summary>
	private void SetupHeroesIconUI() {
		HeroesManager heroesMgr = HeroesManager.Get_Instance;
		if (HeroesManager.Get_Instance.list_heroBeh[0] == this) {
			Transform icon_T = heroesMgr.hero_0_icon_group.transform.Find("Icon");
			heroesIconSprite = icon_T.GetComponent<tk2dSprite>();
			heroesIconSprite.SetSprite(HeroesManager.Get_Instance.heroesIconsName_Array[0]);
			heroesIconSprite.gameObject.name = HeroesManager.Get_Instance.heroesIconsName_Array[0];

			heroHPFrameGroupT = heroesMgr.hero_0_icon_group.transform.Find("HP_FRAME");
			Transform hp_text_T = heroHPFrameGroupT.transform.Find("Text_HP");
			guiHpTextmesh = hp_text_T.GetComponent<tk2dTextMesh>();

			Transform hp_bar_T = heroHPFrameGroupT.transform.Find("HP_BAR");
			hpbarSprite = hp_bar_T.GetComponent<tk2dSprite>();
			hpbarSprite.color = Color.green;
			heroHPFrameGroupT.gameObject.SetActive(false);

			Transform lv_text_T = heroesMgr.hero_0_icon_group.transform.Find("text_lv");
			lv_textmesh = lv_text_T.GetComponent<tk2dTextMesh>();

			Transform cooldown_trans = heroesIconSprite.transform.Find("Cooldown");
			cooldown_Obj = cooldown_trans.gameObject;
			cooldown_textmesh = cooldown_trans.GetComponent<tk2dTextMesh>();
			cooldown_Obj.SetActive(false);


		}
		else if (HeroesManager.Get_Instance.list_heroBeh[1] == this) {
			Transform icon_T = heroesMgr.hero_1_icon_group.transform.Find("Icon");
			heroesIconSprite = icon_T.GetComponent<tk2dSprite>();
			heroesIconSprite.SetSprite(HeroesManager.Get_Instance.heroesIconsName_Array[1]);
			heroesIconSprite.gameObject.name = HeroesManager.Get_Instance.heroesIconsName_Array[1];

			heroHPFrameGroupT = heroesMgr.hero_1_icon_group.transform.Find("HP_FRAME");
			Transform hp_text_T = heroHPFrameGroupT.transform.Find("Text_HP");
			guiHpTextmesh = hp_text_T.GetComponent<tk2dTextMesh>();

			Transform hp_bar_T = heroHPFrameGroupT.transform.Find("HP_BAR");
			hpbarSprite = hp_bar_T.GetComponent<tk2dSprite>();
			hpbarSprite.color = Color.green;
			heroHPFrameGroupT.gameObject.SetActive(false);

			Transform lv_text_T = heroesMgr.hero_1_icon_group.transform.Find("text_lv");
			lv_textmesh = lv_text_T.GetComponent<tk2dTextMesh>();

			Transform cooldown_trans = heroesIconSprite.transform.Find("Cooldown");
			cooldown_Obj = cooldown_trans.gameObject;
			cooldown_textmesh = cooldown_trans.GetComponent<tk2dTextMesh>();
			cooldown_Obj.SetActive(false);
		}
		else if (HeroesManager.Get_Instance.list_heroBeh[2] == this) {
			Transform icon_T = heroesMgr.hero_2_icon_group.transform.Find("Icon");
			heroesIconSprite = icon_T.GetComponent<tk2dSprite>();
			heroesIconSprite.SetSprite(HeroesManager.Get_Instance.heroesIconsName_Array[2]);
			heroesIconSprite.gameObject.name = HeroesManager.Get_Instance.heroesIconsName_Array[2];

			heroHPFrameGroupT = heroesMgr.hero_2_icon_group.transform.Find("HP_FRAME");
			Transform hp_text_T = heroHPFrameGroupT.transform.Find("Text_HP");
			guiHpTextmesh = hp_text_T.GetComponent<tk2dTextMesh>();

			Transform hp_bar_T = heroHPFrameGroupT.transform.Find("HP_BAR");
			hpbarSprite = hp_bar_T.GetComponent<tk2dSprite>();
			hpbarSprite.color = Color.green;
			heroHPFrameGroupT.gameObject.SetActive(false);

			Transform lv_text_T = heroesMgr.hero_2_icon_group.transform.Find("text_lv");
			lv_textmesh = lv_text_T.GetComponent<tk2dTextMesh>();

			Transform cooldown_trans = heroesIconSprite.transform.Find("Cooldown");
			cooldown_Obj = cooldown_trans.gameObject;
			cooldown_textmesh = cooldown_trans.GetComponent<tk2dTextMesh>();
			cooldown_Obj.SetActive(false);
		}
	}

	private void UpdateHeroIcon() {
		// Negative HP is shown as 0.
		int hp = stat.hp <= 0 ? 0 : (int)stat.hp;
		guiHpTextmesh.text = hp + "/" + stat.maxHP;
		guiHpTextmesh.Commit();

		if (hp >= 0) {
			// The bar turns green at a ratio of 0.5 or more, yellow from 0.3, red below that, and
			// its x scale equals the ratio.
			float healthRate = hp/stat.maxHP;
			if (healthRate >= 0.5f) {
				hpbarSprite.color = Color.green;
			}
			else if (healthRate >= 0.3f) {
				hpbarSprite.color = Color.yellow;
			}
			else if (healthRate >= 0) {
				hpbarSprite.color = Color.red;
			}

			hpbarSprite.transform.localScale = new Vector3(healthRate, hpbarSprite.transform.localScale.y, hpbarSprite.transform.localScale.z);
		}

		lv_textmesh.text = "Lv : " + stat.level + " / " + stat.maxLevel;
		lv_textmesh.Commit();
	}

	/// <summary>
	/// Stopping before starting restarts the 3-second HP frame display on each hit instead of
	/// stacking coroutines, so repeated hits keep the frame visible. Stopping by string works
	/// because the coroutine is started by string.
	/// </summary>
	internal override void ReceiveDamage(float p_atk) {
		base.ReceiveDamage(p_atk);
		StopCoroutine("ShowHPGroupUI");
		StartCoroutine("ShowHPGroupUI");
	}
	internal override void ReceiveDamage(int _damage, float _multiplier) {
		base.ReceiveDamage(_damage, _multiplier);
		StopCoroutine("ShowHPGroupUI");
		StartCoroutine("ShowHPGroupUI");
	}

	IEnumerator ShowHPGroupUI() {
		heroHPFrameGroupT.gameObject.SetActive(true);
		yield return new WaitForSeconds(3);
		heroHPFrameGroupT.gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds fixed gains per attribute; any other attribute value only raises the level. The regen
	/// gain is also added to previousRegen; e.g. a Strength hero in the spring with regen 27 and
	/// base 2 ends at 27.5 and 2.5.
	/// </summary>
	internal override void LevelUP() {
		float regen = stat.regen;
		++stat.level;

		if (stat.attributes == Status.Attributes.Strength) {
			stat.attack += 10;
			stat.attackSpeed += 0.01f;
			stat.defense += 0.5f;
			stat.maxHP += 150;
			stat.regen += 0.5f;
		}
		else if (stat.attributes == Status.Attributes.Agility) {
			stat.attack += 12;
			stat.attackSpeed += 0.05f;
			stat.defense += 0.3f;
			stat.maxHP += 100;
			stat.regen += 0.3f;
		}
		else if (stat.attributes == Status.Attributes.Intelligence) {
			stat.attack += 15;
			stat.attackSpeed += 0.02f;
			stat.defense += 0.25f;
			stat.maxHP += 120;
			stat.regen += 0.3f;
		}
		// The spring check rebuilds regen from the base, so the base takes the gain too.
		previousRegen += stat.regen - regen;
	}

	/// <summary>
	/// Must be started as a coroutine. Adds the value, waits the duration, then subtracts it. Only
	/// "defense" is handled; any other name does nothing.
	/// </summary>
	public IEnumerator AddStatusWithDuaration(string _stat, float _value, float _duration) {
		switch (_stat) {
		case "defense":
			stat.defense += _value;
			yield return new WaitForSeconds(_duration);
			stat.defense -= _value;
			break;
		}
	}
#region reborn

	/// <summary>
	/// Delay = level + level × 10 / 100 + 30; e.g. level 10 gives 10 + 1 + 30 = 41 seconds. The
	/// coroutine only sets up a CountingTimeBeh object, which does the counting and shows the
	/// remaining time on the cooldown text, then ends after one frame. Reborn runs when the timer
	/// reports completion.
	/// </summary>
	IEnumerator CountingTimeReborn(int _heroLevel) {
		float minTime = 30f; //reborn minimum =  30 sec.
		float timeToReborn = _heroLevel + ((_heroLevel * 10f) / 100f) + minTime;
		cooldown_Obj.SetActive(true);
		print(name + ": wait for reborn => : " + timeToReborn);

		countingRebornTimerObj = new GameObject(name + ": Counting", typeof(CountingTimeBeh));
		CountingTimeBeh countingBeh = countingRebornTimerObj.GetComponent<CountingTimeBeh>();
		countingBeh.duration = timeToReborn;
		countingBeh.displayTimeRemain_Textmesh = cooldown_textmesh;
		countingComplete_delegate = delegate {
			Reborn();
			countingBeh.countingTimeComplete_event -= countingComplete_delegate;
		};
		countingBeh.countingTimeComplete_event += countingComplete_delegate;
		CountingTimeBeh.countingTimeBeh_list.Add(countingBeh);
		yield return null;
	}

	/// <summary>
	/// Restores full HP, the collider and the renderer, and resets the Spine animation. The hero
	/// comes back Idle rather than Active, so the player must tap it again to control it. The
	/// reborn effect is parented to the hero and removed after one second.
	/// </summary>
	void Reborn() {
		print(name + ": Reborn");

		cooldown_Obj.SetActive(false); //hide display countdown
		GameObject newRebornEffect = Instantiate(rebornEffect) as GameObject;
		newRebornEffect.transform.parent = transform;
		newRebornEffect.transform.localPosition = Vector3.zero;
		StartCoroutine(DestroyRebornEffect(newRebornEffect));

		stat.hp = stat.maxHP;
		collider.enabled = true; //recollider to box
		animationManager.animation_data_obj.renderer.enabled = true;
		animationManager.spineAnim.Initialize(); //fix to the original position.
		characterStatus = CharacterState.Idle;
		Idle(); //unactive to idle state.
	}

	/// <summary>
	/// Destroys the pending countdown object, then revives at once instead of waiting.
	/// </summary>
	internal void ForceReborn() {
		Destroy(countingRebornTimerObj);
		Reborn();
	}

	IEnumerator DestroyRebornEffect(GameObject effect) {
		yield return new WaitForSeconds(1);
		Destroy(effect);
	}
#endregion
}
