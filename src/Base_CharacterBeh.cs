using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every fighter (heroes, units, attackers, bosses, the world tree): stats, health with
/// regen and defense, death (dead animation, then the dead-complete handlers), timed effects,
/// the HP bar and the centre-of-mass and attack-effect points.
/// </summary>
public class Base_CharacterBeh : MonoBehaviour
{
	public enum CharacterState { None, Idle, Active, Dead }
	public enum CharacterEffectState { none, stunning, freezing, slow, rebound }
	public enum AnimationState { idle, walk, attack, skill, dead }

	public const string CENTER_OF_MASS = "CENTER_OF_MASS";
	public const string ATTACK_EFFECT = "ATTACK_EFFECT";
	/// <summary>Defense d keeps 1 / (1 + DEFENSE_FACTOR * d) of a hit's damage.</summary>
	public const float DEFENSE_FACTOR = 0.06f;

	public Status stat = new Status();
	public CharacterState characterStatus;
	public CharacterEffectState currentEffectStatus;
	public AnimationState animState;
	public AudioClip attackEffect_clip;

	internal Transform _T;
	internal CharacterAnimationManager animationManager;
	internal Base_CharacterBeh targetEnemy;
	internal ISkillEffectManager skillManager;
	internal GameObject hud_hpbar;
	internal Transform center_of_mass;
	internal Transform gameEffect_transform;
	protected Vector3 hpbar_offsetPos;
	protected bool _isTouchEnded;
	private Transform hpbar_T;
	private int slows, holds;
	private float unslowedWalkSpeed;

	private int tilePosY = -1;
	/// <summary>The grid row the character is on: the one set, else the row nearest its y.</summary>
	public int TilePosY {
		get { return tilePosY >= 0 ? tilePosY : OrthographicTilemapEngine.RowOf(transform.position.y); }
		set { tilePosY = value; }
	}

	protected virtual void Awake()
	{
		_T = transform;
		animationManager = GetComponent<CharacterAnimationManager>();
	}

	protected virtual void Start()
	{
		CreateCenterOfMass();
	}

	private bool IsDead {
		get { return animState == AnimationState.dead || characterStatus == CharacterState.Dead; }
	}

	protected virtual void Update()
	{
		if (IsDead)
			return;
		if (stat.hp <= 0) {
			Die();
			return;
		}
		if (stat.hp < stat.maxHP)
			stat.hp = Mathf.Min(stat.maxHP, stat.hp + stat.regen * Time.deltaTime);
		calProcessBar();
	}

	private void OnMouseDown()
	{
		OnTouchDown();
	}

	protected virtual void OnTouchDown()
	{
		_isTouchEnded = false;
	}

	#region HUD and points
	/// <summary>The HP bar: a child at hpbar_offsetPos holding a bar scaled by the hp left.</summary>
	protected void CreateHUD()
	{
		if (hud_hpbar == null) {
			hud_hpbar = new GameObject("HUD_HPBar");
			hud_hpbar.transform.parent = transform;
			hpbar_T = new GameObject("HPBar").transform;
			hpbar_T.parent = hud_hpbar.transform;
			hpbar_T.localPosition = Vector3.zero;
			hpbar_T.gameObject.AddComponent<tk2dSprite>().color = Color.red;
		}
		hud_hpbar.transform.localPosition = hpbar_offsetPos;
	}

	/// <summary>Starts the character at full health and shows it on the bar.</summary>
	protected void InitailizeHUDData()
	{
		stat.hp = stat.maxHP;
		calProcessBar();
	}

	protected void calProcessBar()
	{
		if (hpbar_T != null && stat.maxHP > 0)
			hpbar_T.localScale = new Vector3(Mathf.Clamp01(stat.hp / stat.maxHP), 1f, 1f);
	}

	protected void CreateCenterOfMass()
	{
		center_of_mass = ChildPoint(CENTER_OF_MASS, stat.centerOfMassPos);
	}

	protected void CreateAttackEffectTransform()
	{
		gameEffect_transform = ChildPoint(ATTACK_EFFECT, stat.attackEffectPos);
	}

	private Transform ChildPoint(string name, Vector3 localPos)
	{
		Transform point = transform.Find(name);
		if (point == null) {
			point = new GameObject(name).transform;
			point.parent = transform;
		}
		point.localPosition = localPos;
		return point;
	}
	#endregion

