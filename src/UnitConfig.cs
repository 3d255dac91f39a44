/*
 * Builds a fixed table of starting stats for eight unit kinds, keyed by the name strings that
 * UnitManager exposes as statics. The constructor that takes a bool fills one Status per kind with
 * an object initializer and then registers each one under its name. The parameterless constructor
 * leaves the table empty. UnitManager reads this table through its shared static instance whenever
 * it spawns a unit or trap, so every name it looks up must have been added here.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitConfig
{
    /// <summary>
    /// Each field holds one kind's Status, and any property not named in its initializer keeps
    /// whatever default Status gives it.
    /// </summary>
    Status wizard;
	Status swordman;
	Status archer;
	Status spearman;
	Status spikywood;
	Status mud;
	Status mole;
    Status wall;
	/// <summary>
	/// Only the bool constructor fills this; Add throws on a repeated key, so the eight UnitManager
	/// name strings must stay distinct.
	/// </summary>
	public Dictionary<string,Status> unitsConfig_Dict= new Dictionary<string, Status>();
    /// <summary>
    /// 默认初始化，不设置任何数值
    /// </summary>
    public UnitConfig() { 
    }

    public UnitConfig(bool _sharedData)
    {
        ///法师
        wizard = new Status()
        {
            rangeType = Status.RangeType.Range, attributes=Status.Attributes.Intelligence,unitType=Status.UnitType.soldier,
            range = 5, maxHP = 400, attack = 100,attackSpeed=1,defense=1, walkSpeed = 2
            , attackEffectName = "GreenBullet", attackEffectPos = new Vector3(1.0f, 3.5f,-1.0f),
            centerOfMassPos = new Vector3(0.0f, 3.0f, 0.0f),
            cost = 110,
        };

        ///悟空（战士）
        swordman = new Status()
        {
            attributes = Status.Attributes.Agility, unitType = Status.UnitType.soldier,
           range = 2, maxHP = 500, attack = 80, attackSpeed = 1, defense = 1.5f,  walkSpeed = 2, 
            centerOfMassPos = new Vector3(0.0f, 3.0f, 0.0f),
            cost = 50,
        };

        ///哪吒(射手)
        archer= new Status()
        {
            rangeType = Status.RangeType.Range,  attributes = Status.Attributes.Agility, unitType = Status.UnitType.soldier,
           range = 7, maxHP = 300, attack = 40, attackSpeed = 2, defense = 1, walkSpeed = 3
            , attackEffectName = "nArrow", attackEffectPos = new Vector3(1.2f, 2.8f, -1.0f),
            centerOfMassPos = new Vector3(0.0f, 3.0f, 0.0f),
            cost = 80,
        };
		// Spearman uses the Range type but has an empty effect name and a zero effect position,
		// unlike the wizard and the archer.
		spearman = new Status()
		{
			rangeType = Status.RangeType.Range,  attributes = Status.Attributes.Strength, unitType = Status.UnitType.soldier,
            range = 3, maxHP = 800, attack = 20, attackSpeed = 1, defense = 3, walkSpeed = 1.5f
			, attackEffectName = string.Empty, attackEffectPos =Vector3.zero,
			centerOfMassPos = new Vector3(0.0f, 2.5f, 0.0f),
			cost = 70,
		};
		/// <summary>
		/// 陷阱
		/// </summary>
		spikywood= new Status()
		{
			 attributes = Status.Attributes.Trap, unitType = Status.UnitType.trap,
			range = 3, maxHP = 300, attack = 50
			, attackEffectName = string.Empty, attackEffectPos =Vector3.zero,
			centerOfMassPos = new Vector3(0.0f, 2.5f, 0.0f),
			cost = 50,
		};

		// Mud sets no attack value, so its attack stays at the Status default.
		mud= new Status()
		{
			attributes = Status.Attributes.SlowEffect, unitType = Status.UnitType.trap,
            range = 3, maxHP = 500
			, attackEffectName = string.Empty, attackEffectPos =Vector3.zero,
			centerOfMassPos = new Vector3(0.0f, 2.5f, 0.0f),
			cost = 60,
		};

		// Of the three traps, only the mole is given an attackSpeed.
		mole= new Status()
		{
			attributes = Status.Attributes.Trap, unitType = Status.UnitType.trap,
			range = 3, maxHP = 500, attack = 30
			, attackEffectName = string.Empty, attackEffectPos =Vector3.zero,
			centerOfMassPos = new Vector3(0.0f, 2.5f, 0.0f),
			cost = 40,
            attackSpeed=1,
        };
        
        //墙
        wall = new Status()
        {
            attributes = Status.Attributes.Wall, unitType = Status.UnitType.wall,
            maxHP = 2000, defense = 4
            , attackEffectName = string.Empty, attackEffectPos = Vector3.zero,
            centerOfMassPos = new Vector3(0.0f, 1.0f, 0.0f),
            cost = 70,
        };

        // Keys come from UnitManager's static strings, so the archer is stored under Bowman and
        // the wall under BarrierSpikes; lookups must use those names, not the field names.
        unitsConfig_Dict.Add(UnitManager.Wizard, wizard);
		unitsConfig_Dict.Add(UnitManager.Swordman, swordman);
		unitsConfig_Dict.Add(UnitManager.Bowman, archer);
		unitsConfig_Dict.Add(UnitManager.Spearman,spearman);
		unitsConfig_Dict.Add(UnitManager.PunjiTraps, spikywood);
		unitsConfig_Dict.Add(UnitManager.Mud,mud);
		unitsConfig_Dict.Add(UnitManager.Mole,mole);
        unitsConfig_Dict.Add(UnitManager.BarrierSpikes,wall);

    }
    
}
