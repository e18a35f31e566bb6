/*
 * Plays frame-by-frame sprite animations of a character. Play builds a sprite-name prefix from the
 * animation type, an A/B status and an optional ball kind, and looks up its frame count in a table
 * built in Awake. Each pair of tick calls then advances one frame. Standby loops at depth 3; every
 * other type plays once at depth 23 and raises onAniEnd when it runs out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Galrimex
{

	public class ManAni : MonoBehaviour
	{
		public enum enuType
		{
			man_01_standby = 0,
			man_02_lift = 1,
			man_01_back = 2,
			man_02_sup = 3,
			man_01_BALLback = 4,
			man_01_liftBALLball = 5,
			man_01_BALLwin = 6,
			man_01_fail = 7
		}

		public delegate void VoidDelegate();
		public VoidDelegate onAniEnd;

		public UISprite m_Man;

		/// <summary>
		/// Parallel to m_Counts: each key's frame count sits at the same position, so both arrays
		/// must stay the same length and in step.
		/// </summary>
		private readonly string[] m_Keys = new string[]{"man_01_standbyA", "man_01_standbyB","man_02_liftA","man_02_liftB","man_01_backA","man_01_backB","man_02_supA","man_02_supB","man_01_fail","man_01_liftironball","man_01_ironbackA","man_01_ironbackB","man_02_ironwin","man_01_liftwoodball","man_01_woodbackA","man_01_woodbackB","man_01_woodwin","man_02_liftskinball","man_01_skinbackA","man_01_skinbackB","man_02_skinwin"};
		private readonly int[] m_Counts = new int[]{20, 17, 11, 13, 4, 5, 10, 10, 13, 22, 7, 8, 13, 13, 5, 6, 9, 15, 4, 5, 11 };
		private readonly string[] m_Balls = new string[3]{"skin", "wood","iron"};
		private Dictionary<string, int> m_PlayCount = new Dictionary<string, int> ();
		private int m_iCount ;
		private int m_iTimer = 0;
		private int m_iIndex = 0;
		private string m_sPrefix = string.Empty ;

		private Vector2 m_Pos = Vector2.zero;
		private bool m_bIsLoop = false;
		public bool m_bIsPlay = false;

		void Awake()
		{
			int loop = 0;
			m_PlayCount.Clear ();
			for ( loop = 0; loop < m_Keys.Length; loop++) 
			{
				m_PlayCount.Add (m_Keys [loop], m_Counts [loop]);
			}

			Play (0, enuType.man_01_standby);
		}

		/// <summary>
		/// Must be called repeatedly to advance frames; a frame changes on every second call.
		/// </summary>
		public void tick()
		{
			if (m_bIsPlay)
			{
				m_iTimer++;
				if (m_iTimer % 2 == 0)
				{
					m_iIndex++;

					// Past the last frame, a one-shot animation stops on that frame and calls
					// onAniEnd, while a looping one wraps back to frame 1.
					if (m_iIndex > m_iCount - 1)
					{
						if (!m_bIsLoop)
						{
							m_bIsPlay = false;
							m_iTimer = 0;
							if (onAniEnd != null)
							{
								onAniEnd();
							}
							return;
						}
						m_iIndex = 0;
					}

					m_Man.spriteName = m_sPrefix + (m_iIndex + 1).ToString ("00");
					m_iTimer = 0;
				}
			}
		}

		public void Play(int status, enuType type , int ball = -1)
		{
			if (type == enuType.man_01_standby)
			{
				if( status != 0 )
					SoundMgr.m_Instance.PlaySound(25,1);

				m_bIsLoop = true;
				m_Man.depth = 3;
			}
			else
			{
				m_bIsLoop = false;
				m_Man.depth = 23;
			}

			// For Play(0, man_01_standby) the key becomes man_01_standbyA and 20 frames are read.
			// After the trailing underscore is added and _01_ is removed, the first sprite is
			// manstandbyA_01.
			m_sPrefix = type.ToString();
			if(type <= enuType.man_01_BALLback){
				m_sPrefix += status == 0 ? "A" : "B";
			}

			// Types after man_01_BALLwin skip this block. Without a ball index the call returns
			// here, after loop mode and depth have already changed, and the current animation
			// keeps playing.
			if (type >= enuType.man_01_BALLback && type <= enuType.man_01_BALLwin)
			{
				if (ball >= 0)
				{
					m_sPrefix = m_sPrefix.Replace ("BALL", m_Balls [ball]);
					// Skin lifting and winning, and iron winning, use the man_02_ art. For
					// example, man_01_BALLwin with ball 0 becomes man_02_skinwin, which has 11
					// frames.
					if ((ball == 0 && type >= enuType.man_01_liftBALLball) || (ball == 2 && type >= enuType.man_01_BALLwin))
					{
						m_sPrefix = m_sPrefix.Replace ("man_01_", "man_02_");
					}
				}
				else
					return;

			}
				
			m_iTimer = 0;
			m_iIndex = 0 ;
			m_iCount = m_PlayCount [m_sPrefix];
			m_sPrefix += "_";

			if (m_sPrefix.Contains("man_02_")) 
			{
				m_Pos.x = 2;
				m_Pos.y = 0;
			}
			else
			{
				m_Pos.x = 68;
				m_Pos.y = -2;
			}

			if (!m_sPrefix.Contains ("win")) 
			{
				if (m_sPrefix.Contains ("_02_")) 
				{
					m_sPrefix = m_sPrefix.Replace ("_02_", string.Empty);
				} 
				else if (m_sPrefix.Contains ("_01_")) 
				{
					m_sPrefix = m_sPrefix.Replace ("_01_", string.Empty);
				}
			}


			m_Man.spriteName = m_sPrefix + (m_iIndex + 1).ToString ("00");
			m_Man.MakePixelPerfect ();
			m_Man.transform.localPosition = m_Pos;
			m_bIsPlay = true;
		}
	}
}