	#region Damage, effects, death
	internal virtual void ReceiveDamage(float p_atk)
	{
		TakeDamage(p_atk);
	}

	internal virtual void ReceiveDamage(int _damage, float _multiplier)
	{
		TakeDamage(_damage * _multiplier);
	}

	private void TakeDamage(float damage)
	{
		if (IsDead)
			return;
		// Death waits for Update, so callers may hit a whole list in one loop.
		stat.hp -= damage / (1f + DEFENSE_FACTOR * stat.defense);
		calProcessBar();
	}

	/// <summary>
	/// stunning and freezing deal the damage and stop the character (its Update) for seconds; slow
	/// halves its walk speed for seconds; rebound deals the damage and knocks it back 1 + level/2
	/// units to the right.
	/// </summary>
	internal void BridgeEffect(CharacterEffectState state, float damage, int level, float seconds)
	{
		if (damage > 0)
			TakeDamage(damage);
		if (IsDead)
			return;
		if (state == CharacterEffectState.rebound)
			_T.Translate(Vector3.right * (1f + level * 0.5f), Space.World);
		StartCoroutine(EffectDuration(state, seconds));
	}

	private IEnumerator EffectDuration(CharacterEffectState state, float seconds)
	{
		currentEffectStatus = state;
		bool hold = state == CharacterEffectState.stunning || state == CharacterEffectState.freezing;
		if (hold) {
			holds++;
			enabled = false;
			iTween.Stop(gameObject);
		} else if (state == CharacterEffectState.slow && slows++ == 0) {
			// Overlapping slows halve the speed once; it comes back when the last one ends.
			unslowedWalkSpeed = stat.walkSpeed;
			stat.walkSpeed = unslowedWalkSpeed * 0.5f;
		}
		// A held character killed meanwhile is let go at once, so that its Update lets it die.
		for (float time = 0; time < seconds && (stat.hp > 0 || !hold); time += Time.deltaTime)
			yield return null;
		if (state == CharacterEffectState.slow && --slows == 0)
			stat.walkSpeed = unslowedWalkSpeed;
		// Let go when the last hold ends; a paused battle (WaveController disabled) keeps it paused.
		if (hold && --holds == 0 && !IsDead)
			enabled = WaveController.GetInstance == null || WaveController.GetInstance.enabled;
		if (currentEffectStatus == state)
			currentEffectStatus = CharacterEffectState.none;
	}

	/// <summary>A disarmed trap breaks.</summary>
	internal void UnTrap()
	{
		stat.hp = 0;
	}

	internal virtual void LevelUP()
	{
	}

	private void Die()
	{
		stat.hp = 0;
		animState = AnimationState.dead;
		OnDeadAnimationState();
		if (animationManager == null)
			return;
		if (animationManager.animatedSprite) {
			animationManager.animatedSprite.AnimationCompleted += Handle_deadAnimationComplete;
			animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Dead);
		} else {
			animationManager.animationComplete_Event += Handle_skeletonAnimated_deadComplete;
			animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Dead, false);
		}
	}

	/// <summary>Called as the character dies, before its dead animation plays.</summary>
	protected virtual void OnDeadAnimationState()
	{
		characterStatus = CharacterState.Dead;
		targetEnemy = null;
		iTween.Stop(gameObject);
	}

	protected virtual void Handle_deadAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animationManager.animatedSprite.AnimationCompleted -= Handle_deadAnimationComplete;
	}

	protected virtual void Handle_skeletonAnimated_deadComplete(object sender, EventArgs e)
	{
		animationManager.animationComplete_Event -= Handle_skeletonAnimated_deadComplete;
	}

	/// <summary>The battle is lost: the living stand idle and stop.</summary>
	protected void Handle_worldTreeBroken_event(object sender, EventArgs e)
	{
		if (this == null)
			return;
		if (animState != AnimationState.dead && animationManager != null) {
			animState = AnimationState.idle;
			animationManager.PlayAnimationByName(CharacterAnimationManager.List_animations.Idle, true);
		}
		iTween.Stop(gameObject);
		enabled = false;
	}
	#endregion
}
