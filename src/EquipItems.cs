/*
 * Equips items listed by ID once at startup: each ID is resolved through InvDatabase, turned into
 * a game item with random quality and level, and equipped on an InvEquipment, which is added if
 * missing.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	private void Start()
	{
		if (this.itemIDs != null)
		{
			if (this.itemIDs.Length > 0)
			{
				InvEquipment equipment = base.GetComponent<InvEquipment>();
				if (equipment == null)
				{
					equipment = base.gameObject.AddComponent<InvEquipment>();
				}
				// The int overload of Random.Range excludes its upper bound, so _LastDoNotUse
				// itself is never assigned as a quality.
				int qualityLevels = (int)InvGameItem.Quality._LastDoNotUse;
				int i = 0;
				int count = this.itemIDs.Length;
				while (i < count)
				{
					int itemID = this.itemIDs[i];
					InvBaseItem invBaseItem = InvDatabase.FindByID(itemID);
					if (invBaseItem != null)
					{
						InvGameItem invGameItem = new InvGameItem(itemID, invBaseItem);
						invGameItem.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels);
						invGameItem.itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel);
						equipment.Equip(invGameItem);
					}
					else
					{
						UnityEngine.Debug.LogWarning("Can't resolve the item ID of " + itemID);
					}
					i++;
				}
			}
		}
		// This runs even when itemIDs is null or empty, so the component always removes itself
		// after Start.
		UnityEngine.Object.Destroy(this);
	}
}
