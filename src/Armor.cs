/*
 * Defines armor as an inventory item with damage resistance, an sAgility value and a function
 * string, and offers two ways to build one. The copy constructor clones a catalogue entry so the
 * caller gets its own instance. The explicit cast builds armor from the serializable ArmorSaver
 * read from the armor data file.
 */
using UnityEngine;

public class Armor : InventoryItem {

	public float damageResistance;
	public int sAgility;
    /// <summary>
    /// Hides InventoryItem.function, so a read through an InventoryItem reference sees the base
    /// field, which neither constructor nor the cast sets.
    /// </summary>
    public string function;
	
	public Armor(){}
	
	public Armor(Armor copyItem)
	{
		name =  copyItem.name;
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
		damageResistance = copyItem.damageResistance;
		sAgility = copyItem.sAgility;
        function = copyItem.function;
	}

    /// <summary>
    /// icon stays null and invAmount keeps its default of 1, because the saver carries only an icon
    /// name and this cast does not read it.
    /// </summary>
    public static explicit operator Armor(ArmorSaver itemSave)
    {
        Armor tempItem = new Armor();
        tempItem.name = itemSave.name;
        tempItem.fullName = itemSave.fullName;
        tempItem.description = itemSave.description;
        tempItem.price = itemSave.price;
        tempItem.reqLevel = itemSave.reqLevel;
        tempItem.classRestriction = itemSave.classRestriction;
        tempItem.stackable = itemSave.stackable;
        tempItem.maxStack = itemSave.maxStack;
        tempItem.reqStrength = itemSave.reqStrength;
        tempItem.reqAgility = itemSave.reqAgility;
        tempItem.reqIntellect = itemSave.reqIntellect;
        tempItem.damageResistance = itemSave.damageResistance;
        tempItem.sAgility = itemSave.sAgility;
        tempItem.function = itemSave.function;
        return tempItem;
    }
}
