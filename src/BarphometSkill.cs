/*
 * Casts an instant fire attack. CassSkill1 spawns a fire effect on the boss and at once damages
 * every unit and hero on the boss's row whose x is strictly left of the boss. The effect is
 * removed by its animation events rather than by a timer.
 */
using UnityEngine;

public class BarphometSkill : BossSkillManager
{
    [SerializeField]
    private GameObject fireOfDeathPrefab;

    private tk2dSpriteAnimator animator;

    protected override void Start()
    {
        base.Start();
        this.fireOfDeathPrefab = 
			Resources.Load("EffectSpriteAnim/FireOfDeath_AnimSprite",
							typeof(GameObject)) as GameObject;
    }

    public override void CassSkill1()
    {
        base.CassSkill1();
        
        var fireOfDeath = 
		Instantiate(this.fireOfDeathPrefab) as GameObject;
        fireOfDeath.transform.parent = this.transform;
        fireOfDeath.transform.localPosition = new Vector3(-1, 0.5f, -0.5f);
        this.animator = fireOfDeath.GetComponent<tk2dSpriteAnimator>();

        // Captured by the lambda, so the count persists across event calls for this one cast. For
        // example, two event frames with eventInt 1 reach 2. A sum that jumps past 2 never meets
        // the equality check.
        int counter = 0;

        this.animator.AnimationEventTriggered += (animatorArg, clip, frame) =>
                {
                    counter += clip.GetFrame(frame).eventInt;
                    if (counter == 2)
                    {
                        Destroy(fireOfDeath);
                        // Assigning null clears every handler on the event, not just this one.
                        this.animator.AnimationEventTriggered = null;
                        this.animator = null;
                    }
                };

        // Damage is applied at cast time, independent of the effect's animation. Units of any type
        // are included.
        foreach (var item in UnitManager.GetInstance.list_ofUnits)
        {
            if (item.TilePosY == this.bossBeh.TilePosY)
            {
                // A target at exactly the boss's x is not hit.
                if (item._T.position.x <
                    this.bossBeh._T.transform.position.x)
                {
                    item.ReceiveDamage(
                        this.skillAbility.skills_damage[0]);
                }
            }
        }
        foreach (var item in HeroesManager.Get_Instance.list_heroBeh)
        {
            if (item.TilePosY == this.bossBeh.TilePosY)
            {
                if (item._T.position.x <
                    this.bossBeh._T.transform.position.x)
                {
                    item.ReceiveDamage(
                        this.skillAbility.skills_damage[0]);
                }
            }
        }
    }
}
