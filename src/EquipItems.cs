using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Runs once. Each listed item is equipped with a random quality and level, then this component
	/// is removed, even when the list is null or empty.
	/// </summary>
	private void Start()
	{
		if (this.itemIDs != null)
		{
			if (this.itemIDs.Length > 0)
			{
				InvEquipment component = base.GetComponent<InvEquipment>();
				if (component == null)
				{
					component = base.gameObject.AddComponent<InvEquipment>();
				}
				int num = 12;
				int i = 0;
				int num2 = this.itemIDs.Length;
				while (i < num2)
				{
					int num3 = this.itemIDs[i];
					// Unknown IDs are logged and skipped, and the remaining items are still
					// equipped.
					InvBaseItem invBaseItem = InvDatabase.FindByID(num3);
					if (invBaseItem != null)
					{
						InvGameItem invGameItem = new InvGameItem(num3, invBaseItem);
						// The int overload excludes the maximum, so quality is 0 to 11.
						invGameItem.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, num);
						invGameItem.itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel);
						component.Equip(invGameItem);
					}
					else
					{
						UnityEngine.Debug.LogWarning("Can't resolve the item ID of " + num3);
					}
					i++;
				}
			}
		}
		UnityEngine.Object.Destroy(this);
	}
}
