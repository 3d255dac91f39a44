/*
 * Implements the witch hero's two skills on top of HeroSkillManager. Both skills spawn particle
 * effects that are removed after a delay through WaitForDestroyEffect, and both deal damage in the
 * same call, measured by x-y distance from the hero. Skill 1 is a meteor hitting targets under 8
 * units away. Skill 2 is a storm hitting targets under 10 units away and marking each one with a
 * lightning sprite. ClearInstantiateObj extends the base cleanup with one named scene object.
 */
using UnityEngine;
using Holoville.HOTween;

public class WitchSkill : HeroSkillManager
{
	[SerializeField]
	private GameObject meteorEffect;
	[SerializeField]
	private GameObject thunderStormEffect;
	
	[SerializeField]
	private GameObject lighting_animSprite;
	
	[SerializeField]
	private AudioClip thunderStorm_clip;
	[SerializeField]
	private AudioClip meteorEffect_clip;
	
	/// <summary>
	/// All three prefabs are loaded from Resources, replacing any values assigned in the inspector.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		meteorEffect = (GameObject)Resources.Load("ParticleFX/Meteor", typeof(GameObject));
		thunderStormEffect = (GameObject)Resources.Load ("ParticleFX/ThunderStorm", typeof(GameObject));
		lighting_animSprite = (GameObject)Resources.Load("EffectSpriteAnim/Lighting_AnimSprite", typeof(GameObject));
	}

	#region Overriding Functions
	/// <summary>
	/// The base call must run first to create effect_Instance, which is then moved one unit along
	/// negative z.
	/// </summary>
	internal override void CreateEffect (ref GameObject enemy)
	{
		base.CreateEffect (ref enemy);
		effect_Instance.transform.position += Vector3.back;
	}

	internal override void CreateSkill01 ()
	{
		if (_isSkill1Delaying) return;
		base.CreateSkill01 ();
		
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill1);
		
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot (meteorEffect_clip);
		
		GameObject meteor_Effect = (GameObject)Instantiate (meteorEffect);
		// The meteor is placed 8 units below the hero and 5 along negative z, and is removed after
		// three seconds.
		meteor_Effect.transform.position = transform.position + new Vector3 (0, -8.0f, -5.0f);
		StartCoroutine_Auto (WaitForDestroyEffect (meteor_Effect, 3.0f));
		
		// Damage does not wait for the meteor effect to play.
		foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList)
		{
			float distance = Vector2.Distance (transform.position, monster.transform.position);
			if (distance < 8.0f)
			{
				monster.ReceiveDamage(ability.skills_damage[0]);
			}
		}
		
		foreach (BossBeh boss in WaveController.GetInstance.bossBehList)
		{
			float distance = Vector2.Distance (transform.position, boss.transform.position);
			if (distance < 8.0f)
			{
				boss.ReceiveDamage(ability.skills_damage[0]);
			}
		}
	}

	internal override void CreateSkill02 ()
	{
		if (_isSkill2Delaying) return;
		base.CreateSkill02 ();
		
		heroBeh.CastSkillAnimation(CharacterAnimationManager.List_animations.CastSkill2);
		if (Mz_BaseScene.ToggleEffectAudio)
			audio.PlayOneShot(thunderStorm_clip);
		
		GameObject thunderStormCloud = (GameObject)Instantiate (thunderStormEffect);
		thunderStormCloud.transform.parent = transform;
		// The cloud is parented to the hero, so it follows the hero from 6.5 units above.
		thunderStormCloud.transform.position = transform.position + Vector3.up*6.5f;
		StartCoroutine_Auto (WaitForDestroyEffect (thunderStormCloud, 3.0f));
		
		foreach (MonsterBeh monster in WaveController.GetInstance.monsterBehList)
		{
			float distance = Vector2.Distance (transform.position, monster.transform.position);
			// Each hit target also gets a lightning sprite as a child, 5 units above it, so the
			// sprite follows that target until it is removed after 1.5 seconds.
			if (distance < 10.0f) {
				// Send Damage
				monster.ReceiveDamage (ability.skills_damage [1]);
				GameObject monsterHappendAnimSprite = (GameObject)Instantiate (lighting_animSprite);
				monsterHappendAnimSprite.transform.parent = monster.transform;
				monsterHappendAnimSprite.transform.position = monster.transform.position + new Vector3(0.0f, 5.0f, -0.5f);
				StartCoroutine_Auto (WaitForDestroyEffect (monsterHappendAnimSprite, 1.5f));
			}
		}
		
		foreach (BossBeh boss in WaveController.GetInstance.bossBehList)
		{
			float distance = Vector2.Distance (transform.position, boss.transform.position);
			if (distance < 10.0f) {
				// Send Damage
				boss.ReceiveDamage (ability.skills_damage [1]);
				GameObject bossHappendAnimSprite = (GameObject)Instantiate (lighting_animSprite);
				bossHappendAnimSprite.transform.parent = boss.transform;
				bossHappendAnimSprite.transform.position = boss.transform.position + new Vector3 (0.0f, 5.0f, -0.5f);
				StartCoroutine_Auto (WaitForDestroyEffect (bossHappendAnimSprite, 1.5f));
			}
		}
	}
	
	/// <summary>
	/// After the base cleanup, destroys the object named _InstanceObject that GameObject.Find
	/// returns.
	/// </summary>
	protected override void ClearInstantiateObj ()
	{
		base.ClearInstantiateObj ();
		
		// Destroy _instanceObject
		GameObject _instanceObject = GameObject.Find("_InstanceObject");
		Destroy (_instanceObject);
	}
	#endregion
}
