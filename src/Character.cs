using UnityEngine;
using System.Collections.Generic;

/// <summary>The bag of the shop's buyer or seller (the "player" prefab). Each item fills one slot
/// (the callers save one name per slot and count 36 slots), so nothing stacks.</summary>
public class Character : MonoBehaviour
{
	public CharacterClasses charClass;
	public List<InventoryItem> inventory = new List<InventoryItem>();

	public void CreatePlayer(CharacterClasses charClass)
	{
		this.charClass = charClass;
		inventory.Clear();
	}

	/// <summary>Puts the item in a slot of its own; a null item (a name not in the tables) is skipped.</summary>
	public void AddItem(InventoryItem item, bool newSlot)
	{
		if (item != null)
			inventory.Add(item);
	}

	public void RemoveItem(InventoryItem item)
	{
		inventory.Remove(item);
	}
}
