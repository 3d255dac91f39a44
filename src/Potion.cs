/*
 * Defines a potion as an inventory item carrying health and stat bonuses, a turns count and a
 * function string. The copy constructor gives a caller its own instance of a catalogue entry. The
 * explicit cast builds a potion from the PotionSaver values loaded from the potion data file.
 */
using UnityEngine;

public class Potion : InventoryItem {
	
	public int addHealth; 
	public int addStrength;
	public int addAgility;
	public int addIntellect;
	public int turns;
    /// <summary>
    /// Hides InventoryItem.function, so a read through an InventoryItem reference sees the base
    /// field, which both constructors leave null.
    /// </summary>
    public string function;

    public Potion() { }
    /// <summary>
    /// invAmount is not copied, so a copy starts at 1 however many the source holds.
    /// </summary>
    public Potion(Potion copyItem)
    {
        name = copyItem.name;
        fullName = copyItem.fullName;
        description = copyItem.description;
        price = copyItem.price;
        icon = copyItem.icon;
        stackable = copyItem.stackable;
        maxStack = copyItem.maxStack;
        classRestriction = copyItem.classRestriction;
        reqStrength = copyItem.reqStrength;
        reqAgility = copyItem.reqAgility;
        reqIntellect = copyItem.reqIntellect;
        reqLevel = copyItem.reqLevel;
        addHealth = copyItem.addHealth;
        addStrength = copyItem.addStrength;
        addAgility = copyItem.addAgility;
        addIntellect = copyItem.addIntellect;
        turns = copyItem.turns;
        function = copyItem.function;
    }

    /// <summary>
    /// icon is never assigned here, so every potion built from saved data has a null icon and an
    /// invAmount of 1.
    /// </summary>
    public static explicit operator Potion(PotionSaver itemSave)
    {
        Potion tempItem = new Potion();
        tempItem.name = itemSave.name;
        tempItem.fullName = itemSave.fullName;
        tempItem.description = itemSave.description;
        tempItem.price = itemSave.price;
        tempItem.reqLevel = itemSave.reqLevel;
        tempItem.stackable = itemSave.stackable;
        tempItem.maxStack = itemSave.maxStack;
        tempItem.classRestriction = itemSave.classRestriction;
        tempItem.reqStrength = itemSave.reqStrength;
        tempItem.reqAgility = itemSave.reqAgility;
        tempItem.reqIntellect = itemSave.reqIntellect;
        tempItem.addHealth = itemSave.addHealth;
        tempItem.addStrength = itemSave.addStrength;
        tempItem.addAgility = itemSave.addAgility;
        tempItem.addIntellect = itemSave.addIntellect;
        tempItem.turns = itemSave.turns;
        tempItem.function = itemSave.function;
        return tempItem;
    }
}
