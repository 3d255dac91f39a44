/*
 * Defines a weapon as an inventory item with a damage range, a weapon type and a function string.
 * The copy constructor clones a catalogue entry for a caller. The explicit cast builds a weapon
 * from the WeaponSaver values loaded from the weapon data file.
 */
using UnityEngine;

public class Weapon : InventoryItem {

	/// <summary>
	/// minDamage and maxDamage are copied as they are; nothing here checks that the minimum is at
	/// most the maximum.
	/// </summary>
	public float minDamage;
	public float maxDamage;
    public WeaponType weaponType;
    /// <summary>
    /// Hides InventoryItem.function; the copy constructor and the cast fill only this field, and a
    /// read through an InventoryItem reference sees the base field.
    /// </summary>
    public string function;
	
    public Weapon(){}
    public Weapon(Weapon copyItem)
    {
        name = copyItem.name;
        fullName = copyItem.fullName;
        description = copyItem.description;
        price = copyItem.price;
        icon = copyItem.icon;
        classRestriction = copyItem.classRestriction;
        stackable = copyItem.stackable;
        maxStack = copyItem.maxStack;
        reqStrength = copyItem.reqStrength;
        reqAgility = copyItem.reqAgility;
        reqIntellect = copyItem.reqIntellect;
        reqLevel = copyItem.reqLevel;
        minDamage = copyItem.minDamage;
        maxDamage = copyItem.maxDamage;
        weaponType = copyItem.weaponType;
        function = copyItem.function;
    }

    /// <summary>
    /// icon and invAmount are not set, so a loaded weapon has a null icon and an amount of 1.
    /// </summary>
    public static explicit operator Weapon(WeaponSaver itemSave)
    {
        Weapon tempItem = new Weapon();
        tempItem.name = itemSave.name;
        tempItem.fullName = itemSave.fullName;
        tempItem.description = itemSave.description;
        tempItem.price = itemSave.price;
        tempItem.weaponType = itemSave.weaponType;
        tempItem.stackable = itemSave.stackable;
        tempItem.maxStack = itemSave.maxStack;
        tempItem.reqLevel = itemSave.reqLevel;
        tempItem.classRestriction = itemSave.classRestriction;
        tempItem.reqStrength = itemSave.reqStrength;
        tempItem.reqAgility = itemSave.reqAgility;
        tempItem.reqIntellect = itemSave.reqIntellect;
        tempItem.reqLevel = itemSave.reqLevel;
        tempItem.minDamage = itemSave.minDamage;
        tempItem.maxDamage = itemSave.maxDamage;
        tempItem.function = itemSave.function;
        return tempItem;
    }
    
}
