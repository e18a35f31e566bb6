/*
 * Shows and hides the reel strip widgets, the bull bar and a mask, and exposes itself through a
 * static instance. Init must be called with this object before other components use m_Instance,
 * and OnDestroy clears it.
 */
using UnityEngine;

namespace Nordatec
{
	public class SlotBarShow : MonoBehaviour
	{
		public void Init(SlotBarShow e_SlotBarShow)
		{
			SlotBarShow.m_Instance = e_SlotBarShow;
			this.m_Mask.SetActive(false);
			for (int i = 0; i < this.m_SlotBar.Length; i++)
			{
				this.m_SlotBar[i].alpha = 1f;
			}
			this.m_BullBar.alpha = 1f;
		}

		public void ShowSlotBar(int index, bool e_bShow)
		{
			// Visibility goes through alpha 0 or 1, so the widget stays active.
			this.m_SlotBar[index].alpha = ((!e_bShow) ? 0f : 1f);
		}

		public void ShowMask(bool e_bShow)
		{
			this.m_Mask.SetActive(e_bShow);
		}

		public void ShowBullBar(bool e_bShow)
		{
			this.m_BullBar.alpha = ((!e_bShow) ? 0f : 1f);
		}

		private void OnDestroy()
		{
			SlotBarShow.m_Instance = null;
		}

		[SerializeField]
		private UIWidget[] m_SlotBar;

		[SerializeField]
		private GameObject m_Mask;

		[SerializeField]
		private UIWidget m_BullBar;

		public static SlotBarShow m_Instance = null;
	}
}
