/*
 * Implements the paladin hero's two skills on top of HeroSkillManager. Skill 1 plays a stun sprite
 * animation on the hero and, only when it completes, stuns every monster and boss within the
 * hero's range. Skill 2 spawns a named particle effect and immediately freezes targets in the
 * hero's row ahead of the facing direction. Both skills apply their results through BridgeEffect
 * rather than ReceiveDamage.
 */
using UnityEngine;

public class PaladinSkill : HeroSkillManager
{
	[SerializeField]
	private GameObject stuningEffectPrefab;
	
	/// <summary>
	/// Set to the stun effect's animator on each skill 1 cast and cleared to null when that
	/// animation completes.
	/// </summary>
	private tk2dSpriteAnimator spriteAnimator;
	
	[SerializeField]
	private AudioClip blowFreezing_clip;
	[SerializeField]
	private AudioClip stuning_clip;
	
	/// <summary>
	/// The stun prefab is loaded from Resources, replacing any inspector value.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		
		stuningEffectPrefab = (GameObject)Resources.Load("EffectSpriteAnim/Stuning_AnimSprite", typeof(GameObject));
	}
	
	#region Inhierited Functions
	internal override void CreateEffect (ref GameObject enemy)
	{
		base.CreateEffect (ref enemy);
	}

	// This main skill
	internal override void CreateSkill01 ()
	{
		if (_isSkill1Delaying) return;
		base.CreateSkill01 ();
		
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill1);
		
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot (stuning_clip);
		
		GameObject stunEffect = (GameObject)Instantiate(stuningEffectPrefab);
		stunEffect.transform.parent = transform;
		stunEffect.transform.localPosition = new Vector3(0, 0, -0.5f);
		
		spriteAnimator = stunEffect.GetComponent<tk2dSpriteAnimator>();
		// The stun timing follows the clip length. The handler first destroys the effect, then
		// calls BridgeEffect with the stunning state on each target whose x-y distance to the hero
		// is at most heroBeh.stat.range.
		spriteAnimator.AnimationCompleted += delegate (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
			
			// SendDamage
			Destroy(stunEffect);
			spriteAnimator = null;
		
			foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList)
			{
				float distance = Vector2.Distance(monster.transform.position, transform.position);
				if (distance <= heroBeh.stat.range)
				{
					monster.BridgeEffect(Base_CharacterBeh.CharacterEffectState.stunning, ability.skills_damage[0], 1, 4.0f);
				}
			}	
	
			foreach (BossBeh boss in WaveController.GetInstance.bossBehList)
			{
				float distance = Vector2.Distance(boss.transform.position, transform.position);
				if (distance <= heroBeh.stat.range)
				{
					boss.BridgeEffect(Base_CharacterBeh.CharacterEffectState.stunning ,ability.skills_damage[0], 1, 4.0f);
				}
			}
		};
	}

	internal override void CreateSkill02 ()
	{
		if (_isSkill2Delaying) return;
		base.CreateSkill02 ();
		
		// The effect is looked up by the second skill name and placed 4.2 units above the hero as
		// its child, rotated 210 degrees about z when facing left.
		GameObject effect_instance = GameEffectManager.Instance.CreateParticleEffect(ability.skills_name[1], Vector3.back);
		effect_instance.transform.parent = transform;
		effect_instance.transform.localPosition = new Vector3 (0.0f, 4.2f, -0.5f);
		
		if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
			effect_instance.transform.rotation = Quaternion.Euler (0,0,210);
		
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot (blowFreezing_clip);
		
		foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList)
		{
			// Freeze reaches only row targets strictly ahead. A target at exactly the hero's x is
			// skipped in either direction.
			if (monster.TilePosY == heroBeh.TilePosY)
			{
				if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
				{
					if (monster.transform.position.x < transform.position.x)
					{
						monster.BridgeEffect(Base_CharacterBeh.CharacterEffectState.freezing, ability.skills_damage[1], 1, 6.0f);
					}
				}
				else if (heroBeh.flipState == HeroBeh.FlipState.isRight)
				{
					if (monster.transform.position.x > transform.position.x)
					{
						monster.BridgeEffect(Base_CharacterBeh.CharacterEffectState.freezing, ability.skills_damage[1], 1, 6.0f);
					}
				}
			}
		}
		
		// Bosses get the same row and strict facing test as monsters.
		foreach (BossBeh boss in WaveController.GetInstance.bossBehList)
		{
			if (boss.TilePosY == heroBeh.TilePosY)
			{
				if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
				{
					if (boss.transform.position.x < transform.position.x)
					{
						boss.BridgeEffect(Base_CharacterBeh.CharacterEffectState.freezing, ability.skills_damage[1], 1, 6.0f);
					}
				}
				else if (heroBeh.flipState == HeroBeh.FlipState.isRight)
				{
					if (boss.transform.position.x > transform.position.x)
					{
						boss.BridgeEffect(Base_CharacterBeh.CharacterEffectState.freezing, ability.skills_damage[1], 1, 6.0f);
					}
				}
			}
		}
	}
	#endregion
}
