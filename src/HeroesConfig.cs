/*
 * Holds the hard-coded skill and stat tables for the five heroes, keyed by the HeroesManager name
 * constants. Either constructor fills dict_heroAbility. dict_heroStat stays empty until
 * ConfigHeroesStatus builds one Status per hero and adds it, which the bool overload does at once
 * and the parameterless one leaves to the caller. Each SkillAbility's arrays are indexed by skill:
 * entry 0 feeds CreateSkill01 and the first cooldown, entry 1 the second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroesConfig {	
	#region config
	/// <summary>
	/// Filled only by ConfigHeroesStatus; it is empty after the parameterless constructor.
	/// </summary>
	internal Dictionary<string,Status> dict_heroStat;
	/// <summary>
	/// These fields hold the same Status objects that are added to dict_heroStat.
	/// </summary>
	private Status paladin_status;
	private Status saber_status;
	private Status hunter_status;
	private Status bishop_stat;
	private Status witch_stat;
	/// <summary>
	/// Keyed by hero name; each spawned hero's skill manager is given the entry for its name.
	/// </summary>
	internal Dictionary<string,SkillAbility> dict_heroAbility;
	#endregion
	
	/// <summary>
	/// Leaves dict_heroStat empty; HeroesManager builds its config with this constructor and calls
	/// ConfigHeroesStatus itself before spawning.
	/// </summary>
	public HeroesConfig(){
		dict_heroStat=new Dictionary<string,Status>();
		// skills_damage means different things per skill: for the bishop, 300 is flat HP restored
		// and 10 is a percent of maxHP, so 10 on the Paladin's 1000 maxHP heals 100. Arrays
		// created as new AbilityType[2] hold the enum's default value in both slots.
		dict_heroAbility=new Dictionary<string,SkillAbility>{
			
			{HeroesManager.Paladin,
				new SkillAbility{
					skills_name=new string[2]{"EchoShield","IceFreezing"},
					skills_damage=new int[2]{300,0},
					cooldown=new float[2]{12f,8f},
					skillsDescriptions=new string[2]{
						"Stunning and damaging to nearby enemy units.",
						"Freezing enemy units in a line."
					},
					abilityTypes=new SkillAbility.AbilityType[2]
				}
			},
			{HeroesManager.Saber,
				new SkillAbility{
					skills_name=new string[2]{"SaberSlash","BerserkerSaber"},
					skills_damage=new int[2]{500,100},
					cooldown=new float[2]{7f,15f},
					skillsDescriptions=new string[2]{
						"Saber dash and slash forward. Damaging to all enemy unit in her path.",
						"Take herself up into a fury and continuous attack 10 times. " +
						"Dealing damage by percent of her attack to all nearby enemy unit per each attack."
					},
					abilityTypes=new SkillAbility.AbilityType[]{
						SkillAbility.AbilityType.normal,
						SkillAbility.AbilityType.attackByPercent
					}
				}
			},
			{HeroesManager.Hunter,
				new SkillAbility{
					skills_name=new string[2]{"ChargeArrow","ArrowShower"},
					skills_damage=new int[2]{600,300},
					cooldown=new float[2]{15f,8f},
					skillsDescriptions=new string[2]{
						"Charges her power for a single powerful shot. The arrow deals damage to enemy units  in its path.",
						"Fires an arrow that showers around her area. Dealing damage to all enemy in attack range."
					},
					abilityTypes=new SkillAbility.AbilityType[2]
				}
			},
			{HeroesManager.Bishop,
				new SkillAbility{
					skills_name=new string[2]{"Purification","Repel"},
					skills_damage=new int[2]{300,10},
					cooldown=new float[2]{30f,12f},
					skillsDescriptions=new string[2]{
						"Instantly heals all friend hero units.",
						"Improves all friend hero health by percent of max HP and strengthens armor 5 point in 8 sec."
					},
					abilityTypes=new SkillAbility.AbilityType[2]{
						SkillAbility.AbilityType.heal,
						SkillAbility.AbilityType.buffByPercent
					}
				}
			},
			{HeroesManager.Witch,
				new SkillAbility{
					skills_name=new string[2]{"Meteor","ThunderStorm"},
					skills_damage=new int[2]{450,300},
					cooldown=new float[2]{15f,12f},
					skillsDescriptions=new string[2]{
						"Pull a flaming meteor from space onto the nearby location. Dealing damage to all enemy in attack range.",
						"Casting a spell creates a lightning storm. Dealing damage to all enemy in attack range."
					},
					abilityTypes=new SkillAbility.AbilityType[2]
				}
			}
		};
	}
	/// <summary>
	/// Same ability table as the parameterless constructor, plus an immediate ConfigHeroesStatus
	/// call; the bool's value is not read, and a change to one table does not reach the other.
	/// </summary>
	public HeroesConfig(bool _isShareData){
		dict_heroStat=new Dictionary<string,Status>();
		dict_heroAbility=new Dictionary<string,SkillAbility>{
			
			{HeroesManager.Paladin,
				new SkillAbility{
					skills_name=new string[2]{"EchoShield","IceFreezing"},
					skills_damage=new int[2]{300,0},
					cooldown=new float[2]{12f,8f},
					skillsDescriptions=new string[2]{
						"Stunning and damaging to nearby enemy units.",
						"Freezing enemy units in a line."
					},
					abilityTypes=new SkillAbility.AbilityType[2]
				}
			},
			{HeroesManager.Saber,
				new SkillAbility{
					skills_name=new string[2]{"SaberSlash","BerserkerSaber"},
					skills_damage=new int[2]{500,100},
					cooldown=new float[2]{7f,15f},
					skillsDescriptions=new string[2]{
						"Saber dash and slash forward. Damaging to all enemy unit in her path.",
						"Take herself up into a fury and continuous attack 10 times. " +
						"Dealing damage by percent of her attack to all nearby enemy unit per each attack."
					},
					abilityTypes=new SkillAbility.AbilityType[]{
						SkillAbility.AbilityType.normal,
						SkillAbility.AbilityType.attackByPercent
					}
				}
			},
			{HeroesManager.Hunter,
				new SkillAbility{
					skills_name=new string[2]{"ChargeArrow","ArrowShower"},
					skills_damage=new int[2]{600,300},
					cooldown=new float[2]{15f,8f},
					skillsDescriptions=new string[2]{
						"Charges her power for a single powerful shot. The arrow deals damage to enemy units  in its path.",
						"Fires an arrow that showers around her area. Dealing damage to all enemy in attack range."
					},
					abilityTypes=new SkillAbility.AbilityType[2]
				}
			},
			{HeroesManager.Bishop,
				new SkillAbility{
					skills_name=new string[2]{"Purification","Repel"},
					skills_damage=new int[2]{300,10},
					cooldown=new float[2]{30f,12f},
					skillsDescriptions=new string[2]{
						"Instantly heals all friend hero units.",
						"Improves all friend hero health by percent of max HP and strengthens armor 5 point in 8 sec."
					},
					abilityTypes=new SkillAbility.AbilityType[2]{
						SkillAbility.AbilityType.heal,
						SkillAbility.AbilityType.buffByPercent
					}
				}
			},
			{HeroesManager.Witch,
				new SkillAbility{
					skills_name=new string[2]{"Meteor","ThunderStorm"},
					skills_damage=new int[2]{450,300},
					cooldown=new float[2]{15f,12f},
					skillsDescriptions=new string[2]{
						"Pull a flaming meteor from space onto the nearby location. Dealing damage to all enemy in attack range.",
						"Casting a spell creates a lightning storm. Dealing damage to all enemy in attack range."
					},
					abilityTypes=new SkillAbility.AbilityType[2]
				}
			}
		};
		// With this call, this overload returns with both dictionaries filled.
		ConfigHeroesStatus();
	}
	
	/// <summary>
	/// Must run once per instance: it creates fresh Status objects and adds them under the five
	/// name keys, and a second call throws on the first Add because Dictionary.Add rejects a key
	/// already present.
	/// </summary>
	internal void ConfigHeroesStatus ()
	{
		// Fields not listed keep Status's defaults; the saber, for example, leaves rangeType and
		// attackEffectPos unset, and the bishop leaves attackEffectName unset.
		paladin_status = new Status {
			rangeType = Status.RangeType.Range,
			attributes = Status.Attributes.Strength,
			range = 5f,
			maxHP = 1000,
			attack = 150,
			defense = 4f,
			walkSpeed = 3,
			attackEffectName = string.Empty,
			attackEffectPos = Vector3.zero,
			regen = 1f,
			attackSpeed = 0.8f,
		};
		
		// walkSpeed 5 is the highest of the five; the others use 3.
		saber_status = new Status {
			attributes = Status.Attributes.Agility,
			range = 4f,
			maxHP = 600,
			attack = 100,
			defense = 1.5f,
			walkSpeed = 5f,
			attackEffectName = string.Empty,
			regen = 1f,
			attackSpeed = 2,
		};
		
		// This is the longest range of the five at 15, paired with the lowest maxHP at 400;
		// attackEffectName and attackEffectPos give an effect name and its offset.
		hunter_status = new Status {
			rangeType = Status.RangeType.Range,
			attributes = Status.Attributes.Agility,
			range = 15f,
			maxHP = 400,
			attack = 50,
			defense = 1f,
			walkSpeed = 3f,
			attackEffectName = "Arrow",
			attackEffectPos = new Vector3 (-2.57f, 2.7f, 0),
			regen = 1f,
			attackSpeed = 2,
		};
		
		bishop_stat = new Status {
			rangeType = Status.RangeType.Range,
			attributes = Status.Attributes.Intelligence,
			range = 5f,
			maxHP = 600,
			attack = 25,
			defense = 3f,
			walkSpeed = 3f,
			regen = 1f,
			attackSpeed = 1f
		};
		
		// Only the witch sets centerOfMassPos; its Vector3 takes two arguments, so z is 0.
		witch_stat = new Status {
			rangeType = Status.RangeType.Range,
			attributes = Status.Attributes.Intelligence,
			range = 10f,
			maxHP = 500,
			attack = 80,
			defense = 1f,
			walkSpeed = 3f,
			attackEffectName = "BlueMagic",
			attackEffectPos = new Vector3 (-0.88f, 3.54f, 0),
			centerOfMassPos = new Vector3(0.11f,2.05f),
			regen = 1f,
			attackSpeed = 1f
		};
		
		// These keys match those in dict_heroAbility, so one hero name looks up both tables.
		dict_heroStat.Add(HeroesManager.Paladin,paladin_status);
		dict_heroStat.Add(HeroesManager.Saber,saber_status);
		dict_heroStat.Add(HeroesManager.Hunter,hunter_status);
		dict_heroStat.Add(HeroesManager.Bishop,bishop_stat);
		dict_heroStat.Add(HeroesManager.Witch,witch_stat);
	}
}
