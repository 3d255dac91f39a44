/*
 * Implements the saber hero's two skills on top of HeroSkillManager. Skill 1 dashes the hero along
 * x with HOTween while a slash sprite plays. When the dash tween completes, it damages row targets
 * measured from the start position. Skill 2 waits two seconds in a coroutine, then hits every
 * target in range ten times with damage scaled from the hero's attack.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class SaberSkill : HeroSkillManager
{
	/// <summary>
	/// The hero's position when skill 1 starts. OnSkill1Complete measures the hit zone from here,
	/// not from where the dash ends.
	/// </summary>
	Vector3 startPos;
	
	[SerializeField]
	private GameObject slashEffectPrefab;
	private tk2dSpriteAnimator spriteAnimator;
	
	[SerializeField]
	private AudioClip saberSlash_clip;
	[SerializeField]
	private AudioClip berserkerSaber_clip;
		
	protected override void Start ()
	{
		base.Start ();
		slashEffectPrefab = (GameObject)Resources.Load("EffectSpriteAnim/SlashEffect_AnimSprite", typeof(GameObject));
	}
	
	// This main skill
	internal override void CreateSkill01 ()
	{
		if (_isSkill1Delaying) return;
		base.CreateSkill01 ();
		startPos = transform.position;
		

		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill1, 2.0f);
		
		// The dash moves the hero's x to -7.4 when facing left, or to 11.75 when facing right,
		// over 0.6 seconds with quadratic ease-in. It ends in OnSkill1Complete.
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot (saberSlash_clip);
		
		// Slash attack
		if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
			HOTween.To (transform, 0.6f, new TweenParms ().Prop ("position", new PlugVector3X (-7.4f, EaseType.EaseInQuad)).OnComplete(OnSkill1Complete));
		else if (heroBeh.flipState == HeroBeh.FlipState.isRight)
			HOTween.To (transform, 0.6f, new TweenParms ().Prop ("position", new PlugVector3X (11.75f, EaseType.EaseInQuad)).OnComplete(OnSkill1Complete));
		
		// Slash effect
		GameObject slashEffect = (GameObject)Instantiate(slashEffectPrefab);
		slashEffect.transform.parent = transform;
		slashEffect.transform.localPosition = new Vector3(0, 2, -0.5f);
		
		spriteAnimator = slashEffect.GetComponent<tk2dSpriteAnimator>();
		// The slash effect is a child placed 2 units above the hero. It destroys itself and clears
		// spriteAnimator when its animation finishes.
		spriteAnimator.AnimationCompleted += delegate (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
			
			Destroy(slashEffect);
			spriteAnimator = null;
		};
	
		// The slash sprite is mirrored only when the hero faces left.
		spriteAnimator.Sprite.FlipX = heroBeh.flipState == HeroBeh.FlipState.isLeft;
	}
	
	/// <summary>
	/// Hits row targets at or beyond startPos in the facing direction, so everything the dash
	/// passed over counts. For example, facing right from x = 2, targets at 2, 6 and 14 are hit.
	/// </summary>
	private void OnSkill1Complete ()
	{
		foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList)
		{
			if (monster.TilePosY == heroBeh.TilePosY)
			{
				if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
				{
					if (monster.transform.position.x <= startPos.x)
					{
						monster.ReceiveDamage(ability.skills_damage[0]);
					}
				}
				else if (heroBeh.flipState == HeroBeh.FlipState.isRight)
				{
					if (monster.transform.position.x >= startPos.x)
					{
						monster.ReceiveDamage(ability.skills_damage[0]);
					}
				}
			}
		}
		
		foreach (BossBeh boss in WaveController.GetInstance.bossBehList)
		{
			if (boss.TilePosY == heroBeh.TilePosY)
			{
				if (heroBeh.flipState == HeroBeh.FlipState.isLeft)
				{
					if (boss.transform.position.x <= startPos.x)
					{
						boss.ReceiveDamage(ability.skills_damage[0]);
					}
				}
				else if (heroBeh.flipState == HeroBeh.FlipState.isRight)
				{
					if (boss.transform.position.x >= startPos.x)
					{
						boss.ReceiveDamage(ability.skills_damage[0]);
					}
				}
			}
		}
	
	}

	// This skill 2
	internal override void CreateSkill02 ()
	{
		if (_isSkill2Delaying) return;
		base.CreateSkill02 ();
		
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill2);
		StartCoroutine_Auto (WaitForSkill2Complete());
	}
	
	/// <summary>
	/// The sound plays 0.5 seconds in and damage comes 1.5 seconds later. Each target within range
	/// takes ten hits of attack times skills_damage[1] percent; attack 50 with 20 gives 10 per hit,
	/// 100 in total.
	/// </summary>
	IEnumerator WaitForSkill2Complete ()
	{
		yield return new WaitForSeconds (0.5f);
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot (berserkerSaber_clip);
		
		yield return new WaitForSeconds (1.5f);
		foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList)
		{
			float distance = Vector2.Distance (monster.transform.position, transform.position);
			if (distance <= heroBeh.stat.range)
			{
				for (int i = 0; i < 10; ++i)
					monster.ReceiveDamage (heroBeh.stat.attack * (ability.skills_damage[1] / 100f));
			}
		}
		
		foreach (BossBeh boss in WaveController.GetInstance.bossBehList)
		{
			float distance = Vector2.Distance (boss.transform.position, transform.position);
			if (distance <= heroBeh.stat.range)
			{
				for (int i = 0; i < 10; ++i)
					boss.ReceiveDamage (heroBeh.stat.attack * (ability.skills_damage[1] / 100f));
			}
		}
	}
}
