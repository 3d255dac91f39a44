/*
 * Turns Potion and Weapon items into plain [Serializable] snapshots, so their data can be saved.
 * Each snapshot is built by an explicit cast that reads the item's fields and copies them one by
 * one onto a new saver instance. The icon is kept only as its name string, not as an object
 * reference.
 */
using UnityEngine;
using System;

#region PotionSaver
[Serializable]
public class PotionSaver
{
	public string name;
	public string fullName;
	public string description;
	public int price;
	/// <summary>
	/// Stays empty when the source item has no icon, because the cast overwrites it only for a
	/// non-null icon. An empty string therefore means "no icon".
	/// </summary>
	public string iconName = string.Empty;
	public bool stackable;
	public int maxStack;
	public int reqLevel;
	public int reqStrength;
	public int reqAgility;
	public int reqIntellect;
	public CharacterClasses classRestriction;
	public int addHealth;
	public int addStrength;
	public int addAgility;
	public int addIntellect;
	public int turns;
	public string function;
	
	public PotionSaver()
	{
	}
	
	/// <summary>
	/// Used as (PotionSaver)potion and returns a new saver on every call. The item must not be
	/// null, since its members are read without a check.
	/// </summary>
	public static explicit operator PotionSaver(Potion item)
	{
		PotionSaver saver = new PotionSaver();
		saver.name = item.name;
		saver.fullName = item.fullName;
		saver.description = item.description;
		saver.price = item.price;
		// Stores the icon's name instead of the icon object; the null guard keeps the empty-string
		// default.
		if(item.icon != null)	saver.iconName = item.icon.name;
		saver.stackable = item.stackable;
		saver.maxStack = item.maxStack;
		saver.reqLevel = item.reqLevel;
		saver.classRestriction = item.classRestriction;
		saver.reqStrength = item.reqStrength;
		saver.reqAgility = item.reqAgility;
		saver.reqIntellect = item.reqIntellect;
		saver.addHealth = item.addHealth;
		saver.addStrength = item.addStrength;
		saver.addAgility = item.addAgility;
		saver.addIntellect = item.addIntellect;
		saver.turns = item.turns;
		saver.function = item.function;
		
		return saver;
	}
}
#endregion
#region WeaponSaver
[Serializable]
public class WeaponSaver
{
	public string name;
	public string fullName;
	public string description;
	public int price;
	/// <summary>
	/// Left empty unless the cast finds a non-null icon on the weapon.
	/// </summary>
	public string iconName = string.Empty;
	public bool stackable;
	public int maxStack;
	public int reqLevel;
	public int reqStrength;
	public int reqAgility;
	public int reqIntellect;
	public CharacterClasses classRestriction;
	public float minDamage;
	public float maxDamage;
	public string projectileName;
	public string modelName;
	public WeaponType weaponType;
	public string function;
	
	public WeaponSaver()
	{
	}
	
	/// <summary>
	/// Used as (WeaponSaver)weapon and returns a new saver. A null weapon is not checked before its
	/// fields are read.
	/// </summary>
	public static explicit operator WeaponSaver(Weapon item)
	{
		WeaponSaver saver = new WeaponSaver();
		saver.name = item.name;
		saver.fullName = item.fullName;
		saver.description = item.description;
		saver.price = item.price;
		// Only the icon's name is copied; a missing icon leaves iconName empty.
		if(item.icon != null)	saver.iconName = item.icon.name;
		saver.stackable = item.stackable;
		saver.maxStack = item.maxStack;
		saver.reqLevel = item.reqLevel;
		saver.weaponType = item.weaponType;
		saver.minDamage = item.minDamage;
		saver.maxDamage = item.maxDamage;
		saver.weaponType = item.weaponType;
		saver.classRestriction = item.classRestriction;
		saver.reqStrength = item.reqStrength;
		saver.reqAgility = item.reqAgility;
		saver.reqIntellect = item.reqIntellect;
		saver.function = item.function;
		
		return saver;
	}
}
#endregion
