/*
 * Builds an in-memory catalogue of the weapons, armors and potions read from three item data
 * files, and hands out copies of catalogue entries by name. LoadItems must run before FindItem;
 * otherwise the list is empty and every lookup returns null. ShopControl calls LoadItems first
 * thing in Awake, then fills both characters' inventories through FindItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InventoryControl{

    /// <summary>
    /// Entries are kept in load order: weapons, then armors, then potions. Calling LoadItems twice
    /// appends duplicates, and FindItem then returns the first match.
    /// </summary>
    private List<InventoryItem> InventoryItems = new List<InventoryItem>();

    public InventoryControl()
    {
    }

    public void LoadItems()
    {
        Hashtable weapons = BinarySaver.Load(GlobalSettings.File_Weapons) as Hashtable;
        if (weapons == null)
        {
            Debug.Log("No weapons file Found");
            weapons = new Hashtable();
        }

        var values = weapons.Values;
        // The foreach casts each value to WeaponSaver, so a value of any other type throws
        // InvalidCastException.
        foreach (WeaponSaver itemSave in values)
        {
            Weapon tempItem = (Weapon)itemSave;
            InventoryItems.Add(tempItem);
        }
        weapons.Clear();

        Hashtable armors = BinarySaver.Load(GlobalSettings.File_Armor) as Hashtable;
        if (armors == null)
        {
            Debug.Log("No armor file Found");
            armors = new Hashtable();
        }

        values = armors.Values;
        foreach (ArmorSaver itemSave in values)
        {
            Armor tempItem = (Armor)itemSave;
            InventoryItems.Add(tempItem);
        }
        armors.Clear();

        Hashtable potions = BinarySaver.Load(GlobalSettings.File_Potions) as Hashtable;
        if (potions == null)
        {
            Debug.Log("No potion file Found");
            // A missing potion file ends loading here, and the weapons and armors already added
            // stay in the list.
            return;
        }

        values = potions.Values;
        foreach (PotionSaver itemSave in values)
        {
            Potion tempItem = (Potion)itemSave;
            InventoryItems.Add(tempItem);
        }
    }
	
	public InventoryItem FindItem(string itemName)
	{
		InventoryItem foundItem = InventoryItems.Find(
            delegate(InventoryItem item)
            {
                if (item.name == itemName)
                {
                    return true;
                }
                return false;
            }
        );
        // Weapon, Armor and Potion matches come back as fresh copies, so changes to a returned
        // item don't reach the catalogue. Any other item type is returned as the shared instance,
        // and an unknown name gives null.
        if (foundItem != null)
        {
            if(foundItem is Weapon)
            {
                Weapon tempItem = new Weapon((Weapon)foundItem);
                return tempItem;
            }
            else if (foundItem is Armor)
            {
                Armor tempItem = new Armor((Armor)foundItem);
                return tempItem;
            }
            else if (foundItem is Potion)
            {
                Potion tempItem = new Potion((Potion)foundItem);
                return tempItem;
            }
        }

        return foundItem;
	}
}
