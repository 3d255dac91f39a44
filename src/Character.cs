using UnityEngine;
using System.Collections.Generic;

/// <summary>The bag of the shop's buyer or seller (the "player" prefab); each item takes a slot of its own.</summary>
public class Character : MonoBehaviour
{
	public List<InventoryItem> inventory = new List<InventoryItem>();

	public void CreatePlayer(CharacterClasses charClass)
	{
		inventory.Clear();
	}

	/// <summary>A null item (a name not in the tables) is skipped.</summary>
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
