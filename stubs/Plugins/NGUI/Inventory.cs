// Stand-in for NGUI's example "Inventory System" (InvBaseItem, InvGameItem, InvDatabase,
// InvEquipment, UIItemSlot), which src/EquipItems.cs and src/UIEquipmentSlot.cs build on.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item kind: which slot it is worn in and the levels it comes in.</summary>
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

/// <summary>One item owned by a player: a base item with its own quality and level.</summary>
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

    [SerializeField] int mBaseItemID;
    InvBaseItem mBaseItem;

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    public int baseItemID { get { return mBaseItemID; } }

    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
            return mBaseItem;
        }
    }
}

/// <summary>A list of base items; an ID holds the database ID in its high 16 bits and the item's id16 in the low ones.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable() { mList.Add(this); }

    void OnDisable() { mList.Remove(this); }

    InvBaseItem GetItem(int id16)
    {
        foreach (InvBaseItem item in items)
            if (item.id16 == id16) return item;
        return null;
    }

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16;
        foreach (InvDatabase db in mList)
            if (db.databaseID == dbID) return db.GetItem(id32 & 0xFFFF);
        return null;
    }
}

/// <summary>The items worn by a character, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems;

    /// <summary>Puts the item in the slot its base item names; returns what was there.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvBaseItem baseItem = item != null ? item.baseItem : null;
        if (slot == InvBaseItem.Slot.None) return item;
        if (baseItem != null && baseItem.slot != slot) return item;
        if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
        InvGameItem prev = mItems[(int)slot - 1];
        mItems[(int)slot - 1] = item;
        return prev;
    }

    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        return Replace(item.baseItem.slot, item);
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        if (slot == InvBaseItem.Slot.None || mItems == null) return null;
        return mItems[(int)slot - 1];
    }
}

/// <summary>A slot that shows an item and swaps it with the one offered.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    protected abstract InvGameItem observedItem { get; }

    protected abstract InvGameItem Replace(InvGameItem item);
}
