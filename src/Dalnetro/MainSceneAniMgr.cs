/*
 * Shows and hides six sprite animations assigned in the Inspector, chosen by an integer index. The
 * Play methods only activate the animation's GameObject. The Stop methods rewind the animation
 * with ResetToBeginning before deactivating it, so the next activation starts from its first
 * frame. An index outside the handled values does nothing.
 */
using UnityEngine;

namespace Dalnetro
{
	public class MainSceneAniMgr : MonoBehaviour
	{
		public UISpriteAnimation m_yellowMan1_1;

		public UISpriteAnimation m_yellowMan1_2;

		public UISpriteAnimation m_yellowMan2_1;

		public UISpriteAnimation m_yellowMan2_2;

		public UISpriteAnimation m_blueMan4_1;

		public UISpriteAnimation m_blueMan4_2;

		public void YellowManPlay(int index)
		{
			// Indices 1 to 4 map in order to m_yellowMan1_1, m_yellowMan1_2, m_yellowMan2_1 and
			// m_yellowMan2_2; the Stop method uses the same mapping.
			switch (index)
			{
			case 1:
				this.m_yellowMan1_1.gameObject.SetActive(true);
				break;
			case 2:
				this.m_yellowMan1_2.gameObject.SetActive(true);
				break;
			case 3:
				this.m_yellowMan2_1.gameObject.SetActive(true);
				break;
			case 4:
				this.m_yellowMan2_2.gameObject.SetActive(true);
				break;
			}
		}

		public void YellowManStop(int index)
		{
			switch (index)
			{
			case 1:
				this.m_yellowMan1_1.ResetToBeginning();
				this.m_yellowMan1_1.gameObject.SetActive(false);
				break;
			case 2:
				this.m_yellowMan1_2.ResetToBeginning();
				this.m_yellowMan1_2.gameObject.SetActive(false);
				break;
			case 3:
				this.m_yellowMan2_1.ResetToBeginning();
				this.m_yellowMan2_1.gameObject.SetActive(false);
				break;
			case 4:
				this.m_yellowMan2_2.ResetToBeginning();
				this.m_yellowMan2_2.gameObject.SetActive(false);
				break;
			}
		}

		public void Scene4BlueManPlay(int index)
		{
			// Only 1 and 2 are handled: 1 selects m_blueMan4_1 and 2 selects m_blueMan4_2.
			if (index != 1)
			{
				if (index == 2)
				{
					this.m_blueMan4_2.gameObject.SetActive(true);
				}
			}
			else
			{
				this.m_blueMan4_1.gameObject.SetActive(true);
			}
		}

		public void Scene4BlueManStop(int index)
		{
			if (index != 1)
			{
				if (index == 2)
				{
					this.m_blueMan4_2.ResetToBeginning();
					this.m_blueMan4_2.gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_blueMan4_1.ResetToBeginning();
				this.m_blueMan4_1.gameObject.SetActive(false);
			}
		}
	}
}
