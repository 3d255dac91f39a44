using UnityEngine;

/// <summary>
/// The stat block of a hero, unit, attacker, boss or the world tree.
/// </summary>
[System.Serializable]
public class Status
{
	public enum RangeType { Melee, Range, Fly }
	public enum BossType { normalBoss, bigBoss }
	public enum Attributes { Strength, Agility, Intelligence, Trap, SlowEffect, Wall }
	public enum UnitType { soldier, trap, wall, untrap }

	public RangeType rangeType;
	public BossType bossType;
	public Attributes attributes;
	public UnitType unitType;

	public float maxHP;
	public float hp;
	public float attack;
	public float attackSpeed;
	public float defense;
	public float range;
	public float regen;
	public float walkSpeed;

	public Vector3 centerOfMassPos;
	public Vector3 attackEffectPos;
	public string attackEffectName = string.Empty;

	public int cost;
	public int dropSoul;
	public int givenEXP;
	public int level = 1;
	public int maxLevel = 30;

	/// <summary>
	/// Fills this block with the attacker stats of a pattern (the keys of
	/// PathManager.PATH_MONSTERS_DICT): 1 Goblin, 2 Orc, 3 DarkArcher (ranged), 4 Bat (flying),
	/// 5 Digger (disarms traps).
	/// </summary>
	public Status Setup(int pattern)
	{
		attackSpeed = 1;
		range = 2;
		centerOfMassPos = new Vector3(0, 1.5f, 0);
		switch (pattern) {
		case 1:
			maxHP = 150; attack = 20; walkSpeed = 1.5f; dropSoul = 10; givenEXP = 20;
			break;
		case 2:
			maxHP = 400; attack = 40; defense = 2; walkSpeed = 1f; dropSoul = 20; givenEXP = 40;
			break;
		case 3:
			rangeType = RangeType.Range; attributes = Attributes.Agility;
			maxHP = 120; attack = 25; range = 6; walkSpeed = 1.5f; dropSoul = 15; givenEXP = 30;
			attackEffectName = "nArrow"; attackEffectPos = new Vector3(-1f, 1.5f, -1f);
			break;
		case 4:
			rangeType = RangeType.Fly; attributes = Attributes.Agility;
			maxHP = 100; attack = 15; walkSpeed = 2.5f; dropSoul = 15; givenEXP = 25;
			break;
		case 5:
			unitType = UnitType.untrap;
			maxHP = 250; attack = 30; defense = 1; walkSpeed = 1.2f; dropSoul = 20; givenEXP = 35;
			break;
		}
		hp = maxHP;
		return this;
	}

	/// <summary>A copy of the preset, so a spawned unit's stats are its own.</summary>
	public Status ConfigNewUnitStat(Status preset)
	{
		return (Status)preset.MemberwiseClone();
	}

	/// <summary>A unit's level rule (the steps of MonsterBeh.LevelUP).</summary>
	public void LevelUP()
	{
		level++;
		if (unitType == UnitType.soldier) {
			if (attributes == Attributes.Strength) {
				attack += 10; attackSpeed += 0.01f; defense += 1; maxHP += 150; regen += 0.5f;
			} else if (attributes == Attributes.Agility) {
				attack += 12; attackSpeed += 0.05f; defense += 0.6f; maxHP += 100; regen += 0.3f;
			} else if (attributes == Attributes.Intelligence) {
				attack += 15; attackSpeed += 0.01f; defense += 0.5f; maxHP += 100; regen += 0.3f;
			}
		} else if (unitType == UnitType.wall) {
			defense += 1; maxHP += 200;
		} else if (unitType == UnitType.trap) {
			attack += 50; attackSpeed += 0.1f; defense += 0.5f;
		}
	}

	/// <summary>A hero's level rule (the steps of HeroBeh.LevelUP).</summary>
	public void HeroLevelUp()
	{
		level++;
		if (attributes == Attributes.Strength) {
			attack += 10; attackSpeed += 0.01f; defense += 0.5f; maxHP += 150; regen += 0.5f;
		} else if (attributes == Attributes.Agility) {
			attack += 12; attackSpeed += 0.05f; defense += 0.3f; maxHP += 100; regen += 0.3f;
		} else if (attributes == Attributes.Intelligence) {
			attack += 15; attackSpeed += 0.02f; defense += 0.25f; maxHP += 120; regen += 0.3f;
		}
	}
}
