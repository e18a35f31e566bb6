/*
 * Switches the top of the slot screen between its base-game and free-game looks and passes
 * per-frame ticks and free-game counter changes on to child components. SetGameBackGround makes
 * one of two top images active, starts or stops the free-game animations, and gives every divider
 * and slot frame one sprite name per mode.
 */
using UnityEngine;

namespace Game48
{
	public class BG_TopData : MonoBehaviour
	{
		public GameObject[] m_TopBG_Img = new GameObject[2];

		public FreeGameNum m_FreeNumShow;

		public UnitAnim[] m_FreeGameAnim = new UnitAnim[2];

		public UISprite[] m_Divider = new UISprite[4];

		public UISprite[] m_SlotFrame = new UISprite[5];

		private int SetIndex_X;

		private int SetIndex_Tick;

		/// <summary>
		/// Advances each free-game animation by one step. The animations only move while the owner
		/// keeps calling this every frame.
		/// </summary>
		public void tick()
		{
			SetIndex_Tick = 0;
			while (SetIndex_Tick < m_FreeGameAnim.Length)
			{
				m_FreeGameAnim[SetIndex_Tick].tick();
				SetIndex_Tick++;
			}
		}

		public void SetGameBackGround(bool _isFreeGame)
		{
			// Index 0 of m_TopBG_Img is the base image and index 1 is the free-game image. Each
			// branch leaves exactly one of them active.
			if (!_isFreeGame)
			{
				for (SetIndex_X = 0; SetIndex_X < m_FreeGameAnim.Length; SetIndex_X++)
				{
					m_FreeGameAnim[SetIndex_X].isPlayAnim(false, true);
				}
				m_TopBG_Img[0].SetActive(true);
				m_TopBG_Img[1].SetActive(false);
				for (SetIndex_X = 0; SetIndex_X < m_Divider.Length; SetIndex_X++)
				{
					m_Divider[SetIndex_X].spriteName = "slotgame05";
				}
				for (SetIndex_X = 0; SetIndex_X < m_SlotFrame.Length; SetIndex_X++)
				{
					m_SlotFrame[SetIndex_X].spriteName = "slotgame06";
				}
			}
			else
			{
				for (SetIndex_X = 0; SetIndex_X < m_FreeGameAnim.Length; SetIndex_X++)
				{
					m_FreeGameAnim[SetIndex_X].isPlayAnim(true, true);
				}
				m_TopBG_Img[0].SetActive(false);
				m_TopBG_Img[1].SetActive(true);
				for (SetIndex_X = 0; SetIndex_X < m_Divider.Length; SetIndex_X++)
				{
					m_Divider[SetIndex_X].spriteName = "freespin_02";
				}
				for (SetIndex_X = 0; SetIndex_X < m_SlotFrame.Length; SetIndex_X++)
				{
					m_SlotFrame[SetIndex_X].spriteName = "freespin_03";
				}
			}
		}

		public void SetFreeGameNum(int _Num)
		{
			m_FreeNumShow.SetFreeGameNum(_Num);
		}

		public void AddFreeGameNum(int _AddNum)
		{
			m_FreeNumShow.AddFreeGameNum(_AddNum);
		}
	}
}
