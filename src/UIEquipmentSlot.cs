using UnityEngine;

/// <summary>
/// UI slot used for equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Equipment script that will be showing its slot.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// What kind of equipment slot are we?
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Retrieve the desired item.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item held in this equipment slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment assigned, the offered item is handed back unchanged, so the caller
		// keeps it and nothing is placed.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
