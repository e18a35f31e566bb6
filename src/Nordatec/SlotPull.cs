/*
 * Swaps the lever to its pulled sprite with a sound and reverts it after 0.3 seconds. m_bPlay
 * ignores pulls until the revert.
 */
using UnityEngine;

namespace Nordatec
{
	public class SlotPull : MonoBehaviour
	{
		public void PlaySlotPull()
		{
			if (this.m_bPlay)
			{
				return;
			}
			SoundMgr.m_Instance.PlaySound(13);
			this.m_bPlay = true;
			this.m_Pull.spriteName = "bg_pull_01";
			// Invoke finds Rest by name, so renaming Rest breaks the revert.
			base.Invoke("Rest", 0.3f);
		}

		private void Rest()
		{
			this.m_bPlay = false;
			this.m_Pull.spriteName = "bg_pull_00";
		}

		public UISprite m_Pull;

		private bool m_bPlay;
	}
}
