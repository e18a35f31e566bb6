/*
 * Binds an item slot to one slot of an InvEquipment: the shown item is read from it, and swaps go
 * through its Replace. With no equipment, the slot shows nothing and hands back the offered item.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;

    public InvBaseItem.Slot slot;

    protected override InvGameItem observedItem
	{
		get
		{
			InvGameItem result;
			if (this.equipment != null)
			{
				result = this.equipment.GetItem(this.slot);
			}
			else
			{
				result = null;
			}
			return result;
		}
	}

	protected override InvGameItem Replace(InvGameItem item)
	{
		InvGameItem result;
		if (this.equipment != null)
		{
			result = this.equipment.Replace(this.slot, item);
		}
		else
		{
			result = item;
		}
		return result;
	}
}
