/*
 * Builds four boss stat presets when constructed. HP, attack and defense scale linearly with the
 * static BossLV as it stands at construction. Range, regen, walk speed, center of mass, dropped
 * souls and EXP stay fixed, except that the big boss has its own larger values.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossStatConfig
{
	/// <summary>
	/// Shared by every instance. A change affects only configs constructed afterwards. At level 3,
	/// normalBoss1 gets 6000 HP, 600 attack and 3 defense.
	/// </summary>
	public static int BossLV = 1;
	
	public List<Status> bossStatList = new List<Status>();

	public BossStatConfig()
	{
		Status normalBoss1 = new Status
		{
			rangeType = Status.RangeType.Range,
			bossType = Status.BossType.normalBoss,
			maxHP = 2000 * BossLV,
            attack = 200 * BossLV,
			defense = 1 * BossLV,
			range = 5,
			regen = 3,
			walkSpeed = 3,
			centerOfMassPos = new Vector3(0, 4, 0),
			dropSoul = 300,
			givenEXP = 1000
		};
		
		Status normalBoss2 = new Status
		{
			rangeType = Status.RangeType.Range,
			bossType = Status.BossType.normalBoss,
			maxHP = 3000 * BossLV,
            attack = 200 * BossLV,
			defense = 3 * BossLV,
			range = 5,
			regen = 3,
			walkSpeed = 3,
			centerOfMassPos = new Vector3(0, 4, 0),
			dropSoul = 300,
			givenEXP = 1000
		};

	    Status normalBoss3 = new Status
	    {
	        rangeType = Status.RangeType.Range,
	        bossType = Status.BossType.normalBoss,
	        maxHP = 3000 * BossLV,
            attack = 350 * BossLV,
	        defense = 1 * BossLV,
	        range = 5,
	        regen = 3,
	        walkSpeed = 3,
	        centerOfMassPos = new Vector3(0, 7, 0),
	        dropSoul = 300,
	        givenEXP = 1000
	    };

	    Status bigBoss = new Status
	    {
	        rangeType = Status.RangeType.Range,
	        bossType = Status.BossType.bigBoss,
	        maxHP = 10000 * BossLV,
            attack = 300 * BossLV,
	        defense = 1 * BossLV,
	        range = 5,
	        regen = 5,
	        walkSpeed = 4,
	        centerOfMassPos = new Vector3(0, 7, 0),
	        dropSoul = 1000,
	        givenEXP = 5000
	    };
		
		// The list index follows this order: indices 0 to 2 are normal bosses and index 3 is the
		// big boss.
		bossStatList.Add(normalBoss1);
		bossStatList.Add(normalBoss2);
	    bossStatList.Add(normalBoss3);
	    bossStatList.Add(bigBoss);
	}
}
