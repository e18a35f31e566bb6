/*
 * Drives one reel cell: it places and layers a UISprite, names it from a numeric symbol id, and
 * switches between an "_m" sprite while spinning and the plain one when stopped. A win is shown in
 * one of two ways. The first plays a TweenAlpha on one of two overlays. The second loops a fade on
 * one of two multi overlays, and the owner must call tick once per step to advance it.
 */
using UnityEngine;

namespace Game67
{
	public class SlotUnit : MonoBehaviour
	{
		public Transform _Trans;
		public UISprite m_UnitIcon;
		public TweenAlpha[] m_UnitIcon_Win_Normal;
		public UISprite[] m_UnitIcon_Win_SprNormal;
		public UISprite[] m_UnitIcon_Win_SprMulti;

		private float Speed;
		private string m_SpriteName = string.Empty;

		private bool m_isPlayWin = false;
		private int m_AnimNormalIndex;
		private int m_Tick;
		public int[] m_AnimTime;

		public float IconAlpha{
			get { return m_UnitIcon.alpha; }
			set { m_UnitIcon.alpha = value; }
		}

		/// <summary>
		/// Hides both tween overlays and zeroes both multi overlays, so a reused cell starts with
		/// no win highlight and tick does nothing.
		/// </summary>
		public void Init( Vector3 _pos, int _depth )
		{
			_Trans.localPosition = _pos;
			m_UnitIcon.depth = _depth;

			m_UnitIcon_Win_Normal[0].gameObject.SetActive(false);
			m_UnitIcon_Win_Normal[1].gameObject.SetActive(false);

			m_isPlayWin = false;
			m_UnitIcon_Win_SprMulti[0].alpha = 0;
			m_UnitIcon_Win_SprMulti[1].alpha = 0;
		}

		/// <summary>
		/// Keeps the plain name in m_SpriteName, so CloseIconBlur and the "Win_" overlays can
		/// rebuild from it later.
		/// </summary>
		public void SetIcon( bool bEnd, int _IconNum )
		{
			m_SpriteName = GetIconName(_IconNum);

			if(bEnd)
				m_UnitIcon.spriteName = m_SpriteName;
			else
				m_UnitIcon.spriteName = m_SpriteName + "_m";
		}

		public void CloseIconBlur()
		{
			m_UnitIcon.spriteName = m_SpriteName;
		}

		/// <summary>
		/// _isNG selects overlay 0, otherwise 1. The multi path only arms state and starts alpha at
		/// 0; tick then does the fading.
		/// </summary>
		public void ShowWinAnim( bool _isShow, bool _isNG = false, bool _isMulti = false )
		{
			if (_isShow)
			{
				m_AnimNormalIndex = _isNG ? 0 : 1;
				if (!_isMulti)
				{
					m_UnitIcon_Win_SprNormal[m_AnimNormalIndex].spriteName = "Win_" + m_SpriteName;
					m_UnitIcon_Win_Normal[m_AnimNormalIndex].ResetToBeginning();
					m_UnitIcon_Win_Normal[m_AnimNormalIndex].PlayForward();
					m_UnitIcon_Win_Normal[m_AnimNormalIndex].gameObject.SetActive(true);
				}
				else
				{
					// m_AnimTime[0] is the fade-in length in ticks and must be positive; 20 gives
					// 0.05 alpha per tick.
					Speed = 1f / m_AnimTime[0];
					m_Tick = 0;
					m_UnitIcon_Win_SprMulti[m_AnimNormalIndex].alpha = 0;
					m_UnitIcon_Win_SprMulti[m_AnimNormalIndex].spriteName = "Win_" + m_SpriteName;
					m_isPlayWin = true;
				}
			}
			else
			{
				m_UnitIcon_Win_Normal[0].gameObject.SetActive(false);
				m_UnitIcon_Win_Normal[1].gameObject.SetActive(false);
				m_isPlayWin = false;
				m_UnitIcon_Win_SprMulti[0].alpha = 0;
				m_UnitIcon_Win_SprMulti[1].alpha = 0;
			}
		}

		/// <summary>
		/// With m_AnimTime {20, 40}, ticks 1 to 19 add 0.05 and tick 20 snaps alpha to 1. Ticks 21
		/// to 39 subtract 0.05, and tick 40 snaps it to 0 and resets the count. This repeats until
		/// m_isPlayWin is cleared. m_AnimTime[1] must be greater than m_AnimTime[0].
		/// </summary>
		public void tick()
		{
			if (!m_isPlayWin)
				return;

			++m_Tick;
			if (m_Tick < m_AnimTime[0])
				m_UnitIcon_Win_SprMulti[m_AnimNormalIndex].alpha += Speed;
			else if (m_Tick == m_AnimTime[0])
			{
				m_UnitIcon_Win_SprMulti[m_AnimNormalIndex].alpha = 1;
				Speed = 1f / (m_AnimTime[1] - m_AnimTime[0]);
			}
			else if (m_Tick > m_AnimTime[0] && m_Tick < m_AnimTime[1])
				m_UnitIcon_Win_SprMulti[m_AnimNormalIndex].alpha -= Speed;
			else if (m_Tick == m_AnimTime[1])
			{
				m_UnitIcon_Win_SprMulti[m_AnimNormalIndex].alpha = 0;
				m_Tick = 0;
				Speed = 1f / m_AnimTime[0];
			}
		}

		/// <summary>
		/// Ids outside 1 to 13 return an empty name.
		/// </summary>
		private string GetIconName( int _IconNum )
		{
			switch(_IconNum)
			{
				case 1:
					return "bar_1";
				case 2:
					return "bar_2";
				case 3:
					return "bar_3";
				case 4:
					return "7_bar";
				case 5:
					return "7_red";
				case 6:
					return "7_white";
				case 7:
					return "7_blue";
				case 8:
					return "multiple_1";
				case 9:
					return "multiple_2";
				case 10:
					return "multiple_4";
				case 11:
					return "multiple_8";
				case 12:
					return "multiple_15";
				case 13:
					return "wild";
				default:
					return string.Empty;
			}
		}
	}
}
