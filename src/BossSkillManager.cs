using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BossSkillManager : MonoBehaviour, ISkillEffectManager
{
    public BossBeh bossBeh;
    public SkillAbility skillAbility;

    // Use this for initialization
    protected virtual void Start()
    {
        // bossBeh must sit on the same GameObject. Overrides must call base.Start before using it.
        this.bossBeh = this.GetComponent<BossBeh>();
    }
    // Update is called once per frame
    protected virtual void Update()
    {

    }
    /// <summary>
    /// Empty by default. Overrides call base first, then add their own effect.
    /// </summary>
    public virtual void CassSkill1()
    {

    }
    public virtual void CassSkill2()
    {
        
    }
}
