/*
 * Implements the hunter hero's two skills on top of HeroSkillManager. Skill 1 spawns a magic ring
 * and a big arrow at the hero. One second later a coroutine launches the arrow along x and damages
 * targets in the hero's row on the side the hero faces. Skill 2 drops an arrow-shower effect above
 * the hero, and a coroutine damages nearby targets in front one second later. Both coroutines read
 * heroBeh.flipState and the WaveController lists when damage is dealt, not at cast time.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class HunterSkill : HeroSkillManager 
{
	public GameObject bigArrow;
	/// <summary>
	/// Holds the arrow from the latest skill 1 cast, which WaitForReleaseArrow reads one second
	/// later.
	/// </summary>
	private GameObject arrow;
	
	[SerializeField]
	private GameObject magicRingEffect;
		
	[SerializeField]
	private GameObject chargesArrowEffect;					// Arrow charge before realse
	[SerializeField]
	private GameObject arrowShowerEffect;					// Skill 2 effect

	[SerializeField]
	private AudioClip chargesArrow_clip;
	[SerializeField]
	private AudioClip arrowShower_clip;
	
	/// <summary>
	/// Both effect prefabs are loaded from Resources here, replacing whatever the inspector
	/// assigned to these serialized fields.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		
		// Load skill 2 effect
		arrowShowerEffect = (GameObject)Resources.Load("ParticleFX/ArrowShower", typeof(GameObject));
		
		// Load effect for skill 1
		magicRingEffect = (GameObject)Resources.Load("ParticleFX/magic ring", typeof(GameObject));
	}

	#region The overrided function by subclass

	/// <summary>
	/// The base call must come first because it creates effect_Instance, which is then pushed one
	/// unit along negative z.
	/// </summary>
	internal override void CreateEffect (ref GameObject enemy)
	{
		base.CreateEffect (ref enemy);
		
		//position for Back
		effect_Instance.transform.position += Vector3.back;
	}

	internal override void CreateSkill01 ()
	{
		// While skill 1 is still delaying, the cast does nothing and the base call is skipped.
		if (_isSkill1Delaying) return;
		base.CreateSkill01 ();
		
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill1);
		
		// Create magic ring effect
		GameObject magicRing = (GameObject)Instantiate(magicRingEffect);
		magicRing.transform.parent = transform;
		magicRing.transform.position = heroBeh.center_of_mass.position + Vector3.back*0.2f;
		StartCoroutine_Auto(WaitForDestroyEffect(magicRing,2.0f));
		
		// Wait for the arrows to charge the delay time
		arrow = (GameObject)Instantiate(bigArrow);
		// The arrow starts 0.5 right and 0.5 up from the effect anchor, rotated 180 degrees about
		// z when facing left; any other flipState keeps the prefab's rotation.
		arrow.transform.position = heroBeh.gameEffect_transform.position + new Vector3(0.5f, 0.5f, -0.2f);
		if (heroBeh.flipState == HeroBeh.FlipState.isRight)
			arrow.transform.rotation = Quaternion.Euler(Vector3.zero);
		else if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
			arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
		
		StartCoroutine_Auto (WaitForReleaseArrow ());
	}
	
	/// <summary>
	/// The arrow is tweened to world x = 20, or -20 when facing left, over one second and destroyed
	/// when the tween ends.
	/// </summary>
	IEnumerator WaitForReleaseArrow ()
	{
		yield return new WaitForSeconds (1.0f);
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot (chargesArrow_clip);
			
		if (heroBeh.flipState == HeroBeh.FlipState.isRight)
			HOTween.To (arrow.transform, 1.0f, new TweenParms ().Prop ("position", new PlugVector3X (20, EaseType.Linear)).OnComplete (() => {
				Destroy (arrow);
		}));
		else if (heroBeh.flipState == HeroBeh.FlipState.isLeft) {
			HOTween.To (arrow.transform, 1.0f, new TweenParms ().Prop ("position", new PlugVector3X (-20, EaseType.Linear)).OnComplete (() => {
				Destroy (arrow);
			}));
		}
		
		// Attack to the target
		foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList)
		{
			// surely attack on 1 row
			if (monster.TilePosY == heroBeh.TilePosY)
			{
				// Damage lands at release, not on arrival. A monster in the hero's row gets
				// skills_damage[0] if its x is at or beyond the hero's x on the facing side, e.g.
				// facing right from x = 3 hits targets at 3 and 9 but not at 1.
				if (heroBeh.flipState == HeroBeh.FlipState.isRight)
				{
					// only targets in front of the hero
					if (monster.transform.position.x >= transform.position.x)
					{
						monster.ReceiveDamage(ability.skills_damage[0]);
					}
				}
				else if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
				{
					if (monster.transform.position.x <= transform.position.x)
					{
						monster.ReceiveDamage(ability.skills_damage[0]);
					}
				}
			}
		}
		
		// Attack to the target
		foreach (BossBeh boss in WaveController.GetInstance.bossBehList)
		{
			// surely attack on 1 row
			if (boss.TilePosY == heroBeh.TilePosY)
			{
				if (heroBeh.flipState == HeroBeh.FlipState.isRight)
				{
					// only targets in front of the hero
					if (boss.transform.position.x >= transform.position.x)
					{
						boss.ReceiveDamage(ability.skills_damage[0]);
					}
				}
				else if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
				{
					if (boss.transform.position.x <= transform.position.x)
					{
						boss.ReceiveDamage(ability.skills_damage[0]);
					}
				}
			}
		}
	}

	internal override void CreateSkill02 ()
	{
		if (_isSkill2Delaying) return;
		base.CreateSkill02 ();
		
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill2);
		
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot (arrowShower_clip);
		
		StartCoroutine_Auto (WaitForSkill2SendDamage ());
		
		GameObject arrowShowerEffect_Instance = (GameObject)Instantiate (arrowShowerEffect);
		// The shower spawns 13 units above the hero at z = -4. Its emitter's world velocity of 10
		// along x makes the particles drift toward the facing side.
		arrowShowerEffect_Instance.transform.position = new Vector3 (transform.position.x, transform.position.y + 13f, -4.0f);
		ParticleEmitter emitter = arrowShowerEffect_Instance.GetComponent<ParticleEmitter> ();
		emitter.worldVelocity = (heroBeh.flipState == HeroBeh.FlipState.isRight) ? new Vector3 (10, 0, 0) : new Vector3 (-10, 0, 0);
	}
	
	/// <summary>
	/// Vector2.Distance drops z, so only x and y offsets count: an offset of (9, 12) gives exactly
	/// 15 and misses, because the test is strictly under 15.
	/// </summary>
	IEnumerator WaitForSkill2SendDamage ()
	{
		yield return new WaitForSeconds (1.0f);
		foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList) {
			if (heroBeh.flipState == HeroBeh.FlipState.isRight) {
				if (monster._T.position.x >= heroBeh._T.position.x) {
					float distance = Vector2.Distance (monster.transform.position, transform.position);
					if (distance < 15.0f)
						monster.ReceiveDamage (ability.skills_damage [1]);
				}
			} else if (heroBeh.flipState == HeroBeh.FlipState.isLeft) {
				if (monster._T.position.x <= heroBeh._T.position.x) {
					float distance = Vector2.Distance (monster.transform.position, transform.position);
					if (distance < 15.0f)
						monster.ReceiveDamage (ability.skills_damage [1]);
				}
			}
		}
		
		foreach (BossBeh boss in WaveController.GetInstance.bossBehList) {
			if (heroBeh.flipState == HeroBeh.FlipState.isRight) {
				if (boss._T.position.x >= heroBeh._T.position.x) {
					float distance = Vector2.Distance (boss._T.position, heroBeh._T.position);
					if (distance < 15.0f)
						boss.ReceiveDamage (ability.skills_damage [1]);
				}
			} else if (heroBeh.flipState == HeroBeh.FlipState.isLeft) {
				if (boss._T.position.x <= transform.position.x) {
					float distance = Vector2.Distance (boss._T.position, heroBeh._T.position);
					if (distance < 15.0f)
						boss.ReceiveDamage (ability.skills_damage [1]);
				}
			}
		}
	}
	#endregion 
}
