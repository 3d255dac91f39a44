/*
 * Drives a boss's charging-beam skill. Start loads the beam prefab, and CassSkill1 spawns the beam
 * on the boss and starts a coroutine that, one second later, damages targets near the boss's row.
 * While the boss's current action is the skill state, Update also slides the boss left until its x
 * reaches -3. The animator and the completion handler are kept in fields so that the handler can
 * detach itself and destroy the beam when the clip ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class AsmodiusSkill : BossSkillManager
{   
    [SerializeField]
    private UnityEngine.Object chargingBeam_prefab;

    private tk2dSpriteAnimator spriteAnimator;

    /// <summary>
    /// Holds the completion lambda so the lambda can unsubscribe itself by reference, which an
    /// inline anonymous handler could not do.
    /// </summary>
    private System.Action<tk2dSpriteAnimator, 
        tk2dSpriteAnimationClip> Handle_AnimatorComplete;

    protected override void Start()
    {
        base.Start();

        this.chargingBeam_prefab = Resources.Load("EffectSpriteAnim/ChargingBeam_AnimSprite",
                                                    typeof(GameObject));
    }

    protected override void Update()
    {
        base.Update();

		// The slide only runs while the boss is active and not stunned.
		if (this.bossBeh.characterStatus != BossBeh.CharacterState.Active)
		{
			return;
		}
        if (this.bossBeh.currentEffectStatus == BossBeh.CharacterEffectState.stunning)
		{
			return;
		}
        // The action is compared as a string, so it must match the enum name Skill exactly.
        if (this.bossBeh.GetCurrentAction == BossBeh.StateBeh.Skill.ToString())
        {
            // At 10 units per second this is about 0.17 units per frame at 60 fps. The last step
            // can carry x slightly past -3 before the check stops it.
            if (this.bossBeh._T.position.x > -3)
            {
                this.bossBeh._T.Translate(Vector3.left * 
								            Time.deltaTime * 10, 
								            Space.World);
            }
        }
    }

    public override void CassSkill1()
    {
        base.CassSkill1();

        var beam = Instantiate(this.chargingBeam_prefab) as GameObject;
        beam.transform.parent = this.bossBeh._T;
        beam.transform.localPosition = new Vector3(-3f, 5, -0.5f);

        this.spriteAnimator = beam.GetComponent<tk2dSpriteAnimator>();
        this.spriteAnimator.Play();

        // The assignment inside this statement runs first, so the field already holds this lambda
        // when it is subscribed and when it later runs.
        this.spriteAnimator.AnimationCompleted += 
            Handle_AnimatorComplete = 
            (animator, clip) =>
                        {
                this.spriteAnimator.AnimationCompleted -= Handle_AnimatorComplete;
                Destroy(beam);
                this.spriteAnimator = null;
            };
        this.StartCoroutine_Auto(this.WaitForChargeTime());
    }

    IEnumerator WaitForChargeTime()
    {
        //wait for animation to finish playing.
        yield return new WaitForSeconds(1f);
        // The row is read once, after the wait. A boss on row 4 hits rows 3, 4 and 5.
        var _bossPosY = this.bossBeh.TilePosY;
        foreach (var unit in UnitManager.GetInstance.list_ofUnits)
        {
            if (unit.stat.unitType == Status.UnitType.soldier)
            {
                if (unit.TilePosY == _bossPosY || 
					unit.TilePosY == _bossPosY + 1 || 
					unit.TilePosY == _bossPosY - 1)
                {
                    // Only soldiers at or to the left of the boss's x are hit.
                    if (unit.transform.position.x <= this.bossBeh._T.position.x)
                    {
                        unit.ReceiveDamage(this.skillAbility.skills_damage[0]);
                        unit.BridgeEffect(BossBeh.CharacterEffectState.stunning,
                                            0,
                                            1,
                                            2);
                    }
                }
            }
            else if (unit.stat.unitType == Status.UnitType.wall)
            {
                unit.ReceiveDamage(this.skillAbility.skills_damage[0], 2);
            }
        }
        foreach (var hero in HeroesManager.Get_Instance.list_heroBeh)
        {
            // Heroes use the same row and position filter as soldiers, but a different last
            // BridgeEffect argument.
            if (hero.TilePosY == _bossPosY || 
				hero.TilePosY == _bossPosY + 1 || 
				hero.TilePosY == _bossPosY - 1)
            {
                if (hero.transform.position.x <= this.bossBeh._T.position.x)
                {
                    hero.ReceiveDamage(this.skillAbility.skills_damage[0]);
                    hero.BridgeEffect(BossBeh.CharacterEffectState.stunning,
                                                0,
                                                1,
                                                4);	
                }
            }
        }
        GC.Collect();
    }
}
