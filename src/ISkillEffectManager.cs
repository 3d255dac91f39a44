/// <summary>
/// Marks a character's skill driver (HeroSkillManager, BossSkillManager).
/// </summary>
public interface ISkillEffectManager
{
}
