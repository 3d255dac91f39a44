/*
 * Drives a boss through a small state machine built on Base_CharacterBeh. Init builds the HP bar
 * and effect point, marks the boss Active, subscribes to the world tree's broken event and starts
 * walking. Each active Update runs the base regen and death checks and advances the skill timer.
 * Unless it is mid-attack or mid-skill, it then casts once the timer reaches cooldown[0], attacks
 * a target in range, or walks left. Attacks and skills end in animationComplete_Event handlers
 * that unsubscribe and return it to Idle.
 */
using System;
using UnityEngine;

/// <summary>
/// A boss walks left like an attacker, hits the world tree, units (not traps) and living heroes
/// in range, and casts its BossSkillManager.CassSkill1 each time the cooldown[0] of its
/// skillAbility comes round. WaveController spawns it and calls Init.
/// </summary>
public class BossBeh : Base_CharacterBeh
{
	public enum StateBeh { Idle, Walk, Attack, Skill }

	private StateBeh stateBeh = StateBeh.Idle;
	public string GetCurrentAction {
		get { return stateBeh.ToString(); }
	}

	private BossSkillManager bossSkill;
	private float skillTime;

	protected override void Awake()
	{
		base.Awake();
		bossSkill = GetComponent<BossSkillManager>();
		skillManager = bossSkill;
	}

	internal void Init()
	{
		hpbar_offsetPos = new Vector3(0, -0.6f, -0.2f);
		CreateHUD();
		InitailizeHUDData();
		CreateAttackEffectTransform();
		characterStatus = CharacterState.Active;
		WorldTreeBeh.GetInstance.worldTreeBroken_event += Handle_worldTreeBroken_event;
		Walk();
	}

	protected override void Update()
	{
		// Until Init sets Active, and once death sets Dead, the boss does nothing, not even regen.
		if (characterStatus != CharacterState.Active)
			return;
		base.Update();
		// base.Update may have just started death this frame, so the boss stops before acting.
		if (animState == AnimationState.dead)
			return;
		// The timer keeps running during attacks. With cooldown 10, an attack begun at 9.5 s leads
		// to a cast on the first Update after it returns to Idle.
		skillTime += Time.deltaTime;
		if (stateBeh == StateBeh.Attack || stateBeh == StateBeh.Skill)
			return;
		if (skillTime >= bossSkill.skillAbility.cooldown[0]) {
			CastSkill();
			return;
		}
		targetEnemy = FindTarget();
		if (targetEnemy != null)
			Attack();
		else {
			Walk();
			_T.Translate(Vector3.left * (Time.deltaTime * stat.walkSpeed), Space.World);
		}
	}

	/// <summary>The tree once within range in x, else the nearest unit or living hero in range.</summary>
	private Base_CharacterBeh FindTarget()
	{
		WorldTreeBeh tree = WorldTreeBeh.GetInstance;
		// The difference turns negative once the boss has passed left of the tree, so the tree
		// stays chosen from then on.
		if (tree.characterStatus != CharacterState.Dead && _T.position.x - tree.transform.position.x <= stat.range)
			return tree;
		Base_CharacterBeh nearest = null;
		// Starting from range excludes anything farther away. Because Nearer replaces on equal
		// distance, a hero tied with a unit wins, since heroes are checked last.
		float nearestDistance = stat.range;
		foreach (MonsterBeh unit in UnitManager.GetInstance.list_ofUnits)
			if (unit.stat.unitType != Status.UnitType.trap)
				Nearer(unit, ref nearest, ref nearestDistance);
		foreach (HeroBeh hero in HeroesManager.Get_Instance.list_heroBeh)
			Nearer(hero, ref nearest, ref nearestDistance);
		return nearest;
	}

	private void Nearer(Base_CharacterBeh other, ref Base_CharacterBeh nearest, ref float nearestDistance)
	{
		if (other.characterStatus == CharacterState.Dead || other.animState == AnimationState.dead)
			return;
		float distance = Vector2.Distance(other.transform.position, _T.position);
		if (distance <= nearestDistance) {
			nearest = other;
			nearestDistance = distance;
		}
	}

	/// <summary>
	/// Returning early keeps the looping walk animation from restarting every frame.
	/// </summary>
	private void Walk()
	{
		if (stateBeh == StateBeh.Walk)
			return;
		stateBeh = StateBeh.Walk;
		animState = AnimationState.walk;
		animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Walk, true);
	}

	private void Idle()
	{
		stateBeh = StateBeh.Idle;
		if (animState == AnimationState.dead)
			return;
		animState = AnimationState.idle;
		animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Idle, true);
	}

	private void Attack()
	{
		stateBeh = StateBeh.Attack;
		animState = AnimationState.attack;
		animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Attack, false, stat.attackSpeed);
		// Subscribing after the Play call matters because that call first reports any earlier
		// pending completion. This handler therefore fires only for this attack.
		animationManager.animationComplete_Event += Handle_attackComplete;
	}

	private void Handle_attackComplete(object sender, EventArgs e)
	{
		animationManager.animationComplete_Event -= Handle_attackComplete;
		// Damage lands when the animation ends, so the target is checked again in case it died
		// meanwhile.
		if (targetEnemy != null && targetEnemy.characterStatus != CharacterState.Dead)
			targetEnemy.ReceiveDamage(stat.attack);
		Idle();
	}

	private void CastSkill()
	{
		skillTime = 0;
		stateBeh = StateBeh.Skill;
		animState = AnimationState.skill;
		animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.CastSkill1, false);
		animationManager.animationComplete_Event += Handle_skillComplete;
		// The skill's effect starts together with its animation; the completion handler only
		// returns the boss to Idle.
		bossSkill.CassSkill1();
	}

	private void Handle_skillComplete(object sender, EventArgs e)
	{
		animationManager.animationComplete_Event -= Handle_skillComplete;
		Idle();
	}

	protected override void OnDeadAnimationState()
	{
		base.OnDeadAnimationState();
		stateBeh = StateBeh.Idle;
		// Leaving bossBehList happens at death, not at destruction, so the wave no longer counts
		// the boss while it plays its dead animation.
		WaveController.GetInstance.bossBehList.Remove(this);
		GameObject soul = Instantiate(Resources.Load("ParticleFX/VioletSoul", typeof(GameObject))) as GameObject;
		soul.AddComponent<ReleaseSoul>().setPositionSoul(_T.position, soul);
		GUIManager.GetInstance.AddSoul(stat.dropSoul);
		GUIManager.GetInstance.AddExp(stat.givenEXP);
		SaveManager.GetInstance.monsterKills++;
	}

	protected override void Handle_deadAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		base.Handle_deadAnimationComplete(animator, clip);
		Destroy(gameObject);
	}

	protected override void Handle_skeletonAnimated_deadComplete(object sender, EventArgs e)
	{
		base.Handle_skeletonAnimated_deadComplete(sender, e);
		Destroy(gameObject);
	}
}
