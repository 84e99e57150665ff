using UnityEngine;

/// <summary>
/// This is an example of what the UI code might want to do to add some equipment to the player.
/// This isn't a part of the framework, but it can be usefuly for testing. The attached "Item Icons"
/// that are children of this object are there to serve as an example source of icons for the items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Equip all of the specified items.
	/// </summary>

	void Start ()
	{
		// With no IDs, nothing is equipped, but the component is still removed.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Automatically attach the InvEquipment class if it's not already there
			InvEquipment equip = GetComponent<InvEquipment>();
			// Adds an InvEquipment to this object if none is present.
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();

			// Random.Range with ints excludes the maximum, so quality falls in 0–11.
			const int maxQuality = 12;

			// Randomly generate and equip all of the specified items
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				// Find the item base on the base ID specified (item database must be set up correctly)
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				// IDs missing from the database are logged and skipped, and the rest are still
				// equipped.
				if (baseItem != null)
				{
					// Create an equippable instance of the item
					InvGameItem item = new InvGameItem(id, baseItem);

					// Make the the quality random
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

					// Make the item level randomized within sane values
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

					// Equip the item
					equip.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// After this is all done, we no longer need this script
		Destroy(this);
	}
}
