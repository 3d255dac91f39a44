/*
 * Holds the data that weapons, armors and potions share: names, description, price, icon,
 * stacking, class restriction, and the level and stat requirements.
 */
using UnityEngine;

public class InventoryItem {
	
	public string name = "NewItem";
	public string fullName = "New item";
	public string description = "Put item description here";
	
	public int price; 
	
	public int invAmount = 1;
	
	public Texture2D icon;

    public CharacterClasses classRestriction; 

    public bool stackable;
    public int maxStack;
	
	public int reqStrength;
	public int reqAgility;
	public int reqIntellect;
    public int reqLevel;

    public string function;
}
