using UnityEngine;

/// <summary>
/// This is an example of what the UI code might want to do to add a random item to the player.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// Equips one random item from table 0. Quality falls in 0–11 because int Random.Range excludes
	/// its maximum.
	/// </summary>
	void OnClick ()
	{
		if (equipment == null) return;

		// Get a reference to the invetory database's list of items
		// Note: The item database can contain multiple tables, each having their own list like this.
		System.Collections.Generic.List<InvBaseItem> itemDatabase = InvDatabase.list[0].items;
		// An empty table makes the click do nothing. The index range below stays valid only
		// because of this check.
		if (itemDatabase.Count == 0) return;

		// The highest possible quality of items
		const int maxQuality = 12;

		// The item's index from 0 to itemDatabase.Count
		int index = Random.Range(0, itemDatabase.Count);

		// Base item definition is that information that all items will have in common -- name, icon, slot, min/max level
		InvBaseItem baseItem = itemDatabase[index];

		// Game item is an actual item (short for InventoryGameItem)
		// Once created, this is the item that will go into the inventory.
		InvGameItem gameItem = new InvGameItem(index, baseItem);

		// Set some random properties -- quality this time
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

		// Set another property -- item level
		gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip the item
		equipment.Equip(gameItem);
	}
}
