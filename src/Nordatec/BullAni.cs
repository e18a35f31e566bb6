/*
 * Plays an overlay sequence for respin, bonus and wild-change events, advanced one frame at a time
 * in Update. Play picks the mode and shows the child animation. When that child reports its end,
 * OnBullAniEnd sets the slot bar and sprite alphas and, for any mode but Respin, returns to Idle
 * and raises OnAniEnd. For Respin it instead activates the fighter, which Update fades in over ten
 * frames. The fighter's respin callback raises OnAniEnd, and its end callback restores slot bar 2
 * and returns to Idle; Start hooks these child callbacks up.
 */
using UnityEngine;

namespace Nordatec
{
	public class BullAni : MonoBehaviour
	{
		public delegate void VoidDelegate();
		public VoidDelegate OnAniEnd;

		public enum enuType
		{
			Idle = 0,
			Respin,
			GetBonus,
			IntoBonus,
			ChangeWild
		}
		enuType m_eType;

		public GameObject m_BullAni;
		public UISprite m_Fighter;
		public UISprite m_Front;
		public UISprite m_Bull;

		int m_iTimer;
		int m_iWildBase = -1;
		bool m_bShowFighter;
		void Start()
		{
			m_BullAni.GetComponent<SpriteAni>().OnAniEnd = OnBullAniEnd;
			m_Fighter.GetComponent<SpriteAni>().OnAniEnd = OnFighterAniEnd;
			m_Fighter.GetComponent<SpriteAni>().OnReSpin = StartReSpin;
		}

		void Update()
		{
			if(m_eType == enuType.Idle)
				return;

			if(m_eType == enuType.Respin)
			{
				if(m_bShowFighter)
				{
					++m_iTimer;
					m_Fighter.alpha = Mathf.Lerp(0f, 1f, m_iTimer/10f);
					if(m_iTimer == 10)
					{
						m_iTimer = 0;
						m_bShowFighter=false;
					}
				}
			}
			else if(m_eType == enuType.ChangeWild)
			{
				++m_iTimer;
				// ChangeWild is a cross-fade: frames 1 to 9 fade the front out, frame 10 swaps in
				// the new wild sprite, frames 11 to 19 fade it back in, frame 20 pins alpha at 1,
				// and later frames change nothing.
				if(m_iTimer < 10)
				{
					m_Front.alpha = Mathf.Lerp(1f, 0f, m_iTimer/10f);
				}
				else if(m_iTimer == 10)
				{
					// With m_iWildBase 3 the sprite becomes "wild_font_02".
					m_Front.spriteName = "wild_font_" + (m_iWildBase - 1).ToString("00");
					m_Front.alpha = 0f;
				}
				else if(m_iTimer < 20)
				{
					m_Front.alpha = Mathf.Lerp(0f, 1f, (m_iTimer-10)/10f);
				}
				else if(m_iTimer == 20)
				{
					m_Front.alpha = 1f;
				}
			}
		}

		public void Reset()
		{
			m_Front.alpha = 0f;
			m_Bull.alpha = 0f;
			m_iTimer = 0;
			m_bShowFighter = false;
		}

		public void Play(enuType e_eType, int e_iWildBase)
		{
			m_eType = e_eType;
			
			m_iWildBase = e_iWildBase;

			if(m_eType != enuType.ChangeWild)
			{
				m_Front.spriteName = "wild_font_" + (m_iWildBase - 1).ToString("00");
			}
			if(m_eType != enuType.IntoBonus)
				m_BullAni.SetActive(true);
			m_Fighter.alpha = 0f;
			SlotBarShow.m_Instance.ShowSlotBar(1, false);
			m_Bull.alpha = m_eType == enuType.IntoBonus ? 1f : 0f;
			m_Front.alpha = 1f;
		}

		void OnBullAniEnd()
		{
			m_bShowFighter = m_eType == enuType.Respin;
			SlotBarShow.m_Instance.ShowSlotBar(1, m_eType == enuType.GetBonus || m_eType == enuType.Respin);
			m_Front.alpha = !((m_eType == enuType.GetBonus || m_eType == enuType.Respin)) ? 1f : 0f;
			m_Bull.alpha = m_eType == enuType.GetBonus || m_eType == enuType.Respin ? 0f : 1f;

			if(!m_bShowFighter)
			{
				m_eType = enuType.Idle;
				m_iTimer = 0;
				if(OnAniEnd != null)
					OnAniEnd();
			}
			else
			{
				m_Fighter.gameObject.SetActive(true);
				SlotBarShow.m_Instance.ShowSlotBar(2, false);
			}
		}

		void OnFighterAniEnd()
		{
			SlotBarShow.m_Instance.ShowSlotBar(2, true);
			m_eType = enuType.Idle;
			m_iTimer = 0;
		}

		void StartReSpin()
		{
			if(OnAniEnd != null)
				OnAniEnd();
		}
	}
}
