/*
 * Casts a poison wind that hits every unit and every hero, regardless of row or position. For each
 * target it spawns a poison effect above that target and applies skill damage immediately. Each
 * effect destroys itself when its own animation completes.
 */
using UnityEngine;

public class DriderSkill : BossSkillManager
{
    [SerializeField]
    private GameObject poisonWindPrefab;

    /// <summary>
    /// Not loaded in Start, so this clip comes only from serialization.
    /// </summary>
    [SerializeField]
    private AudioClip wind_clip;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        this.poisonWindPrefab =
			Resources.Load("EffectSpriteAnim/PoisonWind_AnimSprite",
							typeof(GameObject)) as GameObject;
    }

    public override void CassSkill1()
    {
        base.CassSkill1();

        // The sound plays only when the global effect-audio toggle is on. The audio source is the
        // AudioSource that the base class requires.
        if (Mz_BaseScene.ToggleEffectAudio) 
		{
            this.audio.PlayOneShot(this.wind_clip);
        }

        foreach (var unit in UnitManager.GetInstance.list_ofUnits)
        {
            // One effect is created per target, so the number of spawned objects equals the number
            // of units plus the number of heroes.
            var poisonEffect = 
			Instantiate(this.poisonWindPrefab) as GameObject;
            poisonEffect.transform.parent = unit._T;
            poisonEffect.transform.localPosition = new Vector3(0, 2, -0.5f);
            var sprAnimator = poisonEffect.GetComponent<tk2dSpriteAnimator>();
            // Each delegate captures this iteration's poisonEffect local, so it destroys only its
            // own instance.
            sprAnimator.AnimationCompleted += 
				delegate(tk2dSpriteAnimator anim, 
						 tk2dSpriteAnimationClip clip)
			{
                Destroy(poisonEffect);
            };
            // Damage lands immediately and does not wait for the animation.
            unit.ReceiveDamage(this.skillAbility.skills_damage[0]);
        }
        foreach (var hero in HeroesManager.Get_Instance.list_heroBeh)
        {
            var poisonEffect = 
			Instantiate(this.poisonWindPrefab) as GameObject;
            poisonEffect.transform.parent = hero._T;
            poisonEffect.transform.localPosition = new Vector3(0, 2, -0.5f);
            var sprAnimator = poisonEffect.GetComponent<tk2dSpriteAnimator>();
            sprAnimator.AnimationCompleted += 
				delegate(tk2dSpriteAnimator anim, 
						 tk2dSpriteAnimationClip clip)
			{
                Destroy(poisonEffect);
            };
            
            hero.ReceiveDamage(this.skillAbility.skills_damage[0]);
        }
    }
}
