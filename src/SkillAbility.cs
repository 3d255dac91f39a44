/*
 * Serializable, inspector-editable data for a hero's skills: an effect transform plus per-skill
 * arrays of names, descriptions, damage, cooldowns and ability types, each starting empty.
 */
#region

using UnityEngine;

#endregion

[System.Serializable]
public class SkillAbility {
    public Transform heroEffectTransform;
    public string[] skills_name = new string[0];
    public string[] skillsDescriptions = new string[0];
    public int[] skills_damage = new int[0];
    public float[] cooldown = new float[0];
    public AbilityType[] abilityTypes = new AbilityType[0];
    public enum AbilityType {
        normal, attackByPercent, heal, buffByPercent
    }
}
