/*
 * Shows animated multiplier bases on a 5 by 3 grid of 15 cells. Start clones m_BaseUnit for each
 * cell, and SetBaseAni turns on cells whose line flag is set and whose multiplier is above 1.
 * While playing, Update ticks every cell; SetBaseAlphaAni fades the active cells and StopBaseAni
 * hides them all. Start must run first, because the other calls walk the cell list it fills.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evrolia
{
	public class BonusIconBase : MonoBehaviour 
	{
		/// <summary>
		/// The i.
		/// </summary>
		private int						i				= 0;
		/// <summary>
		/// The m_ base unit.
		/// </summary>
		public GameObject				m_BaseUnit		= null;

		/// <summary>
		/// The m_b is playd.
		/// </summary>
		private bool					m_bIsplay		= false;

		/// <summary>
		/// The m_frame ani list.
		/// </summary>
		private List<IconBase>			m_FrameAniList	= new List<IconBase>();

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			Vector2 t_vPos = Vector2.zero;
			for( i = 0; i < 15; i++)
			{
				GameObject unit = (GameObject)Instantiate(m_BaseUnit);
				unit.transform.parent = transform;
				unit.transform.localScale = Vector3.one;

				// Cell i sits at column i % 5 and row i / 5, giving x of -344, -172, 0, 172 or 344
				// and y of 135, -25 or -185; cell 7 lands at (0, -25).
				t_vPos.x = -344 + (i % 5) * 172;
				t_vPos.y = 135 - ((i - (i % 5)) / 5) * 160;

				unit.transform.localPosition = t_vPos;
				m_FrameAniList.Add( new IconBase(unit) );
			}
		}

		private void Update()
		{
			if( m_bIsplay )
			{
				for( i = 0; i < m_FrameAniList.Count; i++)
				{
					m_FrameAniList[i].Tick();
				}
			}
		}

		/// <summary>
		/// Sets the base ani.
		/// </summary>
		public void SetBaseAni(bool[] e_data, int[] e_base)
		{
			m_bIsplay = true;
			// e_data and e_base are indexed for every cell, so both need at least 15 entries;
			// cells that are not selected keep their current state.
			for( i = 0; i < m_FrameAniList.Count; i++)
			{
				if( e_data[i] && e_base[i] > 1 )
				{
					m_FrameAniList[i].SetIconBaseAni( e_base[i] );
				}
			}
		}

		/// <summary>
		/// Stops the base ani.
		/// </summary>
		public void StopBaseAni()
		{
			for( i = 0; i < m_FrameAniList.Count; i++)
			{
				m_FrameAniList[i].StopIconBaseAni();
			}
			m_bIsplay = false;
		}

		/// <summary>
		/// Sets the base alpha ani.
		/// </summary>
		public void SetBaseAlphaAni()
		{
			for( i = 0; i < m_FrameAniList.Count; i++)
			{
				if( m_FrameAniList[i].m_bIsPlay )
				{
					m_FrameAniList[i].SetAlphaAni();
				}

			}
		}

		public class IconBase
		{
			private UISprite			m_Base;
			private GameObject			m_Shine;
			private Transform			m_Trans;
			public bool					m_bIsPlay	= false;
			private bool				m_bIsAlpha	= false;
			private float				m_fAlpha	= 0f;
			private Vector2				m_v2Scale	= Vector2.zero;

			public IconBase(GameObject Obj)
			{
				m_Base = Obj.transform.Find("Base").GetComponent<UISprite>();
				m_Shine = Obj.transform.Find("Shine").gameObject;
				m_Trans = m_Base.gameObject.transform;

				m_fAlpha = 0f;
				m_Base.alpha = m_fAlpha;

				m_Shine.SetActive(false);
			}

			public void StopIconBaseAni()
			{
				m_bIsPlay = false;
				m_fAlpha = 0f;
				m_Base.alpha = m_fAlpha;
				// Scale 0 keeps the base invisible until SetIconBaseAni restarts it at 0.1.
				m_v2Scale.x = 0f;
				m_v2Scale.y = 0f;
				m_Shine.SetActive(false);
				m_Trans.localScale = m_v2Scale;
				m_bIsAlpha = false;
			}

			public void SetIconBaseAni(int e_base)
			{
				m_bIsPlay = true;
				m_v2Scale.x = 0.1f;
				m_v2Scale.y = 0.1f;
				m_Base.spriteName = "LBaseX" + e_base.ToString();
				m_Shine.SetActive(true);
				m_Trans.localScale = m_v2Scale;

				m_fAlpha = 1f;
				m_Base.alpha = m_fAlpha;
			}

			public void SetAlphaAni()
			{
				m_bIsAlpha = true;
				m_fAlpha = 1f;
				m_Base.alpha = m_fAlpha;
			}

			public void Tick()
			{
				if( m_bIsPlay )
				{
					// Scale grows 1.3 times per tick from 0.1, reaching about 1.06 on the ninth
					// tick, and is then held at 1. A fading base loses 0.1 alpha per tick and
					// reaches about 0 after ten ticks.
					if( m_v2Scale.x < 1f)
					{
						m_v2Scale.x *= 1.3f;
						m_v2Scale.y *= 1.3f;
					}
					else
					{
						m_v2Scale.x = 1f;
						m_v2Scale.y = 1f;
					}
					m_Trans.localScale = m_v2Scale;

					if( m_bIsAlpha )
					{
						if( m_fAlpha > 0f )
						{
							m_fAlpha -= 0.1f;
						}
						else
						{
							m_fAlpha = 0f;
						}
						m_Base.alpha = m_fAlpha;
					}
				}
			}
		}
	}
}
