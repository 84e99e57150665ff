// Stand-in for NGUI's example inventory (part of a paid asset): item tables, items and equipment.
// An item ID is (index of the table in InvDatabase.list << 16) | the item's id16.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public enum Slot
    {
        Weapon,
        Shield,
        Body,
    }

    public int id16;
    public string name;
    public Slot slot;
    public int minItemLevel;
    public int maxItemLevel;
}

public class InvGameItem
{
    // Twelve grades, in NGUI's order: Broken first, Legendary last.
    public enum Quality
    {
        Broken,
        Cursed,
        Damaged,
        Worn,
        Sturdy,
        Polished,
        Improved,
        Crafted,
        Superior,
        Enchanted,
        Epic,
        Legendary,
    }

    public InvBaseItem baseItem;
    public Quality quality;
    public int itemLevel;

    public InvGameItem(int id, InvBaseItem bi)
    {
        baseItem = bi;
    }
}

public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> all = new List<InvDatabase>();

    // Every table alive, in the order they woke. Destroyed ones compare equal to null.
    public static InvDatabase[] list
    {
        get
        {
            all.RemoveAll(db => db == null);
            return all.ToArray();
        }
    }

    public List<InvBaseItem> items = new List<InvBaseItem>();

    void Awake()
    {
        all.Add(this);
    }

    // The item the ID names, or null if its table has no such item.
    public static InvBaseItem FindByID(int id)
    {
        int id16 = id & 0xFFFF;
        return list[id >> 16].items.Find(item => item.id16 == id16);
    }
}

public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    // Puts the item into its base item's slot; returns what the slot held before.
    public InvGameItem Equip(InvGameItem item)
    {
        return Replace(item.baseItem.slot, item);
    }

    // Puts the item (or null, to empty it) into the slot and returns what it held before.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvGameItem previous = GetItem(slot);
        equipped[slot] = item;
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        equipped.TryGetValue(slot, out item);
        return item;
    }
}

// A slot that shows the item it watches: each frame its label reads the item's name, or nothing
// when it is empty.
public abstract class UIItemSlot : MonoBehaviour
{
    public UILabel label;

    protected abstract InvGameItem observedItem { get; }

    protected abstract InvGameItem Replace(InvGameItem item);

    void Update()
    {
        InvGameItem item = observedItem;
        label.text = item == null ? "" : item.baseItem.name;
    }
}
